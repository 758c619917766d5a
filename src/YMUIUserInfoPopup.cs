/*
 * Fills the user profile popup from the user data manager: character card, nickname, USN, chosen
 * title, play time, total tile breaks and monster kills, level and experience progress. Update
 * polls the selected achievement ID every frame, so a title picked in the achievements popup
 * opened by ChangeTitle shows up here without reopening. ChangeNickname passes this popup to the
 * nickname popup, which can call UpdateNickName.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Shared;

public class YMUIUserInfoPopupInfo : YMUIPopupInfo
{
	public YMUIUserInfoPopupInfo()
		: base( YMPopupType.YMPT_USER_INFO, YMUIPopupLayer.MIDDLE )
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupUserInfoPrefab;
	}
}

public class YMUIUserInfoPopup : YMUIPopup 
{
	YMUIUserInfoPopupInfo 	_UIPopupInfo;
	
	public UILabel	 TitleLabel;
	public UISprite  CharacterSprite;
	public UILabel   NickNameLabel;
	public UILabel   USNLabel;
	public UILabel	 AchievementLabel;
	public UILabel   PlayTimeLabel;
	public UILabel   TileBreakCountLabel;
	public UILabel	 MonsterKillCountLabel;
	public UILabel	 UserLevelLabel;
	public UILabel   CharacterLevelLimitLabel;
	public UILabel   UserExpLabel;
	public UISprite  UserExpGaugeBarSprite;

	/// <summary>
	/// The last title ID put on the label; Update compares it to detect changes.
	/// </summary>
	private int _BeforeSelectAchivementID = 0;
	
	// Use this for initialization
	public override void Initialize(YMUIPopupInfo UIPopupInfo) 
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUIUserInfoPopupInfo;
		
		TitleLabel.text = YMDataManager.GetInstance().GetString(4700, "유저 정보", YMLanguageType.Language);

		YMCharacterInfo CharacterInfo = YMUserDataManager.GetInstance().GetCurrentCharacterInfo();
		if( CharacterInfo != null )
		{
			CharacterSprite.atlas = YMResourceManager.GetInstance().GetCharacterCardAtlas( CharacterInfo.m_CharacterItemID );
			// The sprite name is "Card_" plus the character item ID, taken from that character's
			// card atlas.
			CharacterSprite.spriteName = "Card_" + CharacterInfo.m_CharacterItemID;

			CharacterSprite.MakePixelPerfect();
		}
		
		Shared.YMUserInfo UserInfo = YMUserDataManager.GetInstance().UserInfo;
		
		NickNameLabel.text = UserInfo.NickName;
		USNLabel.text = UserInfo.USN.ToString();

		// An ID of 0 or less means no title is chosen, so "-" shows.
		if( UserInfo.SelectAchivementID > 0 )
		{
			AchievementLabel.text = YMUserDataManager.GetInstance().GetAchievementDsec(UserInfo.SelectAchivementID, true);
		}
		else
		{
			AchievementLabel.text = "-";
		}

		_BeforeSelectAchivementID = YMUserDataManager.GetInstance().UserInfo.SelectAchivementID;
		
		// PlayTime is in seconds, and TimeSpan formats it as [d.]hh:mm:ss; for example, 3725 gives
		// "01:02:05".
		System.TimeSpan t = System.TimeSpan.FromSeconds(UserInfo.PlayTime);
		PlayTimeLabel.text = t.ToString();

		int TileBreakCount = GetTileBreakCount();
		// "#,##0" groups thousands; for example, 12345 gives "12,345" with the current culture's
		// separator.
		TileBreakCountLabel.text = TileBreakCount.ToString("#,##0");

		int MonsterKillCount = GetMonsterKillCount();
		MonsterKillCountLabel.text = MonsterKillCount.ToString("#,##0");
		
		int UserLevel = UserInfo.Level;
		UserLevelLabel.text = "Lv." + UserLevel;
		// The same level also fills the character level limit label.
		CharacterLevelLimitLabel.text = UserLevel.ToString();
        
        UpdateUserExp();
	}
    
	int GetTileBreakCount()
	{
		// Adds up TypeCount over every entry of the tile counter; it gives 0 when the counter or
		// its dictionary is missing.
		int TileBreakCount = 0;
		YMUserCounterBase TileBreakCounter = YMUserCounterManager.GetInstance().GetCounter(YMPacket.YMCounterType.YMCT_TILE_BG);
		if (TileBreakCounter == null)
		{
			return TileBreakCount;
		}
		
		Dictionary<int, YMCounterInfo> CounterInfos = TileBreakCounter.GetCounterInfos();
		if (CounterInfos == null)
		{
			return TileBreakCount;
		}
		
		foreach (KeyValuePair<int, YMCounterInfo> Info in CounterInfos)
		{
			TileBreakCount += Info.Value.TypeCount;
		}
		return TileBreakCount;
	}
	
	int GetMonsterKillCount()
	{
		// Works like GetTileBreakCount, but over the monster counter.
		int KillCount = 0;
		YMUserCounterBase MonsterKillCounter = YMUserCounterManager.GetInstance().GetCounter(YMPacket.YMCounterType.YMCT_MONSTER);
		if (MonsterKillCounter == null)
		{
			return KillCount;
		}
		
		Dictionary<int, YMCounterInfo> CounterInfos = MonsterKillCounter.GetCounterInfos();
		if (CounterInfos == null)
		{
			return KillCount;
		}
		
		foreach (KeyValuePair<int, YMCounterInfo> Info in CounterInfos)
		{
			KillCount += Info.Value.TypeCount;
		}
		return KillCount;
	}
	
	private void UpdateUserExp()
	{
        Shared.YMUserInfo UserInfo = YMUserDataManager.GetInstance().UserInfo;

		YMExpTable ExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_EXP) as YMExpTable;
		// Looks up the exp row for the user's EXP, cast to int.
		YMExpTable.ExpTableData CurrExpTableData = ExpTable.GetExpTableDataExp((int)UserInfo.EXP);
		if( CurrExpTableData == null )
		{
			// Without a matching row the label shows "-", and the gauge keeps its old fill.
			UserExpLabel.text = "-";
			return;
		}
		
		StringBuilder sb = new StringBuilder();
		
		float Gauge = 0.0f;
		YMExpTable.ExpTableData NextExpTableData = ExpTable.GetExpTableDataLevel( CurrExpTableData.Level + 1 );
		// Without a next-level row the gauge stays at 0 and the label stays empty.
		if( NextExpTableData != null )
		{
			// Progress is measured within the level; with rows at 1000 and 1500 and an EXP of
			// 1200, Exp is 200, MaxExp is 500 and Gauge is 0.4.
			int Exp = (int)UserInfo.EXP - CurrExpTableData.Exp;
			int MaxExp = NextExpTableData.Exp - CurrExpTableData.Exp;
			// Guards against division by zero and negative progress, so Gauge stays at 0.
			if( Exp > 0 && MaxExp > 0 )
			{
				Gauge = (float)Exp / (float)MaxExp;
			}
			
			sb.Append( Exp.ToString("#,##0") );
			sb.Append( " / " );
			sb.Append( MaxExp.ToString("#,##0") );
			
			float GaugePper = Gauge * 100.0f;
			sb.Append( " (" );
			// N2 gives two decimals, so the example above reads "200 / 500 (40.00%)".
			sb.Append( GaugePper.ToString("N2") );
			sb.Append( "%" );
			sb.Append( ")" );
		}
		
		UserExpGaugeBarSprite.fillAmount = Gauge;
		UserExpLabel.text = sb.ToString();
	}
	
	public void ChangeTitle()
	{
		YMUIAchivementsInfo UIAchivementsInfo = new YMUIAchivementsInfo();
		YMUIPopupManager.GetInstance().Popup(UIAchivementsInfo);
	}
	
	public void ChangeNickname()
	{
		YMUIChangeNicknamePopupInfo UIChangeNicknamePopupInfo = new YMUIChangeNicknamePopupInfo();
		UIChangeNicknamePopupInfo.UIUserInfoPopup 			  = this;
		YMUIPopupManager.GetInstance().Popup( UIChangeNicknamePopupInfo );
	}
	
	public void UpdateNickName()
	{
		Shared.YMUserInfo UserInfo = YMUserDataManager.GetInstance().UserInfo;
		NickNameLabel.text = UserInfo.NickName;
	}
	
	void Update()
	{
		// Only a changed ID rebuilds the label, so most frames just compare.
		if( _BeforeSelectAchivementID != YMUserDataManager.GetInstance().UserInfo.SelectAchivementID )
		{
			_BeforeSelectAchivementID = YMUserDataManager.GetInstance().UserInfo.SelectAchivementID;
			if( _BeforeSelectAchivementID <= 0 )
			{
				AchievementLabel.text = "-";
			}
			else
			{
				AchievementLabel.text = YMUserDataManager.GetInstance().GetAchievementDsec(_BeforeSelectAchivementID, true);
			}
		}
	}
}
