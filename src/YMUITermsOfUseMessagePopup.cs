/*
 * Shows a terms text in a message-layer popup; the Info object carries the text, and Initialize
 * copies it into the label.
 */
using UnityEngine;
using Shared;

public class YMUITermsOfUseMessagePopupInfo : YMUIPopupInfo
{
	public string Message;
	
	public YMUITermsOfUseMessagePopupInfo()
		: base( YMPopupType.YMPT_TERMS_OF_USE_MESSAGE, YMUIPopupLayer.MESSAGE )
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupTermsOfUseMessagePrefab;
	}
}

public class YMUITermsOfUseMessagePopup : YMUIPopup
{
	YMUITermsOfUseMessagePopupInfo 	_UIPopupInfo;
	
	public UILabel MessageLabel;
	
	// Use this for initialization
	public override void Initialize(YMUIPopupInfo UIPopupInfo) 
	{
		base.Initialize(UIPopupInfo);

		_UIPopupInfo = UIPopupInfo as YMUITermsOfUseMessagePopupInfo;

		// Message must be set before the popup opens; YMUITermsOfUsePopup fills it from a text
		// asset.
		MessageLabel.text = _UIPopupInfo.Message;
	}
}
