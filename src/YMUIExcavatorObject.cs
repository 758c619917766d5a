using UnityEngine;
using System;
using YMPacket;

/// <summary>
/// One excavator card of the excavator popup. BagItemObject is the owned excavator of this
/// mineral type (a recharge item), or null while the user owns none and DefaultItemID is offered.
/// An owned excavator makes Count fragments every Time seconds from RechargeStartTime (server
/// time) up to Max, on top of the stored ItemCount.
/// </summary>
public class YMUIExcavatorObject : MonoBehaviour
{
    YMUIExcavatorPopup _UIExcavatorPopup;

    public YMBagItemObject  BagItemObject { get; private set; }
    public int              DefaultItemID { get; private set; }
    public YMMineralType    MineralType { get; private set; }

    public void Initialize(YMUIExcavatorPopup UIExcavatorPopup, YMBagItemObject InBagItemObject, int InDefaultItemID, YMMineralType InMineralType, int InIndex)
    {
        _UIExcavatorPopup   = UIExcavatorPopup;
        DefaultItemID       = InDefaultItemID;
        MineralType         = InMineralType;
        UpdateExcavator(InBagItemObject);
    }

    /// <summary>
    /// Binds the card to a newly bought or enchanted excavator.
    /// </summary>
    public void UpdateExcavator(YMBagItemObject InBagItemObject)
    {
        BagItemObject = InBagItemObject;
    }

    /// <summary>
    /// Fragments ready to collect now.
    /// </summary>
    public int CurrentItemCount
    {
        get
        {
            if (BagItemObject == null)
            {
                return 0;
            }

            int ItemCount = BagItemObject.ItemCount;
            YMRechargeItemTable.YMRechargeItemData RechargeData = GetRechargeData();
            if (RechargeData == null || RechargeData.Time <= 0 || ItemCount >= RechargeData.Max)
            {
                return ItemCount;
            }

            long MadeCount = (long)(GetElapsedSeconds() / RechargeData.Time) * RechargeData.Count;
            return (int)Math.Min((long)RechargeData.Max, ItemCount + Math.Max(0L, MadeCount));
        }
    }

    /// <summary>
    /// Seconds until the next fragment is made (0 when full or not owned).
    /// </summary>
    public int TimeSeconds
    {
        get
        {
            YMRechargeItemTable.YMRechargeItemData RechargeData = GetRechargeData();
            if (RechargeData == null || RechargeData.Time <= 0 || CurrentItemCount >= RechargeData.Max)
            {
                return 0;
            }

            double Elapsed = Math.Max(0.0, GetElapsedSeconds());
            return RechargeData.Time - (int)(Elapsed % RechargeData.Time);
        }
    }

    /// <summary>
    /// Card click: shows this excavator in the popup's detail panel.
    /// </summary>
    public void SelectClick()
    {
        _UIExcavatorPopup.SelectExcavatorObject(this);
    }

    /// <summary>
    /// Collect button: collects the fragments of the owned excavator.
    /// </summary>
    public void GetItemClick()
    {
        if (BagItemObject == null)
        {
            return;
        }
        _UIExcavatorPopup.GetItemClick(this);
    }

    YMRechargeItemTable.YMRechargeItemData GetRechargeData()
    {
        if (BagItemObject == null)
        {
            return null;
        }

        YMRechargeItemTable RechargeItemTable = YMDataManager.GetInstance().GetData(Shared.YMDataTable.YMDT_RECHARGE_ITEM) as YMRechargeItemTable;
        YMRechargeItemTable.YMRechargeItemData RechargeData;
        if (RechargeItemTable == null || RechargeItemTable.TableData.TryGetValue(BagItemObject.ItemID, out RechargeData) == false)
        {
            return null;
        }
        return RechargeData;
    }

    double GetElapsedSeconds()
    {
        DateTime StartTime = YMGlobalFunc.YMInt64ToDateTime(BagItemObject.RechargeStartTime);
        StartTime += YMUserDataManager.GetInstance().GetServerOffectTime();
        return (DateTime.Now - StartTime).TotalSeconds;
    }
}
