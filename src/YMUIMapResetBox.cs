/*
 * Confirms a map reset. OK passes this popup's GameObject to the caller's OkMethod, and Cancel
 * destroys the popup.
 */
using UnityEngine;

public class YMUIMapResetBoxInfo : YMUIPopupInfo
{
	public YMUIPopupManager.DelegateMethod	 OkMethod;		//!< 확인 버튼 이벤트
	public YMUIMapResetBoxInfo() : base (Shared.YMPopupType.YMPT_MAP_RESET, YMUIPopupLayer.MESSAGE)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupMapResetBoxPrefab;
	}
}

public class YMUIMapResetBox : YMUIPopup
{
	private YMUIMapResetBoxInfo	_UIPopupInfo;

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUIMapResetBoxInfo;
	}

	/// <summary>
	/// OK does not close the popup itself; closing after OK is left to OkMethod.
	/// </summary>
	public void OkButtonClick()
	{
		if (_UIPopupInfo.OkMethod != null)
		{
			_UIPopupInfo.OkMethod(gameObject);
		}
	}

	public void CancelButtonClick()
	{
		DestoryPopup();
	}
}
