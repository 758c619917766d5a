/*
 * Shows one row of the achievements list. With a quest link it shows the achievement title and
 * quest message; with a null link it shows a localized fallback title and an empty description.
 * The toggle turns on when the row's achievement is the user's selected one. A click copies the
 * row's quest ID into the owning popup's SelectQuestID.
 */
using UnityEngine;
using YMPacket;
using Shared;

public class YMUIAchivementObject : MonoBehaviour {
	public UILabel TitleLabel;
	public UILabel DescLabel;
	public UIToggle Toggle;

	private YMQuestLink			_QuestLink;
	private int					_QuestID = 0;
	private YMUIAchivementsPopup _UIAchivementsPopup;

	public void Initialize(YMUIAchivementsPopup UIAchivementsPopup, bool IsCompletedQuest, YMQuestLink QuestLink)
	{
		_UIAchivementsPopup = UIAchivementsPopup;
		_QuestLink = QuestLink;
		YMUserInfo UserInfo = YMUserDataManager.GetInstance().UserInfo;
		int AchievementID = 0;

		if( _QuestLink == null )
		{
			TitleLabel.text = YMDataManager.GetInstance().GetString(541,"사용 안함",YMLanguageType.Language);
			DescLabel.text = string.Empty;
		}
		else
		{
			TitleLabel.text = YMUserDataManager.GetInstance().GetAchievementDsec(_QuestLink.QuestInfo.AchievementID, true);
			DescLabel.text = YMSharedQuest.GetQuestMessage(_QuestLink.QuestInfo);
			AchievementID = _QuestLink.QuestInfo.AchievementID;
			_QuestID = _QuestLink.QuestID;
		}

		// A null link leaves AchievementID at 0, so the fallback row is toggled on when the user's
		// selection is 0; its _QuestID also stays 0.
		if(null != Toggle && AchievementID == UserInfo.SelectAchivementID)
		{
			Toggle.value = true;
		}
	}

	public void ChangeChangeAppellationClick()
	{
		_UIAchivementsPopup.SelectQuestID = _QuestID;
	}

}
