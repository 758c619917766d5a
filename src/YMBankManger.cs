/*
 * Holds the player's bank items keyed by bank unique ID, plus a list of the same objects kept in
 * display order. InitializeBank rebuilds both from a server bank-list packet, then sorts the list
 * and recomputes the bank size. AddBankItem and RemoveBankItem keep the dictionary and list in
 * step but neither re-sorts nor recomputes the size. The size is total item weight taken from the
 * item table, while the max size is only stored for callers.
 */
using UnityEngine;
using System.Collections.Generic;
using YMPacket;
using YMDebugDLL;
using Shared;

public class YMBankItemInfo
{
	public long							BankUniqueID;
	public int							ItemID;
	public int							ItemCount;
	public byte							EnchantCount;
	public int							Exp;
	public short						ItemEffectID;
	public int							AddEnchantPercent;
	public YMItemTable.ItemTableData	ItemTableData;

	/// <summary>
	/// Copies every field from another item. ItemTableData is a reference, so both objects then
	/// point to the same table entry.
	/// </summary>
	public void Initialize( YMBankItemInfo InObject )
	{
		BankUniqueID			= InObject.BankUniqueID ;
		ItemID					= InObject.ItemID;
		ItemCount				= InObject.ItemCount;
		EnchantCount			= InObject.EnchantCount;
		Exp						= InObject.Exp;
		ItemEffectID			= InObject.ItemEffectID;
		AddEnchantPercent		= InObject.AddEnchantPercent;
		ItemTableData			= InObject.ItemTableData;
	}

}

public class YMBankManger : YMManager
{
	public Dictionary< long , YMBankItemInfo >	BankItems = new Dictionary<long, YMBankItemInfo>();
	public List< YMBankItemInfo > SortedBankItems = new List<YMBankItemInfo>();
	int										_BankSize;
	int										_MaxBankSize;

	static YMBankManger instance;

	public YMBankManger()
	{
		// Each new manager replaces the static instance. GetInstance logs an error and returns
		// null if no manager has been built.
		instance = this;
	}

	public static YMBankManger GetInstance()
	{
		if( instance == null ) Debug.LogError("New YMBankManger()");
		return instance;
	}

	public int GetBankSize()
	{
		return _BankSize;
	}

	public int GetMaxBankSize()
	{
		return _MaxBankSize;
	}

	public void SetMaxBankSize( int MaxBankSize )
	{
		_MaxBankSize = MaxBankSize;
	}
	
	public bool InitializeBank( YMMMPacketUserBankListAck MMPacketUserBankListAck )
	{
		BankItems.Clear();
		SortedBankItems.Clear();
		for( int InvenIndex = 0 ; InvenIndex < MMPacketUserBankListAck.m_BankItemInfos.Count ; InvenIndex++ )
		{
			YMPacket.YMPacketBankItemInfo YMPacketBankItemInfo = MMPacketUserBankListAck.m_BankItemInfos[ InvenIndex ];
			AddBankItem( YMPacketBankItemInfo.BankUniqueID , YMPacketBankItemInfo.ItemID , YMPacketBankItemInfo.ItemCount , 
			            YMPacketBankItemInfo.EnchantCount , YMPacketBankItemInfo.Exp , YMPacketBankItemInfo.ItemEffectID , 
			            YMPacketBankItemInfo.AddEnchantPercent );
		}
		// Sorting and the size update run once after all items are added, not per item.
		Sorting();
		UpdateBankSize();
		return true;
	}

	public void UpdateBankSize()
	{
		_BankSize = 0;
		YMItemTable YItemTable 	= YMDataManager.GetInstance().GetData( YMDataTable.YMDT_ITEM ) as YMItemTable;
		foreach( KeyValuePair< long , YMBankItemInfo > pair in BankItems )
		{
			if( YItemTable.TableData.ContainsKey( pair.Value.ItemID ) == false )
			{
				YMDebug.Log( YMLogType.Track , "아이템이 없다. ItemID: " + pair.Value.ItemID );
				continue;
			}
			// Each item adds weight times count, e.g. AddWeight 2 and ItemCount 5 add 10. Items
			// missing from the table are logged and add nothing.
			_BankSize += YItemTable.TableData[pair.Value.ItemID].AddWeight * pair.Value.ItemCount;
		}
	}

	public void AddBankItem( long BankUniqueID , int ItemID , int ItemCount , byte EnchantCount , int Exp , short ItemEffectID , int AddEnchantPercent )
	{
		YMItemTable YItemTable = YMDataManager.GetInstance().GetData( YMDataTable.YMDT_ITEM ) as YMItemTable;
		// For an existing ID only the count is overwritten and the other arguments are ignored.
		// The sorted list holds the same object, so it sees the new count too.
		if( BankItems.ContainsKey( BankUniqueID ) )
		{
			YMBankItemInfo InvenItem	= BankItems[BankUniqueID];
			InvenItem.ItemCount			= ItemCount;
		}
		else
		{
			YMBankItemInfo NewInvenItem	= new YMBankItemInfo();
			NewInvenItem.BankUniqueID	= BankUniqueID;
			NewInvenItem.ItemID			= ItemID;
			NewInvenItem.ItemCount		= ItemCount;
			NewInvenItem.EnchantCount	= EnchantCount;
			NewInvenItem.Exp			= Exp;
			NewInvenItem.ItemEffectID	= ItemEffectID;
			NewInvenItem.AddEnchantPercent = AddEnchantPercent;

			// ItemTableData stays null for unknown item IDs, which Sorting places last.
			if( YItemTable.TableData.ContainsKey( NewInvenItem.ItemID ) )
			{
				NewInvenItem.ItemTableData	= YItemTable.TableData[ NewInvenItem.ItemID ];
			}

			BankItems.Add( NewInvenItem.BankUniqueID , NewInvenItem );
			SortedBankItems.Add( NewInvenItem );
		} 
	}

	public void RemoveBankItem( long BankUniqueID )
	{
		if( BankItems.ContainsKey( BankUniqueID ) == false )
			return;
		// The object is fetched from the dictionary before it is removed there, because
		// List.Remove needs that same object to find the list entry.
		SortedBankItems.Remove( BankItems[BankUniqueID] );
		BankItems.Remove( BankUniqueID );
	}

	public YMBankItemInfo GetBankItem( long BankUniqueID )
	{
		if( BankItems.ContainsKey( BankUniqueID ) == false )
			return null;

		return BankItems[BankUniqueID];
	}
	
	/// <summary>
	/// This is a linear scan that returns the first match in dictionary enumeration order. That
	/// order isn't defined, so when one ItemID has several bank entries, any of them may be
	/// returned.
	/// </summary>
	public YMBankItemInfo GetBankItem( int ItemID )
	{
		foreach( KeyValuePair< long , YMBankItemInfo > pair in BankItems )
		{
			if( pair.Value.ItemID == ItemID )
				return pair.Value;
		}
		return null;
	}

	public void Sorting()
	{
		SortedBankItems.Sort( delegate( YMBankItemInfo x, YMBankItemInfo y ) 
		{					
			// false.CompareTo(true) is negative, so an item with table data precedes one without,
			// and two items without data compare equal.
			if( x.ItemTableData == null || y.ItemTableData == null )
				return ( x.ItemTableData == null ).CompareTo( y.ItemTableData == null );
			// The operands are swapped to sort by InvenOrder descending, e.g. orders 3 and 7 put
			// the 7 first.
			return y.ItemTableData.InvenOrder.CompareTo( x.ItemTableData.InvenOrder );			
		});
	}
}
