/*
 * Runs a queue of scripted tutorial steps one at a time. Update takes the head of TutorialList
 * whenever _CurrentSchedule is None and starts the coroutine whose method name equals that step
 * type's enum name. Each step coroutine sets _CurrentSchedule back to None when it finishes, which
 * lets the next step start. Most steps show an instruction prefab under _UIRoot and wait for it to
 * be destroyed. They then wait for a player action (joystick input, a removed tile, an item count,
 * or popup clicks) while repeating a word bubble. The steps share the joystick locks, the sell
 * building's picking flag and _IsHome, which the trigger callbacks set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using YMDebugDLL;
using YMNetwork;

public class YMTutorialScene01 : YMTutorialSceneBase {
	/// <summary>
	/// Consumed from the front, one entry per step. Each entry's SceneType must name a coroutine
	/// method of this class, because Update starts it by string.
	/// </summary>
	public List<YMTutorailSceneInfo01> TutorialList;

	/// <summary>
	/// Item ID counted by PickupItem, in both the bag and the newly mined minerals.
	/// </summary>
	public int PickItmeID = 900;

	/// <summary>
	/// None means idle. Any other value keeps Update from starting the next entry.
	/// </summary>
	YMTutorailSceneType01 _CurrentSchedule;
	YMTutorailSceneInfo01 _CurrentScheduleInfo;

	YMTutorialJoystickController _TutorialJoystickController;

	/// <summary>
	/// Set by OnTriggerEnter and cleared by OnTriggerExit. PickupItemCompletion waits on it.
	/// </summary>
	bool _IsHome = false;

	/// <summary>
	/// Found lazily in Update. Picking stays skipped until PickupItem finishes, so the sell
	/// building can't be used earlier.
	/// </summary>
	YMBGGameObject _SellBGObject;

	/// <summary>
	/// Created once, on the first PickupItem run, and reused after that.
	/// </summary>
	YMUITutorialMission _UITutorialMission;
	string _UITutorialMissionPath = "Prefabs/Scenes/Game/UI/UITutorialMission01";

	public YMTutorialScene01()
	{

	}

	protected override void Start () {
		base.Start();

        SettingGameUI();
	}

	/// <summary>
	///  Setting Game UI
	/// </summary>
	void SettingGameUI()
	{
		// Turns off the menu, user info, stamina and coin buttons and hides chat so the player
		// stays on the scripted path. BuyItem turns the menu button back on.
		YMGameUIList.Instance.UIMenuOpenButton.enabled = false;
		YMGameUIList.Instance.UIUserInfoButton.enabled = false;

		YMGameUIList.Instance.UIStaminaButton.enabled = false;
        YMGameUIList.Instance.UICoinButton.enabled = false;
		YMGameUIList.Instance.UIChatObject.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		if(_TutorialJoystickController == null)
		{
            // Retried every frame until it returns a controller.
            _TutorialJoystickController  = CreateTutorialJoystickController();
            // Null until the local player's Start has made the joystick; no step starts before.
            if(_TutorialJoystickController == null)
            {
                return;
            }
            // Set only once, when the controller is first obtained.
            _TutorialJoystickController.LockUseItem = true;
		}

		// 판매 버튼
		if(_SellBGObject == null)
		{
			// Looked up every frame until found. The flag is set as soon as the object exists.
			YMGameObject Object = GetBGObject(Shared.YMObjectType.YMOT_BG_SELL_RESOURCE);
			if(Object != null)
			{
				_SellBGObject = Object as YMBGGameObject;
			}

			if(_SellBGObject != null)
			{
				_SellBGObject.IsSkipPicking = true;
			}
		}

		// With the list empty, nothing more is scheduled.
		if(TutorialList.Count <= 0)
		{
			return;
		}
		
		if(_CurrentSchedule != YMTutorailSceneType01.None)
		{
			return ;
		}
		
		// First then RemoveAt(0) runs each entry exactly once, in list order.
		_CurrentScheduleInfo = TutorialList.First();
		
		TutorialList.RemoveAt(0);
		
		_CurrentSchedule = _CurrentScheduleInfo.SceneType;
		// String-based start: a SceneType of ControllerMove runs ControllerMove().
		StartCoroutine(_CurrentSchedule.ToString());
	}
	
	IEnumerator CutScene()
	{
		// The instruction prefab is expected to destroy itself. Unity's null comparison then turns
		// true and the wait below ends.
		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		while(NewObject != null)
		{
			yield return null;
		}
		
		_CurrentSchedule = YMTutorailSceneType01.None;
	}
	
	IEnumerator Story()
	{
		// Two shakes at 0.7 s apart, so the story prefab appears about 1.4 s later.
		yield return StartCoroutine(CameraShake());

		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		while(NewObject != null)
		{
			yield return null;
		}
		
		_CurrentSchedule = YMTutorailSceneType01.None;
	}


	IEnumerator CameraShake()
	{
		int Count = 0;

		while(Count < 2)
		{
			YMCameraManager.GetInstance().SetCameraShake(12.0f);
			Count++;
            yield return new WaitForSeconds(0.7f);
		}
	}


	IEnumerator ControllerMove()
	{
		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		while(NewObject != null)
		{
			yield return null;
		}

		// Leaving here keeps _CurrentSchedule non-None, so no further step starts.
		if(_TutorialJoystickController == null)
		{
			yield break;
		}

		// Only moving is allowed in this step. Later steps unlock the rocket and then the drill.
		_TutorialJoystickController.LockDrill = true;
		_TutorialJoystickController.LockRocket = true;

		bool IsLeft 	= false;
		bool IsRight 	= false;

		ShowClickEffect("LeftController");
		// Both directions must be pressed at least once, in any order and on any frames, before
		// the loop ends.
		while(IsLeft == false || IsRight == false)
		{
			// Reissued every frame for as long as the step waits.
			ShowWordBouble(YMWordBoubleIndex.YMWBI_TUTORIAL_MOVE, Shared.YMObjectType.YMOT_BG_COWBOY);

			if(_TutorialJoystickController.GetLeft() == true)
			{
				IsLeft = true;
			}
			
			if(_TutorialJoystickController.GetRight() == true)
			{
				IsRight = true;
			}
			
			yield return null;
		}
        // _ClickEffect is the highlight that ShowClickEffect turned on above.
        _ClickEffect.SetActive(false);
		yield return new WaitForSeconds(0.5f);
		
		_CurrentSchedule = YMTutorailSceneType01.None;
	}
	
	IEnumerator ControllerRocket()
	{
		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		while(NewObject != null)
		{
			yield return null;
		}

		if(_TutorialJoystickController == null)
		{
			yield break;
		}

		ShowClickEffect("RocketButton");

		// The drill stays locked from ControllerMove.
		_TutorialJoystickController.LockRocket = false;

		bool IsRocket = false;

		YMLocalPlayerObject LocalPlayerObject = YMObjectManager.GetInstance().GetLocalPlayer();

		// Ends only after up was pressed and the player is no longer falling, so the step waits
		// for the landing after the rocket.
		while(IsRocket == false || LocalPlayerObject.IsFalling() == true)
		{
			ShowWordBouble(YMWordBoubleIndex.YMWBI_TUTORIAL_ROCKET, Shared.YMObjectType.YMOT_BG_COWBOY);

			if(_TutorialJoystickController.GetUp() == true)
			{
				// After up is seen, half a second passes before the flag is set.
				yield return new WaitForSeconds(0.5f);
				IsRocket = true;
			}
						
			yield return null;
		}

        _ClickEffect.SetActive(false);
        yield return new WaitForSeconds(0.5f);

		_CurrentSchedule = YMTutorailSceneType01.None;
	}

    IEnumerator ControllerDrill()
    {
        GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
        NewObject.transform.parent = _UIRoot.transform;
        NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        while (NewObject != null)
        {
            yield return null;
        }

        if (_TutorialJoystickController == null)
        {
            yield break;
        }

		ShowClickEffect("LeftController");

		// Without a tile counter the step ends early and _CurrentSchedule stays set.
		YMUserCounterBase UserCounterBase = YMUserCounterManager.GetInstance().GetCounter(YMPacket.YMCounterType.YMCT_TILE_BG);
		if(UserCounterBase == null)
		{
			yield break;
		}

		_TutorialJoystickController.LockDrill = false;
        
		bool IsTileBreak = false;

        while (IsTileBreak == false)
        {
			// Polled every 0.1 s rather than every frame, because each poll scans the whole map.
			IsTileBreak = GetIsTileBreak();
            ShowWordBouble(YMWordBoubleIndex.YMWBI_TUTORIAL_DRILL, Shared.YMObjectType.YMOT_BG_COWBOY);
			
			yield return new WaitForSeconds(0.1f);
        }

        _ClickEffect.SetActive(false);
        yield return new WaitForSeconds(0.5f);

        _CurrentSchedule = YMTutorailSceneType01.None;
    }

	/// <summary>
	/// Scans rows then columns and returns true at the first tile whose GetIsRemove is true. A 20
	/// by 30 map costs up to 600 GetTile calls per poll. Null tiles are skipped, and if no tile was
	/// removed the result is false.
	/// </summary>
	bool GetIsTileBreak()
	{
		YMMapManager MapManager = YMMapManager.GetInstance();

		int Height	= MapManager.GetMapHeight();
		int Width	= MapManager.GetMapWidth();

		// Both fields are assigned before each GetTile call.
		YMPoint Pos;

		for( int Y = 0; Y < Height; Y++)
		{
			Pos.y = Y;

			for( int X = 0; X < Width; X++)
			{
				Pos.x = X;

				YMTile Tile = MapManager.GetTile(Pos);
				if(Tile == null)
				{
					continue;
				}

				if(Tile.GetIsRemove() == true)
				{
					return true;
				}
			}
		}

		return false;
	}

	IEnumerator PickupItem()
	{
		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		while(NewObject != null)
		{
			yield return null;
		}

		if(_TutorialJoystickController == null)
		{
			yield break;
		}

		int TargetItemCount = 10;

		if(_UITutorialMission == null)
		{
			// Instantiated from _UITutorialMissionPath and attached under the popup root at unit
			// scale.
			GameObject PortalObject = YMManagerOfManager.GetInstance().CreateObject(_UITutorialMissionPath);
			_UITutorialMission = PortalObject.GetComponent<YMUITutorialMission>();

			Transform UIRoot = GameObject.Find(YMUIPopup.PopupRootName).transform;
			_UITutorialMission.transform.parent = UIRoot;
			_UITutorialMission.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}

		int ItemCount = 0;

		while(ItemCount < TargetItemCount)
		{
			ShowWordBouble(YMWordBoubleIndex.YMWBI_TUTORIAL_PICKUP_ITEM, Shared.YMObjectType.YMOT_BG_COWBOY);
			
			// Recomputed from scratch each frame as the bag count plus the unsaved new minerals.
			// For example, 4 in the bag plus 6 new gives 10, which meets the target and ends the
			// loop.
			ItemCount = 0;

			YMBagItemObject BagItemObject = YMBagManager.GetInstance().GetSameItem(PickItmeID);
			if(BagItemObject != null)
			{
				ItemCount = (int)BagItemObject.ItemCount;
			}

			Dictionary<int, YMBagItemObject> NewMinerals = YMSaveItemManager.GetInstance().GetNewMineras();

			// Minerals mined but not yet saved are in this dictionary, not yet in the bag.
			if(NewMinerals.ContainsKey(PickItmeID) == true)
			{
				ItemCount += (int)NewMinerals[PickItmeID].ItemCount;
			}


			if(_UITutorialMission)
			{
				// String 8151 is looked up for the current language, with the given Korean text as
				// the fallback.
				string Text = YMDataManager.GetInstance().GetString(8151, "돌 획득하기 ({0}/{1})", YMLanguageType.Language); 
				// The count comes first, then the target, as in tutorial 2: "(3/10)" with 3 stones picked.
				_UITutorialMission.SetMissionText(0, string.Format(Text, ItemCount, TargetItemCount));
			}

			yield return null;
		}

		if(_UITutorialMission)
		{
			_UITutorialMission.SetMissionCompletion(0);
		}

		ShowWordBouble(YMWordBoubleIndex.YMWBI_TUTORIAL_PICKUP_ITEM_COMPLETION, Shared.YMObjectType.YMOT_LOCAL_PLAYER);

        if (_SellBGObject != null)
        {
            // Makes the sell building usable again for the selling steps.
            _SellBGObject.IsSkipPicking = false;
        }

		yield return new WaitForSeconds(0.5f);
		
		_CurrentSchedule = YMTutorailSceneType01.None;
	}

	IEnumerator PickupItemCompletion()
	{
		// Held until the player stands inside this object's trigger.
		while(_IsHome == false)
		{
			yield return null;
		}

		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		while(NewObject != null)
		{
			yield return null;
		}

		// The sell building is fetched again here rather than read from _SellBGObject.
		YMGameObject GameObject = GetBGObject(Shared.YMObjectType.YMOT_BG_SELL_RESOURCE);
		if(GameObject != null)
		{
			YMBGGameObject SellBGObject = GameObject as YMBGGameObject;
			Vector3 Offset = new Vector3(0.0f, 60.0f, 0.0f);

			// Places the world click marker 60 units above the sell building. SellItem hides it.
			ShowWorldClickEffect(SellBGObject.gameObject, Offset);
		}

		_CurrentSchedule = YMTutorailSceneType01.None;
	}

	IEnumerator SellItem()
	{
		YMUISellResourcePopup UISellResourcePopup = null;
		// Polls the top popup each frame until the sell-resource popup opens. It then highlights
		// that popup's sell button.
		while (UISellResourcePopup == null)
		{
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if (UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == Shared.YMPopupType.YMPT_SELL_RESOURCE)
			{
				UISellResourcePopup = UIPopup as YMUISellResourcePopup;
				yield return StartCoroutine(UISelectionObject(UISellResourcePopup.SellButton));
			}
			else
			{
				yield return null;
			}
		}

		// Hides the marker that PickupItemCompletion placed.
		_WorldClickEffect.SetActive(false);

		// Waits for the popup to report a finished sale, then clears the highlight and closes the
		// popup.
		while (UISellResourcePopup.IsSellCompletion == false)
		{
			yield return null;
		}

		UIRemoveSelectionObject();
		UISellResourcePopup.ClosePopup();
		
		_CurrentSchedule = YMTutorailSceneType01.None;
	}

	IEnumerator BuyItem()
	{
		GameObject NewObject = NGUITools.AddChild(_UIRoot, _CurrentScheduleInfo.Prefab);
		NewObject.transform.parent = _UIRoot.transform;
		NewObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

		while (NewObject != null)
		{
			yield return null;
		}

		// The button was disabled in SettingGameUI, so it must be turned on before it can be
		// highlighted.
		YMGameUIList.Instance.UIMenuOpenButton.enabled = true;
		yield return StartCoroutine(UISelectionObject(YMGameUIList.Instance.UIMenuOpenButton));
		YMUIMenu UIMenu = YMGameUIList.Instance.UIMenuObject.GetComponent<YMUIMenu>();

		// Waits for the player to open the menu and then moves the highlight to the character
		// button.
		while (UIMenu.IsOpen == false)
		{
			yield return null;
		}

		UIRemoveSelectionObject();

		while (UIMenu.IsOpen == false)
		{
			yield return null;
		}

		yield return StartCoroutine(UISelectionObject(UIMenu.CharacterButton));

		YMUICharacterInfoPopup UICharacterPopup = null;
		// Waits for the character-info popup, then moves the highlight to its ItemO2Button.
		while (UICharacterPopup == null)
		{
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if (UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == Shared.YMPopupType.YMPT_CHARACTER_INFO)
			{
				UIRemoveSelectionObject();
				UICharacterPopup = UIPopup as YMUICharacterInfoPopup;
				yield return StartCoroutine(UISelectionObject(UICharacterPopup.ItemO2Button));
			}
			else
			{
				yield return null;
			}
		}

		YMUIItemPopup UIItemPopup = null;
		// Waits for the item popup to become the top popup.
		while(UIItemPopup == null)
		{
			YMUIPopup UIPopup = YMUIPopupManager.GetInstance().GetTopPopup();
			if (UIPopup != null && UIPopup.GetUIPopupInfo().PopupType == Shared.YMPopupType.YMPT_ITEM)
			{
				UIRemoveSelectionObject();
				UIItemPopup = UIPopup as YMUIItemPopup;
			}
			else
			{
				yield return null;
			}
		}

		// The default buy button may be assigned after the popup opens, so it is polled until set.
		while(UIItemPopup.DefultBuyItemButton == null)
		{
			yield return null;
		}

		yield return StartCoroutine(UISelectionObject(UIItemPopup.DefultBuyItemButton));

		// Waits for a purchase, then guides the player to close the item popup and then the
		// character popup.
		while(UIItemPopup.IsBuyCompletion == false)
		{
			yield return null;
		}

		UIRemoveSelectionObject();
		yield return StartCoroutine(UISelectionObject(UIItemPopup.CloseButton));

		// Ends when Unity destroys the popup object, which makes the reference compare as null.
		while (UIItemPopup != null)
		{
			yield return null;
		}

		UIRemoveSelectionObject();
		yield return StartCoroutine(UISelectionObject(UICharacterPopup.CloseButton));

		while (UICharacterPopup != null)
		{
			yield return null;
		}

		UIRemoveSelectionObject();

		// BuyItem never resets _CurrentSchedule. Finishing it leaves the scene.
		LocalNextMap();

		yield return null;
	}

	void LocalNextMap()
	{		
		YMMapTable MapTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_MAP) as YMMapTable;
		int CurrentIndex = YMMapManager.GetInstance().CurrentMapIndex;
		
		// The next map comes from the table row at the current map index.
		int MapID = MapTable.TableData[CurrentIndex].NextMapID;

		// 튜토리얼 클리어 세팅
		long USN = YMUserDataManager.GetInstance().USN;
		// The key joins the clear-tutorial setting name and the user's USN, so the clear flag is
		// stored per user.
		string TutorialToken = string.Format("{0}_{1}", SettingNames.IsClearTutorial01, USN); 
		PlayerPrefs.SetInt(TutorialToken, 1);

		// The map index is set before the change to the loading scene.
		YMRoomManager.GetInstance().SetMapIndex(MapID);

		// 씬 이동 
		YMSceneManager.GetInstance().ChangeScene(Shared.YMScenes.YMS_LOADING);
	}

	/// <summary>
	/// Any collider entering this object's trigger sets _IsHome. Leaving it clears the flag again.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		YMDebug.Log(YMLogType.YMLT_TA_DEBUG, "OnTriggerEnter");
		_IsHome = true;
	}
	
	void OnTriggerExit(Collider other)
	{
		YMDebug.Log(YMLogType.YMLT_TA_DEBUG, "OnTriggerExit");
		_IsHome = false;
	}
}
