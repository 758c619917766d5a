/*
 * Opens the enchant grade popup on the middle layer.
 */
using Shared;

public class YMUIEnchantGradePopupInfo : YMUIPopupInfo
{
	public YMUIEnchantGradePopupInfo()
		: base(YMPopupType.YMPT_ENCHANT_GRADE, YMUIPopupLayer.MIDDLE)
	{
		base.UIPoupPrefab = YMGlobalUI.GetInstance().PopupEnchantGradePopupPrefab;
	}
}
