/*
 * Provides a general message popup. Its info picks a one-button or yes/no prefab by type and
 * carries the title, message and optional callbacks. Initialize copies the text into the labels
 * and fills the button captions from the string table. Each button runs its callback, if set, with
 * this popup's GameObject and then destroys the popup.
 */
using UnityEngine;
using Shared;

public class YMUIMessageBoxInfo : YMUIPopupInfo
{
	public string						Title;				//!< 제목
	public string						Message;			//!< 내용
	public YMUIPopupManager.DelegateMethod	 OkMethod;		//!< 확인 버튼 이벤트 
	public YMUIPopupManager.DelegateMethod	 CancelMethod;	//!< 닫기 버튼 이벤트
	
	private YMMessageBoxType			_MessageBoxType;	//!< MessageBox Type
	
	public YMUIMessageBoxInfo(YMMessageBoxType MessageBoxType) : base (YMPopupType.YMPT_MESSAGEBOX, YMUIPopupLayer.MESSAGE)
	{
		_MessageBoxType = MessageBoxType;
		
		// Types other than OK and YES_OR_NO leave UIPoupPrefab as the base constructor set it.
		if (_MessageBoxType == YMMessageBoxType.YMMBT_OK)
		{
			UIPoupPrefab = YMGlobalUI.GetInstance().MessageBoxPrefab;
		}
		else if (_MessageBoxType == YMMessageBoxType.YMMBT_YES_OR_NO)
		{
			UIPoupPrefab = YMGlobalUI.GetInstance().MessageBoxYesOrNoPrefab;
		}
	}
}

public class YMUIMessageBox : YMUIPopup
{
	public UILabel					TitleLabel;
	public UILabel					MessageLable;
	public UILabel					OkButtonLabel;
	public UILabel					CancelButtonLabel;
	
	private YMUIMessageBoxInfo		_UIMessageBoxInfo;
	
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIMessageBoxInfo = UIPopupInfo as YMUIMessageBoxInfo;
		
		MessageLable.text = _UIMessageBoxInfo.Message;
		// Title and button labels are null-checked so prefabs without them still work; the message
		// label is required.
		if (TitleLabel != null)
		{
			TitleLabel.text = _UIMessageBoxInfo.Title;
		}

		if (OkButtonLabel != null)
		{
			OkButtonLabel.text = YMDataManager.GetInstance().GetString(114,
			                                                           "확인", YMLanguageType.Language);
		}

		if (CancelButtonLabel != null)
		{
			CancelButtonLabel.text = YMDataManager.GetInstance().GetString(115,
			                                                               "닫기", YMLanguageType.Language);
		}
	}

	public void OkButtonClick()
	{
		if (_UIMessageBoxInfo.OkMethod != null)
		{
			_UIMessageBoxInfo.OkMethod(gameObject);
		}

		DestoryPopup();
	}
	
	public void CancelButtonClick()
	{
		if (_UIMessageBoxInfo.CancelMethod != null)
		{
			_UIMessageBoxInfo.CancelMethod(gameObject);
		}

		DestoryPopup();
	}

	/// <summary>
	/// Routing through CancelButtonClick means any close request also runs CancelMethod before the
	/// popup is destroyed.
	/// </summary>
	public override void ClosePopup()
	{
		//! 닫기 버튼을 하고 닫아야 함
		CancelButtonClick();
	}
}
