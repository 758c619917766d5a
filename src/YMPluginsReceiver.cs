/*
 * Finds or creates one receiver object that persists across scene loads, and passes incoming log
 * text and version strings to the debug log and the plugins manager.
 */
using UnityEngine;
using YMDebugDLL;

public class YMPluginsReceiver : MonoBehaviour
{
	private static YMPluginsReceiver _instance;

	/// <summary>
	/// Looks up an existing receiver first, and creates a new GameObject only when none exists in
	/// the scene.
	/// </summary>
	public static YMPluginsReceiver GetInstance()
	{
		if (_instance == null)
		{
			_instance = FindObjectOfType(typeof(YMPluginsReceiver)) as YMPluginsReceiver;
			if (!_instance) 
			{
				_instance = new GameObject ("YMPluginsReceiver").AddComponent(typeof(YMPluginsReceiver)) as YMPluginsReceiver;
				DontDestroyOnLoad(_instance);
			}
		}
		return _instance;
	}
	
	public void Initialize()
	{
	}

	private void AddUnityLog(string Log)
	{
		YMDebug.Log (YMLogType.YMLT_ERROR, "JavaLog AddUnityLog: " + Log);
	}
	
	/// <summary>
	/// Logs the version at error level, then stores it on the plugins manager singleton.
	/// </summary>
	private void VersionInfo(string Version)
	{
		YMDebug.Log (YMLogType.YMLT_ERROR, "VersionInfo: " + Version);
		YMPluginsManager.GetInstance().Version = Version;
	}
}
