/*
 * Holds the settings and result of the select popup: a bag item or a title and description, an
 * optional cap, the OK callback and the chosen count. The constructor sets the select popup type,
 * the default layer and the select prefab.
 */
using UnityEngine;

public class YMUISelectPopupInfo : YMUIPopupInfo 
{
	public YMBagItemObject SelectItemInfo;

	public string Title;
	public string Desc;


	public YMUIPopupManager.DelegateMethod OkMethod;
	public int LimitMaxCount;
	public int SelectedCount;

    public YMUISelectPopupInfo() : base( Shared.YMPopupType.YMPT_SELECT, YMUIPopupLayer.DEFAULT )
	{
		UIPoupPrefab	= YMGlobalUI.GetInstance().PopupSelectPrefab;
	}
}
