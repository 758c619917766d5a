/*
 * Opens the nickname popup on the default layer.
 */
using Shared;

public class YMUICreateAccountPopupInfo : YMUIPopupInfo
{
	public YMUICreateAccountPopupInfo()
		: base(YMPopupType.YMPT_CREATE_ACCOUNT, YMUIPopupLayer.DEFAULT)
	{
		base.UIPoupPrefab = YMGlobalUI.GetInstance().PopupCreateAccountPrefab;
	}
}
