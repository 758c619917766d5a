/// <summary>
/// Applies the server's replies to two compose requests: combining materials into an item or
/// character, and feeding materials into a target to raise its experience. Each handler first
/// checks the result code. On failure it shows a localized error from the GetErrorMessage overload
/// that matches the packet's enum type, then returns without touching any state. On success it
/// copies cash and money from the packet, updates bag items or the character list through the
/// singleton managers, and then deals with the consumed materials.
/// </summary>
public class YMNetworkCompose
{
    public YMNetworkCompose()
    {
    }

    /// <summary>
    /// The m_IsCharacter flag picks the path. Items go to the bag: they are added if the unique ID
    /// is new, otherwise the existing entry is updated. Characters go to ComposeCharacterAck, and
    /// then the CharacterChange listeners are notified.
    /// </summary>
    public static void ComposeItemAck(YMPacket.YMMMPacketComposeAck MMPacketComposeAck)
    {
        // Returning here keeps a failed compose from changing the cash, money, bag or character
        // state.
        if (MMPacketComposeAck.m_Result != YMPacket.YMMMPacketComposeAck.YMMMPacketResultType.SUCCESS)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetErrorMessage(MMPacketComposeAck.m_Result), null, false);
            return;
        }

        // The item table is only read at the end, to name the new item in the success popup.
        YMItemTable itemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
        YMUserDataManager.GetInstance().UserInfo.Cash = MMPacketComposeAck.m_Cash;
        YMUserDataManager.GetInstance().UserInfo.Money = MMPacketComposeAck.m_Money;

        if (!MMPacketComposeAck.m_IsCharacter)
        {
            // A unique ID already in the bag means the result merges into an existing entry, so
            // that entry gets the packet's count instead of a second entry being added.
            if (YMBagManager.GetInstance().GetBagItem(MMPacketComposeAck.m_ComposeItemUniqueID) == null)
            {
                YMBagManager.GetInstance().AddBagItem(MMPacketComposeAck.m_ComposeItemUniqueID, MMPacketComposeAck.m_ComposeItemID, MMPacketComposeAck.m_ComposeItemCount, MMPacketComposeAck.m_ComposeEnchantCount, 0, 0, 0L, MMPacketComposeAck.m_ComposeAddEnchantPercent, true);
            }
            else
            {
                YMBagManager.GetInstance().UpdateBagItem(MMPacketComposeAck.m_ComposeItemUniqueID, MMPacketComposeAck.m_ComposeItemCount, 0L, true);
            }
        }
        else
        {
            YMUserDataManager.GetInstance().ComposeCharacterAck(MMPacketComposeAck);
            // IsValid guards Execute, so nothing runs when no listener is registered.
            if (EventDelegate.IsValid(YMUserDataManager.GetInstance().CharacterChange))
            {
                EventDelegate.Execute(YMUserDataManager.GetInstance().CharacterChange);
            }
        }

        // m_ItemUniqueIDs and m_ItemCount are parallel lists read by the same index, so
        // m_ItemCount needs at least as many entries. Materials not found in the bag are skipped.
        // Each found one is handed to SellBagItemUniqueID with its matching count.
        for (int index = 0; index < MMPacketComposeAck.m_ItemUniqueIDs.Count; index++)
        {
            YMBagItemObject bagItem = YMBagManager.GetInstance().GetBagItem(MMPacketComposeAck.m_ItemUniqueIDs[index]);
            if (bagItem != null)
            {
                YMBagManager.GetInstance().SellBagItemUniqueID(MMPacketComposeAck.m_ItemUniqueIDs[index], MMPacketComposeAck.m_ItemCount[index]);
            }
        }

        if (!MMPacketComposeAck.m_IsCharacter)
        {
            // ForceUpdateBag runs after every bag change above and before the popup. In the
            // message, {0} is the item name and {1} is the count, so a count of 3 shows the name
            // followed by (3).
            YMItemTable.ItemTableData composeItemData = itemTable.TableData[MMPacketComposeAck.m_ComposeItemID];
            string itemName = YMDataManager.GetInstance().GetItemName(composeItemData.ItemID, YMLanguageType.Language);
            YMBagManager.GetInstance().ForceUpdateBag();
            string message = string.Format(YMDataManager.GetInstance().GetString(9016, "'{0}'({1})을(를) 획득 하였습니다.", YMLanguageType.Language), itemName, MMPacketComposeAck.m_ComposeItemCount);
            YMUIPopupManager.GetInstance().MiniMessageBoxItem(message, MMPacketComposeAck.m_ComposeItemID, MMPacketComposeAck.m_ComposeItemCount, false);
        }
    }

    /// <summary>
    /// Each known error maps to a string ID with a Korean fallback text. Any value not listed,
    /// SUCCESS included, yields the literal "None".
    /// </summary>
    private static string GetErrorMessage(YMPacket.YMMMPacketComposeAck.YMMMPacketResultType ResultType)
    {
        switch (ResultType)
        {
            case YMPacket.YMMMPacketComposeAck.YMMMPacketResultType.ERROR_CASH:
                return YMDataManager.GetInstance().GetString(12, "현금이 충분하지 않습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketComposeAck.YMMMPacketResultType.ERROR_MONEY:
                return YMDataManager.GetInstance().GetString(13, "게임머니가 충분하지 않습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketComposeAck.YMMMPacketResultType.ERROR_FULL_BAG:
                return YMDataManager.GetInstance().GetString(14, "가방에 공간이 없습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketComposeAck.YMMMPacketResultType.ERROR_ITEM_COUNT:
                return YMDataManager.GetInstance().GetString(1310, "재료 아이템이 부족합니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketComposeAck.YMMMPacketResultType.ERROR_COMPOSE:
                return YMDataManager.GetInstance().GetString(1311, "조합을 할 수 없습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketComposeAck.YMMMPacketResultType.ERROR_DB:
                return YMDataManager.GetInstance().GetString(1312, "조합 DB 에러", YMLanguageType.Language);
            default:
                return "None";
        }
    }

    /// <summary>
    /// Unlike ComposeItemAck, this handler never adds items. It only rewrites experience and
    /// consumes materials, and then refreshes the user stats on both paths.
    /// </summary>
    public static void ComposeItemExpAck(YMPacket.YMMMPacketComposeExpAck MMPacketComposeExpAck)
    {
        if (MMPacketComposeExpAck.m_Result != YMPacket.YMMMPacketComposeExpAck.YMMMPacketResultType.SUCCESS)
        {
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), GetErrorMessage(MMPacketComposeExpAck.m_Result), null, false);
            return;
        }

        YMUserDataManager.GetInstance().UserInfo.Cash = MMPacketComposeExpAck.m_Cash;
        YMUserDataManager.GetInstance().UserInfo.Money = MMPacketComposeExpAck.m_Money;

        if (MMPacketComposeExpAck.m_IsCharacter)
        {
            // Both lookups index CharacterList by unique ID. Only the first entry of
            // m_ItemUniqueIDs is treated as the source character.
            YMPacket.YMPacketCharacterInfo targetCharacter = YMUserDataManager.GetInstance().CharacterList[MMPacketComposeExpAck.m_TargetItemUniqueID];
            YMPacket.YMPacketCharacterInfo sourceCharacter = YMUserDataManager.GetInstance().CharacterList[MMPacketComposeExpAck.m_ItemUniqueIDs[0]];
            // m_ItemExp is the target's new total, so the difference is what the source gave up.
            // For example, a target at 100 with a packet value of 150 gains 50, and a source at 80
            // drops to 30. The difference must be taken before the target's EXP is overwritten, or
            // it would always be zero.
            int gainedExp = MMPacketComposeExpAck.m_ItemExp - targetCharacter.EXP;
            targetCharacter.EXP = MMPacketComposeExpAck.m_ItemExp;
            sourceCharacter.EXP -= gainedExp;
            // The current character data is refreshed before the listeners run, so they see the
            // new EXP values.
            YMUserDataManager.GetInstance().SetCurrentCharacterData();
            if (EventDelegate.IsValid(YMUserDataManager.GetInstance().CharacterChange))
            {
                EventDelegate.Execute(YMUserDataManager.GetInstance().CharacterChange);
            }
        }
        else
        {
            YMBagItemObject targetItem = YMBagManager.GetInstance().GetBagItem(MMPacketComposeExpAck.m_TargetItemUniqueID);
            // If the target is missing, its experience is not applied, but the materials below are
            // still processed.
            if (targetItem != null)
            {
                targetItem.Exp = MMPacketComposeExpAck.m_ItemExp;
            }
            // This uses the same parallel-list handling of m_ItemUniqueIDs and m_ItemCount as in
            // ComposeItemAck.
            for (int index = 0; index < MMPacketComposeExpAck.m_ItemUniqueIDs.Count; index++)
            {
                YMBagItemObject bagItem = YMBagManager.GetInstance().GetBagItem(MMPacketComposeExpAck.m_ItemUniqueIDs[index]);
                if (bagItem != null)
                {
                    YMBagManager.GetInstance().SellBagItemUniqueID(MMPacketComposeExpAck.m_ItemUniqueIDs[index], MMPacketComposeExpAck.m_ItemCount[index]);
                }
            }
        }

        // Stats are stored from the packet on both paths. The local player object is refreshed
        // only when one exists.
        YMUserDataManager.GetInstance().SetUserStat(MMPacketComposeExpAck.m_UserStat);
        YMLocalPlayerObject localPlayer = YMObjectManager.GetInstance().GetLocalPlayer();
        if (localPlayer != null)
        {
            localPlayer.UpdateStat();
        }
    }

    /// <summary>
    /// This has the same mapping as the other overload, with the same string IDs, but is selected
    /// for the experience-compose result enum. Unlisted values again return "None".
    /// </summary>
    private static string GetErrorMessage(YMPacket.YMMMPacketComposeExpAck.YMMMPacketResultType ResultType)
    {
        switch (ResultType)
        {
            case YMPacket.YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_CASH:
                return YMDataManager.GetInstance().GetString(12, "현금이 충분하지 않습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_MONEY:
                return YMDataManager.GetInstance().GetString(13, "게임머니가 충분하지 않습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_FULL_BAG:
                return YMDataManager.GetInstance().GetString(14, "가방에 공간이 없습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_ITEM_COUNT:
                return YMDataManager.GetInstance().GetString(1310, "재료 아이템이 부족합니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_COMPOSE:
                return YMDataManager.GetInstance().GetString(1311, "조합을 할 수 없습니다.", YMLanguageType.Language);
            case YMPacket.YMMMPacketComposeExpAck.YMMMPacketResultType.ERROR_DB:
                return YMDataManager.GetInstance().GetString(1312, "조합 DB 에러", YMLanguageType.Language);
            default:
                return "None";
        }
    }
}
