/*
 * Classifies the device once as small-screen, low-memory, low-CPU or a listed weak model, and
 * lowers the Unity quality level to match. Init runs from Start or lazily from the first static
 * query, guarded by isInit, so later calls only read cached flags. The CPU check goes through
 * Platform's native bridge, which returns an empty string without an Android activity, leaving
 * isLowCpu false.
 */
using UnityEngine;

public class Performance : MonoBehaviour {

    /// <summary>
    /// Quality index used when no low-end condition applies.
    /// </summary>
    private static int qualityLevel = 3;	
	private static bool isInit;
	private static bool isSmallPhone;
	private static bool isSpecialShader;
	private static bool isLowCpu;
	private static bool isLowMem;
	private static bool isSpecialPhone;
	private static string[] qualityLevelNames;
	
	void Start () {
		Init();
	}


	public static bool IsSmallPhone() {
		if(!isInit) {
			Init();
		}
		return isSmallPhone;
	}
	
	public static bool IsSpecialShader() {
		if(!isInit) {
			Init();
		}
		return isSpecialShader;
	}
	
	public static bool IsLowPhone() {
		if(!isInit) {
			Init();
		}
		return isSmallPhone || isSpecialPhone || isLowCpu || isLowMem;
	}
	
	private static void Init() {
		if(isInit) {
			return;
		}
		isInit = true;
		int width = Screen.width;
		int height = Screen.height;
		// Either dimension under its limit counts, so a 320x480 screen is small.
		if(width < 330 || height < 500) {
			isSmallPhone = true;
		}
		string model = SystemInfo.deviceModel;
		Debug.Log("============ device model:" + model);
		if(!string.IsNullOrEmpty(model)) {
			if(model.Contains("GT-I9100") || model.Contains("MZ606") || model.Contains("GT-I9228")) {
				isSpecialShader = true;
			}
		}
		if(!string.IsNullOrEmpty(model)) {
			if(model.Contains("XT702") || model.Contains("E15i") || model.Contains("DROIDX") || model.Contains("DROID X2") || model.Contains("X876")) {
				isSpecialPhone = true;
			}
		}
		
		string cpu = Platform.GetCpuType();
		if(!string.IsNullOrEmpty(cpu)) {
			if(cpu.Equals("armv5")) {
				isLowCpu = true;
			}
			else if(cpu.Equals("armv6")) {
				isLowCpu = true;
            }
        }

		int mem = SystemInfo.systemMemorySize;
		if(mem < 400) {
			isLowMem = true;
		}
		
		qualityLevelNames = QualitySettings.names;
		// A small screen takes priority and gets level 0; other low-end flags get level 2; the
		// special-shader flag does not affect quality.
		if(isSmallPhone) {
			qualityLevel = 0;
		}
		else if(isLowMem || isLowCpu || isSpecialPhone) {
			qualityLevel = 2;
		}
		// Clamps to the last defined level: with only three quality levels an index of 3 becomes
		// 2.
		if(qualityLevel >= qualityLevelNames.Length) {
			qualityLevel = qualityLevelNames.Length - 1;
		}
		
		QualitySettings.SetQualityLevel(qualityLevel);
		Debug.Log("quality level= "+qualityLevelNames[qualityLevel]);
	}
}
