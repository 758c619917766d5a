/*
 * Applies the server's replies for selling items, buying items and buying a boss box. Each handler
 * checks m_Result first. A failure shows an error box with text from its own lookup and returns
 * with no state change. On success a shop sound plays, then the user info and the bag are updated.
 * Selling works out the money gained on the client from item table prices, while both buy handlers
 * copy cash and money from the packet. The boss box handler also updates a monster item, the
 * monster list, a stamina count and a user counter before one final bag refresh.
 */
using UnityEngine;
using System.Collections.Generic;

using Shared;

public class YMNetworkShop 
{
    #region ## Shop part ##
    /// <summary>
    /// m_ItemUniqueIDs and m_ItemCount are read as parallel lists. The code treats the entry at the
    /// same index as the count that item has left after the sale.
    /// </summary>
    public static void SellItemResult(YMPacket.YMMMPacketSellItemsAck MMPacketSellItemsAck)
    {
        if(MMPacketSellItemsAck.m_Result != YMPacket.YMMMPacketSellItemsAck.YMMMPacketResultType.SUCCESS)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetSellItemErrorMessage(MMPacketSellItemsAck.m_Result));
            return;
        }

        NGUITools.PlaySound(YMGlobalUI.GetInstance().SoundUIShopSellItem);

        YMItemTable kItemTalbe = (YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable);
        
        int iAddSellPrice = 0;
        // Remove Bag List
        for (int iPos = 0; iPos < MMPacketSellItemsAck.m_ItemUniqueIDs.Count; iPos++ )
        {
            YMBagItemObject kBagItem = YMBagManager.GetInstance().GetBagItem(MMPacketSellItemsAck.m_ItemUniqueIDs[iPos]);

            // IDs not found in the bag are skipped and add nothing to the price.
            if (kBagItem != null)
            {
                YMItemTable.ItemTableData kData = kItemTalbe.TableData[kBagItem.ItemID];
                // The sold quantity is the held count minus the count left. For example, holding
                // 10 with 4 left gives 6, and with a StoreSellPrice of 50 this adds 300 to
                // iAddSellPrice.
                int iCellCount = kBagItem.ItemCount - MMPacketSellItemsAck.m_ItemCount[iPos];
                int iTotalPrice = kData.StoreSellPrice * iCellCount;

                iAddSellPrice += iTotalPrice;

                // This call comes after the price is worked out, so iCellCount above uses the
                // count held before this packet.
                YMBagManager.GetInstance().SellBagItemUniqueID(MMPacketSellItemsAck.m_ItemUniqueIDs[iPos], MMPacketSellItemsAck.m_ItemCount[iPos]);
            }
        }
        
        YMUserInfo kUserInfo = YMUserDataManager.GetInstance().UserInfo;
        // Money rises by the summed sale price computed here; unlike the buy handlers, this one
        // does not read the packet's money.
        kUserInfo.Money = kUserInfo.Money + iAddSellPrice;

        YMUserDataManager.GetInstance().SetUserStat(MMPacketSellItemsAck.m_UserStat);
    }

    /// <summary>
    /// ERROR_INVALED_ITEM_ID and ERROR_INVALED_UNIQUE_ID both map to string id 10; codes not listed
    /// return "None".
    /// </summary>
    private static string GetSellItemErrorMessage(YMPacket.YMMMPacketSellItemsAck.YMMMPacketResultType ResultType)
    {
        switch(ResultType)
        {
            case YMPacket.YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_LOCATION:
                return YMDataManager.GetInstance().GetString(74, "아이템을 판매할 수 있는 장소가 아닙니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID:
                return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_INVALED_UNIQUE_ID:
                return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_INVALED_ITEM_COUNT:
                return YMDataManager.GetInstance().GetString(75, "유효한 아이템 개수가 아닙니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_NOT_SELL_STORE:
                return YMDataManager.GetInstance().GetString(76, "상점에 팔 수 없는 아이템입니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketSellItemsAck.YMMMPacketResultType.ERROR_DB:
                return YMDataManager.GetInstance().GetString(77, "서버 판매 DB 오류", YMLanguageType.Language);
                
        }

        return "None";
    }

    /// <summary>
    /// On success the user info takes cash, money, bag and bank levels and monster slot size from
    /// the packet, whatever was bought. The bag and bank are touched only when m_IsCharacter is
    /// false.
    /// </summary>
    public static void BuyItemResult(YMPacket.YMMMPacketBuyItemAck MMPacketBuyItemAck)
    {
        if(MMPacketBuyItemAck.m_Result != YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.SUCCESS)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetBuyItemErrorMessage(MMPacketBuyItemAck.m_Result));
            return;
        }

        NGUITools.PlaySound(YMGlobalUI.GetInstance().SoundUIShopBuyItem);

        YMItemTable kItemTalbe = (YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable);

        YMUserDataManager.GetInstance().UserInfo.Cash = MMPacketBuyItemAck.m_Cash;
        YMUserDataManager.GetInstance().UserInfo.Money = MMPacketBuyItemAck.m_Money;
        // In the default unchecked context, the casts to byte keep only the low 8 bits, so a level
        // of 256 would be stored as 0.
        YMUserDataManager.GetInstance().UserInfo.BagLevel = (byte)MMPacketBuyItemAck.m_BagLevel;
        YMUserDataManager.GetInstance().UserInfo.BankLevel = (byte)MMPacketBuyItemAck.m_BankLevel;
        YMUserDataManager.GetInstance().UserInfo.MonsterSlotSize = MMPacketBuyItemAck.m_MonsterSlotSize;

        if(MMPacketBuyItemAck.m_IsCharacter == false)
        {
            // The max bag and bank sizes are set only when they differ from the current values; an
            // unchanged size leaves the manager alone.
            if(YMBagManager.GetInstance().GetMaxBagSize() != MMPacketBuyItemAck.m_MaxBagSize)
            {
                YMBagManager.GetInstance().SetMaxBagSize(MMPacketBuyItemAck.m_MaxBagSize);
            }

            if(YMBankManger.GetInstance().GetMaxBankSize() != MMPacketBuyItemAck.m_MaxBankSize)
            {
                YMBankManger.GetInstance().SetMaxBankSize(MMPacketBuyItemAck.m_MaxBankSize);
            }

            // A unique ID not yet in the bag becomes a new entry. An existing one is updated with
            // the packet's count and recharge start time.
            if(YMBagManager.GetInstance().GetBagItem(MMPacketBuyItemAck.m_UniqueID) == null)
            {
                YMBagManager.GetInstance().AddBagItem(MMPacketBuyItemAck.m_UniqueID, MMPacketBuyItemAck.m_ItemID, MMPacketBuyItemAck.m_ItemCount, 0, 0, 0, MMPacketBuyItemAck.RechargeStartTime);
            }
            else
            {
                YMBagManager.GetInstance().UpdateBagItem(MMPacketBuyItemAck.m_UniqueID, MMPacketBuyItemAck.m_ItemCount, MMPacketBuyItemAck.RechargeStartTime);
            }

            // The refresh runs once, after the size changes and the item change; it does not run
            // at all for character purchases.
            YMBagManager.GetInstance().ForceUpdateBag();
        }
    }

    /// <summary>
    /// Maps eleven buy error codes to text from the string table; any other value returns "None".
    /// </summary>
    private static string GetBuyItemErrorMessage(YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType ResultType)
    {
        switch(ResultType)
        {
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_LOCATION:
                return YMDataManager.GetInstance().GetString(9, "아이템 구입할 수 있는 장소가 아닙니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID:
                return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_INVALED_ITEM_MONEY:
                return YMDataManager.GetInstance().GetString(11, "유요한 아이템 가격이 아닙니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_CASH:
                return YMDataManager.GetInstance().GetString(12, "현금이 충분하지 않습니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_MONEY:
                return YMDataManager.GetInstance().GetString(13, "게임머니가 충분하지 않습니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_FULL_ITEM_IN_BAG:
                return YMDataManager.GetInstance().GetString(14, "가방에 공간이 없습니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_NOT_BUY_STORE:
                return YMDataManager.GetInstance().GetString(15, "상점에서 파는 아이템이 아닙니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.EROOR_IS_HAS_CHARACTER:
                return YMDataManager.GetInstance().GetString(94, "이미 보유한 캐릭터 입니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_MIN_LEVEL_LEVEL:
                return YMDataManager.GetInstance().GetString(95, "레벨이 낮아서 구매할 수 없습니다.", YMLanguageType.Language);
                
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_DB:
                return YMDataManager.GetInstance().GetString(16, "서버 구매 오류 (-2)", YMLanguageType.Language);
            
            case YMPacket.YMMMPacketBuyItemAck.YMMMPacketResultType.ERROR_BUY_COUNT_LIMIT:
                return YMDataManager.GetInstance().GetString(100, "오늘 구매 횟수를 초과 하였습니다.", YMLanguageType.Language);
                
        }

        return "None";
    }
    #endregion


    #region ## Monster part ##
    /// <summary>
    /// The box item is added or updated with a recharge start time of 0. When m_MonsterItemUniqueID
    /// is above 0, the monster item gets its own count and m_MonsterRechargeStartTime.
    /// </summary>
    public static void BuyBossBoxAck(YMPacket.YMMMPacketBuyBossBoxAck MMPacketBuyBossBoxAck)
    {
        if(MMPacketBuyBossBoxAck.m_Result != YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.SUCCESS)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetBuyBossBoxErrorMessage(MMPacketBuyBossBoxAck.m_Result));
            return;
        }

        NGUITools.PlaySound(YMGlobalUI.GetInstance().SoundUIShopBuyItem);

        YMItemTable kItemTalbe = (YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable);

        YMUserDataManager.GetInstance().UserInfo.Cash = MMPacketBuyBossBoxAck.m_Cash;
        YMUserDataManager.GetInstance().UserInfo.Money = MMPacketBuyBossBoxAck.m_Money;

        // BagItem Update
        if (YMBagManager.GetInstance().GetBagItem(MMPacketBuyBossBoxAck.m_UniqueID) == null)
        {
            YMBagManager.GetInstance().AddBagItem(MMPacketBuyBossBoxAck.m_UniqueID, MMPacketBuyBossBoxAck.m_ItemID, MMPacketBuyBossBoxAck.m_ItemCount, 0, 0, 0, 0);
        }
        else
        {
            YMBagManager.GetInstance().UpdateBagItem(MMPacketBuyBossBoxAck.m_UniqueID, MMPacketBuyBossBoxAck.m_ItemCount, 0);
        }

        // Monster Bag Update
        if (MMPacketBuyBossBoxAck.m_MonsterItemUniqueID > 0)
        {
            YMBagManager.GetInstance().UpdateBagItem(MMPacketBuyBossBoxAck.m_MonsterItemUniqueID, MMPacketBuyBossBoxAck.m_MonsterItemCount, MMPacketBuyBossBoxAck.m_MonsterRechargeStartTime);

            // A MonsterID of 0 or less skips both the monster list and the MonsterChange event.
            // For a known ID, only MonsterCount is overwritten on the stored entry, while a new ID
            // stores the packet's own monster info object.
            if (MMPacketBuyBossBoxAck.m_PacketMonsterInfo.MonsterID > 0)
            {
                if (YMUserDataManager.GetInstance().MonsterList.ContainsKey(MMPacketBuyBossBoxAck.m_PacketMonsterInfo.MonsterID) == true)
                {
                    YMPacket.YMPacketMonsterInfo kPacketMonsterInfo = YMUserDataManager.GetInstance().MonsterList[MMPacketBuyBossBoxAck.m_PacketMonsterInfo.MonsterID];
                    kPacketMonsterInfo.MonsterCount = MMPacketBuyBossBoxAck.m_PacketMonsterInfo.MonsterCount;
                }
                else
                {
                    YMUserDataManager.GetInstance().MonsterList.Add(MMPacketBuyBossBoxAck.m_PacketMonsterInfo.MonsterID, MMPacketBuyBossBoxAck.m_PacketMonsterInfo);
                }

                // Listeners on MonsterChange run only when the delegate list is valid, and only
                // after the monster list has changed.
                if (EventDelegate.IsValid(YMUserDataManager.GetInstance().MonsterChange) == true)
                {
                    EventDelegate.Execute(YMUserDataManager.GetInstance().MonsterChange);
                }
            }
        }

        // The bag item found by GetSameItem(3), if any, takes m_Stamina as its count; when none is
        // found the value is dropped.
        YMBagItemObject kBagItem = YMBagManager.GetInstance().GetSameItem(3);
        if (kBagItem != null)
        {
            kBagItem.ItemCount = MMPacketBuyBossBoxAck.m_Stamina;
        }

        // 몬스터박스 구입시 플레이하지 않는 몬스터 스테미너 감소 처리
        YMUserCounterBase kUserCounter = YMUserCounterManager.GetInstance().GetCounter( (YMPacket.YMCounterType)MMPacketBuyBossBoxAck.m_CounterInfos.CounterType);
        // The counter is looked up by the type inside m_CounterInfos, cast to YMCounterType, and
        // is then given that same info.
        kUserCounter.SetCounterInfo(MMPacketBuyBossBoxAck.m_CounterInfos);

        // One refresh covers every bag change in this handler, including the stamina count set
        // above.
        YMBagManager.GetInstance().ForceUpdateBag();
    }

    /// <summary>
    /// Uses the same eleven codes and string ids as GetBuyItemErrorMessage, applied to the boss box
    /// packet's result enum; unmatched values give "None".
    /// </summary>
    private static string GetBuyBossBoxErrorMessage(YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType ResultType)
    {
        switch (ResultType)
        {
            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_LOCATION:
                return YMDataManager.GetInstance().GetString(9, "아이템 구입할 수 있는 장소가 아닙니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID:
                return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_INVALED_ITEM_MONEY:
                return YMDataManager.GetInstance().GetString(11, "유요한 아이템 가격이 아닙니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_CASH:
                return YMDataManager.GetInstance().GetString(12, "현금이 충분하지 않습니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_MONEY:
                return YMDataManager.GetInstance().GetString(13, "게임머니가 충분하지 않습니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_FULL_ITEM_IN_BAG:
                return YMDataManager.GetInstance().GetString(14, "가방에 공간이 없습니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_NOT_BUY_STORE:
                return YMDataManager.GetInstance().GetString(15, "상점에서 파는 아이템이 아닙니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.EROOR_IS_HAS_CHARACTER:
                return YMDataManager.GetInstance().GetString(94, "이미 보유한 캐릭터 입니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_MIN_LEVEL_LEVEL:
                return YMDataManager.GetInstance().GetString(95, "레벨이 낮아서 구매할 수 없습니다.", YMLanguageType.Language);

            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_DB:
                return YMDataManager.GetInstance().GetString(16, "서버 구매 오류 (-2)", YMLanguageType.Language);

            case YMPacket.YMMMPacketBuyBossBoxAck.YMMMPacketResultType.ERROR_BUY_COUNT_LIMIT:
                return YMDataManager.GetInstance().GetString(100, "오늘 구매 횟수를 초과 하였습니다.", YMLanguageType.Language);
        }

        return "None";
    }
    #endregion
}
