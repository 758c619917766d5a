using UnityEngine;

using Shared;
using YMDebugDLL;

/// <summary>
/// Static handler for the warehouse update reply.
/// </summary>
public class YMNetworkBank
{
    #region ## Bank part ##
    /// <summary>
    /// Applies each move the server made. Every entry carries the amount moved: InBank takes it
    /// from bag item ItemUniqueID into bank entry BankUniqueID, otherwise from that bank entry into
    /// that bag item; an entry or item the client does not hold yet is made with the ID the server
    /// gave it. The bag is updated last, since its change event makes the open warehouse popup copy
    /// both lists again.
    /// </summary>
    public static void UserBankUpdateAck(YMPacket.YMMMPacketUserBankUpdateAck MMPacketUserBankUpdateAck)
    {
        if (MMPacketUserBankUpdateAck.m_Result != YMPacket.YMMMPacketUserBankUpdateAck.YMMMPacketResultType.SUCCESS_ALL &&
            MMPacketUserBankUpdateAck.m_Result != YMPacket.YMMMPacketUserBankUpdateAck.YMMMPacketResultType.SUCCESS_IN_BANK &&
            MMPacketUserBankUpdateAck.m_Result != YMPacket.YMMMPacketUserBankUpdateAck.YMMMPacketResultType.SUCCESS_OUT_BANK)
        {
            YMDebug.Log(YMLogType.NETWORK, "UserBankUpdateAck Result: " + MMPacketUserBankUpdateAck.m_Result);
            if (MMPacketUserBankUpdateAck.m_Result == YMPacket.YMMMPacketUserBankUpdateAck.YMMMPacketResultType.ERROR_BANK_SIZE)
            {
                YMUIPopupManager.GetInstance().MiniMessageBox(YMDataManager.GetInstance().GetString(9028, "더 이상 창고에 넣을 수 없습니다.", YMLanguageType.Language), false);
            }
            return;
        }

        YMBankManger BankManager = YMBankManger.GetInstance();
        YMBagManager BagManager = YMBagManager.GetInstance();
        for (int i = 0; i < MMPacketUserBankUpdateAck.m_BankUpdateInfos.Count; ++i)
        {
            YMPacket.YMPacketBankUpdateInfo UpdateInfo = MMPacketUserBankUpdateAck.m_BankUpdateInfos[i];
            YMBankItemInfo BankItem = BankManager.GetBankItem(UpdateInfo.BankUniqueID);
            YMBagItemObject BagItem = BagManager.GetBagItem(UpdateInfo.ItemUniqueID);

            if (UpdateInfo.InBank)
            {
                if (BankItem != null)
                {
                    BankItem.ItemCount += UpdateInfo.ItemCount;
                }
                else if (BagItem != null)
                {
                    BankManager.AddBankItem(UpdateInfo.BankUniqueID, UpdateInfo.ItemID, UpdateInfo.ItemCount, BagItem.EnchantCount,
                                            BagItem.Exp, BagItem.ItemEffectID, BagItem.AddEnchantPercent);
                }

                if (BagItem != null)
                {
                    BagManager.UpdateBagItem(UpdateInfo.ItemUniqueID, BagItem.ItemCount - UpdateInfo.ItemCount, BagItem.RechargeStartTime, false);
                }
            }
            else
            {
                if (BagItem != null)
                {
                    BagManager.UpdateBagItem(UpdateInfo.ItemUniqueID, BagItem.ItemCount + UpdateInfo.ItemCount, BagItem.RechargeStartTime, false);
                }
                else if (BankItem != null)
                {
                    BagManager.AddBagItem(UpdateInfo.ItemUniqueID, UpdateInfo.ItemID, UpdateInfo.ItemCount, BankItem.EnchantCount,
                                          BankItem.Exp, BankItem.ItemEffectID, 0, BankItem.AddEnchantPercent, false);
                }

                if (BankItem != null)
                {
                    BankItem.ItemCount -= UpdateInfo.ItemCount;
                    if (BankItem.ItemCount <= 0)
                    {
                        BankManager.RemoveBankItem(UpdateInfo.BankUniqueID);
                    }
                }
            }
        }

        BankManager.Sorting();
        BankManager.UpdateBankSize();
        BagManager.ForceUpdateBag();
    }
    #endregion
}
