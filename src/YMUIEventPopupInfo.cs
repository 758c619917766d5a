using Shared;

/// <summary>
/// Opens the event popup on the MESSAGE layer, like the assessment box it is shown in place of.
/// </summary>
public class YMUIEventPopupInfo : YMUIPopupInfo
{
	public YMUIEventPopupInfo()
		: base(YMPopupType.YMPT_EVENT, YMUIPopupLayer.MESSAGE)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupEventPrefab;
	}
}
