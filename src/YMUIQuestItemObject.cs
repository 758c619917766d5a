/*
 * Shows one quest row. Initialize fills the name and reward labels, disables the reward button and
 * picks a background from the row index. Update then keeps the reward icon and the button's
 * enabled state in line with the reward table and the quest manager on every frame. Clicking the
 * button sends a quest reward request to the server and hands the reply to YMNetworkQuest.
 */
using UnityEngine;
using System.Collections;using YMPacket;

public class YMUIQuestItemObject : MonoBehaviour
{
    public GameObject IconParentObject;
    public UISprite BGSprite;
    public UILabel NameTextLabel;
    public UILabel RewardTextLabel;

    public YMUIButtonObject UIButtonObject;

    private YMUIQuestPopup _UIQuestPopup;
    private YMUIIconObject _UIIconObject;
    private YMQuestTable.YMQuestTableData _QuestTableData;

    public void Initialize(int index, YMUIQuestPopup UIQuestPopup, YMQuestTable.YMQuestTableData QuestTableData)
    {
        _UIQuestPopup = UIQuestPopup;
        _QuestTableData = QuestTableData;

        NameTextLabel.text = YMSharedQuest.GetQuestMessage(QuestTableData);
        RewardTextLabel.text = YMSharedQuest.GetRewardMessage(QuestTableData);

        UIButtonObject.SetText(YMDataManager.GetInstance().GetString(1651, "보상", YMLanguageType.Language));
        UIButtonObject.SetEnabled(false);

        // Rows alternate backgrounds: even indexes such as 0 and 2 use PanelLine, and odd ones
        // such as 1 use PanelLine02.
        if (index % 2 == 0)
        {
            BGSprite.spriteName = "PanelLine";
        }
        else
        {
            BGSprite.spriteName = "PanelLine02";
        }

        // The icon child is created only on the first Initialize; a reused row keeps its icon, and
        // Update overwrites the item it shows.
        if (_UIIconObject == null)
        {
            GameObject IconGameObject = NGUITools.AddChild(IconParentObject, YMGlobalUI.GetInstance().IconObjectPrefab);
            _UIIconObject = IconGameObject.GetComponent<YMUIIconObject>();
        }
    }

    /// <summary>
    /// Relies on Initialize having run first, since _QuestTableData and _UIIconObject are used
    /// without checks. The button is enabled only here, once the quest is complete, and the next
    /// Initialize sets it back to disabled.
    /// </summary>
    private void Update()
    {
        YMRewardTable TableData = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_REWARD) as YMRewardTable;
        if (TableData.TableData.ContainsKey(_QuestTableData.RewardID) == true)
        {
            YMRewardTable.YMRewardTableData RewardTableData = TableData.TableData[_QuestTableData.RewardID];
            _UIIconObject.SetItem(RewardTableData.ItemID, RewardTableData.ItemCount, 0, true, false);
        }

        YMPacketUserQuestReceivedInfo UserQuestReceivedInfo = YMQuestManager.GetInstance().GetUserQuestInfo(_QuestTableData.QuestID);
        if (UserQuestReceivedInfo != null && UserQuestReceivedInfo.IsComplate == true)
        {
            UIButtonObject.SetEnabled(true);
        }
    }

    public void GetItemClick()
    {
        if (_QuestTableData == null)
        {
            return;
        }

        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);

        YMMMPacketQuestGetItemReq SendPacket = new YMMMPacketQuestGetItemReq();
        SendPacket.m_QuestID = _QuestTableData.QuestID;

        YMMMPacketQuestGetItemAck RecvPacket = new YMMMPacketQuestGetItemAck();

        MonoSingleton<YMMMServer>.Instance.Send(SendPacket, RecvPacket, QuestGetItemAck);
    }

    public void QuestGetItemAck(bool TimeOut, YMPacketBase PacketBase)
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        // On timeout the reply is not processed; a refresh of the user item list is scheduled
        // instead.
        if (TimeOut == true)
        {
            YMMMTimeOut.AddScheduleUserItemList();            
            return;
        }

        YMMMPacketQuestGetItemAck GetItemAck = PacketBase as YMMMPacketQuestGetItemAck;
        YMNetworkQuest.QuestGetItemAck(GetItemAck);
    }
}
