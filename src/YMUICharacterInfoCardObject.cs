/*
 * Shows the current character as a card that opens the character popup when clicked. Start creates
 * the card once under CardParentObject and hooks up the click. Update, on every frame, sets the
 * card's item and its level from the experience table, or sets item 0 when there is no current
 * character.
 */
using UnityEngine;

using Shared;

// <캐릭터 정보 카드 오브젝트> 
public class YMUICharacterInfoCardObject : MonoBehaviour 
{
	public GameObject CardParentObject = null;									// 카드가 붙을 부모 오브젝트
	private YMUICharacterCardObject _UICharacterCardObject = null;							// UI 카드 오브젝트

	// [초기화] 
	void Start()
	{
		GameObject itemObject = NGUITools.AddChild(CardParentObject, YMGlobalUI.GetInstance().CharacterCardObjectPrefab);
		_UICharacterCardObject = itemObject.GetComponent<YMUICharacterCardObject>();
		_UICharacterCardObject.ClickDelegate = CharacterCardClick;
		_UICharacterCardObject.SetParticleScale(1.3f);
	}

	// [갱신] 
	void Update()
	{
		YMCharacterInfo characterInfo = YMUserDataManager.GetInstance().GetCurrentCharacterInfo();
		if(characterInfo != null)
		{
			_UICharacterCardObject.SetCardItem(characterInfo.m_CharacterItemID);

			YMCharacterExpTable expTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
			YMCharacterExpTable.CharacterExpTableData expData = expTable.GetExpTableDataExp(characterInfo.m_CharacterExp);
			
			// Level 1 is used when the experience table has no matching row.
			int level = 1;
			if(expData != null)
				level = expData.Level;

			_UICharacterCardObject.SetCardLevel(level);
		}
		else
		{
			_UICharacterCardObject.SetCardItem(0);
		}
	}

	// [카드 클릭] 
	public void CharacterCardClick()
	{
		YMUICharacterPopupInfo characterPopupInfo = new YMUICharacterPopupInfo();
		YMUIPopupManager.GetInstance().Popup(characterPopupInfo);
	}
}
