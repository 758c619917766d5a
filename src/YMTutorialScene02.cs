/*
 * Runs the second tutorial as a queue of steps, one at a time. Update takes the head of
 * TutorialList, stores its type in _CurrentSchedule and starts the coroutine whose method name
 * equals that type's name. Each step sets _CurrentSchedule back to None when it ends, which lets
 * Update start the next one. Steps guide the player by showing the step's prefab, highlighting a
 * button through UISelectionObject, and polling popups, bag counts or equipment until the expected
 * action has happened. Fields carry state between steps: joystick locks, the cached spaceship
 * background, the character popup and the _IsHome trigger flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Shared;
using YMPacket;
using YMDebugDLL;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;

public class YMTutorialScene02 : YMTutorialSceneBase
{
	/// <summary>
	/// Steps in run order; Update removes each entry as it starts it, so the list ends empty.
	/// </summary>
	public List<YMTutorailSceneInfo02> TutorialList;
	/// <summary>
	/// None means no step is running; a step that never resets it to None stops the queue.
	/// </summary>
	YMTutorailSceneType02 _CurrentSchedule = YMTutorailSceneType02.None;
	YMTutorailSceneInfo02 _CurrentScheduleInfo = null;

	YMTutorialJoystickController _TutorialJoystickController = null;

	/// <summary>
	/// Set and cleared by the trigger callbacks at the end of the class; PickupItem waits on it.
	/// </summary>
	bool _IsHome = false;
	YMBGGameObject _SpaceshipBGObject = null;

	YMUICharacterInfoPopup _UICharacterPopup = null;
	YMUITutorialMission _UITutorialMission = null;

	/// <summary>
	/// Item IDs the steps check in the bag: the random box (target 1), the rock item (target 10)
	/// and the crafted item.
	/// </summary>
	public int RandomBoxItemID = 1999;
	public int ItmeID = 900;
	public int ComposeItemID = 1998;

	/// <summary>
	/// Resources path of the mission panel that PickupItem creates once and keeps in
	/// _UITutorialMission.
	/// </summary>
	string _UITutorialMissionPath = "Prefabs/Scenes/Game/UI/UITutorialMission01";


	protected override void Start()
	{
		base.Start();

		SettingGameUI();
	}

	/// <summary>
	/// Later steps re-enable only the menu button (UseRandombox, MakeItem, EnchantItem), and
	/// SelectSpaceshipMap disables it again.
	/// </summary>
	void SettingGameUI()
	{
		// 기존 메뉴 버튼 사용 못하게
		YMGameUIList.Instance.UIMenuOpenButton.enabled = false;
		YMGameUIList.Instance.UIUserInfoButton.enabled = false;
		YMGameUIList.Instance.UIStaminaButton.enabled = false;
		YMGameUIList.Instance.UICoinButton.enabled = false;
		YMGameUIList.Instance.UIChatObject.gameObject.SetActive(false);
	}

	void Update()
	{
		if(_TutorialJoystickController == null) {
			_TutorialJoystickController = CreateTutorialJoystickController();
			// Null until the local player's Start has made the joystick; the steps use it.
			if(_TutorialJoystickController == null) {
				return;
			}
		}

		// The spaceship background is made unpickable as soon as it is found, and picking stays
		// off until SelectSpaceshipMap turns it back on.
		if(_SpaceshipBGObject == null) {
			YMGameObject Obj = GetBGObject(Shared.YMObjectType.YMOT_BG_SPACESHIP);
			if(Obj != null) {
				_SpaceshipBGObject = Obj as YMBGGameObject;
			}

			if(_SpaceshipBGObject != null) {
				_SpaceshipBGObject.IsSkipPicking = true;
			}
		}


		if(TutorialList.Count <= 0) {
			return;
		}

		// A running step owns _CurrentSchedule until it resets it, so no second step can start
		// meanwhile.
		if(_CurrentSchedule != YMTutorailSceneType02.None) {
			return;
		}

		_CurrentScheduleInfo = TutorialList.First();
		TutorialList.RemoveAt(0);

		_CurrentSchedule = _CurrentScheduleInfo.SceneType;
		// StartCoroutine with a string starts the method of that name, so every step type name
		// must match one of the IEnumerator methods here, such as UseRandombox.
		StartCoroutine(_CurrentSchedule.ToString());
	}

	/// <summary>
	/// Locks drill, rocket and item use while the guide is shown, then unlocks only item use; drill
	/// and rocket stay locked until PickupItem frees them.
	/// </summary>
	IEnumerator UseItemDesc()
	{
		_TutorialJoystickController.LockDrill = true;
		_TutorialJoystickController.LockRocket = true;
		_TutorialJoystickController.LockUseItem = true;

		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		// Ends once the guide object is destroyed, which Unity's overloaded null check reports as
		// null; the same wait follows every guide prefab below.
		while(NewObject != null) {
			yield return null;
		}

		_TutorialJoystickController.LockUseItem = false;

		YMLocalPlayerObject LocalPlayerObject = YMObjectManager.GetInstance().GetLocalPlayer();
		Vector3 Offset = new Vector3(0.0f, 35.0f, 0.0f);
		// Points a click effect at the local player, raised by the offset.
		ShowWorldClickEffect(LocalPlayerObject.gameObject, Offset);

		YMUIPlayerUIButton UIPlayerUIButton = GetPlayerUIButton();
		// Waits for the player button menu to open, hides the effect, then waits for it to close
		// before a final three-second pause.
		while(true) {
			if(UIPlayerUIButton.IsOpen == false) {
				yield return null;// 열릴때까지 대기
			} else {
				break;
			}
		}
		_WorldClickEffect.SetActive(false);
		while(true) {
			if(UIPlayerUIButton.IsOpen) {
				yield return null;// 닫힐때까지 대기
			} else {
				break;
			}
		}

		yield return new WaitForSeconds(3.0f);
			
		_CurrentSchedule = YMTutorailSceneType02.None;
	}

	/// <summary>
	/// Returns null when the current scene is not a YMGameScene or has no UI scene.
	/// </summary>
	YMUIPlayerUIButton GetPlayerUIButton()
	{
		YMGameScene GameScene = YMSceneManager.GetInstance().GetCurrentScene() as YMGameScene;
		if(GameScene == null) {
			return null;
		}

		if(GameScene.UIGameScene == null) {
			return null;
		}

		return GameScene.UIGameScene.UIPlayerUIButton;
	}

	IEnumerator PickupItem()
	{
		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		while(NewObject != null) {
			yield return null;
		}

		_TutorialJoystickController.LockDrill = false;
		_TutorialJoystickController.LockRocket = false;

		// Created only if missing and kept in the field, so running this step again reuses the
		// panel.
		if(_UITutorialMission == null) {
			GameObject PortalObject = YMManagerOfManager.GetInstance().CreateObject(_UITutorialMissionPath);
			_UITutorialMission = PortalObject.GetComponent<YMUITutorialMission>();
			
			Transform UIRoot = GameObject.Find(YMUIPopup.PopupRootName).transform;
			_UITutorialMission.transform.parent = UIRoot;
			_UITutorialMission.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		// A kill is detected by the monster count changing from this snapshot, not by counting
		// kills: five at start and four now marks the mission done.
		int TotalMonsterCount = YMObjectManager.GetInstance().GetMonsterObjects().Count;
		int CurrentMonsterCount = TotalMonsterCount;
		bool KillMonster = false;
		bool PickupRandomBox = false;
		bool PickupRockItem = false;
		// Each frame, only the unfinished missions are rechecked and their texts refreshed; the
		// loop ends when all three are complete.
		while(KillMonster == false
			|| PickupRandomBox == false
			|| PickupRockItem == false) {

			ShowWordBouble(YMWordBoubleIndex.YMWBI_TUTORIAL02_MONSTER_RANDOMBOX, YMObjectType.YMOT_BG_COWBOY);

			if(PickupRandomBox == false) {
				// The random-box text reads "(0/1)" until at least one box is counted.
				int RandomBoxCount = GetItemCount(RandomBoxItemID);
				if(_UITutorialMission) {
					string Text = YMDataManager.GetInstance().GetString(8152, "랜덤박스 획득 ({0}/{1})", YMLanguageType.Language);
					_UITutorialMission.SetMissionText(1, string.Format(Text, RandomBoxCount, 1));
				}
				if(RandomBoxCount >= 1) {
					PickupRandomBox = true;
					if(_UITutorialMission) {
						_UITutorialMission.SetMissionCompletion(1);
					}
					if(KillMonster == false) {
						ShowWordBouble(YMWordBoubleIndex.YMWBI_TUTORIAL02_PICKUP_ITEM, YMObjectType.YMOT_LOCAL_PLAYER);
					}
				}
			}

			if(PickupRockItem == false) {
				int ItemCount = GetItemCount(ItmeID);
				if(_UITutorialMission) {
					string Text = YMDataManager.GetInstance().GetString(8151, "돌 획득하기 ({0}/{1})", YMLanguageType.Language);
					_UITutorialMission.SetMissionText(2, string.Format(Text, ItemCount, 10));
				}

				// With 7 rocks in the bag and 3 newly gained, GetItemCount returns 10 and the
				// mission completes.
				if(ItemCount >= 10) {
					PickupRockItem = true;
					_UITutorialMission.SetMissionCompletion(2);
				}
			}

			if(KillMonster == false) {
				CurrentMonsterCount = YMObjectManager.GetInstance().GetMonsterObjects().Count;

				if(_UITutorialMission) {
					string Text = YMDataManager.GetInstance().GetString(8150, "몬스터 사냥 ({0}/{1})", YMLanguageType.Language);
					_UITutorialMission.SetMissionText(0, string.Format(Text, 0, 1));
				}

				if(CurrentMonsterCount != TotalMonsterCount) {
					KillMonster = true;
					string Text = YMDataManager.GetInstance().GetString(8150, "몬스터 사냥 ({0}/{1})", YMLanguageType.Language);
					_UITutorialMission.SetMissionText(0, string.Format(Text, 1, 1));
					_UITutorialMission.SetMissionCompletion(0);
				}
			}

			yield return null;
		}

		ShowWordBouble(YMWordBoubleIndex.YMWBI_TUTORIAL02_PICKUP_ITEM_COMPLETION, YMObjectType.YMOT_LOCAL_PLAYER);

		// After all missions, waits for the trigger to set _IsHome.
		while(true) {
			if(_IsHome == false) {
				yield return null;
			} else {
				break;
			}
		}

		_CurrentSchedule = YMTutorailSceneType02.None;
	}

	/// <summary>
	/// Adds the item's bag stack to any newly gained minerals with the same ID. For example, 3 in
	/// the bag plus 2 new gives 5, and an item in neither gives 0.
	/// </summary>
	int GetItemCount(int ItemID)
	{
		int Count = 0;
		YMBagItemObject BagItem = YMBagManager.GetInstance().GetSameItem(ItemID);
		if(BagItem != null) {
			Count = (int)BagItem.ItemCount;
		}
		
		Dictionary<int, YMBagItemObject> MineraObjects = YMSaveItemManager.GetInstance().GetNewMineras();
		if(MineraObjects.ContainsKey(ItemID)) {
			Count += (int)MineraObjects[ItemID].ItemCount;
		}

		return Count;
	}

	/// <summary>
	/// Guides the player from the menu button into the bag and through using the random box.
	/// </summary>
	IEnumerator UseRandombox()
	{
		YMGameUIList.Instance.UIMenuOpenButton.enabled = true;

		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		while(NewObject != null) {
			yield return null;
		}

		yield return StartCoroutine(UISelectionObject(YMGameUIList.Instance.UIMenuOpenButton));

		YMUIMenu UIMenu = YMGameUIList.Instance.UIMenuObject.GetComponent<YMUIMenu>();
		while(true) {
			if(UIMenu.IsOpen == false) {
				yield return null;// 열릴때까지 대기
			} else {
				break;
			}
		}

		UIRemoveSelectionObject();
		while(true) {
			if(UIMenu.IsOpen == false) {
				yield return null;// 열릴때까지 대기
			} else {
				break;
			}
		}

		yield return StartCoroutine(UISelectionObject(UIMenu.BagButton));

		yield return new WaitForSeconds(0.3f);

		YMGameUIList.Instance.UIMenuObject.SetActive(false);
		YMGameUIList.Instance.UIMenuObject.SetActive(true);

		YMUIBagPopup UIBagPopup = null;
		// Polls the top popup each frame until it is the bag popup, then clears the highlight.
		while(UIBagPopup == null) {
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if(UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == YMPopupType.YMPT_BAG) {
				UIRemoveSelectionObject();
				UIBagPopup = UIPopup as YMUIBagPopup;
				break;
			} else {
				yield return null;
			}
		}

		// Opens the item tab and preselects the random box so the highlighted use button acts on
		// it.
		UIBagPopup.TabClick((int)YMUIBagTabType.ITEM);
		UIBagPopup.SelectTabItem(RandomBoxItemID);
		
		yield return StartCoroutine(UISelectionObject(UIBagPopup.UIUseButton));

		// Done once GetSameItem returns null, meaning no random box remains in the bag.
		YMBagItemObject RandomBoxBagItem = YMBagManager.GetInstance().GetSameItem(RandomBoxItemID);
		while(RandomBoxBagItem != null) {
			RandomBoxBagItem = YMBagManager.GetInstance().GetSameItem(RandomBoxItemID);
			yield return null;
		}

		UIRemoveSelectionObject();
		yield return StartCoroutine(UISelectionObject(UIBagPopup.CloseButton));

		// Waits until the player has closed the bag popup and it has been destroyed.
		while(UIBagPopup != null) {
			yield return null;
		}

		UIRemoveSelectionObject();

		_CurrentSchedule = YMTutorailSceneType02.None;
	}

	/// <summary>
	/// Empties the equip slots first, then guides menu, character, drill slot, mineral popup, new
	/// card and compose, and waits until a crafted item is counted.
	/// </summary>
	IEnumerator MakeItem()
	{
		YMGameUIList.Instance.UIMenuOpenButton.enabled = true;

		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		while(NewObject != null) {
			yield return null;
		}

		yield return StartCoroutine(UnEquipItems());

		yield return StartCoroutine(UISelectionObject(YMGameUIList.Instance.UIMenuOpenButton));

		YMUIMenu UIMenu = YMGameUIList.Instance.UIMenuObject.GetComponent<YMUIMenu>();
		while(true) {
			if(UIMenu.IsOpen == false) {
				yield return null;// 열릴때까지 대기
			} else {
				break;
			}
		}

		UIRemoveSelectionObject();
		while(true) {
			if(UIMenu.IsOpen == false) {
				yield return null;// 열릴때까지 대기
			} else {
				break;
			}
		}

		yield return StartCoroutine(UISelectionObject(UIMenu.CharacterButton));
		// Kept in a field because SelectSpaceshipMap closes this popup later.
		while(_UICharacterPopup == null) {
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if(UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == YMPopupType.YMPT_CHARACTER_INFO) {
				UIRemoveSelectionObject();
				_UICharacterPopup = UIPopup as YMUICharacterInfoPopup;
				yield return StartCoroutine(UISelectionObject(_UICharacterPopup.EquipDrillButton));
				break;
			} else {
				yield return null;
			}
		}

		YMUIMineralPopup UIMineralPopup = null;
		while(UIMineralPopup == null) {
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if(UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == YMPopupType.YMPT_MINERAL) {
				UIRemoveSelectionObject();
				UIMineralPopup = UIPopup as YMUIMineralPopup;
				break;
			} else {
				yield return null;
			}
		}

		yield return StartCoroutine(UISelectionObject(UIMineralPopup.NewCardButton));

		YMUIComposePopup UIComposePopup = null;
		while(UIComposePopup == null) {
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if(UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == YMPopupType.YMPT_COMPOSE) {
				UIRemoveSelectionObject();
				UIComposePopup = UIPopup as YMUIComposePopup;
				break;
			} else {
				yield return null;
			}
		}

		yield return StartCoroutine(UISelectionObject(UIComposePopup.ComposeButton));

		int ComposeItemCountCount = 0;
		// Polls each frame until GetItemCount sees at least one crafted item.
		while(ComposeItemCountCount == 0) {
			ComposeItemCountCount = GetItemCount(ComposeItemID);
			yield return null;
		}
			
		UIRemoveSelectionObject();
		yield return StartCoroutine(UISelectionObject(UIComposePopup.CloseButton));

		while(UIComposePopup != null) {
			yield return null;
		}
		
		UIRemoveSelectionObject();

		_CurrentSchedule = YMTutorailSceneType02.None;
	}

	/// <summary>
	/// Clears slots 0, 1 and 2 in turn. For each slot holding a positive unique ID it sends an
	/// unequip request and polls the user info until that slot reads zero or less, so each request
	/// goes out only after the previous one is reflected.
	/// </summary>
	IEnumerator UnEquipItems()
	{
		long ItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[0];
		if(ItemUniqueID > 0) {
			YMMMPacketUserUnEquipItemReq MMPacketUserUnEquipItemReq = new YMMMPacketUserUnEquipItemReq();
			MMPacketUserUnEquipItemReq.m_UnEquipItemUniqueID = ItemUniqueID;
			MonoSingleton<YMMMServer>.Instance.Send(MMPacketUserUnEquipItemReq);
		}

		while(ItemUniqueID > 0) {
			ItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[0];
			yield return null;
		}

		ItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[1];
		if(ItemUniqueID > 0) {
			YMMMPacketUserUnEquipItemReq MMPacketUserUnEquipItemReq = new YMMMPacketUserUnEquipItemReq();
			MMPacketUserUnEquipItemReq.m_UnEquipItemUniqueID = ItemUniqueID;
			MonoSingleton<YMMMServer>.Instance.Send(MMPacketUserUnEquipItemReq);
		}

		while(ItemUniqueID > 0) {
			ItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[1];
			yield return null;
		}

		ItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[2];
		if(ItemUniqueID > 0) {
			YMMMPacketUserUnEquipItemReq MMPacketUserUnEquipItemReq = new YMMMPacketUserUnEquipItemReq();
			MMPacketUserUnEquipItemReq.m_UnEquipItemUniqueID = ItemUniqueID;
			MonoSingleton<YMMMServer>.Instance.Send(MMPacketUserUnEquipItemReq);
		}

		while(ItemUniqueID > 0) {
			ItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[2];
			yield return null;
		}
	}

	/// <summary>
	/// Guides leveling the crafted item by feeding it rocks, then equipping it in slot 0.
	/// </summary>
	IEnumerator EnchantItem()
	{
		YMGameUIList.Instance.UIMenuOpenButton.enabled = true;

		int ItemCount = GetItemCount(ItmeID);
		// With fewer than ten rocks the step stops and resets _CurrentSchedule, so the
		// queue advances.
		if(ItemCount < 10) {
			_CurrentSchedule = YMTutorailSceneType02.None;
			yield break;
		}

		// 돌 강화하기
		YMUIMineralPopup UIMineralPopup = null;
		// Waits for the mineral popup to be on top; unlike most waits there is no highlight to
		// clear here.
		while(UIMineralPopup == null) {
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if(UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == YMPopupType.YMPT_MINERAL) {
				UIMineralPopup = UIPopup as YMUIMineralPopup;
				break;
			} else {
				yield return null;
			}
		}

		YMUIMineralItemCardObject UIMineralItemCardObject = UIMineralPopup.GetMineralItemCardObject(ComposeItemID, 1);
		// With no card for the crafted item, the step closes the mineral popup and ends without
		// enchanting.
		if(UIMineralItemCardObject == null) {

			yield return StartCoroutine(UISelectionObject(UIMineralPopup.CloseButton));
			
			while(UIMineralPopup != null) {
				yield return null;
			}
			
			UIRemoveSelectionObject();
			_CurrentSchedule = YMTutorailSceneType02.None;
			yield break;
		}

		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		while(NewObject != null) {
			yield return null;
		}

		yield return StartCoroutine(UISelectionObject(UIMineralItemCardObject.EnchantButton));

		YMUIMineralEnchantPopup UIMineralEnchantPopup = null;
		while(UIMineralEnchantPopup == null) {
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if(UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == YMPopupType.YMPT_MINERAL_ENCHANT) {
				UIRemoveSelectionObject();
				UIMineralEnchantPopup = UIPopup as YMUIMineralEnchantPopup;
				break;
			} else {
				yield return null;
			}
		}

		// Waits for the enchant popup to reach its level-up tab before choosing the material.
		while(UIMineralEnchantPopup.CurrentTabType != YMUIMineralEnchantTabType.MINERAL_LEVEL_UP) {
			yield return null;
		}

		// Sets the rock as the material to pick and yields one frame before highlighting the first
		// item button.
		UIMineralEnchantPopup.UITabLevelUp.SelectItemID = ItmeID;
		yield return null;

		yield return StartCoroutine(UISelectionObject(UIMineralEnchantPopup.UITabLevelUp.FristItemButton));

		YMUISelectPopup UISelectPopup = null;
		while(UISelectPopup == null) {
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if(UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == YMPopupType.YMPT_SELECT) {
				UIRemoveSelectionObject();
				UISelectPopup = UIPopup as YMUISelectPopup;
				break;
			} else {
				yield return null;
			}
		}

		yield return StartCoroutine(UISelectionObject(UISelectPopup.AllSelectButton));
		// The highlight moves to OK only after the select popup reports that everything is
		// selected.
		while(UISelectPopup.IsAllSelect == false) {
			yield return null;
		}

		UIRemoveSelectionObject();
		yield return StartCoroutine(UISelectionObject(UISelectPopup.OKButton));

		while(UISelectPopup != null) {
			yield return null;
		}

		UIRemoveSelectionObject();
		yield return StartCoroutine(UISelectionObject(UIMineralEnchantPopup.UITabLevelUp.LevelUpButton));

		int ItemExp = 0;
		// A positive Exp on the crafted item confirms the level-up; if the item has vanished the
		// step ends and the queue advances.
		while(ItemExp <= 0) {
			YMBagItemObject BagItemObject = YMBagManager.GetInstance().GetSameItem(ComposeItemID);
			if(BagItemObject == null) {
				_CurrentSchedule = YMTutorailSceneType02.None;
				yield break;
			}

			ItemExp = BagItemObject.Exp;
			yield return null;
		}

		UIRemoveSelectionObject();
		yield return StartCoroutine(UISelectionObject(UIMineralEnchantPopup.CloseButton));
		
		while(UIMineralEnchantPopup != null) {
			yield return null;
		}
		
		UIRemoveSelectionObject();

		yield return StartCoroutine(UISelectionObject(UIMineralItemCardObject.EquipButton));

		long ItemUniqueID = 0;
		// Equipping is confirmed once slot 0 holds a positive unique ID.
		while(ItemUniqueID <= 0) {
			ItemUniqueID = YMUserDataManager.GetInstance().UserInfo.EquipItem[0];
			yield return null;
		}

		UIRemoveSelectionObject();
		yield return StartCoroutine(UISelectionObject(UIMineralPopup.CloseButton));

		while(UIMineralPopup != null) {
			yield return null;
		}
		
		UIRemoveSelectionObject();

		_CurrentSchedule = YMTutorailSceneType02.None;

	}


	/// <summary>
	/// Closes the character popup kept from MakeItem, locks the menu again, then re-enables picking
	/// on the spaceship and points a click effect at it. The step ends without waiting for the
	/// click; ChangeMap waits for the popup it opens.
	/// </summary>
	IEnumerator SelectSpaceshipMap()
	{
		// 장착승무원 popup닫기
		if(_UICharacterPopup != null) {
			yield return StartCoroutine(UISelectionObject(_UICharacterPopup.CloseButton));
			while(_UICharacterPopup != null) {
				yield return null;
			}

			UIRemoveSelectionObject();
		}

		YMGameUIList.Instance.UIMenuOpenButton.enabled = false;

		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		while(NewObject != null) {
			yield return null;
		}

		_SpaceshipBGObject.IsSkipPicking = false;

		Vector3 Offset = new Vector3(0.0f, 60.0f, 0.0f);
		ShowWorldClickEffect(_SpaceshipBGObject.gameObject, Offset);

		_CurrentSchedule = YMTutorailSceneType02.None;
	}

	/// <summary>
	/// Waits for the spaceship popup, shows the guide once, highlights the first change-map button
	/// and then sends the clear-tutorial packet. It never resets _CurrentSchedule, so Update starts
	/// no later step after this one.
	/// </summary>
	IEnumerator ChangeMap()
	{
		YMUISpaceshipPopup UISpaceshipPopup = null;
		while(UISpaceshipPopup == null) {
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if(UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == YMPopupType.YMPT_SPACESHIP) {

				GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
				NewObject.transform.parent = _UIRoot.transform;
				NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

				while(NewObject != null) {
					yield return null;
				}

				UISpaceshipPopup = UIPopup as YMUISpaceshipPopup;
				yield return StartCoroutine(UISelectionObject(UISpaceshipPopup.UIFirstChangeMapButton));
			} else {
				yield return null;
			}
		}

		YMPacket.YMMMPacketClearTutorial MMPacketClearTutorial = new YMPacket.YMMMPacketClearTutorial();
		MonoSingleton<YMMMServer>.Instance.Send(MMPacketClearTutorial);
	}
	

	/// <summary>
	/// Any collider entering or leaving this object's trigger sets or clears _IsHome; the collider
	/// itself is not checked.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		YMDebug.Log(YMLogType.YMLT_ALL, "OnTriggerEnter");
		_IsHome = true;
	}

	void OnTriggerExit(Collider other)
	{
		YMDebug.Log(YMLogType.YMLT_ALL, "OnTriggerExit");
		_IsHome = false;
	}

}
