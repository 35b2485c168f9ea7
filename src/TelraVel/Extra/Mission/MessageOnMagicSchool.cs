using UnityEngine;

/// <summary>
/// On any trigger entry, adds 10000 points and shows the message, but only while the
/// TeleportDynamic on the same object reports IsDefault.
/// </summary>
public class MessageOnMagicSchool : MonoBehaviour {
	private int point = 10000;
	private const string msg = "MAGIC SCHOOL";
	private TeleportDynamic magicSchool;
	
	void Start () {
		magicSchool = GetComponent<TeleportDynamic>();
	}

	private void OnTriggerEnter() {
		if (magicSchool.IsDefault) {
			GameController.AddScore(point);
			Singleton<UIDisplayBoard>.Instance.SetAlphaText(msg);
		}
	}
}
