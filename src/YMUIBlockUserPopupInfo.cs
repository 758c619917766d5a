/*
 * Describes the block-user popup: its type, the default layer and the prefab held by YMGlobalUI.
 */
using UnityEngine;

public class YMUIBlockUserPopupInfo : YMUIPopupInfo {
    public YMUIBlockUserPopupInfo() : base(Shared.YMPopupType.YMPT_BLOCK_USER, YMUIPopupLayer.DEFAULT)
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupBlockUserPrefab;
    }
}
