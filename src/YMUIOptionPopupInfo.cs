/*
 * Popup description for the option popup, set to the middle layer and using the global option
 * prefab.
 */
using UnityEngine;
using Shared;

public class YMUIOptionPopupInfo : YMUIPopupInfo
{    
    public YMUIOptionPopupInfo()
        : base(YMPopupType.YMPT_OPTION, YMUIPopupLayer.MIDDLE)
    {
        UIPoupPrefab = YMGlobalUI.GetInstance().PopupOptionPrefab;
    }    
}
