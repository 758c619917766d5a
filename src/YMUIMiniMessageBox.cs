/*
 * Shows a short message popup whose text comes from its info object. It opens in the DEFAULT
 * layer, or in TOPMOST when IsTopmost is true at construction.
 */
using UnityEngine;
using Shared;

public class YMUIMiniMessageBoxInfo : YMUIPopupInfo
{
	public string						Message;			//!< 내용
	
	public YMUIMiniMessageBoxInfo() : base (YMPopupType.YMPT_MINI_MESSAGEBOX,
	                                    YMUIPopupLayer.DEFAULT)
	{
		//타켑으로 처리할 일 때 툴바가 보이도록, 처리
		if (IsTopmost)
		{
			PopupLayer = YMUIPopupLayer.TOPMOST;
		}

		UIPoupPrefab = YMGlobalUI.GetInstance().MiniMessageBoxPrefab;
	}
}

public class YMUIMiniMessageBox : YMUIPopup
{
	public UILabel					MessageLable;
	private YMUIMiniMessageBoxInfo	_UIMiniMessageBoxInfo;
	
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIMiniMessageBoxInfo = UIPopupInfo as YMUIMiniMessageBoxInfo;
		
		MessageLable.text = _UIMiniMessageBoxInfo.Message;
	}

	/// <summary>
	/// Destroys its own GameObject directly rather than calling the base implementation.
	/// </summary>
	protected override void DestoryPopup()
	{
		Destroy(gameObject);
	}
}
