/*
 * Applies the server's replies to two enchant requests to the client's cached state. Each handler
 * first checks m_Result. Any value other than SUCCESS shows an error box with text from the
 * matching private lookup and returns before cash, money or the bag change. On success, the item
 * path swaps one bag item for a changed one. The grade path instead edits the existing bag item's
 * enchant fields, stores new user stats and refreshes the local player. Both finish their bag
 * edits with ForceUpdateBag.
 */
using UnityEngine;

using Shared;

public class YMNetworkEnchant 
{
    #region ## Enchant Item part ##
    /// <summary>
    /// On success the item under m_ItemUniqueID is replaced by m_ChangeItemUniqueID and
    /// m_ChangeItemID, which carry the packet's count and recharge start time.
    /// </summary>
    public static void EnchantItemAck(YMPacket.YMMMPacketEnchantItemAck MMPacketEnchantItemAck)
    {
        if(MMPacketEnchantItemAck.m_Result != YMPacket.YMMMPacketEnchantItemAck.YMMMPacketResultType.SUCCESS)
        {
            // On the error path no client state changes; only the message box is shown.
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetEnchantErrorMessage(MMPacketEnchantItemAck.m_Result));
            return;
        }
        
        // Cash and money are set to the packet values rather than adjusted, so the client ends
        // with whatever totals the packet carries.
        YMUserDataManager.GetInstance().UserInfo.Cash = MMPacketEnchantItemAck.m_Cash;
        YMUserDataManager.GetInstance().UserInfo.Money = MMPacketEnchantItemAck.m_Money;
        // Removal comes before the add so that a change ID equal to the old one still leaves
        // exactly one entry in the bag. The changed item replaces the old one, so an IsNoDelete
        // item (an excavator, a coin storage) goes too.
        YMBagManager.GetInstance().RemoveBagItem(MMPacketEnchantItemAck.m_ItemUniqueID, true, false);
        YMBagManager.GetInstance().AddBagItem(MMPacketEnchantItemAck.m_ChangeItemUniqueID, MMPacketEnchantItemAck.m_ChangeItemID, MMPacketEnchantItemAck.m_ItemCount, 0, 0, 0, MMPacketEnchantItemAck.m_RechargeStartTime, 0);
        // This refresh comes after both the remove and the add, so one update covers the whole
        // swap.
        YMBagManager.GetInstance().ForceUpdateBag();
    }

    /// <summary>
    /// Maps the five enchant-item error codes to text from the string table. Any other value,
    /// SUCCESS included, falls through to the literal "None", which the error box then shows.
    /// </summary>
    private static string GetEnchantErrorMessage(YMPacket.YMMMPacketEnchantItemAck.YMMMPacketResultType ResultType)
    {
        switch(ResultType)
        {
            case YMPacket.YMMMPacketEnchantItemAck.YMMMPacketResultType.ERROR_NOT_IN_THE_ROOM:
                return YMDataManager.GetInstance().GetString(20, "유효한 장소가 아닙니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketEnchantItemAck.YMMMPacketResultType.ERROR_NOT_HAVE_ITEM:
                return YMDataManager.GetInstance().GetString(18, "보유한 아이템이 없습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketEnchantItemAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID:
                return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketEnchantItemAck.YMMMPacketResultType.ERROR_CASH:
                return YMDataManager.GetInstance().GetString(12, "현금이 충분하지 않습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketEnchantItemAck.YMMMPacketResultType.ERROR_MONEY:
                return YMDataManager.GetInstance().GetString(13, "게임머니가 충분하지 않습니다.", YMLanguageType.Language);
        }

        return "None";
    }
    #endregion


    #region ## Enchant Grade part ##
    /// <summary>
    /// Unlike EnchantItemAck, the item keeps its unique ID: the bag object found by m_ItemUniqueID
    /// is edited in place.
    /// </summary>
    public static void EnchantGradeAck(YMPacket.YMMMPacketEnchantGradeAck MMPacketEnchantGradeAck)
    {
        if (MMPacketEnchantGradeAck.m_Result != YMPacket.YMMMPacketEnchantGradeAck.YMMMPacketResultType.SUCCESS)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetEnchantGradeErrorMessage(MMPacketEnchantGradeAck.m_Result));
            return;
        }

        YMUserDataManager.GetInstance().UserInfo.Cash = MMPacketEnchantGradeAck.m_Cash;
        YMUserDataManager.GetInstance().UserInfo.Money = MMPacketEnchantGradeAck.m_Money;

        YMBagItemObject EnchantBagItem = YMBagManager.GetInstance().GetBagItem(MMPacketEnchantGradeAck.m_ItemUniqueID);
        EnchantBagItem.EnchantCount = MMPacketEnchantGradeAck.m_EnchantCount;
        EnchantBagItem.AddEnchantPercent = MMPacketEnchantGradeAck.m_AddEnchantPercent;

        // ForceUpdateBag runs after both enchant fields are set, so the refreshed bag shows the
        // new values.
        YMBagManager.GetInstance().ForceUpdateBag();

        // The new user stats are stored before the local player is refreshed. With no local player
        // (null), the stats are still stored and only the refresh is skipped.
        YMUserDataManager.GetInstance().SetUserStat(MMPacketEnchantGradeAck.m_UserStat);

        // 캐릭터 초기화 
        YMLocalPlayerObject kLocalPlayerObject = YMObjectManager.GetInstance().GetLocalPlayer();
        if (kLocalPlayerObject != null)
        {
            kLocalPlayerObject.UpdateStat();
        }
    }

    /// <summary>
    /// Uses the same five error codes and string ids as GetEnchantErrorMessage, applied to the
    /// grade packet's own result enum; unmatched values give "None".
    /// </summary>
    private static string GetEnchantGradeErrorMessage(YMPacket.YMMMPacketEnchantGradeAck.YMMMPacketResultType ResultType)
    {
        switch (ResultType)
        {
            case YMPacket.YMMMPacketEnchantGradeAck.YMMMPacketResultType.ERROR_NOT_IN_THE_ROOM:
                return YMDataManager.GetInstance().GetString(20, "유효한 장소가 아닙니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketEnchantGradeAck.YMMMPacketResultType.ERROR_NOT_HAVE_ITEM:
                return YMDataManager.GetInstance().GetString(18, "보유한 아이템이 없습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketEnchantGradeAck.YMMMPacketResultType.ERROR_INVALED_ITEM_ID:
                return YMDataManager.GetInstance().GetString(10, "유효한 아이템이 아닙니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketEnchantGradeAck.YMMMPacketResultType.ERROR_CASH:
                return YMDataManager.GetInstance().GetString(12, "현금이 충분하지 않습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketEnchantGradeAck.YMMMPacketResultType.ERROR_MONEY:
                return YMDataManager.GetInstance().GetString(13, "게임머니가 충분하지 않습니다.", YMLanguageType.Language);
        }

        return "None";
    }
    #endregion

}
