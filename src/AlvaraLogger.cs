/*
 * Wraps Unity's Debug logging calls so one static switch, bDebug, silences them all; each overload
 * forwards to the matching Debug method only while the flag is true, passing any context object
 * through.
 */
using UnityEngine;
using System;

public class AlvaraLogger  {

	/// <summary>
	/// Starts true, so logging is on until SetDebug(false) is called; being static, the setting
	/// applies to every caller at once.
	/// </summary>
	public static bool bDebug = true;
	
	
	public static void SetDebug (bool bValue)
	{
		bDebug = bValue;
		return;
	}
	
	public static void Log (string info)
	{
		if(bDebug)
			Debug.Log(info);
		
		return;
	}
	
	
	public static void Log (string info , UnityEngine.Object obj)
	{
		if(bDebug)
			Debug.Log(info , obj);
		
		return;
	}

	 public static void LogWarning (string info , UnityEngine.Object obj)
	{
		if(bDebug)
			Debug.LogWarning(info , obj);
		
		return;
	}
	
	 public static void LogWarning (string info)
	{
		if(bDebug)
			Debug.LogWarning(info);
		
		return;
	}
	
	public static void LogError (string info)
	{
		if(bDebug)
			Debug.LogError(info);
		
		return;
	}
	
	public static void LogError (string info , UnityEngine.Object obj)
	{
		if(bDebug)
			Debug.LogError(info , obj);
		
		return;
	}
	
	public static void LogException (Exception info)
	{
		if(bDebug)
			Debug.LogException(info);
		
		return;
	}
	
	public static void LogException (Exception info , UnityEngine.Object obj)
	{
		if(bDebug)
			Debug.LogException(info , obj);
		
		return;
	}
	
	
	
}
