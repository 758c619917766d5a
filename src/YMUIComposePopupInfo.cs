/*
 * Holds the options for opening a compose popup: an equip-type filter and a selected item ID,
 * which is -1 when none is set. The second constructor lets subclasses pick the popup type.
 */
using Shared;
using System;
using YMPacket;

public class YMUIComposePopupInfo : YMUIPopupInfo
{
	public YMEquipType EquipType;

	public int SelectItemID = -1;

	public YMUIComposePopupInfo()
		: base(YMPopupType.YMPT_COMPOSE, YMUIPopupLayer.MIDDLE)
	{
		base.IsCreateMultiPopup = true;
		base.UIPoupPrefab = YMGlobalUI.GetInstance().PopupComposePopupPrefab;
	}

	public YMUIComposePopupInfo(YMPopupType Type)
		: base(Type, YMUIPopupLayer.MIDDLE)
	{
		base.IsCreateMultiPopup = true;
		base.UIPoupPrefab = YMGlobalUI.GetInstance().PopupComposePopupPrefab;
	}
}
