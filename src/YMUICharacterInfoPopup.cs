/*
 * Defines the popup info for the character info popup (its type, middle layer and prefab) and the
 * popup itself. Each Update reads the current character and user data and pushes them into
 * CharacterInfoObject and CharacterExpGaugeObject. Those objects redraw only when the values
 * change. Update stops early while the data manager, local player or current character is missing.
 */
using System.Text;
using UnityEngine;

using Shared;
using YMPacket;
using YMDebugDLL;

// <캐릭터 팝업> 
public class YMUICharacterInfoPopupInfo : YMUIPopupInfo
{
	public YMUICharacterInfoPopupInfo()
		: base(YMPopupType.YMPT_CHARACTER_INFO, YMUIPopupLayer.MIDDLE)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupCharacterInfoPrefab;
	}
}

public class YMUICharacterInfoPopup : YMUIPopup 
{
	private YMUICharacterInfoPopupInfo _UIPopupInfo = null;										// UI 팝업 정보

	public UILabel TitleLabel = null;															// 타이틀 라벨
	
	public YMCharacterInfoObject CharacterInfoObject = null;									// 캐릭터 정보 오브젝트
	public YMCharacterExpGaugeObject CharacterExpGaugeObject = null;							// 캐릭터 경험치 게이지 오브젝트
	
	public UIButton CloseButton = null;															// 닫기 버튼

	public UIButton EquipDrillButton = null;
	public UIButton EquipO2Button = null;
	public UIButton EquipDefenceButton = null;
	
	public UIButton ItemO2Button = null;
	public UIButton ItemBombButton = null;
	public UIButton ItemDynamiteButton = null;
	
	// [초기화] 
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUICharacterInfoPopupInfo;
		
		TitleLabel.text = YMDataManager.GetInstance().GetString(1000, "캐릭터 정보");
	}
	
	// [갱신] 
	public void Update()
	{
		if(YMDataManager.GetInstance() == null)
			return;

		YMUserInfo userInfo = YMUserDataManager.GetInstance().UserInfo;

		YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
		if(localPlayer == null)
			return;

		YMCharacterInfo currentCharInfo = YMUserDataManager.GetInstance().GetCurrentCharacterInfo();
		if(currentCharInfo == null)
			return;
		
		CharacterInfoObject.CharacterItemID = currentCharInfo.m_CharacterItemID;
		// Experience is cast to int for both the stat view and the gauge.
		CharacterInfoObject.CharacterExp = (int)currentCharInfo.m_CharacterExp;
		
		CharacterInfoObject.AchivementID = userInfo.SelectAchivementID;
		
		CharacterInfoObject.EquipItems.Clear();
		CharacterInfoObject.EquipItemExps.Clear();
		CharacterInfoObject.EquipItemEnchants.Clear();
		// Scans six equip slots, skipping empty slots (ID 0 or below) and IDs not found in the
		// bag. The three lists are filled together, so index i in each describes the same item.
		for(int i = 0; i < 6; ++i)
		{
			if(userInfo.EquipItem[i] <= 0)
				continue;

			YMBagItemObject item = YMBagManager.GetInstance().GetBagItem(userInfo.EquipItem[i]);
			if(item == null)
				continue;

			CharacterInfoObject.EquipItems.Add(item.ItemID);
			CharacterInfoObject.EquipItemExps.Add(item.Exp);
			CharacterInfoObject.EquipItemEnchants.Add((byte)item.EnchantCount);
		}
		
		CharacterExpGaugeObject.CharacterExp = (int)currentCharInfo.m_CharacterExp;
	}

	// [기타 아이템 클릭] 
	public void ETCItemClick()
	{
		YMDebug.Log(YMLogType.YM_LOG_WARNING, "ETCItemClick");

		YMUIItemPopupInfo itemPopupInfo = new YMUIItemPopupInfo();
		YMUIPopupManager.GetInstance().Popup(itemPopupInfo);
	}
}
