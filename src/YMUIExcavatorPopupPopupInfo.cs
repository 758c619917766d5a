using Shared;

/// <summary>
/// Opens the excavator popup on the MIDDLE layer.
/// </summary>
public class YMUIExcavatorPopupPopupInfo : YMUIPopupInfo
{
	public YMUIExcavatorPopupPopupInfo()
		: base(YMPopupType.YMPT_EXCAVATOR, YMUIPopupLayer.MIDDLE)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupExcavatorPrefab;
	}
}
