/*
 * Opens the coupon popup on the default layer.
 */
using Shared;

public class YMUICouponPopupInfo : YMUIPopupInfo
{
	public YMUICouponPopupInfo()
		: base(YMPopupType.YMPT_COUPON, YMUIPopupLayer.DEFAULT)
	{
		base.UIPoupPrefab = YMGlobalUI.GetInstance().PopupCouponPrefab;
	}
}
