/*
 * Processing popup options: adds a chosen recipe and replaces the compose prefab set by the base
 * constructor.
 */
using ConstContainer;
using Shared;

public class YMUIProcessingPopupInfo : YMUIComposePopupInfo
{
	public YMComposeTable.YMComposeTableData SelectComposeTableData;

	public YMUIProcessingPopupInfo()
		: base(YMPopupType.YMPT_PROCESSING)
	{
		base.UIPoupPrefab = YMGlobalUI.GetInstance().PopupProcessingPopupPrefab;
	}
}
