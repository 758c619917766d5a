/*
 * Shows a topmost maintenance notice with an exit button and a community button. The info object
 * may supply the message text, a URL and a caption for the URL button.
 */
using UnityEngine;
using Shared;

public class YMUIMaintainanceBoxInfo : YMUIPopupInfo
{
	public string			Mesaage = null;		//! 출력할 메시지, 없으면 기본 메시지 사용
	public string			Url = null;			//! 출력할 URL
	public string			UrlButtonMessage;	//! URL로 가기 버튼 메시지
	
	public YMUIMaintainanceBoxInfo() : base (YMPopupType.YMPT_MAINTAINANCE,
	                                         YMUIPopupLayer.TOPMOST)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().MaintainanceBoxPrefab;
	}
}

public class YMUIMaintainanceBox : YMUIPopup
{
	public UILabel					MessageLabel	= null;
	public UILabel					ButtonLabel		= null;
	
	private	YMUIMaintainanceBoxInfo	_UIPopupInfo	= null;
	
	/// <summary>
	/// 초기화 이벤트
	/// </summary>
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUIMaintainanceBoxInfo;
		
		if (_UIPopupInfo.Mesaage != null)
		{
			// Turns each two-character sequence of backslash and n in the supplied text into a
			// real line break. The converted text is also written back into the info object.
			_UIPopupInfo.Mesaage = _UIPopupInfo.Mesaage.Replace("\\n", "\n");
			MessageLabel.text = _UIPopupInfo.Mesaage;
		}
		else
		{
			MessageLabel.text = string.Empty;
		}

		ButtonLabel.text = YMDataManager.GetInstance().GetString(4901,
	             "커뮤니티 바로가기", YMLanguageType.Language);

		// The custom caption replaces the string-table default only when both Url and
		// UrlButtonMessage are non-empty; a caption without a URL is ignored.
		if (_UIPopupInfo.Url != null &&
		    _UIPopupInfo.Url.Length > 0 &&
		    _UIPopupInfo.UrlButtonMessage != null &&
		    _UIPopupInfo.UrlButtonMessage.Length > 0)
		{
			ButtonLabel.text = _UIPopupInfo.UrlButtonMessage;
		}
	}

	/// <summary>
	/// 게임 종료
	/// </summary>
	public void OkButtonClick()
	{
		YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_EXIT);
		
		DestoryPopup();
	}
	
	/// <summary>
	/// 커뮤니티 이동
	/// </summary>
	public void CommunityButtonClick()
	{
		// A null or empty Url falls back to the general community page; otherwise the given URL is
		// opened.
		if (_UIPopupInfo.Url == null ||
		    _UIPopupInfo.Url.Length <= 0)
		{
			YMGlobalFunc.GetInstance().OpenCommunity();
		}
		else
		{
			Application.OpenURL(_UIPopupInfo.Url);
		}
	}
}
