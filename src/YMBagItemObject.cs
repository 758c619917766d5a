/*
 * Holds the state of one bag item, with the count and the enchant count stored in YMEncryptVar
 * wrappers. ResetBagItem clears the object for reuse, and Initialize copies values from another
 * instance.
 */
using UnityEngine;

public class YMBagItemObject  
{
	public long   ItemUniqueID;
	public int    ItemID;
	public YMEncryptVar<int> ItemCount  = 0;
	public YMEncryptVar<byte>  EnchantCount= 0;
	public int    Exp;
	public short  ItemEffectID;
	public long   RechargeStartTime;
	public int    AddEnchantPercent = 0;

	public YMItemTable.ItemTableData ItemTableData;
	
	public void ResetBagItem()
	{
		ItemUniqueID = 0;
		ItemID = 0;
		ItemCount = 0;
		EnchantCount = 0;
		Exp = 0;
		ItemEffectID = 0;
		RechargeStartTime = 0;
		AddEnchantPercent = 0;
		ItemTableData = null;
		
		
	}
	
	/// <summary>
	/// ItemTableData is copied by reference, so both objects point to the same table row.
	/// </summary>
	public void Initialize (YMBagItemObject InObject)
	{
		ItemUniqueID 		= InObject.ItemUniqueID;
		ItemID				= InObject.ItemID;
		ItemCount			= InObject.ItemCount;
		EnchantCount		= InObject.EnchantCount;
		Exp					= InObject.Exp;
		ItemEffectID		= InObject.ItemEffectID;
		AddEnchantPercent   = InObject.AddEnchantPercent;
		ItemTableData		= InObject.ItemTableData;
	}
}
