/*
 * Drives the in-game use-item button for one equip slot. Outside the tutorial it shows the
 * equipped item's remaining count and level, re-reads them on bag, saved-item and equip changes,
 * and removes those handlers in OnDestroy. Each frame it finds the local player's controller,
 * fills the cooldown sprite from the item's active effect and tracks holds. A short press passes
 * the click to the controller, while a hold past the delay opens the item shop popup, saving first
 * when the saved-item manager needs it. In the tutorial it shows no count and uses the table's
 * first item of its slot.
 */
using UnityEngine;
using Shared;
using YMPacket;
using YMDebugDLL;
using System.Collections.Generic;
using System.Text;

public class YMUIControlItemButton : MonoBehaviour
{

	public YMEquipType					EquipType;
	public UISprite						ItemSprite;
	public UILabel						ItemCountLabel;
	public UISprite						CooltimeSprite;
	public UILabel						ItemLevelLabel;
	public GameObject					EffectObjects;
	public UITweener					EffectTweener;
	public UISprite						BGEffectTime;
	public YMBagItemObject				CurrentBagItemObject;

	private string						ItemSptriteName;
	private YMEffectType				_EffectType = YMEffectType.YMET_NONE;
	private YMController				_Controller;
	private bool						_IsTutorial;
	private bool						_IsTutorialLockUseItem;

	/// <summary>
	/// Holds the last values drawn by UpdateItemCount; starting at -1 lets the first call with (0,
	/// 0) still redraw.
	/// </summary>
	private int							_BeforeItemCount = -1; 
	private int							_BeforeItemLevel = -1; 
	/// <summary>
	/// Stores Environment.TickCount in milliseconds when the button went down, or 0 while it is not
	/// held.
	/// </summary>
	private int							ItemButtonPressTime = 0;
	/// <summary>
	/// Sets the hold length in milliseconds after which the shop popup opens instead of the item
	/// being used.
	/// </summary>
	private int							_ShopPopupDelayTime = 2000;
	private bool						_EffectActive = false;
	private bool						_ShowPopup = false;

	[System.NonSerialized]
	public int							TestItemID;
	// Use this for initialization
	void Start()
	{
		ItemSptriteName = ItemSprite.spriteName;
		CooltimeSprite.fillAmount = 0.0f;
		_IsTutorial = YMRoomManager.GetInstance().IsTutorial();
		if(_IsTutorial)
		{
			UpdateTutorialBagItem();
			return;
		}

		UpdateBagItem();
		// Handlers are added only outside the tutorial, which is why OnDestroy returns early in
		// tutorial mode.
		EventDelegate.Add(YMBagManager.GetInstance().BagChange, UpdateBagItem);
		EventDelegate.Add(YMSaveItemManager.GetInstance().SaveItemChange, UpdateBagItem);
		EventDelegate.Add(YMUserDataManager.GetInstance().EquipChange, UpdateBagItem);
		EffectObjects.SetActive(false);
	}

	public void OnDestroy()
	{
		if(_IsTutorial)
		{
			return;
		}
		EventDelegate.Remove(YMBagManager.GetInstance().BagChange, UpdateBagItem);
		EventDelegate.Remove(YMSaveItemManager.GetInstance().SaveItemChange, UpdateBagItem);
		EventDelegate.Remove(YMUserDataManager.GetInstance().EquipChange, UpdateBagItem);
	}

	// Update is called once per frame
	void Update()
	{
		UpdateController();
		UpdateCoolTime();
		if(_IsTutorial)
		{
			UpdateTutorialBagItem();
			return;
		}
		UpdateClickEffect();
	}

	void UpdateController()
	{
		YMLocalPlayerObject PlayerObject = null;
		// In the tutorial the controller is fetched again every frame so that the item-use lock
		// follows the tutorial joystick controller.
		if(_IsTutorial)
		{
			PlayerObject = YMObjectManager.GetInstance().GetLocalPlayer();
			if(null == PlayerObject)
			{
				return;
			}
			_Controller = PlayerObject.GetController();
			if(null == _Controller)
			{
				return;
			}

			YMTutorialJoystickController JoystickC = _Controller as YMTutorialJoystickController;
			if(JoystickC)
			{
				_IsTutorialLockUseItem = JoystickC.LockUseItem;
			}
			return;
		}

		// Outside the tutorial the controller is fetched once and then kept.
		if(null != _Controller)
		{
			return;
		}
		PlayerObject = YMObjectManager.GetInstance().GetLocalPlayer();
		if(null != PlayerObject)
		{
			_Controller = PlayerObject.GetController();
		}
	}

	void UpdateCoolTime()
	{
		if(_EffectType == YMEffectType.YMET_NONE)
		{
			return;
		}

		YMLocalPlayerObject PlayerObject = YMObjectManager.GetInstance().GetLocalPlayer();
		if(null == PlayerObject)
		{
			return;
		}

		YMCharacterEffectManager CharEffectManager = PlayerObject.GetCharacterEffectManager();
		if(CharEffectManager.IsActive(_EffectType))
		{
			YMCharacterEffectBase CharEffect = CharEffectManager.GetCharacterEffect(_EffectType);
			// The fill is the ratio of the effect's active time to its total active time, so 3 out
			// of 10 gives 0.3.
			float RealCoolTime = CharEffect.ActiveTime() / CharEffect.TotalActiveTime();
			CooltimeSprite.fillAmount = RealCoolTime;
		}
		else
		{
			CooltimeSprite.fillAmount = 0.0f;
		}
	}
	void UpdateClickEffect()
	{
		if(ItemButtonPressTime == 0)
		{
			return;
		}
		if(_ShowPopup)
		{
			return;
		}

		// Measures how long the button has been held so far, in milliseconds.
		int TotalTime = System.Environment.TickCount - ItemButtonPressTime;

		// The hold effect appears after 200 ms, and its background then fills toward 1 at the
		// delay: 1000 ms of a 2000 ms delay gives 0.5.
		if(_EffectActive == false && System.Environment.TickCount > ItemButtonPressTime + 200)
		{
			_EffectActive = true;
			EffectObjects.SetActive(true);
			EffectTweener.ResetToBeginning();
			EffectTweener.PlayForward();
		}
		if(_EffectActive == true)
		{
			float fillAmount = (float)(TotalTime) / (float)(_ShopPopupDelayTime);
			BGEffectTime.fillAmount = fillAmount;
		}
		// _ShowPopup makes this branch run once per press, and ItemButtonPress clears it again.
		if(System.Environment.TickCount > ItemButtonPressTime + _ShopPopupDelayTime )
		{
			_ShowPopup = true;
			_EffectActive = false;
			EffectObjects.SetActive(false);
			// When a save is needed, the popup opens only from ItemShopSaveAckEvent once the save
			// reports success.
			if(YMSaveItemManager.GetInstance().IsNeedSave())
			{
				if(null != YMSaveManager.GetInstance())
				{
					YMDebug.Log(YMLogType.YMLT_ERROR, "Save Start");
					YMSaveManager.GetInstance().SaveNetworkMap(ItemShopSaveAckEvent);
				} else {
					YMDebug.Log(YMLogType.YMLT_NOTICE, "YMSaveManager.GetInstance() NULL ");
				}
				YMPauseManager.GetInstance().VisiblePauseObject(true);
			}
			else 
			{
				YMPauseManager.GetInstance().VisiblePauseObject(true);
				YMUIItemPopupInfo UIItemPopupInfo = new YMUIItemPopupInfo();
				UIItemPopupInfo.EquipType = EquipType;
				YMUIPopupManager.GetInstance().Popup(UIItemPopupInfo);
			}
		}
	}

	void UpdateTutorialBagItem()
	{
		ItemCountLabel.text = string.Empty;
		ItemLevelLabel.gameObject.SetActive(false);
		if(_IsTutorialLockUseItem)
		{
			// The disabled look uses the base sprite name with a "_Disable" suffix.
			ItemSprite.spriteName = ItemSptriteName + "_Disable";
		} else {
			ItemSprite.spriteName = ItemSptriteName;
		}

		if(EquipType == YMEquipType.YMUET_USE_ITEM_O2)
		{
			_EffectType = YMEffectType.YMET_HP;
		} 
		else if(EquipType == YMEquipType.YMUET_USE_ITEM_BOMB)
		{
			_EffectType = YMEffectType.YMET_BOMB;
		}
		else if(EquipType == YMEquipType.YMUET_USE_ITEM_DYNAMITE)
		{
			_EffectType = YMEffectType.YMET_DYNAMITE;
		}

		// The tutorial button uses the table's first use item of its slot type.
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		foreach(YMItemTable.ItemTableData ItemData in ItemTable.TableData.Values)
		{
			if(ItemData.ItemType == YMItemType.YMIT_USE_ITEM && ItemData.EquipType == EquipType)
			{
				TestItemID = ItemData.ItemID;
				break;
			}
		}
	}

	void UpdateBagItem()
	{
		// When no item is equipped in this slot, the count is shown as 0, which disables the
		// button.
		YMBagItemObject BagItemObject = GetTargetBagItem() as YMBagItemObject;
		if(null == BagItemObject)
		{
			CurrentBagItemObject = null;
			UpdateItemCount(0, 0);
			return;
		}

		CurrentBagItemObject = BagItemObject;
		// Uses already tracked by the saved-item manager are subtracted, so 5 owned with 2 used
		// shows 3.
		int UsedCount = YMSaveItemManager.GetInstance().GetUsedItem(BagItemObject.ItemUniqueID);
		int ItemCount = (int)CurrentBagItemObject.ItemCount - UsedCount;

		UpdateItemCount(ItemCount, CurrentBagItemObject.ItemTableData.ItemLevel);
		YMEffectTable EffectTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_EFFECT) as YMEffectTable;
		// An effect ID that is not in the effect table clears the effect type, which stops
		// cooldown updates.
		if(EffectTable.TableData.ContainsKey(CurrentBagItemObject.ItemTableData.EffectID))
		{
			_EffectType = EffectTable.TableData[CurrentBagItemObject.ItemTableData.EffectID].EffectType;
		} else {
			_EffectType = YMEffectType.YMET_NONE;
		}
	}

	YMBagItemObject GetTargetBagItem()
	{
		YMBagItemObject BagItemObject = null;
			YMUserEquipType YM_UserUseEquipType = YMGlobalFunc.GetEquipTypeToUserEquipType(EquipType);
			// Maps the slot to a user equip index and looks the equipped unique ID up in the bag;
			// when there is no such item the result is null.
			long ItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[(int)YM_UserUseEquipType];
			BagItemObject = YMBagManager.GetInstance().GetBagItem(ItemUniqueID);
		return BagItemObject;
	}

	void UpdateItemCount(int ItemCount, int ItemLevel)
	{
		// Skips the redraw when neither the count nor the level changed.
		if(ItemCount == _BeforeItemCount 
		   && ItemLevel == _BeforeItemLevel)
		{
			return;
		}
		_BeforeItemCount = ItemCount;
		_BeforeItemLevel = ItemLevel;

		ItemCountLabel.text = ItemCount.ToString("#,##0");
		StringBuilder sb = new StringBuilder();
		sb.Append("Lv. ");
		sb.Append(ItemLevel);
		ItemLevelLabel.text = sb.ToString();

		// A count of zero or below hides both labels and shows the disabled sprite.
		if(ItemCount <= 0)
		{
			ItemCountLabel.gameObject.SetActive(false);
			ItemSprite.spriteName = ItemSptriteName + "_Disable";
			ItemLevelLabel.gameObject.SetActive(false);
		} else {
			ItemCountLabel.gameObject.SetActive(true);
			ItemSprite.spriteName = ItemSptriteName;
			ItemLevelLabel.gameObject.SetActive(true);
		}
	}

	public void ItemClick()
	{
		if(_IsTutorial)
		{
			if(null != _Controller)
			{
				_Controller.ButtonClick(this);
			}
			return;
		}

		// Outside the tutorial, clicks are ignored while the last drawn count is zero or below.
		if(_BeforeItemCount <= 0)
		{
			return;
		}

		if(null != _Controller)
		{
			
			_Controller.ButtonClick(this);
		}
	}

	public void ItemButtonPress()
	{
		YMDebug.Log(YMLogType.YMLT_LOG, "ItemButtonPress");
		ItemButtonPressTime = System.Environment.TickCount;
		_ShowPopup = false;
	}

	public void ItemButtonDragOut()
	{
		YMDebug.Log(YMLogType.YMLT_LOG, "ItemButtonDragOut");
		// Dragging off the button cancels the hold, so neither the click nor the popup happens.
		ItemButtonPressTime = 0;
		if(_EffectActive == true)
		{
			_EffectActive = false;
			EffectObjects.SetActive(false);
		}
	}

	public void ItemButtonRelease()
	{
		YMDebug.Log(YMLogType.YMLT_LOG, "ItemButtonRelease");
		if(ItemButtonPressTime == 0)
		{
			return;
		}

		// Releasing within the delay counts as a click; after a longer hold, Update has already
		// handled the popup, so release only resets the state.
		if(System.Environment.TickCount <= ItemButtonPressTime + _ShopPopupDelayTime )
		{
			ItemClick();
		}
		ItemButtonPressTime = 0;

		if(_EffectActive == true)
		{
			_EffectActive = false;
			EffectObjects.SetActive(false);
		}
	}

	void ItemShopSaveAckEvent(bool IsSuccess)
	{
		// Opens the same item popup that UpdateClickEffect opens directly when no save is needed.
		if(IsSuccess)
		{
			YMUIItemPopupInfo UIItemPopupInfo = new YMUIItemPopupInfo();
			UIItemPopupInfo.EquipType = EquipType;
			YMUIPopupManager.GetInstance().Popup(UIItemPopupInfo);
		}
	}
}
