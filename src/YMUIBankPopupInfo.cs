/*
 * Popup info that opens the bank popup on the middle layer using the global bank prefab.
 */
using ymIDLIB;

using UnityEngine;
using System;

[Serializable]
public class YMUIBankPopupInfo : YMUIPopupInfo
{
    public YMUIBankPopupInfo()
        : base(Shared.YMPopupType.YMPT_BANK, YMUIPopupLayer.MIDDLE)
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupBankPrefab;
    }
}
