/*
 * Single-player room scene built on YMRoomSceneBase. Entering clears the map through the base,
 * marks the room as single, and at once sends a map-select request for map 500 followed by a
 * start-game request. Each tick it shows a room model for the current character and rebuilds it
 * only when the character id changes. Replies to the two requests and game-server login results
 * are forwarded to the YMSingleMapSelectScene held by the scene manager; other types go to the
 * base dispatcher.
 */
using UnityEngine;

using Shared;
using YMPacket;

public class YMSingleRoomScene : YMRoomSceneBase 
{
	private GameObject			_RoomCharacterObject;
	/// <summary>
	/// -1 means no model has been built. Valid ids are positive, so the next positive id triggers a
	/// rebuild.
	/// </summary>
	private int			_RoomCharacterTableIndex = -1;
	
	public	YMSingleRoomScene()
	{		
	}
	
	public	override	bool		OnEnter	( YMScenes BeforeScene )
	{
		base.OnEnter( BeforeScene );
		_IsSingleRoom = true;
		
		// Both requests are sent back to back without waiting for the map-select reply.
		YMMMPacketSelectMap packet = new YMMMPacketSelectMap();
		
		packet.m_MapIndex = 500;
		
		MonoSingleton<YMMMServer>.Instance.Send( packet );
		
		YMMMPacketStartGame packet2 = new YMMMPacketStartGame();
		MonoSingleton<YMMMServer>.Instance.Send( packet2 );
		
		return	true;
	}
	
	public	override	void	OnExit	()
	{
		base.OnExit();
	}
	
	public void InitializeRoomCharacter()
	{
		// Resetting the index makes the next call with a positive id recreate the model, even for
		// the same character.
		_RoomCharacterTableIndex = -1;
	}
		
	public void UpdateRoomCharacter( int CharacterID )
	{
		
		// Non-positive ids and the id already shown return before GameObject.Find, so repeated
		// ticks with an unchanged character do no lookup work.
		if(CharacterID <= 0)
		{
			return;
		}
		
		if(CharacterID == _RoomCharacterTableIndex)
		{
			return;
		}
		
		GameObject parentObject = GameObject.Find("CharacterPosObject");
		if(parentObject == null)
		{
			return;
		}
		
		if(_RoomCharacterObject != null)
		{
			// The old model is removed before the new one is created. If creation then returns
			// null, the field is null and the index is unchanged, so the next tick tries again.
			YMManagerOfManager.GetInstance().RemoveObject( _RoomCharacterObject );
		}
		
		YMCharacterTable table = YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_CHARACTER ) as YMCharacterTable;
						
		// The prefab name is the table's CharacterPrefab plus "Room"; for example, "Hero" loads
		// "HeroRoom". CharacterID must be a key in TableData.
		string prefabName = table.TableData[CharacterID].CharacterPrefab+"Room";
		
		_RoomCharacterObject = YMManagerOfManager.GetInstance().CreateObject(prefabName);
		
		if(_RoomCharacterObject == null)
		{
			return;
		}
					
		_RoomCharacterObject.transform.parent = parentObject.transform;
			
		_RoomCharacterObject.transform.localPosition = Vector3.zero;
			
		_RoomCharacterObject.transform.localScale = new Vector3(1f, 1f);
		
		// The id is recorded only after the new model is created and attached.
		_RoomCharacterTableIndex = CharacterID;
	}
	
	public override void Tick( float	fDeltaTime )
	{
		base.Tick( fDeltaTime );
		
		// Runs every tick and reads the current character id from YMUserDataManager.
		YMCharacterTable.CharacterTableData table = YMUserDataManager.GetInstance().GetCurrentCharacterTableData();
		
		int characterID = table.CharacterID;
		
		UpdateRoomCharacter(characterID);
	}
	
	public override void OnGUI()
	{
	}
	
	public	void		SelectMap()
	{
		YMSceneManager.GetInstance().ChangeScene( YMScenes.YMS_SINGLE_MAP );
	}
	
	public override int ReceivePacket( int PacketType, byte[] RecvBuffer )
	{
		switch( PacketType )
		{
		case (int)YMMMPacketType.YMMMPT_SC_SELECT_MAP_RESULT:		return	MM_SCSelectMapResult( RecvBuffer );
		case (int)YMMMPacketType.YMMMPT_SC_GAME_START_RESULT:		return	MM_SCGameStartResult( RecvBuffer );
		case (int)YMGSPacketType.YMGSPT_SC_LOGIN_RESULT:			return	GS_SCLoginResult( RecvBuffer );
		}
		
		return base.ReceivePacket( PacketType, RecvBuffer );
	}
		
	public int MM_SCSelectMapResult( byte[] RecvBuffer )
	{
		// Uses the map select scene's handler through the scene manager. If GetScene gives no
		// YMSingleMapSelectScene, -1 is returned; the next two methods follow the same pattern.
		YMSingleMapSelectScene scene = YMSceneManager.GetInstance().GetScene(YMScenes.YMS_SINGLE_MAP) as YMSingleMapSelectScene;
		
		if(scene == null)
		{
			return -1;
		}
		
		return scene.MM_SCSelectMapResult( RecvBuffer );
	}
	
	public int MM_SCGameStartResult( byte[] RecvBuffer )
	{
		YMSingleMapSelectScene scene = YMSceneManager.GetInstance().GetScene(YMScenes.YMS_SINGLE_MAP) as YMSingleMapSelectScene;
		
		if(scene == null)
		{
			return -1;
		}
		
		return scene.MM_SCGameStartResult( RecvBuffer );
	}
	
	public int GS_SCLoginResult( byte[] RecvBuffer )
	{
		YMSingleMapSelectScene scene = YMSceneManager.GetInstance().GetScene(YMScenes.YMS_SINGLE_MAP) as YMSingleMapSelectScene;
		
		if(scene == null)
		{
			return -1;
		}
		
		return scene.GS_SCLoginResult( RecvBuffer );
	}
	
	/// <summary>
	/// Parses an insert-user packet and passes it to YMRoomManager; returns -1 if parsing fails and
	/// 0 otherwise.
	/// </summary>
	private int MM_SCInsertUserRoom( byte[] RecvBuffer )
	{
		YMMMPacketInsertUserRoom	packet = new YMMMPacketInsertUserRoom();
		
		if(!packet.ReadPacket( RecvBuffer ))
		{
			return -1;
		}
		
		YMRoomManager.GetInstance().InsertUserRoom( packet );
		
		return 0;
	}
}
