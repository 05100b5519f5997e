/*
 * Static helpers that add a "[class.function]" prefix when one is given and send each message to
 * Unity's console at info, warning or error level. Once Quit sets the shared flag, every call is
 * skipped.
 */
using System;
using UnityEngine;

/// <summary>
/// The client's log: each line names the class and function it comes from.
/// </summary>
public class HNLogger
{
	private static HNLogger instance;
	private static bool isQuit = false;

	public static HNLogger Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new HNLogger();
			}
			return instance;
		}
	}

	/// <summary>
	/// With neither class nor function given, the message is printed bare, with "null" for a null
	/// message. With either one given, the prefix is added: msg "x", cls "A", fn null gives "[A.]
	/// x".
	/// </summary>
	private static string Format(object msg, string cls, string fn)
	{
		if (cls == null && fn == null)
		{
			return msg == null ? "null" : msg.ToString();
		}
		return string.Format("[{0}.{1}] {2}", cls, fn, msg);
	}

	public static void Log(object msg, string cls = null, string fn = null)
	{
		if (!isQuit) Debug.Log(Format(msg, cls, fn));
	}

	public static void WarningInfo(object msg, string cls = null, string fn = null)
	{
		if (!isQuit) Debug.LogWarning(Format(msg, cls, fn));
	}

	public static void ErrorInfo(object msg, string cls = null, string fn = null)
	{
		if (!isQuit) Debug.LogError(Format(msg, cls, fn));
	}

	public static void LogError(string msg, Type type = null)
	{
		// Only the short type Name is used, for example "[HNLogger] msg".
		if (!isQuit) Debug.LogError(type == null ? msg : string.Format("[{0}] {1}", type.Name, msg));
	}

	public static void LogException(Exception e)
	{
		if (!isQuit) Debug.LogException(e);
	}

	/// <summary>
	/// Stops logging when the program quits.
	/// </summary>
	public static void Quit()
	{
		isQuit = true;
	}
}
