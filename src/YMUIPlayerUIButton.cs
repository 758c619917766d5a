/*
 * Positions and runs a row of item buttons near the player, then turns a click into item use.
 * PlayUIButton projects the player position plus OffsetPos through the game camera to screen space
 * and back through the UI camera, copies only y, then shows itself and plays each child. Child
 * buttons report clicks to ItemClick, which closes the row and uses a held item. A portal item
 * whose effect is already active first gets a yes/no box, whose yes callback is ForceUsePortal.
 * Outside the tutorial, a successful use is recorded with the save-item manager.
 */
using UnityEngine;
using System.Collections.Generic;

public class YMUIPlayerUIButton : MonoBehaviour 
{
	public List<YMUIPlayerUIButtonObject> UIButtonObjects;

	public Vector3 OffsetPos;

	UIRoot _UIRoot;

	/// <summary>
	/// Holds the item chosen by the last ItemClick, so the deferred ForceUsePortal callback can use
	/// it after the dialog closes.
	/// </summary>
	int _CurrentItemID = 0;
	long _CurrentItemUniqueID = 0l;

	bool _IsTutorial = false;

	public bool IsOpen { get; private set; }

	void Start()
	{
		_IsTutorial = YMRoomManager.GetInstance().IsTutorial();

		for(int i = 0; i < UIButtonObjects.Count; i++)
		{
			// Each child needs this back-reference before its ItemClick can forward anything.
			UIButtonObjects[i].SetUIPlayerUIButton(this);
		}

		_UIRoot = NGUITools.FindInParents<UIRoot>( gameObject );
	}

	public void PlayUIButton( Vector3 PlayerPos )
	{
		Vector3 CharacterPos = PlayerPos + OffsetPos;

		tk2dCamera _TK2DCamera = YMCameraManager.GetInstance().GetCamera();

		//월드좌표->스크린좌표
		Vector3 objScreenPos = _TK2DCamera.ScreenCamera.WorldToScreenPoint( CharacterPos );

		//스크린좌표->ui앵커월드좌표.
		Vector3 objStartPostoUICamera = UICamera.mainCamera.ScreenToWorldPoint( objScreenPos );

		//일반 캐릭터에서 했던것처럼 한 뒤 y만 변경. y변경은 해상도별로 조절해서..
		Vector3 FinalPosition = transform.position;
		// Only y follows the player; x and z keep the object's own placement.
		FinalPosition.y = objStartPostoUICamera.y;
		transform.position = FinalPosition;

		gameObject.SetActive( true );

		for(int i = 0; i < UIButtonObjects.Count; i++)
		{
			UIButtonObjects[i].Play();
		}

		IsOpen = true;
	}

	public void ItemClick( int ItemCount, int ItemID, long ItemUniqueID )
	{
		gameObject.SetActive( false );
		IsOpen = false;

		for(int i = 0; i < UIButtonObjects.Count; i++)
		{
			UIButtonObjects[i].CloseUIButton();
		}

		YMDebugDLL.YMDebug.Log( YMDebugDLL.YMLogType.YMLOG_USER, "ItemID: " + ItemID );

		// The row is closed and the click logged even for an empty slot; a count of zero or less
		// stops here without using anything.
		if( 0 >= ItemCount )
			return;

		YMLocalPlayerObject brickObject = YMObjectManager.GetInstance().GetLocalPlayer();
		if( null == brickObject )
			return;

		_CurrentItemID = ItemID;
		_CurrentItemUniqueID = ItemUniqueID;
		if( true == IsPortal( ItemID ) )
		{
			YMPortalEffect PortalEffect = brickObject.GetCharacterEffectManager().GetCharacterEffect( YMPacket.YMEffectType.YMET_PORTAL ) as YMPortalEffect;
			if( PortalEffect.IsActive() )
			{
				YMUIPopupManager.GetInstance().MessageBoxYesOrNo( YMDataManager.GetInstance().GetString( 34, "알림", YMLanguageType.Language ), YMDataManager.GetInstance().GetString( 160, "포탈을 사용하면 기존 포탈이 사라집니다.\n사용하시겠습니까?", YMLanguageType.Language ), ForceUsePortal, null, false );
			}
			else
			{
				UserItem( YMUserDataManager.GetInstance().USN, _CurrentItemID, _CurrentItemUniqueID );
			}
		}
		else
		{
			UserItem( YMUserDataManager.GetInstance().USN, _CurrentItemID, _CurrentItemUniqueID );
		}
	}

	void UserItem( long USN, int ItemID, long ItemUniqueID )
	{
		YMLocalPlayerObject brickObject = YMObjectManager.GetInstance().GetLocalPlayer();
		if( null == brickObject )
			return;

		//튜토리얼이면 바로 아이템 사용.
		if( _IsTutorial )
		{
			// In the tutorial the return value is ignored and no use is recorded, so no stored
			// count is reduced.
			brickObject.UseItem( YMUserDataManager.GetInstance().USN, ItemID, 0, true );
			return;
		}

		//아이템 사용 처리 후 서버에 저장 요청
		if( brickObject.UseItem( YMUserDataManager.GetInstance().USN, ItemID, 0, true ) )
		{
			YMSaveItemManager.GetInstance().UsedItem( ItemUniqueID, 1 );
		}
	}

	bool IsPortal( int ItemID )
	{
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_ITEM ) as YMItemTable;
		if( false == ItemTable.TableData.ContainsKey( ItemID ) )
		{
			return false;
		}
		
		int EffectID = ItemTable.TableData[ItemID].EffectID;
		
		YMEffectTable table = YMDataManager.GetInstance().GetData( Shared.YMDataTable.YMDT_EFFECT ) as YMEffectTable;
		if( false == table.TableData.ContainsKey( EffectID ) )
		{
			return false;
		}
		
		if( YMPacket.YMEffectType.YMET_PORTAL != table.TableData[ EffectID ].EffectType )
			return false;

		return true;
	}

	void ForceUsePortal( GameObject Object )
	{
		UserItem( YMUserDataManager.GetInstance().USN, _CurrentItemID, _CurrentItemUniqueID );
	}

	public void CancelClick()
	{
		gameObject.SetActive( false );
		IsOpen = false;

		for(int i = 0; i < UIButtonObjects.Count; i++)
		{
			UIButtonObjects[i].CloseUIButton();
		}
	}
}
