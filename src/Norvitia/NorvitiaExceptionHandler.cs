/*
 * Writes a crash message and its stack trace to Unity's error log through one shared instance.
 */
using UnityEngine;

public class NorvitiaExceptionHandler
{
	public static NorvitiaExceptionHandler Instance = new NorvitiaExceptionHandler();

	public void CrashLog(string message, string stackTrace)
	{
		Debug.LogError("CrashLog: " + message + "\n" + stackTrace);
	}
}
