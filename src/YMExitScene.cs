/*
 * On entry, loads the exit level, sends a terminate packet if the server is connected, saves
 * settings and ends the plugin session. The quit coroutine then waits briefly, disconnects and
 * quits.
 */
using UnityEngine;
using System.Collections.Generic;
using Shared;
using YMDataType;

public class YMExitScene : YMBaseScene
{
	public YMExitScene()
	{
	}

	public override bool OnEnter(YMScenes BeforeScene)
	{
		Application.LoadLevel("100_YMExitScene");

		if(MonoSingleton<YMMMServer>.Instance.IsConnected()) {
			YMPacket.YMPacketTerminateClient YMPacketTerminateClient = new YMPacket.YMPacketTerminateClient();
			MonoSingleton<YMMMServer>.Instance.Send(YMPacketTerminateClient);
		}

		YMSettingManager.GetInstance().SaveSetting();
		// This scene class is not a MonoBehaviour, so the coroutine runs on the
		// manager-of-managers component instead.
		YMManagerOfManager.GetInstance().StartCoroutine(Quit());
		
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Common.endSession();

		return true;
	}

	System.Collections.IEnumerator Quit()
	{
		yield return new WaitForSeconds(0.3f);

		YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_ERROR, "Application.Quit()");
		MonoSingleton<YMMMServer>.Instance.Disconnect();
		while(true) {
			if(MonoSingleton<YMMMServer>.Instance.IsConnected()) {
				yield return new WaitForSeconds(0.1f);
			}

			Application.Quit();
			break;
		}
	}
}
