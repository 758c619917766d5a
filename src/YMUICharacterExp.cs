/*
 * Feeds the local character's experience to a gauge each frame and shows a tooltip with level and
 * progress while pressed. Both paths sum the stored m_CharacterExp and the player's
 * AddCharacterExp. Both do nothing while the player or its info is missing, and Update also waits
 * for the character info.
 */
using UnityEngine;

public class YMUICharacterExp : MonoBehaviour {
	public YMCharacterExpGaugeObject		CharacterExpGaugeObject;

	void Update()
	{
		YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
		if (Player == null)
		{
			return;
		}

		Shared.YMPlayerInfo PlayerInfo = Player.GetPlayerInfo();

		if (PlayerInfo == null)
		{
			return;
		}

		var CharacterInfo = YMUserDataManager.GetInstance().GetCurrentCharacterInfo();
		if (CharacterInfo == null)
		{
			return;
		}
		int CharExp = CharacterInfo.m_CharacterExp + (int)PlayerInfo.AddCharacterExp;

		CharacterExpGaugeObject.CharacterExp	 = CharExp;
	}

	public void OnPress()
	{
		YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
		if (Player == null)
		{
			return;
		}

		Shared.YMPlayerInfo PlayerInfo = Player.GetPlayerInfo();

		if (PlayerInfo == null)
		{
			return;
		}

		int CharExp = YMUserDataManager.GetInstance().GetCurrentCharacterInfo().m_CharacterExp + (int)PlayerInfo.AddCharacterExp;

		YMCharacterExpTable CharacterExpData	= YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
		// The exp table maps the summed exp to its level row. The next level's Exp is shown as the
		// target, and it stays 0 when no row follows.
		YMCharacterExpTable.CharacterExpTableData ExpTableData = CharacterExpData.GetExpTableDataExp(CharExp);
		if (ExpTableData == null)
		{
			return;
		}
		int ExpLevel = ExpTableData.Level;

		int CurrentLevelExp = 0;
		YMCharacterExpTable.CharacterExpTableData LevelTableData = CharacterExpData.GetExpTableDataLevel(ExpTableData.Level + 1);
		if (LevelTableData != null) {
			CurrentLevelExp = LevelTableData.Exp;
		}

		// String 9502 is the title, with the Korean text as its fallback; the gauge's StringExp is
		// appended in parentheses.
		YMUITooltip.ShowEx(string.Format("{0}\nLv.{1}\n{2} / {3} ({4})", YMDataManager.GetInstance().GetString(9502, "캐릭터 경험치"), ExpLevel, CharExp, CurrentLevelExp, CharacterExpGaugeObject.StringExp), 0, -192 + 30);
	}

	public void OnRelease()
	{
		UITooltip.Hide();
	}

}
