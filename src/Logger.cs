/*
 * Prints messages to the Unity or NGUI console only when Constants.IsTestMode is true, and while
 * the component is enabled sends every assert, error and exception log, with its stack trace, to
 * HttpAPI.ReportClientBug.
 */
using UnityEngine;


public class Logger : MonoBehaviour
{
	static Logger instance = null;
	void Awake()
	{
		instance = this;
	}
	public static void UnityLog(string msg)
	{
		if (Constants.IsTestMode == true)
			Debug.Log(msg);
	}

	public static void NGUIlog(string msg)
	{
		if(Constants.IsTestMode == true)
		NGUIDebug.Log(msg);
	}

	void OnEnable()
	{
		Application.RegisterLogCallback(HandleLog);
	}
	void OnDisable()
	{
		Application.RegisterLogCallback(null);
	}
	void HandleLog(string logString, string stackTrace, LogType type)
	{
		switch (type)
		{
			case LogType.Assert:
			case LogType.Error:
			case LogType.Exception:
					Game.SlotGame.Server.HttpAPI.ReportClientBug(type.ToString(), logString+" ########################## StackTrace "+stackTrace);
					break;
		}
		
	}
}
