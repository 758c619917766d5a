/*
 * Handles the server's replies to item-use requests. For a general item use, it overwrites cash
 * and money. For each used-item entry it sets the used item's count and recharge time and drops
 * the item from the bag at zero. It then adds or updates the gained item, refreshes the bag and
 * shows a popup with the amount gained. For the monster gold item, it overwrites cash, money and
 * the monster click count, then updates the single used item and refreshes the bag. Failures show
 * a localized error popup through an overloaded GetErrorMessage chosen by the packet's result
 * enum.
 */
using UnityEngine;

/// <summary>
/// 유저 아이템 패킷 핸들러
/// </summary>
public class YMNetworkUserItem
{
    public static void UserUseItemAck(YMPacket.YMMMPacketUserUseItemAck MMPacketUserUseItemAck)
    {
        // On failure nothing is changed; the reason comes from the overload taking this packet's
        // result enum.
        if(MMPacketUserUseItemAck.m_Result != YMPacket.YMMMPacketUserUseItemAck.YMMMPacketResultType.SUCCESS)   // 사용 실패
        {
            // 에러 메시지 처리~
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                          GetErrorMessage(MMPacketUserUseItemAck.m_Result),
                                                          null,
                                                          false);
            
            return;
        }
        
        // 캐쉬, 돈 갱신~
        YMUserDataManager.GetInstance().UserInfo.Cash   = MMPacketUserUseItemAck.m_Cash;
        YMUserDataManager.GetInstance().UserInfo.Money  = MMPacketUserUseItemAck.m_Money;

        // 사용된 아이템 목록 갱신
        for(int Counter = 0; Counter < MMPacketUserUseItemAck.m_UsedItemInfos.Count; ++ Counter)
        {
            // Each entry pairs a consumed item with the item received from using it.
            YMPacket.YMPacketUsedItemInfo UsedItemInfo      = MMPacketUserUseItemAck.m_UsedItemInfos[Counter];
            
            YMBagItemObject Item                            = YMBagManager.GetInstance().GetBagItem(UsedItemInfo.m_UseItemUniqueID);

            // A missing used item ends the whole handler, so later entries in the list are not
            // applied and the bag is not refreshed.
            if(Item == null)
            {
                return;
            }

            // The packet gives the remaining count, not the number consumed, so it replaces the
            // local value.
            Item.ItemCount                          = UsedItemInfo.m_UseItemCount;
            Item.RechargeStartTime                  = UsedItemInfo.m_RechargeStartTime;

            // 아이템이 0개가 되었으면 가방에서 제거
            if(Item.ItemCount <= 0)
            {
                // Removal happens before the gained item is looked up and before ForceUpdateBag
                // refreshes the bag.
                YMBagManager.GetInstance().RemoveBagItem(UsedItemInfo.m_UseItemUniqueID, false, true);
			}

            // 획득한 아이템 갱신
            int ItemCount                       = UsedItemInfo.m_ItemCount;
            // ItemCount starts as the server's total for the gained item and is turned into the
            // amount gained below.
            YMBagItemObject GetItem             = YMBagManager.GetInstance().GetBagItem(UsedItemInfo.m_ItemUniqueID);
            if (GetItem == null)    // 아이템이 없다면! (전에 가방에 없었던 아이템)
            {
                // A new item is added with the full count from the packet, so the whole total is
                // reported as gained, e.g. a total of 4 shows 4.
                GetItem = YMBagManager.GetInstance().AddBagItem(UsedItemInfo.m_ItemUniqueID, 
                                                                UsedItemInfo.m_ItemID, 
                                                                UsedItemInfo.m_ItemCount, 
                                                                0, 
                                                                0, 
                                                                0, 
                                                                UsedItemInfo.m_RechargeStartTime,
                                                                0,
                                                                false);
            }

            else                    // 있으면(원래 가방에 있었던 아이템)
            {
                // For an item already held, the old count is subtracted before being overwritten,
                // e.g. holding 3 with a new total of 5 reports 2.
                ItemCount                       -= GetItem.ItemCount;
                GetItem.ItemCount               = (YMEncryptVar<int>)UsedItemInfo.m_ItemCount;
            }

            // 가방 업데이트
            YMBagManager.GetInstance().ForceUpdateBag();

            //획득한 아이템 메시지
            string ItemName                     = YMDataManager.GetInstance().GetItemName(GetItem.ItemID, YMLanguageType.Language);
            // The message uses the gained amount, not the new total held.
            string SendMessage                  = string.Format(YMDataManager.GetInstance().GetString(9016, "'{0}'({1})을(를) 획득 하였습니다.", YMLanguageType.Language), ItemName, ItemCount);

            //획득한 아이템 표시하기
            YMUIPopupManager.GetInstance().MiniMessageBoxItem(SendMessage, GetItem.ItemID, ItemCount, false);
        }
    }

    /// <summary>
    /// This overload serves UserUseItemAck; codes other than the two listed return "None".
    /// </summary>
    static string GetErrorMessage(YMPacket.YMMMPacketUserUseItemAck.YMMMPacketResultType ResultType)
    {
        switch(ResultType)
        {
            case YMPacket.YMMMPacketUserUseItemAck.YMMMPacketResultType.ERROR_UNUSED:
                return YMDataManager.GetInstance().GetString(1124, "아이템을 사용할 수 없습니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketUserUseItemAck.YMMMPacketResultType.ERROR_DB:
                return YMDataManager.GetInstance().GetString(1123, "아이템 사용 DB 에러", YMLanguageType.Language);

        }

        return "None";
    }

    // 몬스터 황금 아이템 사용 이벤트 핸들러
    public static void UseMonsterGoldItemAck(YMPacket.YMMMPacketUseMonsterGoldItemAck MMPacketUseMonsterGoldItemAck)
    {
        if (MMPacketUseMonsterGoldItemAck.m_Result != YMPacket.YMMMPacketUseMonsterGoldItemAck.YMMMPacketResultType.SUCCESS)   // 사용 실패
        {
            // 에러 메시지 처리~
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language),
                                                          GetErrorMessage(MMPacketUseMonsterGoldItemAck.m_Result),
                                                          null,
                                                          false);

            return;
        }

        // 캐쉬, 돈 갱신~
        YMUserDataManager.GetInstance().UserInfo.Cash           = MMPacketUseMonsterGoldItemAck.m_Cash;
        YMUserDataManager.GetInstance().UserInfo.Money          = MMPacketUseMonsterGoldItemAck.m_Money;

        // 몬스터 포획 수 증가
        YMUserDataManager.GetInstance().UserInfo.MonsterClickCount  = MMPacketUseMonsterGoldItemAck.m_MonsterClickCount;

        // 사용된 아이템 목록 갱신
        YMBagItemObject Item                            = YMBagManager.GetInstance().GetBagItem(MMPacketUseMonsterGoldItemAck.m_UseItemUniqueID);

        // A missing item skips the bag refresh, but cash, money and click count have already been
        // updated.
        if(Item == null)
        {
            return;
        }

        // As with general use, the packet's count is the remaining amount, not the number used.
        Item.ItemCount                          = MMPacketUseMonsterGoldItemAck.m_UseItemCount;
        Item.RechargeStartTime                  = MMPacketUseMonsterGoldItemAck.m_RechargeStartTime;

        // 아이템이 0개가 되었으면 가방에서 제거
        if (Item.ItemCount <= 0)
        {
            // The bag refresh below runs whether or not the item was removed.
            YMBagManager.GetInstance().RemoveBagItem(MMPacketUseMonsterGoldItemAck.m_UseItemUniqueID, false, true);
        }

         // 가방 업데이트
         YMBagManager.GetInstance().ForceUpdateBag();
    }

    /// <summary>
    /// This overload serves UseMonsterGoldItemAck and maps the same two codes to the same strings
    /// as the general item-use version.
    /// </summary>
    static string GetErrorMessage(YMPacket.YMMMPacketUseMonsterGoldItemAck.YMMMPacketResultType ResultType)
    {
        switch (ResultType)
        {
            case YMPacket.YMMMPacketUseMonsterGoldItemAck.YMMMPacketResultType.ERROR_UNUSED:
                return YMDataManager.GetInstance().GetString(1124, "아이템을 사용할 수 없습니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketUseMonsterGoldItemAck.YMMMPacketResultType.ERROR_DB:
                return YMDataManager.GetInstance().GetString(1123, "아이템 사용 DB 에러", YMLanguageType.Language);
        }

        return "None";
    }
}
