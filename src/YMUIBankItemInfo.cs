/*
 * Plain data record for one bank item: its IDs, count, experience, enchant and effect values, and
 * its item-table row.
 */
using Shared;

using UnityEngine;
using YMPacket;

public class YMUIBankItemInfo
{
    public long BankUniqueID;
    public long ItemUniqueID;
    public int ItemID;
    public int ItemCount;
    public int Exp;
    public byte EnchantCount;
    public short ItemEffectID;
    public YMItemTable.ItemTableData ItemTableData;
    
    /// <summary>
    /// Overwrites every field of this instance with the values from the argument named Dest, so
    /// data flows from Dest into this. The table row is copied by reference and stays shared.
    /// </summary>
    public void Copy(YMUIBankItemInfo Dest)
    {
        this.BankUniqueID = Dest.BankUniqueID;
        this.ItemUniqueID = Dest.ItemUniqueID;
        this.ItemID = Dest.ItemID;
        this.ItemCount = Dest.ItemCount;
        this.Exp = Dest.Exp;
        this.EnchantCount = Dest.EnchantCount;
        this.ItemEffectID = Dest.ItemEffectID;
        this.ItemTableData = Dest.ItemTableData;
    }
}
