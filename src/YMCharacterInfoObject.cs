/*
 * Shows a character's stats as a total plus a breakdown into base value and item bonus. Start
 * fills the name labels with localized strings and creates the lists inside CalcStatInfo. Update
 * compares the public inputs (the character info popup fills them each frame) with the copy held
 * in CalcStatInfo. Only when something differs does it copy them in, run YMCalcStat.CalcStat and
 * rewrite the six value labels. CalcStatInfo is therefore both the input and result of the
 * calculation and the record of what was last drawn.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

using YMPacket;
using YMDebugDLL;

// <캐릭터 정보 오브젝트> 
public class YMCharacterInfoObject : MonoBehaviour 
{
	public UILabel CharacterInfoNameLabel = null;										// 캐릭터 정보 라벨
	public UILabel StrongNameLabel = null;												// 강도 이름 라벨
	public UILabel O2NameLabel = null;													// O2 이름 라벨
	public UILabel DefenceNameLabel = null;												// 방어력 이름 라벨
	public UILabel BoosterNameLabel = null;												// 부스터 속도
	public UILabel SpeedNameLabel = null;												// 이동속도 이름 라벨
	public UILabel DefenceO2NameLabel = null;											// O2 보호력 이름 라벨
	
	public UILabel StrongValueLabel = null;										// 강도 값 라벨
	public UILabel O2ValueLabel = null;											// O2 값 라벨
	public UILabel DefenceValueLabel = null;											// 방어력 값 라벨
	public UILabel BoosterValueLabel = null;										// 부스터 값 라벨
	public UILabel SpeedValueLabel = null;										// 이동 속도 값 라벨
	public UILabel DefenceO2ValueLabel = null;										// O2 보호력 값

	public Color ItemStatColor = new Color();											// 아이템 스탯 색상

	public int CharacterItemID = 0;											// 캐릭터 아이템 ID
	public int CharacterExp = 0;												// 캐릭터 경험치
	public int AchivementID = 0;												// 장착된 업적 ID
	public List<int> EquipItems = new List<int>();								// 아이템 ID
	public List<int> EquipItemExps = new List<int>();							// 장착된 아이템들 경험치
	public List<int> EquipItemEnchants = new List<int>();						// 장착된 아이템들 강화치

	/// <summary>
	/// Holds the inputs last passed to YMCalcStat.CalcStat along with its results. CheckUpdate
	/// compares against these inputs to decide whether to recompute.
	/// </summary>
	YMCalcStatInfo CalcStatInfo;
	
	// [초기화] 
	void Start()
	{
		CharacterInfoNameLabel.text = YMDataManager.GetInstance().GetString(1001, "캐릭터 능력치");
		StrongNameLabel.text = YMDataManager.GetInstance().GetString(1002, "굴착력 :");
		O2NameLabel.text = YMDataManager.GetInstance().GetString(1005, "산소량 :");
		DefenceNameLabel.text = YMDataManager.GetInstance().GetString(1004, "압력 방어력 :");
		BoosterNameLabel.text = YMDataManager.GetInstance().GetString(1003, "부스터 속도 :");
		SpeedNameLabel.text = YMDataManager.GetInstance().GetString(1006, "이동 속도 :");
		DefenceO2NameLabel.text = YMDataManager.GetInstance().GetString(1014, "초당 산소 보호 :");

		// These lists must exist before the first Update, because CheckUpdate reads their Count.
		CalcStatInfo.EquipItemIDs = new List<int>();
		CalcStatInfo.EquipItemExps = new List<int>();
		CalcStatInfo.EquipItemEnchants = new List<int>();
	}
	
	// [갱신] 
	void Update()
	{
		if(CheckUpdate() == false)
			return;
		
		CalcStatInfo.CharacterItemID = CharacterItemID;
		CalcStatInfo.CharacterExp = CharacterExp;
		CalcStatInfo.AchivementID = AchivementID;
		
		// The lists are copied element by element rather than shared, so later edits to the public
		// lists show up as differences in CheckUpdate.
		CalcStatInfo.EquipItemIDs.Clear();
		for(int i = 0; i < EquipItems.Count; ++i)
		{
			CalcStatInfo.EquipItemIDs.Add(EquipItems[i]);
		}
		
		CalcStatInfo.EquipItemExps.Clear();
		for(int i = 0; i < EquipItemExps.Count; ++i)
		{
			CalcStatInfo.EquipItemExps.Add(EquipItemExps[i]);
		}
		
		CalcStatInfo.EquipItemEnchants.Clear();
		for(int i = 0; i < EquipItemEnchants.Count; ++i)
		{
			CalcStatInfo.EquipItemEnchants.Add(EquipItemEnchants[i]);
		}
		
		// The hex string is used inside NGUI color markup, where [hex] starts a color and [-] ends
		// it.
		string colorHex = YMGlobalFunc.ColorToHex(ItemStatColor);
		
		YMCalcStat.CalcStat(ref CalcStatInfo);
		
		OutputStatText(StrongValueLabel, CalcStatInfo.CharacterStrong, CalcStatInfo.ItemStrong, colorHex);
		OutputStatText(O2ValueLabel, CalcStatInfo.CharacterO2, CalcStatInfo.ItemO2, colorHex);
		OutputStatText(DefenceValueLabel, CalcStatInfo.CharacterDefense, CalcStatInfo.ItemDefense, colorHex);
		
		// Oxygen protection per second is defense divided by 200. For example, a defense of 500
		// shows as 2.50.
		float charDefenceO2 = CalcStatInfo.CharacterDefense / 200.0f;
		float itemDefenceO2 = CalcStatInfo.ItemDefense / 200.0f;
		OutputStatText(DefenceO2ValueLabel, charDefenceO2, itemDefenceO2, colorHex);
		
		OutputStatText(BoosterValueLabel, CalcStatInfo.CharacterBoosterSpeed, CalcStatInfo.ItemBoosterSpeed, colorHex);
		OutputStatText(SpeedValueLabel, CalcStatInfo.CharacterSpeed, CalcStatInfo.ItemSpeed, colorHex);
	}
	
	// [스탯 텍스트 정보 출력] 
	void OutputStatText(UILabel ValueLabel, int DefaultValue, int AddValue, string ColorHex)
	{
		StringBuilder str = new StringBuilder();
		str.Append(" [");
		str.Append(ColorHex);
		str.Append("]");
		str.Append((DefaultValue + AddValue).ToString("#,##0"));
		str.Append("[-]");
		str.Append(" (");
		str.Append(DefaultValue.ToString("#,##0"));
		str.Append(" [");
		str.Append(ColorHex);
		str.Append("] + ");
		str.Append(AddValue.ToString("#,##0"));
		str.Append("[-]");
		str.Append(")");

		ValueLabel.text = str.ToString();
	}

	// [스탯 텍스트 정보 출력] 
	void OutputStatText(UILabel ValueLabel, float DefaultValue, float AddValue, string ColorHex)
	{
		StringBuilder str = new StringBuilder();
		str.Append(" [");
		str.Append(ColorHex);
		str.Append("]");
		str.Append(string.Format("{0:N2}", DefaultValue + AddValue));
		str.Append("[-]");
		str.Append(" (");
		str.Append(string.Format("{0:N2}", DefaultValue));
		str.Append(" [");
		str.Append(ColorHex);
		str.Append("] + ");
		str.Append(string.Format("{0:N2}", AddValue));
		str.Append("[-]");
		str.Append(")");
		
		ValueLabel.text = str.ToString();
	}

	// [갱신 체크] 
	bool CheckUpdate()
	{
		if(CharacterItemID != CalcStatInfo.CharacterItemID)
			return true;

		if(CharacterExp != CalcStatInfo.CharacterExp)
			return true;

		if(EquipItems.Count != CalcStatInfo.EquipItemIDs.Count)
			return true;

		for(int i = 0; i < EquipItems.Count; ++i)
		{
			if(EquipItems[i] != CalcStatInfo.EquipItemIDs[i])
				return true;
		}

		for(int i = 0; i < EquipItemExps.Count; ++i)
		{
			if(EquipItemExps[i] != CalcStatInfo.EquipItemExps[i])
				return true;
		}

		if(EquipItemEnchants.Count != CalcStatInfo.EquipItemEnchants.Count)
			return true;

		for(int i = 0; i < EquipItemEnchants.Count; ++i)
		{
			if(EquipItemEnchants[i] != CalcStatInfo.EquipItemEnchants[i])
				return true;
		}

		if(AchivementID != CalcStatInfo.AchivementID)
			return true;
		
		return false;
	}
}
