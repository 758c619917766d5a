/*
 * Tracks item changes made during play that the server has not yet confirmed: minerals gained,
 * keyed by item ID, and bag items used, keyed by unique ID. Each accepted change recomputes the
 * pending bag weight and fires the SaveItemChange delegates. When a save request is built,
 * GetSaveNewMineral and GetSaveUseItem move the pending entries into the packet and into the
 * Saving dictionaries. SaveSucceed then drops that copy, while SaveFailed merges it back into the
 * pending dictionaries so the next request sends it again. Money shown in the UI is collected
 * separately, after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class YMSaveItemManager : YMManager
{
    /********************************************************************/
    /* Member Variables                                                 */
    /********************************************************************/
	public List<EventDelegate>	SaveItemChange = new List<EventDelegate>();
    /// <summary>
    /// Net weight change of the pending items: the weight of new minerals minus the weight of used
    /// items. UpdateModifySize rebuilds it from scratch each time.
    /// </summary>
    private int                 _ModifyBagSize; // 변경될 배낭 크기
    /// <summary>
    /// Set by each accepted mineral or item-use change and cleared only by SaveSucceed.
    /// </summary>
    private bool                _IsNeedSave; // 저장 필요성

    // 변경된 아이템 목록
    private Dictionary<int, YMBagItemObject>        _NewMinerals  = new Dictionary<int, YMBagItemObject>();
	private Dictionary<long, YMUsedItemInfo>		_UsedItems    = new Dictionary<long, YMUsedItemInfo>();

	/// <summary>
	/// Holds what the outstanding save request carries, so SaveFailed can put it back into the
	/// pending dictionaries.
	/// </summary>
	private Dictionary<int, YMBagItemObject>		_SavingMinerals	= new Dictionary<int, YMBagItemObject>();
	private Dictionary<long, YMUsedItemInfo>		_SavingUsedItems= new Dictionary<long, YMUsedItemInfo>();

    /// <summary>
    /// True from GetSaveUseItem until SaveSucceed or SaveFailed runs.
    /// </summary>
    public bool IsSaving { get; private set; }

    /********************************************************************/
    /* Member Functions                                                 */
    /********************************************************************/
    public YMSaveItemManager()
    {
        // The constructor registers the singleton. GetInstance only logs when none exists and does
        // not create one, so it returns null until this constructor has run.
        instance = this;
        IsSaving = false; 
    }

    // 인스턴스 받아오기
    private static YMSaveItemManager instance;
    public static YMSaveItemManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("New YMSaveItemManager()");
        }

        return instance;
    }

    public override bool Initialize()
    {
        return true;
    }

    public override void Terminate()
    {
    }

    public int GetModifyBagSize()
    {
        return _ModifyBagSize;
    }

    public Dictionary<int, YMBagItemObject> GetNewMineras()
    {
        return _NewMinerals;
    }

    public bool IsNeedSave()
    {
        return _IsNeedSave;
    }

    /// <summary>
    /// Records a gained mineral. It returns false for an ID of 0 or less, for an ID missing from
    /// the item table, or when the bag size plus the pending weight already exceeds the maximum.
    /// The check uses the pending weight before this mineral is added: a bag size of 90, pending
    /// weight 5 and a maximum of 100 pass whatever the new mineral weighs.
    /// </summary>
    public bool AddNewMineral(int ItemID, int ItemCount)
    {
	    if (ItemID <= 0)
	    {
		    return false;
	    }
        
        YMItemTable ItemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_ITEM) as YMItemTable;
        if (!ItemTable.TableData.ContainsKey(ItemID))
        {
            // 없는 아이템임
            return false;
        }
        YMItemTable.ItemTableData ItemData = ItemTable.TableData[ItemID];

        int CurrentBagSize  = YMBagManager.GetInstance().GetBagSize();
        int ModifyBagSize = CurrentBagSize + _ModifyBagSize;
        if (ModifyBagSize > YMBagManager.GetInstance().GetMaxBagSize())
        {
            // 배낭이 꽉참
            // 반환
            return false;
        }

        if (_NewMinerals.ContainsKey(ItemID))
        {
            // 기존에 있던 아이템임
            YMBagItemObject ItemObject = _NewMinerals[ItemID];
            // A negative ItemCount lowers the pending amount, and an existing entry that reaches
            // exactly 0 is removed, as with 3 followed by -3. A new entry is added even when its
            // count is 0.
            ItemObject.ItemCount += ItemCount;
            if (_NewMinerals[ItemID].ItemCount == 0)
            {
                _NewMinerals.Remove(ItemID);
            }
        }
        else
        {
            // 신규 아이템
            YMBagItemObject ItemObject = new YMBagItemObject();
            ItemObject.ItemID           = ItemID;
            ItemObject.ItemCount        = ItemCount;
            ItemObject.ItemTableData    = ItemData;
            _NewMinerals.Add(ItemObject.ItemID,ItemObject);
        }

        // Recomputes the weight and notifies listeners before the save flag is set.
        UpdateSaveItem();

        _IsNeedSave = true;

        return true;
    }

    /// <summary>
    /// Queues the amount and adds it to UINewMoney 1.8 seconds later, using a coroutine on the
    /// manager of managers.
    /// </summary>
    public void AddUINewMoney(int Money)
    {
        YMManagerOfManager.GetInstance().StartCoroutine(DelayAddMoney(Money));
    }

    List<int> _AddNewMoneys = new List<int>();
    /// <summary>
    /// Each coroutine removes the oldest queued amount, not necessarily its own, so amounts arrive
    /// in the order they were queued. If SaveSucceed clears the queue first, the coroutines still
    /// waiting find it empty and add nothing.
    /// </summary>
    IEnumerator DelayAddMoney(int AddMoney)
    {
        _AddNewMoneys.Add(AddMoney);

        yield return new WaitForSeconds(1.8f);

        if (_AddNewMoneys.Count > 0)
        {
            UINewMoney += _AddNewMoneys[0];
            _AddNewMoneys.RemoveAt(0);
        }
    }

    public int UINewMoney { get; private set; }
   
    /// <summary>
    /// Records the use of a bag item by unique ID and returns false if the bag has no such item.
    /// The use is recorded and listeners are notified even when the total used exceeds the bag's
    /// count; in that case the result is false. With 5 in the bag, using 3 and then 3 gives a total
    /// of 6 and returns false, but both uses stay recorded.
    /// </summary>
    public bool UsedItem(long ItemUniqueID, int UseItemCount)
    {
        YMBagItemObject ItemObject = YMBagManager.GetInstance().GetBagItem(ItemUniqueID);

        if (ItemObject == null)
        {
            return false;
        }

        _IsNeedSave = true;
        if (_UsedItems.ContainsKey(ItemUniqueID))
        {
            YMUsedItemInfo UsedItemObject = _UsedItems[ItemUniqueID];
            UsedItemObject.ItemCount += UseItemCount;
        }
        else
        {
            YMUsedItemInfo UsedItemObject   = new YMUsedItemInfo();
            UsedItemObject.ItemUniqueID     = ItemObject.ItemUniqueID;
            UsedItemObject.ItemID           = ItemObject.ItemID;
            UsedItemObject.ItemCount        = UseItemCount;
            UsedItemObject.ItemTableData    = ItemObject.ItemTableData;
            _UsedItems.Add(ItemUniqueID, UsedItemObject);
        }

        int UsedItemCount       = _UsedItems[ItemUniqueID].ItemCount;
        UpdateSaveItem();

        if (UsedItemCount > ItemObject.ItemCount)
        {
            return false;
        }
        
        return true;
    }
	
	private void UpdateSaveItem()
    {
        UpdateModifySize();

        if (EventDelegate.IsValid(SaveItemChange))
        {
            EventDelegate.Execute(SaveItemChange);
        }
    }
    
    /// <summary>
    /// The weight is the sum of AddWeight * count over new minerals minus the same sum over used
    /// items; 4 minerals of weight 2 and 1 used item of weight 3 give 5. Only the pending
    /// dictionaries count, so entries moved into the Saving copies during a save drop out of the
    /// total.
    /// </summary>
    private void UpdateModifySize()
    {
	    _ModifyBagSize	= 0;
        foreach (KeyValuePair<int, YMBagItemObject> ItemObject in _NewMinerals)
        {
            _ModifyBagSize += (ItemObject.Value.ItemTableData.AddWeight * ItemObject.Value.ItemCount);
        }

        foreach (KeyValuePair<long, YMUsedItemInfo> UsedItem in _UsedItems)
        {
            _ModifyBagSize -= (UsedItem.Value.ItemTableData.AddWeight * UsedItem.Value.ItemCount);
        }
    }
    
    public int GetUsedItem(long ItemUniqueID)
    {
        if (_UsedItems.ContainsKey(ItemUniqueID))
        {
            return _UsedItems[ItemUniqueID].ItemCount;
        }
        
        return 0;
    }

    /// <summary>
    /// True only when the ID has a pending entry with a positive count.
    /// </summary>
    public bool IsSameItem(int ItemID)
    {
        if (_NewMinerals.ContainsKey(ItemID) && _NewMinerals[ItemID].ItemCount > 0)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Moves every pending mineral into the request and into _SavingMinerals, then empties the
    /// pending set, so minerals gained while the request is outstanding collect apart from the ones
    /// being sent. The packet's ItemID comes from the dictionary key.
    /// </summary>
    public void GetSaveNewMineral(YMPacket.YMMMPacketSaveMapReq MMPacketSaveMapReq)
    {
        _SavingMinerals.Clear();

        MMPacketSaveMapReq.m_MineralInfos   = new List<YMPacket.YMPacketMineralInfo>();
        foreach (KeyValuePair<int, YMBagItemObject> BagItemPair in _NewMinerals)
        { 
            YMPacket.YMPacketMineralInfo MineralInfo  = new YMPacket.YMPacketMineralInfo();
            MineralInfo.ItemUniqueID					= BagItemPair.Value.ItemUniqueID;
            MineralInfo.ItemID                       = BagItemPair.Key;
            MineralInfo.ItemCount                    = BagItemPair.Value.ItemCount;

            MMPacketSaveMapReq.m_MineralInfos.Add(MineralInfo);

			_SavingMinerals.Add(BagItemPair.Key, BagItemPair.Value);
        }

        _NewMinerals.Clear();
    } 

    /// <summary>
    /// Does the same hand-off for used items and also sets IsSaving. YMSaveManager calls it right
    /// after GetSaveNewMineral while building the request.
    /// </summary>
    public void GetSaveUseItem(YMPacket.YMMMPacketSaveMapReq MMPacketSaveMapReq)
    {
        IsSaving = true;

		_SavingUsedItems.Clear();

        MMPacketSaveMapReq.m_UseItemInfos = new List<YMPacket.YMPacketUseItemInfo>();
        foreach (KeyValuePair<long, YMUsedItemInfo> UsedItem in _UsedItems)
        {
            YMPacket.YMPacketUseItemInfo UseItemInfo = new YMPacket.YMPacketUseItemInfo();
            UseItemInfo.ItemUniqueID = UsedItem.Key;
            UseItemInfo.ItemCount = UsedItem.Value.ItemCount;
            MMPacketSaveMapReq.m_UseItemInfos.Add(UseItemInfo); 

			_SavingUsedItems.Add(UsedItem.Key, UsedItem.Value);
		}
        
        _UsedItems.Clear();
    }

    /// <summary>
    /// Drops the sent copy and clears the queued and shown UI money and the save flag. It then
    /// recomputes the weight from the changes made since the request was built.
    /// </summary>
    public void SaveSucceed()
    {
        IsSaving = false;
        _AddNewMoneys.Clear();
        UINewMoney = 0;

        _IsNeedSave = false;
        
		_SavingMinerals.Clear();
		_SavingUsedItems.Clear();

        UpdateModifySize();
    }

    /// <summary>
    /// Merges the sent copy back into the pending dictionaries. A key that became pending again
    /// gets the copy's count added to it, so 2 resent and 3 new make 5; any other key has its entry
    /// added back as it was.
    /// </summary>
    public void SaveFailed()
    {
        IsSaving = false;
        
        foreach (KeyValuePair<int, YMBagItemObject> Mineral in _SavingMinerals)
        {
            if (_NewMinerals.ContainsKey(Mineral.Key))
            {
                YMBagItemObject BagItem = _NewMinerals[Mineral.Key];
                BagItem.ItemCount += Mineral.Value.ItemCount;
            }
            else
            {
                _NewMinerals.Add(Mineral.Key, Mineral.Value);
            }
        }


        foreach (KeyValuePair<long, YMUsedItemInfo> Item in _SavingUsedItems)
        {
            if (_UsedItems.ContainsKey(Item.Key))
            {
                YMUsedItemInfo UseItem = _UsedItems[Item.Key];
                UseItem.ItemCount += Item.Value.ItemCount;
            }
            else
            {
                _UsedItems.Add(Item.Key, Item.Value);
            }
        }

		_SavingMinerals.Clear();
		_SavingUsedItems.Clear();
	} 
}
