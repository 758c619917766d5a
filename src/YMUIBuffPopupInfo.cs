/*
 * Pairs the buff popup type and default layer with the global UI's buff prefab.
 */
using UnityEngine;
using Shared;


public class YMUIBuffPopupInfo : YMUIPopupInfo
{
	public YMUIBuffPopupInfo()
		: base( YMPopupType.YMPT_BUFF, YMUIPopupLayer.DEFAULT )
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupBuffPrefab;
	}
}
