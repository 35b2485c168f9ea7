/*
 * Tracks a saved deadline in DateTime ticks and formats remaining seconds for display.
 * SetLimitedTime starts a deadline interval days from now and clears the stored first-run flag,
 * AddLimitedTime extends the current deadline, and GetLimitedTime reloads it from PreviewLabs
 * PlayerPrefs. The deadline is static, so every instance, every subclass and GetTimeLeft share one
 * value.
 */
using UnityEngine;

using System;
using PreviewLabs;

public class LimitedTime : MonoBehaviour {
	
	/// <summary>
	/// One day in ticks: 86400 seconds times 10,000,000 ticks per second gives 864,000,000,000.
	/// </summary>
	public const long DAY=24*60*60*TICKS_UNIT;
	public const long TICKS_UNIT=10000000;
	
	protected static bool isInit;
	protected static bool isFirst;
	protected static string IS_FIRST="isFirst";
	protected static string LIMITED_TIME="limitedTime";
	protected static long limitedTime;
	protected int interval=1;
	
    private static int hour;
    private static int minute;
    private static int second;
    private static int t;
    private static string temp;

	virtual protected void InitFirst(){
		IS_FIRST="isFirst";
		LIMITED_TIME="limitedTime";
	}
	
	virtual public void Init(){}

	virtual protected bool GetLimitedTime(){

		// A missing key yields -1, so a deadline that was never set and any negative stored value
		// both report false.
		limitedTime=PreviewLabs.PlayerPrefs.GetLong(LIMITED_TIME,-1);
		if(limitedTime<0){
			return false;
		}

		return true;
	}
	
	protected void AddLimitedTime(){
			// Extends from the stored deadline rather than from now; with interval 1 each call
			// adds exactly one day.
			limitedTime+=DAY*interval;
			PreviewLabs.PlayerPrefs.SetLong(LIMITED_TIME,limitedTime);

			Debuger.Log("===add limited time===");
	}
	
	virtual protected void SetLimitedTime(){
			limitedTime=DateTime.Now.Ticks+DAY*interval;
			PreviewLabs.PlayerPrefs.SetLong(LIMITED_TIME,limitedTime);

			if(isFirst){
				isFirst=false;
				PreviewLabs.PlayerPrefs.SetBool(IS_FIRST,isFirst);
			}
			PreviewLabs.PlayerPrefs.Flush();
	}
	
	
	public static int GetTimeLeft(){
		// Whole seconds until the deadline, negative once it has passed; a deadline 90 seconds
		// away gives 90.
		return (int)((limitedTime-DateTime.Now.Ticks)/TICKS_UNIT);
	}

	public static string GetClockFormatTime(int time) {

		temp=string.Empty;
		t = time / 60;
		hour = t / 60;
		minute = t % 60;
		second = time % 60;
		//eg 00:00:00
		if (hour < 10)
			temp = "0" + hour + ":";
		else
			temp = hour + ":";
		if (minute < 10)
			temp += "0" + minute + ":";
		else
			temp += minute + ":";
		if (second < 10)
			temp += "0" + second;
		else
			temp += second;
		return temp;
	}

	public static string GetHumanFormatTime(int time){
		
		temp=string.Empty;
		
		t = time / 60;	
		hour = t / 60;
		minute = t % 60;
		second = time % 60;
		
		// Zero parts are left out and seconds are dropped whenever hours show: 3725 gives "1H 2M
		// ", 65 gives "1M 5S", 0 gives an empty string.
		if(hour>0){
			temp=hour+"H ";
		}
		if(minute>0){
			temp+=minute+"M ";
		}
		if(hour>0){
			return temp;
		}
		if(second>0){
			temp+=second+"S";
		}
		
		return temp;
	}

}
