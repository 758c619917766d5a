/*
 * Lists active quests in two tabbed grids, daily and normal. UpdateQuestItems sorts all active
 * quests once, putting completed ones first, and each grid routine filters that list by quest
 * kind, reusing pooled row objects and creating new ones when the pool is too short. Initialize
 * subscribes UpdateQuestItems to the quest manager's QuestChange and DestoryPopup removes it, so
 * the rows are rebuilt whenever quests change while the popup is open. Each tab's new marker is
 * shown when at least one of its quests is complete.
 */
using UnityEngine;
using System.Collections.Generic;
using YMPacket;

/// <summary>
/// Sort key paired with its quest; OrderIndex is the quest's Order, lowered by 1000 when the quest
/// is complete.
/// </summary>
public class YMSortQuest
{
    public int OrderIndex;
    public YMQuestLink QuestLink;
}

public class YMUIQuestPopupInfo : YMUIPopupInfo
{
    public YMUIQuestPopupInfo()
        : base(Shared.YMPopupType.YMPT_QUEST, YMUIPopupLayer.MIDDLE)
    {
        this.UIPoupPrefab = YMGlobalUI.GetInstance().PopupQuestPrefab;
    }
}


public class YMUIQuestPopup : YMUIPopup 
{
    private YMUIQuestPopupInfo _UIPopupInfo;

    public UILabel TitleLabel;

    public GameObject ItemObjetPrefab;

    public UIGrid DailyQuestParentObject;
    public UIGrid QuestParentObject;

    public UILabel DailyQuestTabTextLabel;
    public UILabel QuestTabTextLabel;

    public UISprite DailyQuestIconNewSprite;
    public UISprite QuestIconNewSprite;

    private List<YMUIQuestItemObject> _CreatedDailyObject = new List<YMUIQuestItemObject>();
    private List<YMUIQuestItemObject> _CreatedNormalObject = new List<YMUIQuestItemObject>();

    public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		_UIPopupInfo = UIPopupInfo as YMUIQuestPopupInfo;

        TitleLabel.text = YMDataManager.GetInstance().GetString(1650, "미션", YMLanguageType.Language);
        
		DailyQuestTabTextLabel.text = YMDataManager.GetInstance().GetString(4010, "일일", YMLanguageType.Language);
		QuestTabTextLabel.text = YMDataManager.GetInstance().GetString(4011, "연속", YMLanguageType.Language);

        UpdateQuestItems();

        // Subscribed after the first build and removed in DestoryPopup before the base teardown,
        // so the quest manager stops calling this popup once it closes.
        EventDelegate.Add(YMQuestManager.GetInstance().QuestChange, UpdateQuestItems);
	}

    protected override void DestoryPopup()
    {
        EventDelegate.Remove(YMQuestManager.GetInstance().QuestChange, UpdateQuestItems);

        base.DestoryPopup();
    }

    private void UpdateQuestItems()
    {
        Dictionary<int, YMQuestLink> AllQuests = YMQuestManager.GetInstance().GetActiveQuests();

        short UserLevel = (short)YMUserDataManager.GetInstance().UserInfo.Level;
        int ReceiveQuestIndex = 0;

        // 퀘스트들을 모은 다음 정렬한다.
        List<YMSortQuest> SortQuests = new List<YMSortQuest>();
        foreach (KeyValuePair<int, YMQuestLink> kvp in AllQuests)
        {
            ReceiveQuestIndex = kvp.Value.QuestInfo.Order;

            YMPacketUserQuestReceivedInfo UserQuestReceivedInfo = YMQuestManager.GetInstance().GetUserQuestInfo(kvp.Value.QuestID);
            if (UserQuestReceivedInfo != null && UserQuestReceivedInfo.IsComplate == true)
            {
                // Completed quests move ahead of the rest. With orders 3 and 5 and the order-5
                // quest complete, the keys become 3 and -995, so the completed quest sorts first,
                // and completed quests keep their relative Order among themselves.
                ReceiveQuestIndex = ReceiveQuestIndex + -1000;
            }

            YMSortQuest SortTemp = new YMSortQuest();
            SortTemp.OrderIndex = ReceiveQuestIndex;
            SortTemp.QuestLink = kvp.Value;

            SortQuests.Add(SortTemp);
        }
        // List.Sort is not stable, so quests with equal keys may come out in any order.
        SortQuests.Sort((YMSortQuest x, YMSortQuest y) => { return x.OrderIndex.CompareTo(y.OrderIndex); });

        // Both routines read the same sorted list and each picks its own kind, so the order inside
        // each tab follows the sort.
        UpdateDailyQuestItems(ref SortQuests);
        UpdateNormalQuestItems(ref SortQuests);
    }

    private void UpdateDailyQuestItems(ref List<YMSortQuest> QuestList)
    {
        bool IsNew = false;
        DailyQuestIconNewSprite.gameObject.SetActive(false);

        // [A] 보여지는 모든 정보 지우기
        YMQuestTable QuestTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_QUEST) as YMQuestTable;
        // The table is only checked for presence. When it is missing, the routine returns with the
        // new marker hidden and the existing rows left as they were.
        if (QuestTable == null)
        {
            return;
        }

        //  [1] 보여진 정보 모두 숨기기
        for (int i = 0; i < _CreatedDailyObject.Count; ++i)
        {
            _CreatedDailyObject[i].gameObject.SetActive(false);
        }


        // All pooled rows were hidden above, so any row past the final DailyQuestIndex stays
        // hidden. The index counts only daily quests and also serves as the row position that
        // chooses its background.
        int DailyQuestIndex = 0;
        for (int i = 0; i < QuestList.Count; ++i)
        {
            if (QuestList[i].QuestLink.QuestInfo.QuestKind != YMQuestKind.YMQK_DAILY)
            {
                continue;
            }

            // [2] 정보 추가
            if (DailyQuestIndex >= _CreatedDailyObject.Count)
            {
                // 증가 해야됨
                GameObject NewObject = NGUITools.AddChild(DailyQuestParentObject.gameObject, ItemObjetPrefab);
                // A new row is added to the pool only when every pooled row is already in use, so
                // the pool grows to the largest count seen and never shrinks.
                YMUIQuestItemObject ScrollItem = NewObject.GetComponent<YMUIQuestItemObject>();
                ScrollItem.Initialize(DailyQuestIndex, this, QuestList[i].QuestLink.QuestInfo);
                _CreatedDailyObject.Add(ScrollItem);
            }
            else
            {
                _CreatedDailyObject[DailyQuestIndex].gameObject.SetActive(true);
                _CreatedDailyObject[DailyQuestIndex].Initialize(DailyQuestIndex, this, QuestList[i].QuestLink.QuestInfo);
            }

			// 처음 한번만 체크
			if(IsNew == false)
			{
				// Completion is looked up only until one completed daily quest is found; after
				// that IsNew stays true.
				YMPacketUserQuestReceivedInfo UserQuestReceivedInfo = YMQuestManager.GetInstance().GetUserQuestInfo(QuestList[i].QuestLink.QuestID);
				if(UserQuestReceivedInfo != null && UserQuestReceivedInfo.IsComplate == true)
				{
					IsNew = true;
				}
			}
			

            DailyQuestIndex = DailyQuestIndex + 1;
        }


		if(IsNew == true)
		{
			DailyQuestIconNewSprite.gameObject.SetActive(true);
		}


        // [4] 재 정렬
        DailyQuestParentObject.Reposition();
    }

    /// <summary>
    /// Follows the same steps as UpdateDailyQuestItems for quests of kind YMQK_NORMAL, using the
    /// normal grid, pool and new marker.
    /// </summary>
    private void UpdateNormalQuestItems(ref List<YMSortQuest> QuestList)
    {
        bool IsNew = false;
        QuestIconNewSprite.gameObject.SetActive(false);

        // [A] 보여지는 모든 정보 지우기
        YMQuestTable QuestTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_QUEST) as YMQuestTable;
        if (QuestTable == null)
        {
            return;
        }

        //  [1] 보여진 정보 모두 숨기기
        for (int i = 0; i < _CreatedNormalObject.Count; ++i)
        {
            _CreatedNormalObject[i].gameObject.SetActive(false);
        }


        int NormalQuestIndex = 0;
        for (int i = 0; i < QuestList.Count; ++i)
        {
            if (QuestList[i].QuestLink.QuestInfo.QuestKind != YMQuestKind.YMQK_NORMAL)
            {
                continue;
            }

            // [2] 정보 추가
            if (NormalQuestIndex >= _CreatedNormalObject.Count)
            {
                // 증가 해야됨
                GameObject NewObject = NGUITools.AddChild(QuestParentObject.gameObject, ItemObjetPrefab);
                YMUIQuestItemObject ScrollItem = NewObject.GetComponent<YMUIQuestItemObject>();
                ScrollItem.Initialize(NormalQuestIndex, this, QuestList[i].QuestLink.QuestInfo);
                _CreatedNormalObject.Add(ScrollItem);
            }
            else
            {
                _CreatedNormalObject[NormalQuestIndex].gameObject.SetActive(true);
                _CreatedNormalObject[NormalQuestIndex].Initialize(NormalQuestIndex, this, QuestList[i].QuestLink.QuestInfo);
            }

			// 처음 한번만 체크
			if(IsNew == false)
			{
				YMPacketUserQuestReceivedInfo UserQuestReceivedInfo = YMQuestManager.GetInstance().GetUserQuestInfo(QuestList[i].QuestLink.QuestID);
				if(UserQuestReceivedInfo != null && UserQuestReceivedInfo.IsComplate == true)
				{
					IsNew = true;
				}
			}

            NormalQuestIndex = NormalQuestIndex + 1;
        }

        if(IsNew == true)
		{
			QuestIconNewSprite.gameObject.SetActive(true);
		}


        // [4] 재 정렬
        QuestParentObject.Reposition();
    }
}
