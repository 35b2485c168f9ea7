/*
 * Static wrappers around Unity's Debug.Log, LogError and LogWarning that pass a message on only
 * while the shared EnableLog flag is true. The flag starts false, so every call is silent until
 * something sets it.
 */
using UnityEngine;

public class Debuger {
	public static bool EnableLog = false;
	
	public static void Log(object message)
	{
		Log(message, null);
	}
	
	
	public static void Log(object message, Object context)
	{
		if (EnableLog) {
			Debug.Log(message, context);
		}

	}
	
	public static void LogError(object message)
	{
		LogError(message, null);
	}
	
	public static void LogError(object message, Object context)
	{
		if (EnableLog) {
			Debug.LogError(message, context);
		}

	}
	
	public static void LogWarning(object message)
	{
		LogWarning(message, null);
	}
	
	public static void LogWarning(object message, Object context)
	{
		if (EnableLog) {
			Debug.LogWarning(message, context);
		}

	}
}
