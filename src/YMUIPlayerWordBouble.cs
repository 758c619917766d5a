/*
 * Shows timed speech bubbles over the local player and limits how often each one repeats. Each
 * frame it scans nearby tiles for an unremoved tile that yields a boss-room-key item, checks shown
 * depth against defense, and counts down pending cooldowns. AddWordBouble accepts a message index
 * only when no cooldown for it is running, records that cooldown, and starts a coroutine. After a
 * random delay of up to one second, the coroutine creates the bubble prefab under the popup root
 * with the localized text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Shared;
using YMPacket;

public class YMWordBoubleMessage
{
	public float					CurrentDelayTime;
	public YMWordBoubleIndex		WordBoubleIndex;
}

public class YMUIPlayerWordBouble : MonoBehaviour 
{
	/// <summary>
	/// Holds one entry per message index currently cooling down. Because AddWordBouble refuses an
	/// index already listed, each entry's DelayTime is the minimum gap between repeats of that
	/// message.
	/// </summary>
	List<YMWordBoubleMessage>			_WordBoubleMessageDelay = new List<YMWordBoubleMessage> ();

	void Update () 
	{
		YMLocalPlayerObject Player	= YMObjectManager.GetInstance().GetLocalPlayer();

		if( Player == null ) 
			return;

		// UpdateTile runs before UpdateMessageDelay, so a key cooldown that expires this frame
		// still blocks the scan until the next frame.
		UpdateTile( Player );
		UpdateDepth( Player );
		UpdateMessageDelay();
	}

	void UpdateMessageDelay()
	{
		// The loop runs backwards so RemoveAt doesn't shift entries not yet visited.
		for( int Index = _WordBoubleMessageDelay.Count - 1 ; Index > -1 ; Index-- )
		{
			_WordBoubleMessageDelay[ Index ].CurrentDelayTime -= YMManagerOfManager.DeltaTime;
			if( _WordBoubleMessageDelay[ Index ].CurrentDelayTime <= 0.0f )
			{
				_WordBoubleMessageDelay.RemoveAt( Index );
			}
		}
	}

	void UpdateTile( YMLocalPlayerObject Player )
	{
		for( int Index = 0 ; Index < _WordBoubleMessageDelay.Count ; Index++ )
		{
			// While the key message is cooling down the whole tile scan is skipped, since
			// AddWordBouble would refuse any hit anyway.
			if( _WordBoubleMessageDelay[Index].WordBoubleIndex == YMWordBoubleIndex.YMWBI_BOSS_ROOM_KEY )
				return;
		}

		YMMapManager MapManager			= YMMapManager.GetInstance();
		int MapMaxY						= MapManager.GetMapHeight();
		int MapMaxX						= MapManager.GetMapWidth();

		int Width						= 8;
		int Height						= 8;
		
		// The window is 8 columns by 9 rows, starting 4 rows above the player and counting down.
		// E.g. a player at (10,20) scans x 6..13 and y 24..16 before clamping to the map.
		int XStartPosition						= Player.GetCurrentPoint().x - Width / 2;
		int YStartPosition						= Player.GetCurrentPoint().y + Height / 2;
		int XEndPosition						= XStartPosition + Width;
		int YEndPosition						= 0;
		if( XStartPosition < 0 )
			XStartPosition						= 0;

		if( XEndPosition > MapMaxX )
			XEndPosition						= MapMaxX;
		
		YEndPosition							= YStartPosition - Height;
		if( YEndPosition < 0 )
			YEndPosition						= 0;
		
		if( YStartPosition > MapMaxY )
			YStartPosition						= MapMaxY - 1;
	
		YMPoint YTilePosition					= new YMPoint();
		YMItemTable YItemTable					= YMDataManager.GetInstance().GetData( YMDataTable.YMDT_ITEM ) as YMItemTable;
		int PlayerShowDepth						= 0;
		Dictionary< int , YMTile > _SortArray 	= new Dictionary< int , YMTile >();
		for( int YPosition = YStartPosition ; YPosition >= YEndPosition ; YPosition-- )
		{
			YTilePosition.y				= YPosition;
			PlayerShowDepth				= YTilePosition.y - 8 - 1 + (int)Player.AddDepth;

			for( int XPosition = XStartPosition ; XPosition < XEndPosition ; XPosition++ )
			{		
				YTilePosition.x					= XPosition;
				YMTile Tile	= MapManager.GetTile( YTilePosition );
				if( Tile == null ) continue;

				// A tile counts only if it is not removed, has item data with a positive
				// ReceiveItemID, and that ID is in the item table as a boss room key type.
				if( Tile.GetIsRemove() == false &&
				    Tile.ItemTileData != null &&
				    Tile.ItemTileData.ReceiveItemID > 0 &&
				    YItemTable.TableData.ContainsKey( Tile.ItemTileData.ReceiveItemID ) )
				{
					YMItemTable.ItemTableData ReceiveItemData = YItemTable.TableData[ Tile.ItemTileData.ReceiveItemID ];
					if( ReceiveItemData != null && ReceiveItemData.ItemType == YMPacket.YMItemType.YMIT_BOSS_ROOM_KEY )
					{
						//이상한 기운이 느껴지는 것 같은데?
						AddWordBouble( Player , YMWordBoubleIndex.YMWBI_BOSS_ROOM_KEY ,  30.0f );
					}
				}
			}
		}
	}

	void UpdateDepth( YMLocalPlayerObject Player )
	{
		int Defense							= Player.GetDefense();
		// The warning fires only when defense and depth are both positive and depth plus AddDepth
		// exceeds defense. E.g. depth 40, AddDepth 5 and defense 42 give 45 > 42, then a 5-second
		// cooldown.
		if( Defense > 0 && Player.GetDepth() > 0 )
		{
			int PlayerShowDepth					= Player.GetDepth() + (int)Player.AddDepth;
			if( PlayerShowDepth > Defense )
			{
				//압력 방어력이 부족해..
				AddWordBouble( Player , YMWordBoubleIndex.YMWBI_DEFENCE_WARNING , 5.0f );
			}
		}
	}

	public void AddWordBouble( YMGameObject Object , YMWordBoubleIndex Index ,float DelayTime )
	{
		// A repeat request for a cooling index returns early, so per-frame triggers yield one
		// bubble per cooldown period.
		for( int MessageIndex = 0 ; MessageIndex < _WordBoubleMessageDelay.Count ; MessageIndex++ )
		{
			if( _WordBoubleMessageDelay[MessageIndex].WordBoubleIndex == Index )
				return;
		}

		YMWordBoubleMessage WordBoublemessage 	= new YMWordBoubleMessage();
		WordBoublemessage.CurrentDelayTime		= DelayTime;
		WordBoublemessage.WordBoubleIndex		= Index;
		_WordBoubleMessageDelay.Add( WordBoublemessage );

		// The cooldown entry is added before the coroutine waits, so calls arriving during the
		// random delay are already refused.
		StartCoroutine( DelayWordBoubleMessage( Object , Index ));
	}

	IEnumerator DelayWordBoubleMessage( YMGameObject Object , YMWordBoubleIndex MessageIndex )
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.0f,1.0f));

		// If the popup root isn't found the bubble is dropped, but its cooldown entry stays and
		// still blocks repeats.
		GameObject uiRootObject = GameObject.Find( YMUIPopup.PopupRootName );
		if( uiRootObject == null ) yield break;
		Transform uiRoot = uiRootObject.transform;
		if( uiRoot == null ) yield break;

		// The instance is parented to the popup root at unit scale. ShowMessage then receives both
		// the text and the speaking object's GameObject.
		GameObject NewObject		= (GameObject)Instantiate( YMGlobalUI.GetInstance().UIWordBoublePrefab );
		NewObject.transform.parent	= uiRoot;
		NewObject.transform.localScale = new Vector3( 1.0f , 1.0f , 1.0f );
		
		YMWordBouble WordBouble	= NewObject.GetComponent<YMWordBouble>();
		if( WordBouble != null )
		{
			string Message		= GetMessageIndex( MessageIndex );
			WordBouble.ShowMessage( Message , Object.gameObject );
		}
	}

	string GetMessageIndex( YMWordBoubleIndex WordBoubleIndex )
	{
		// Each index maps to a string-table ID, with Korean text passed as GetString's second
		// argument. Indices not listed here get the literal "None Message".
		switch( WordBoubleIndex )
		{
		case  YMWordBoubleIndex.YMWBI_BOSS_ROOM_KEY:
			return YMDataManager.GetInstance().GetString( 8100 , "근처에서 이상한 기운이 느껴지는 것 같은데?" , YMLanguageType.Language );
			
		case YMWordBoubleIndex.YMWBI_DEFENCE_WARNING:
			return YMDataManager.GetInstance().GetString( 8101 , "압력 방어력이 부족해..." , YMLanguageType.Language );
		case YMWordBoubleIndex.YMWBI_NEED_BOSS_ROOM_KEY:
			return YMDataManager.GetInstance().GetString( 8102 , "열쇠가 필요해!! 이 근처에 숨겨져 있다고 들은 것 같아" , YMLanguageType.Language );
		case YMWordBoubleIndex.YMWBI_NONE_PORTAL:
			return YMDataManager.GetInstance().GetString( 8103 , "포탈을 사용할 수 없어" , YMLanguageType.Language );
		case YMWordBoubleIndex.YMWBI_TUTORIAL_MOVE:
			return YMDataManager.GetInstance().GetString( 8104, "좌.우로 이동해 보렴" , YMLanguageType.Language );
		case YMWordBoubleIndex.YMWBI_TUTORIAL_ROCKET:
			return YMDataManager.GetInstance().GetString( 8105, "부스터 기능을 사용해 보렴" , YMLanguageType.Language );
		case YMWordBoubleIndex.YMWBI_TUTORIAL_DRILL:
			return YMDataManager.GetInstance().GetString( 8106, "갈색 흙으로 가서 아래로 눌러 보렴" , YMLanguageType.Language );
		case YMWordBoubleIndex.YMWBI_TUTORIAL_PICKUP_ITEM:
			return YMDataManager.GetInstance().GetString( 8107, "돌 조각 10개 모아 오렴" , YMLanguageType.Language );
		case YMWordBoubleIndex.YMWBI_TUTORIAL_PICKUP_ITEM_COMPLETION:
			return YMDataManager.GetInstance().GetString( 8108, "돌조각을 다 모았다 돌아 가자" , YMLanguageType.Language );
		case YMWordBoubleIndex.YMWBI_TUTORIAL02_MONSTER_RANDOMBOX:
			return YMDataManager.GetInstance().GetString( 8109, "몬스터 한마리를 잡고 랜덤박스 1개, 돌 조각 10개를 구해 오렴" , YMLanguageType.Language );
		case YMWordBoubleIndex.YMWBI_TUTORIAL02_PICKUP_ITEM:
			return YMDataManager.GetInstance().GetString( 8110, "랜덤 박스를 획득했다." , YMLanguageType.Language );
		case YMWordBoubleIndex.YMWBI_TUTORIAL02_PICKUP_ITEM_COMPLETION:
			return YMDataManager.GetInstance().GetString( 8111, "이제 돌아가자" , YMLanguageType.Language );
		}
		
		return "None Message";
	}
}
