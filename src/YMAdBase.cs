/*
 * Base behaviour for ad components whose derived classes override IsReady and Show, with reward
 * amounts collected into a protected list. A static coroutine takes such a list and shows one
 * localized mini message box per amount, 0.3 seconds apart, naming the cash item from the item
 * table when an entry exists.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Shared;


public class YMAdBase : MonoBehaviour
{
    protected List<int> _RewardCash = new List<int>();

    public bool IsOpen { get; protected set; }

    public virtual bool IsReady()
    {
        // Without an override an ad always reports not ready.
        return false;
    }

    /// <summary>
    /// The base version never invokes Callback.
    /// </summary>
    public virtual void Show(System.Action<YMADShowResult> Callback)
    {

    }

    /// <summary>
    /// 광고로 받은 재화 목록에 추가.
    /// </summary>
    public void AddRewardCash(int Cash)
    {
        _RewardCash.Add(Cash);
    }

    /// <summary>
    /// 광고로 보상받은 재화 팝업
    /// </summary>
    public static IEnumerator RewardPopup(List<int> RewardCash)
    {
        // An empty list ends the coroutine before any table lookup.
        if (RewardCash.Count <= 0)
            yield break;

        YMItemTable ItemTalbe = YMDataManager.GetInstance().GetData(YMDataTable.YMDT_ITEM) as YMItemTable;
        YMItemTable.ItemTableData ItemTableData = null;
        // Without this entry the generic fallback name is used instead.
        if (ItemTalbe.TableData.ContainsKey(YMPacket.YMPacketDefine.CASH_ITEM_ID))
            ItemTableData = ItemTalbe.TableData[YMPacket.YMPacketDefine.CASH_ITEM_ID];

        for (int i = 0; i < RewardCash.Count; i++)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string ItemName = string.Empty;
            if (ItemTableData != null)
                ItemName = YMDataManager.GetInstance().GetItemName(ItemTableData.ItemID, YMLanguageType.Language);
            else
                ItemName = YMDataManager.GetInstance().GetString(9000, "아이템", YMLanguageType.Language);

            // For an amount of 50, the message carries the item name and 50.
            string Message = string.Format(YMDataManager.GetInstance().GetString(9001, "'{0}'({1})지급 받았습니다.", YMLanguageType.Language),
                ItemName, RewardCash[i]);
            YMUIPopupManager.GetInstance().MiniMessageBoxItem(Message, YMPacket.YMPacketDefine.CASH_ITEM_ID, RewardCash[i], false);
            // Spaces consecutive popups so each appears separately.
            yield return new WaitForSeconds(0.3f);
        }
    }
}
