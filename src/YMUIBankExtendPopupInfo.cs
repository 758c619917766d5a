/*
 * Popup info that opens the bank-extend popup on the default layer using the global prefab.
 */
using ymIDLIB;

using UnityEngine;
using System;

[Serializable]
public class YMUIBankExtendPopupInfo : YMUIPopupInfo
{
	public YMUIBankExtendPopupInfo() : base(Shared.YMPopupType.YMPT_BANK_EXTEND, YMUIPopupLayer.DEFAULT)
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupBankExtendPrefab;
    }
}
