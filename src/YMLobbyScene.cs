/*
 * Lobby scene state whose entry loads the Unity level named YMLobbyScene.
 */
using UnityEngine;

using Shared;
using YMPacket;

public class YMLobbyScene : YMBaseScene {

	public	YMLobbyScene()
	{
	}
	
	public	override	bool		OnEnter	( YMScenes BeforeScene )
	{
		Application.LoadLevel("YMLobbyScene");
		return	true;
	}
}
