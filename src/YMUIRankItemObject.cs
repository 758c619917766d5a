/*
 * Draws one row of a ranking list: rank number and medal sprite, level and nickname with an
 * optional achievement title, score, and a button. The button on the player's own row opens the
 * character info popup. On any other row it sends a rank-detail request for that row's USN behind
 * a waiting indicator, and the reply opens YMUIRankDetailPopup. Rows are pooled and re-initialized
 * by YMUIRankPopup, so Initialize can run many times on one instance.
 */
using UnityEngine;
using System;
using YMCommonDLL;
using YMPacket;

public class YMUIRankItemObject : MonoBehaviour
{
	public UISprite BGSprite;
	public UILabel RankTextLabel;
	public UISprite RankBGSprite;
	public UILabel NameTextLabel;
	public UILabel ScoreTextLabel;
	public UILabel ScoreLabel;
	public YMUIButtonObject UIButtonObject;

	private YMUIRankPopup _UIRankPopup;
	private YMUserRankingInfo _RankingInfo;

	/// <summary>
	/// Picks the button text, the click behaviour, and whether the striped background is applied.
	/// </summary>
	private bool _MyRank;
	
	public void Initialize(bool MyRank, int index, YMUIRankPopup UIRankPopup, YMUserRankingInfo RankingInfo)
	{
		_UIRankPopup = UIRankPopup;
		_RankingInfo = RankingInfo;
		_MyRank = MyRank;
                
        UpdateRankObject();

		// An achievement ID of zero or less means none is selected, and only level and nickname
		// are shown.
		if(_RankingInfo.SelectAchivementID > 0)
		{
			NameTextLabel.text = 	string.Format("Lv.{0}  {1}[{2}]", _RankingInfo.Level, _RankingInfo.NickName, YMUserDataManager.GetInstance().GetAchievementDsec(_RankingInfo.SelectAchivementID, true));
		}
		else
		{
			NameTextLabel.text = 	string.Format("Lv.{0}  {1}", _RankingInfo.Level, _RankingInfo.NickName);
		}

		ScoreTextLabel.text = YMDataManager.GetInstance().GetString(1756, "Score:", YMLanguageType.Language);
		// Thousands separators with at least one digit: 1234567 becomes "1,234,567" and 0 becomes
		// "0".
		ScoreLabel.text = RankingInfo.Score.ToString("#,##0");

		if(MyRank)
		{
			UIButtonObject.SetText(YMDataManager.GetInstance().GetString(1754, "내 정보", YMLanguageType.Language));
		}
		else
		{
			UIButtonObject.SetText(YMDataManager.GetInstance().GetString(1755, "유저 정보", YMLanguageType.Language));
		}
		
		UIButtonObject.SetEnabled(true);

		if(MyRank == false)
		{
			// Other players' rows alternate by index: even rows, such as 0, use "PanelLine" and
			// odd rows use "PanelLine03". The own row keeps its prefab sprite.
			if(index % 2 == 0)
			{
				BGSprite.spriteName = "PanelLine";
			}
			else
			{
				BGSprite.spriteName = "PanelLine03";
			}
		}
	}
		
	void UpdateRankObject()
	{
		// Rank zero or less leaves the rank label and sprite as they were, so a reused row keeps
		// its previous rank display.
		if(_RankingInfo.Rank <=0)
		{
			return;
		}

		RankTextLabel.text = _RankingInfo.Rank.ToString();

		if(_RankingInfo.Rank == 1)
		{
			RankBGSprite.spriteName = "Ranking1";
		}
		else if(_RankingInfo.Rank == 2)
		{
			RankBGSprite.spriteName = "Ranking2";
		}
		else if(_RankingInfo.Rank == 3)
		{
			RankBGSprite.spriteName = "Ranking3";
		}
		else
		{
			RankBGSprite.spriteName = "RankingNone";
		}
	}

	public void ButtonClick()
	{
		if(_MyRank)
		{
			YMUICharacterInfoPopupInfo UICharacterInfoPopupInfo = new YMUICharacterInfoPopupInfo();
			YMUIPopupManager.GetInstance().Popup(UICharacterInfoPopupInfo);
		}
		else
		{
			YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);
			
			YMMMPacketRankDetailInfoReq PacketReq = new YMMMPacketRankDetailInfoReq();
			PacketReq.m_USN = _RankingInfo.USN;
			YMMMPacketRankDetailInfoAck PacketAck = new YMMMPacketRankDetailInfoAck();
			
			MonoSingleton<YMMMServer>.Instance.Send(PacketReq, PacketAck, RankDetailInfoAck);
		}
	}

	void RankDetailInfoAck(Boolean TimeOut, YMPacketBase PacketBase)
	{
		// The waiting indicator is hidden before the timeout check, so it is cleared on a timeout
		// as well; after a timeout no popup opens.
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);

		if(TimeOut) return;

		YMMMPacketRankDetailInfoAck PacketAck = PacketBase as YMMMPacketRankDetailInfoAck;

		YMUIRankDetailPopupInfo UIRankDetailPopupInfo = new YMUIRankDetailPopupInfo();
		UIRankDetailPopupInfo.PacketRankDetail = PacketAck.m_RankDetailInfo;
		YMUIPopupManager.GetInstance().Popup(UIRankDetailPopupInfo);
	}
}
