/*
 * Shows a character's level and progress toward the next level from a raw experience total, and
 * only redraws when that total changes. Update compares CharacterExp with the last value it drew,
 * looks up the level row in the character experience table, and fills the level label, the gauge
 * sprite and the percent label. The percent text is also kept in StringExp.
 */
using UnityEngine;
using System.Text;

// <캐릭터 경험치 게이지 오브젝트> 
public class YMCharacterExpGaugeObject : MonoBehaviour 
{
	public UISprite GaugeBarSprite;												// 게이지 바 스프라이트
	public UILabel LevelLabel;													// 캐릭터 레벨
	public UILabel PercentLabel;												// 수치를 퍼센트 값으로 표시해주는 라벨
	
	public int CharacterExp;												// 캐릭터 경험치
	/// <summary>
	/// Starts at -1 so that any CharacterExp of zero or more differs from it, which makes the first
	/// Update draw.
	/// </summary>
	private int BeforeExp = -1;

	// [스트링 경험치 속성] 
	public string StringExp
	{
		get;
		private set;
	}
	
	// [갱신] 
	void Update()
	{
		if(BeforeExp == CharacterExp)
			return;

		YMCharacterExpTable expTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_CHARACTER_EXP) as YMCharacterExpTable;
		if(expTable == null)
			return;
		
		YMCharacterExpTable.CharacterExpTableData curCharLevelTable = expTable.GetExpTableDataExp(CharacterExp);
		if(curCharLevelTable == null)
			return;

		// Set only after both table lookups succeed, so a missing table or row is tried again on
		// every frame.
		BeforeExp = CharacterExp;

		StringBuilder str = new StringBuilder();
		str.Append("Lv.");
		str.Append(curCharLevelTable.Level);
		if(LevelLabel != null)
		{
			LevelLabel.text = str.ToString();
		}

		float percent = 0.0f;
		
		YMCharacterExpTable.CharacterExpTableData nextCharLevelTable = expTable.GetExpTableDataLevel( curCharLevelTable.Level + 1 );
		if(nextCharLevelTable != null)
		{
			// Example: the current row starts at 100, the next at 300, and CharacterExp is 250.
			// That gives 150 / 200 = 0.75, shown as "75.00%". At the top level there is no next
			// row, so the percent stays 0.
			int curExp = CharacterExp - curCharLevelTable.Exp;
			int nextExp = nextCharLevelTable.Exp - curCharLevelTable.Exp;
			
			if(curExp > 0 && nextExp > 0)
				percent = (float)curExp / (float)nextExp;
		}

		str.Length = 0;
		float fPercent = (percent * 100.0f);
		str.Append(fPercent.ToString("N2"));
		str.Append("%");

		GaugeBarSprite.fillAmount = percent;
		StringExp = str.ToString();
		PercentLabel.text = StringExp;
	}
}
