/*
 * Popup info that opens the monster popup on the middle layer, using the prefab from the global
 * UI.
 */
using UnityEngine;
using Shared;

public class YMUIMonsterPopupInfo : YMUIPopupInfo
{
    public YMUIMonsterPopupInfo()
        : base(YMPopupType.YMPT_MONSTER, YMUIPopupLayer.MIDDLE)
    {
        this.UIPoupPrefab = YMGlobalUI.GetInstance().PopupMonsterPrefab;
    }
}
