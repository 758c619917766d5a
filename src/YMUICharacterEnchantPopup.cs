/*
 * A popup that moves experience from a chosen material character to a target character for money.
 * Initialize takes the target from the popup info, creates the result, current and material card
 * views once, and draws. MaterialSelectClick opens a selection popup of the other characters; its
 * callback SetMaterialItem stores the choice and redraws. UpdateItems turns the scroll bar
 * position into _UseExp, the price and the preview levels, and ChangeExpScrollBarValue reruns it.
 * ComposeItemClick checks the state and sends a request using _UseExp, and ComposeItemExpAck
 * clears the material and redraws on success.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

using Shared;
using YMPacket;
using YMDebugDLL;

// <유저 큐브 강화 팝업> 
public class YMUICharacterEnchantPopup : YMUIPopup
{
	private YMUICharacterEnchantPopupInfo _UIPopupInfo = null;					// UI 팝업 정보
	
	public GameObject ComposeCardParentObject = null;							// 합성될 카드의 부모 오브젝트
	public GameObject CurrentCardParentObject = null;							// 현재 카드의 부모 오브젝트
	public GameObject MaterialCardParentObject = null;							// 재료 카드의 부모 오브젝트
	public GameObject EmptyCardMaterialObject = null;							// 재료가 없는 경우 보여질 오브젝트

	public YMUIBuyTypeObject UIBuyTypeObject = null;							// 구매하기 UI 오브젝트

	public YMUILevelGaugeObject ComposeCharLeveGaugeObject = null;				// 합성각의 레벨 게이지 오브젝트
	public YMUILevelGaugeObject CurrentCharLeveGaugeObject = null;				// 현재 레벨 게이지 오브젝트

	public UIScrollBar ExpScrollBar = null;										// 경험치 스크롤바
	public UILabel ExpPersent = null;											// 경험치 퍼센트값 UI	
	public UILabel MaterialCardChangeLevelLabel = null;							// [재료 카드 최소 레벨] <= [증가된 레벨] UI

	private YMPacketCharacterInfo _EnchantItemObject = null;						// 강화할 캐릭의 패킷 정보
	private YMPacketCharacterInfo _MaterialItemObject = null;						// 강화가 될 캐릭의 패킷 정보
	
	private YMUICharacterCardObject _UICharacterCardObject = null;				// 합성후 캐릭터 카드 UI 오브젝트
	private YMUICharacterCardObject _CurrentCharacterCardObject = null;			// 현재 캐릭터 카드 UI 오브젝트
	private YMUICharacterCardObject _MaterialCharacterCardObject = null;			// 재료 캐릭터 카드 UI 오브젝트

	/// <summary>
	/// Set by UpdateItems only while a material is selected. ComposeItemClick sends it as the
	/// amount, and the price is twice this value.
	/// </summary>
	private int _UseExp = 0;																										// 사용하는 경험치 갯수


	// [초기화] 
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUICharacterEnchantPopupInfo;
		_EnchantItemObject = _UIPopupInfo.EnchantCharacterInfo;
		_MaterialItemObject = null;
		
		// Card views are created only on the first Initialize, so reopening the popup does not add
		// duplicate children.
		if(_UICharacterCardObject == null)
		{
			GameObject cardObject = NGUITools.AddChild(ComposeCardParentObject, YMGlobalUI.GetInstance().CharacterCardObjectPrefab);
			_UICharacterCardObject = cardObject.GetComponent<YMUICharacterCardObject>();
		}
		if(_CurrentCharacterCardObject == null)
		{
			GameObject cardObject = NGUITools.AddChild(CurrentCardParentObject, YMGlobalUI.GetInstance().CharacterCardObjectPrefab);
			_CurrentCharacterCardObject = cardObject.GetComponent<YMUICharacterCardObject>();
		}
		if(_MaterialCharacterCardObject == null)
		{
			GameObject cardObject = NGUITools.AddChild(MaterialCardParentObject, YMGlobalUI.GetInstance().CharacterCardObjectPrefab);
			_MaterialCharacterCardObject = cardObject.GetComponent<YMUICharacterCardObject>();
		}

		UIBuyTypeObject.SetBuyText(YMDataManager.GetInstance().GetString(5513, "경험치 이전"));
		
		UpdateItems();

		SetCharacterLevel(CurrentCharLeveGaugeObject, _EnchantItemObject.EXP);
	}
	
	// [메테리얼 클릭] 
	public void MaterialSelectClick()
	{
		YMUICardSelectPopupInfo popupInfo = new YMUICardSelectPopupInfo();
		popupInfo.IsCharacter = true;
		popupInfo.CharacterSelect = this.SetMaterialItem;
		
		Dictionary<long, YMPacketCharacterInfo> curCharacterList = YMUserDataManager.GetInstance().CharacterList;
		foreach(KeyValuePair<long, YMPacketCharacterInfo> item in curCharacterList)
		{
			YMPacketCharacterInfo packCharacter = item.Value;

			// The target itself, matched by CharacterSN, is left out so it cannot be its own
			// material.
			if(packCharacter.CharacterSN == _EnchantItemObject.CharacterSN)
				continue;

			popupInfo.CharacterCardList.Add(packCharacter);
		}

		YMUIPopupManager.GetInstance().Popup(popupInfo);
	}
	
	// [메테리얼 선택안] 
	private void SetMaterialItem(YMPacketCharacterInfo PacketCharacterInfo)
	{
		_MaterialItemObject = PacketCharacterInfo;

		UpdateItems();
	}
	
	// [아이템 정보 갱신] 
	private void UpdateItems()
	{
		// Level 1 is used whenever the table has no row for an experience value.
		int thisCurrentLevel = 1;
		int thisMaterialLevel = 1;
		int thisComposeEnchatLevel = 1;
		int thisPrice = 0;
		
		YMCharacterExpTable expTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
		
		_CurrentCharacterCardObject.SetCardItem(_EnchantItemObject.ItemID);
		_UICharacterCardObject.SetCardItem(_EnchantItemObject.ItemID);
		
		YMCharacterExpTable.CharacterExpTableData expData = expTable.GetExpTableDataExp(_EnchantItemObject.EXP);
		if(expData != null)
			thisCurrentLevel = expData.Level;
		
		_CurrentCharacterCardObject.SetCardLevel(thisCurrentLevel);

		if(_MaterialItemObject == null)
		{
			EmptyCardMaterialObject.SetActive(true);
			_MaterialCharacterCardObject.gameObject.SetActive(false);
			_MaterialCharacterCardObject.SetCardItem(0);
			MaterialCardChangeLevelLabel.gameObject.SetActive(false);
			SetCharacterLevel(ComposeCharLeveGaugeObject, _EnchantItemObject.EXP);
		}
		else
		{
			expData = expTable.GetExpTableDataExp(_MaterialItemObject.EXP);
			if(expData != null)
				thisMaterialLevel = expData.Level;

			int composeMaxLevel = thisCurrentLevel;

			// composeMaxLevel is the level the target would reach if it took all of the material's
			// experience.
			expData = expTable.GetExpTableDataExp(_EnchantItemObject.EXP + _MaterialItemObject.EXP);
			if(expData != null)
				composeMaxLevel = expData.Level;

			if(composeMaxLevel != thisCurrentLevel)
			{
				// The scroll bar picks a level between the current and the max level. Example:
				// current 3, max 7, value 0.5 gives 3 + (int)(4 * 0.5) = 5.
				int databaseLevel = thisCurrentLevel + (int)((composeMaxLevel - thisCurrentLevel) * ExpScrollBar.value);
				if(databaseLevel <= 0)
				{
					databaseLevel = 1;
				}

				// At the top of the bar, all material experience is used. Otherwise the bar would
				// stop at the start of the max level and leave the rest on the material.
				if(ExpScrollBar.value >= 1.0f)
				{
					// 경험치 퍼센트가 100 퍼센트일경우 값 보정
					_UseExp = _MaterialItemObject.EXP;
				}
				else
				{
					YMCharacterExpTable.CharacterExpTableData expTableData = expTable.GetExpTableDataLevel(databaseLevel);

					if(expTableData != null)
					{
						// Experience needed to reach the chosen level's threshold. Example:
						// threshold 1000, target 620 gives 380, capped at the material's total.
						_UseExp = expTableData.Exp - _EnchantItemObject.EXP;

						if(_UseExp > _MaterialItemObject.EXP)
						{
							_UseExp = _MaterialItemObject.EXP;
						}
					}
				}
			}
			else
			{
				// If even all the material's experience does not raise the level, the bar scales
				// linearly. Example: value 0.25 with 400 material experience uses 100.
				_UseExp = (int)(ExpScrollBar.value * _MaterialItemObject.EXP);
			}

			// Can go negative at value 0: databaseLevel then equals the current level, whose
			// threshold is at or below the target's experience.
			if(_UseExp < 0)
				_UseExp = 0;

			EmptyCardMaterialObject.SetActive(false);
			_MaterialCharacterCardObject.gameObject.SetActive(true);
			_MaterialCharacterCardObject.SetCardItem(_MaterialItemObject.ItemID);

			// Costs 2 money per experience point; for example, 380 experience costs 760.
			thisPrice = _UseExp * 2;

			expData = expTable.GetExpTableDataExp(_EnchantItemObject.EXP + _UseExp);
			if(expData != null)
				thisComposeEnchatLevel = expData.Level;

			int materialChangeLevel = 1;
			// The material's level after giving up _UseExp is shown as "Lv.N <=".
			expData = expTable.GetExpTableDataExp(_MaterialItemObject.EXP - _UseExp);
			if(expData != null)
				materialChangeLevel = expData.Level;
				
			MaterialCardChangeLevelLabel.gameObject.SetActive(true);
			MaterialCardChangeLevelLabel.text = string.Format("Lv.{0} <=", materialChangeLevel);
			SetCharacterLevel(ComposeCharLeveGaugeObject, _EnchantItemObject.EXP + _UseExp);
		}

		// ComposeItemClick later reads back the type and value set here for its money check.
		UIBuyTypeObject.SetBuyType(YMStoreBuyType.YMSBT_MONEY, thisPrice);
		_UICharacterCardObject.SetCardLevel(thisComposeEnchatLevel);
		_MaterialCharacterCardObject.SetCardLevel(thisMaterialLevel);
	}
	
	// [캐릭터 레벨 표시] 
	private void SetCharacterLevel(YMUILevelGaugeObject LeveGaugeObject, int Exp)
	{
		YMCharacterExpTable expTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
		
		YMCharacterExpTable.CharacterExpTableData curCharLevelTable = expTable.GetExpTableDataExp(Exp);
		if(curCharLevelTable == null)
		{
			LeveGaugeObject.SetLevle(1, 0.0F);
			return;
		}
		
		float percent = 0.0f;
		
		YMCharacterExpTable.CharacterExpTableData nextCharLevelTable = expTable.GetExpTableDataLevel( curCharLevelTable.Level + 1 );
		if(nextCharLevelTable != null)
		{
			int curExp = Exp - curCharLevelTable.Exp;
			int nextExp = nextCharLevelTable.Exp - curCharLevelTable.Exp;
			
			if(curExp > 0 && nextExp > 0)
				percent = (float)curExp / (float)nextExp;
		}
		
		LeveGaugeObject.SetLevle(curCharLevelTable.Level, percent);
	}

	// [구매하기 버튼 클릭] 
	public void ComposeItemClick()
	{
		if(_EnchantItemObject == null)
			return;

		if(_MaterialItemObject == null)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(5518, "경험치 이전할 캐릭터를 선택하세요"), false);
			return;
		}

		// _UseExp is rechecked here because a bar at 0 or a material with no experience leaves it
		// at 0.
		if(_UseExp <= 0)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(5519, "선택된 캐릭터의 경험치가 0 입니다."), false);
			return;
		}

		if(YMUserDataManager.GetInstance().CheckMoney(UIBuyTypeObject.GetBuyType(), UIBuyTypeObject.GetBuyValue()) == false)
		{
			YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9019, "금액이 부족합니다."), false);
			return;
		}
		
		// The waiting overlay stays up until ComposeItemExpAck hides it.
		YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);
		
		YMMMPacketComposeExpReq composeReq = new YMMMPacketComposeExpReq();
		composeReq.m_IsCharacter = true;
		composeReq.m_TargetItemUniqueID = _EnchantItemObject.CharacterSN;
		
		composeReq.m_MaterialItemUniqueIDs = new List<long>();
		composeReq.m_MaterialItemUniqueIDs.Add(_MaterialItemObject.CharacterSN);
		composeReq.m_UseExp = _UseExp;
		
		YMMMPacketComposeExpAck composeAck = new YMMMPacketComposeExpAck();
		MonoSingleton<YMMMServer>.Instance.Send(composeReq, composeAck, ComposeItemExpAck);
	}
	
	// [합성 경험치 확인] 
	public void ComposeItemExpAck(bool TimeOut, YMPacketBase PacketBase)
	{
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
		
		if(TimeOut == true)
		{
			// On timeout, a character list refresh is scheduled and the popup state is left
			// unchanged.
			YMMMTimeOut.AddScheduleCharacterList();
			return;
		}
		
		YMMMPacketComposeExpAck packAck = PacketBase as YMMMPacketComposeExpAck;
		// The ack goes to YMNetworkCompose before the result is checked here.
		YMNetworkCompose.ComposeItemExpAck(packAck);

		if(packAck.m_Result == YMMMPacketComposeExpAck.YMMMPacketResultType.SUCCESS)
		{
			_MaterialItemObject = null;
			UpdateItems();
			// Redraws using _EnchantItemObject.EXP as it stands after the ack was handled.
			SetCharacterLevel(CurrentCharLeveGaugeObject, _EnchantItemObject.EXP);
		}
	}

	// [도움말 버튼 클릭] 
	public void HelpButtonClick()
	{
	}
	
	// [경험치 스크롤바 Change 이벤트] 
	public void ChangeExpScrollBarValue()
	{
		// Shows the bar position as a percent, so 0.375 becomes "37.50%", then recomputes the
		// amount and price.
		ExpPersent.text = string.Format("{0:F2}%", ExpScrollBar.value * 100.0f);

		UpdateItems();
	}
}
