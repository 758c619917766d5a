/*
 * Holds the player's bag as a dictionary of item objects keyed by unique item ID, each linked to
 * its row in the item table. A full list from the server replaces the contents through
 * InitializeBag, while save acknowledgements, single adds, removals and count updates edit entries
 * in place. A change that asks for a bag update recomputes the carried weight and then fires the
 * BagChange listeners. Batch callers therefore pass false per item and run UpdateBag once at the
 * end. Dropping an entry also clears its ID from the user's equip slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;
using Shared;
using YMPacket;
using YMDebugDLL;

public class YMBagManager : YMManager {

	#region instance
	/// <summary>
	/// Total weight of the bag. It is rebuilt from scratch in UpdateBagSize, never adjusted item by
	/// item.
	/// </summary>
	private int _BagSize;
	
	/// <summary>
	/// Only stored and returned. Nothing in this class compares the bag size against it.
	/// </summary>
	private int _MaxBagSize;

	private static YMBagManager instance;

	/// <summary>
	/// The constructor registers the singleton, so the manager must be constructed before any
	/// GetInstance call.
	/// </summary>
	public YMBagManager() {
		YMBagManager.instance = this;
	}

	/// <summary>
	/// Logs an error when no instance has been constructed yet, but still returns null in that
	/// case.
	/// </summary>
	public static YMBagManager GetInstance() {
		if(YMBagManager.instance == null) {
			Debug.LogError("New YMBagManager()");
		}
		return YMBagManager.instance;
	}
	#endregion

	/// <summary>
	/// Executed by UpdateBag after the weight is recomputed, so listeners reading GetBagSize see
	/// the current value.
	/// </summary>
	public List<EventDelegate> BagChange = new List<EventDelegate>();

	#region get/set
	public int GetBagSize() { return _BagSize; }

	public int GetMaxBagSize() { return _MaxBagSize; }
	public void SetMaxBagSize(int MaxBagSize) { _MaxBagSize = MaxBagSize; }
	#endregion

	private Dictionary<Int64, YMBagItemObject> _Items = new Dictionary<long, YMBagItemObject>();
	
	/// <summary>
	/// Returns the internal dictionary itself, so changes made through it skip both the weight
	/// update and the listeners.
	/// </summary>
	public Dictionary<Int64, YMBagItemObject> GetBagItems() { return _Items; }

	public override bool Initialize() {
		Reset();
		return true;
	}
	
	private void Reset() {
		_Items.Clear();
	}

	/// <summary>
	/// Clears the bag and rebuilds it from the packet. Entries whose ItemID has no item table row
	/// are skipped without a log, and listeners fire once after the loop.
	/// </summary>
	public bool InitializeBag(YMPacket.YMMMPacketUserItemList MMPacketUserItemList) {
		Reset();

		// init items
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		for(int i = 0; i < MMPacketUserItemList.m_ItemInfos.Count; ++i) {
			YMPacketUserItemInfo UserItemInfo = MMPacketUserItemList.m_ItemInfos[i];
			if(!ItemTable.TableData.ContainsKey(UserItemInfo.ItemID)) {
				continue;
			}
			YMItemTable.ItemTableData ItemTableData = ItemTable.TableData[UserItemInfo.ItemID];
            YMBagItemObject BagItem = new YMBagItemObject();
            BagItem.ItemUniqueID = UserItemInfo.ItemUniqueID;
			BagItem.ItemID = UserItemInfo.ItemID;
			BagItem.ItemCount = UserItemInfo.ItemCount;
			BagItem.EnchantCount = UserItemInfo.EnchantCount;
			BagItem.Exp = UserItemInfo.Exp;
			BagItem.ItemEffectID = UserItemInfo.ItemEffectID;
            BagItem.ItemTableData = ItemTableData;
            BagItem.RechargeStartTime = UserItemInfo.RechargeStartTime;
			BagItem.AddEnchantPercent = UserItemInfo.AddEnchantPercent;
			_Items.Add(BagItem.ItemUniqueID, BagItem);
		}

		UpdateBag();

		return true;
	}
    
    /// <summary>
    /// 저장으로 아이템 여러 개 한번에 보낼때 주로 사용.
    /// </summary>
	public bool UpdateSavedItems(YMPacket.YMMMPacketSaveMapAck MMPacketSaveMapAck) {
		// Items already in the bag get a new count and recharge time, and a count of zero or less
		// removes them unless the item is NoDelete. Unknown IDs are added with zero enchant, exp,
		// effect and enchant percent. Each call passes false, so the weight and listeners run once
		// after the loop.
		for(int i = 0; i < MMPacketSaveMapAck.m_UpdateInfos.Count; ++i) {
			YMPacketMineralInfo UpdateItemInfo = MMPacketSaveMapAck.m_UpdateInfos[i];
			if(_Items.ContainsKey(UpdateItemInfo.ItemUniqueID)) {
				UpdateBagItem(UpdateItemInfo.ItemUniqueID, UpdateItemInfo.ItemCount, UpdateItemInfo.m_RechargeStartTime, false);
			} else {
				AddBagItem(UpdateItemInfo.ItemUniqueID, UpdateItemInfo.ItemID, UpdateItemInfo.ItemCount, 0, 0, 0, UpdateItemInfo.m_RechargeStartTime, 0, false);
			}
		}

		UpdateBag();

		return true;
	}

	/// <summary>
	/// Passes every field of the packet item to the full overload.
	/// </summary>
	public YMBagItemObject AddBagItem(YMPacket.YMPacketUserItemInfo UserItemInfo, bool IsUpdateBag = true) {
		return AddBagItem(UserItemInfo.ItemUniqueID, UserItemInfo.ItemID, UserItemInfo.ItemCount, UserItemInfo.EnchantCount, UserItemInfo.Exp, UserItemInfo.ItemEffectID, UserItemInfo.RechargeStartTime, UserItemInfo.AddEnchantPercent, IsUpdateBag);
	}
	
	/// <summary>
	/// Returns null without changing the bag in three cases: either ID is zero or negative, the
	/// ItemID has no item table row (logged), or the unique ID is already present (logged).
	/// Otherwise it returns the new object.
	/// </summary>
	public YMBagItemObject AddBagItem(Int64 ItemUniqueID, int ItemID, int ItemCount, Byte EnchantCount, int Exp, short ItemEffectID, Int64 RechargeStartTime, int AddEnchantPercent = 0, bool IsUpdateBag = true) {
		if(ItemUniqueID <= 0 || ItemID <= 0) {
			return null;
		}
		// get item table data
		YMItemTable ItemTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
		if(!ItemTable.TableData.ContainsKey(ItemID)) {
			YMDebug.Log(YMLogType.ERROR_LOG, "아이템 ID가 없음!! ItemID: " + ItemID);
			return null;
		}
		YMItemTable.ItemTableData ItemTableData = null;
		ItemTableData = ItemTable.TableData[ItemID];
		// exist
		if(_Items.ContainsKey(ItemUniqueID)) {
			YMDebug.Log(YMLogType.ERROR_LOG, "중복된 아이템이 있음. ItemUniqueID: " + ItemUniqueID + " ItemID: " + ItemID);
			return null;
		}
		// add item
		YMBagItemObject BagItem = new YMBagItemObject();
		BagItem.ItemUniqueID = ItemUniqueID;
		BagItem.ItemID = ItemID;
		BagItem.ItemCount = ItemCount;
		BagItem.EnchantCount = EnchantCount;
		BagItem.Exp = Exp;
		BagItem.ItemEffectID = ItemEffectID;
        BagItem.RechargeStartTime = RechargeStartTime;
		BagItem.AddEnchantPercent = AddEnchantPercent;
		BagItem.ItemTableData = ItemTableData;

		_Items.Add(BagItem.ItemUniqueID, BagItem);

		if(IsUpdateBag) {
			UpdateBag();
		}

		return BagItem;
	}

    /// <summary>
    /// The count is set to zero first, so a NoDelete item that stays in the bag carries zero
    /// weight. With CheckNoDelete false the item is unequipped and removed whatever its flag. An
    /// unknown ID returns without firing listeners.
    /// </summary>
    public void RemoveBagItem(long ItemUniqueID, bool IsUpdateBag = true, bool CheckNoDelete = true) {
        if (!_Items.ContainsKey(ItemUniqueID))
        {
            return;
        }
        _Items[ItemUniqueID].ItemCount = 0;

        if (CheckNoDelete)
        {
            if(!_Items[ItemUniqueID].ItemTableData.IsNoDelete)
            {
                ResetEquip(ItemUniqueID);
                _Items.Remove(ItemUniqueID);
            }
        }
        else
        {
            ResetEquip(ItemUniqueID);
            _Items.Remove(ItemUniqueID);
        }
        

		if(IsUpdateBag) {
			UpdateBag();
		}
	}
    
	/// <summary>
	/// Returns false only for an unknown ID. A count of zero or less follows the same
	/// keep-or-remove rule as RemoveBagItem with CheckNoDelete true. A positive count replaces the
	/// stored count rather than adding to it.
	/// </summary>
	public bool UpdateBagItem(Int64 ItemUniqueID, int ItemCount, Int64 RechargeStartTime, bool IsUpdateBag = true) {
		if(!_Items.ContainsKey(ItemUniqueID)) {
			return false;
		}

		if(ItemCount <= 0) {
			_Items[ItemUniqueID].ItemCount = 0;
			_Items[ItemUniqueID].RechargeStartTime = RechargeStartTime;
			if(!_Items[ItemUniqueID].ItemTableData.IsNoDelete)
			{
				//장착되어있는""장비""라면 장착을 풀어준다.
				ResetEquip(ItemUniqueID);

				_Items.Remove(ItemUniqueID);
			}
		}
		else {
			_Items[ItemUniqueID].ItemCount = ItemCount;
			_Items[ItemUniqueID].RechargeStartTime = RechargeStartTime;
		}

		if (IsUpdateBag) {
			UpdateBag();
		}

		return true;
	}


	/// <summary>
	/// Checks the six equip slots in order and writes 0 into only the first slot holding this ID.
	/// </summary>
	void ResetEquip(long ItemUniqueID)
	{
		for (int i = 0; i < 6; i++)
		{
			if (YMUserDataManager.GetInstance().UserInfo.EquipItem[i] == ItemUniqueID)
			{
				YMUserDataManager.GetInstance().UserInfo.EquipItem[i] = 0L;
				break;
			}
		}
	}

	/// <summary>
	/// The level comes from the exp table row matched by the item's grade and exp. It stays 1 when
	/// the item, the table or the row is missing.
	/// </summary>
	public int GetItemLevel(Int64 ItemUniqueID) {
		int Level = 1;

		YMBagItemObject BagItem = GetBagItem(ItemUniqueID);
		if(BagItem == null) {
			return Level;
		}

		YMItemExpTable ItemExpTable = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM_EXP) as YMItemExpTable;
		if(ItemExpTable == null) {
			return Level;
		}

		YMItemExpTable.ItemExpTableData ItemExpTableData = ItemExpTable.GetExpTableDataExp(BagItem.ItemTableData.Grade, BagItem.Exp);
		if(ItemExpTableData == null) {
			return Level;
		}

		Level = ItemExpTableData.Level;

		return Level;
	}

	/// <summary>
	/// Reruns the weight recompute and the listeners without changing any item.
	/// </summary>
	public void ForceUpdateBag() {
		UpdateBag();
	}

	// update bag...
	void UpdateBag() {
		// update bag size
		UpdateBagSize();

		if(EventDelegate.IsValid(BagChange)) {
			EventDelegate.Execute(BagChange);
		}
	}

	// update bag size
	void UpdateBagSize() {
		// Sums AddWeight times count over all entries. For example, entries of weight 3 with count
		// 4 and weight 5 with count 0 give 12, so zero-count NoDelete items add nothing.
		_BagSize = 0;
		foreach(KeyValuePair<Int64, YMBagItemObject> Item in _Items) {
			_BagSize += Item.Value.ItemTableData.AddWeight * Item.Value.ItemCount;
		}
	}
	
	/// <summary>
	/// ItemCount is the count left in the bag. A value of 0 removes the item through RemoveBagItem.
	/// Any other value becomes the new count, and the recharge start time is reset to 0.
	/// </summary>
	public void SellBagItemUniqueID(Int64 ItemUniqueID, int ItemCount) {
		// remove bag item
		if(ItemCount == 0) {
			RemoveBagItem(ItemUniqueID);
			return;
		} 
		// update bag item
		else {
			UpdateBagItem(ItemUniqueID, ItemCount, 0);
		}
	}

	// get item by unique id
	public YMBagItemObject GetBagItem(Int64 ItemUniqueID) {
		if(_Items.ContainsKey(ItemUniqueID)) {
			return _Items[ItemUniqueID];
		}
		return null;
	}
    
    /// <summary>
    /// Returns whichever entry with this ItemID the dictionary enumeration reaches first, or null
    /// when there is none.
    /// </summary>
    public YMBagItemObject GetSameItem(int ItemID) {
        foreach (KeyValuePair<Int64, YMBagItemObject> BagItem in _Items)
        {
            if(BagItem.Value.ItemID == ItemID)
            {
                return BagItem.Value;
            }
        }
        return null;
    }

	// get item unique id by type, subtype
	public Int64 GetItemUniqueIDToItemType(YMItemType ItemType, int SubItemType = -1) {
		// A negative SubItemType matches any subtype. The method returns 0 when nothing matches.
		foreach(KeyValuePair<Int64, YMBagItemObject> Item in _Items) {
			if(Item.Value.ItemTableData.ItemType == ItemType) {
				// 상관없음.
				if(SubItemType < 0) {
					return Item.Value.ItemUniqueID;
				}
				// 같은 타입이면..
				else if(Item.Value.ItemTableData.SubItemType == SubItemType) {
					return Item.Value.ItemUniqueID;
				}
			}
		}
		return 0;
	}

    /// <summary>
    /// Returns a new list, which is empty when no item matches.
    /// </summary>
    public List<YMBagItemObject> GetBagItemTypeObjects(YMItemType ItemType) {
        List<YMBagItemObject> ItemObjects = new List<YMBagItemObject>();
        foreach (KeyValuePair<Int64, YMBagItemObject> Item in _Items) {
            if (Item.Value.ItemTableData.ItemType == ItemType) {
                ItemObjects.Add(Item.Value);                
            }
        }
        return ItemObjects;
    }

	/// <summary>
	/// Counts every entry, including zero-count NoDelete items that add nothing to the weight.
	/// </summary>
	public int GetBagItemCount() {
		return _Items.Count;
	}
	
	/// <summary>
	/// Writes one line per entry, numbered from 0 in enumeration order.
	/// </summary>
	public string GetDebugString() {
		StringBuilder Builder = new StringBuilder();

		int i = 0;
		foreach(KeyValuePair<Int64, YMBagItemObject> Item in _Items) {
			Builder.Append("Bag: ");
			Builder.Append(i);
			Builder.Append(" ItemUniqueID: ");
			Builder.Append(Item.Value.ItemUniqueID);
			Builder.Append(" ItemID: ");
			Builder.Append(Item.Value.ItemID);
			Builder.Append(" ItemCount: ");
			Builder.Append((int)Item.Value.ItemCount);
			Builder.Append("\n");
			++i;
		}

		return Builder.ToString();
	}
}
