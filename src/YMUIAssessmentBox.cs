/*
 * Asks the player to rate the app, with the message and button captions taken from the string
 * table by ID, and records the choice in PlayerPrefs under two keys. OK opens the store and sets
 * the disable flag to 1. Cancel stores the current time instead. Both then destroy the popup.
 */
using System;
using UnityEngine;
using Shared;

public class YMUIAssessmentBoxInfo : YMUIPopupInfo
{
	public YMUIAssessmentBoxInfo() : base (YMPopupType.YMPT_ASSESSMENTBOX, YMUIPopupLayer.MESSAGE)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupAssessmentBoxPrefab;
	}
}

public class YMUIAssessmentBox : YMUIPopup
{
	public UILabel					MessageLable;
	public UILabel					OkButtonLabel;
	public UILabel					CancelButtonLabel;
	
	private YMUIAssessmentBoxInfo	_UIMessageBoxInfo;
	
	public static readonly string DisableAssessment		= "DisableAssessment";		//! App평가 하지 않는다.
	public static readonly string ChekcAssessmentTime	= "ChekcAssessmentTime";

	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIMessageBoxInfo = UIPopupInfo as YMUIAssessmentBoxInfo;
		
		MessageLable.text = YMDataManager.GetInstance().GetString(4800,
		   "재미 있게 플레이 하고 계신가요?\n 그렇 다면 꼭 앱 평가를 해주세요!!", YMLanguageType.Language);

		// Button labels are null-checked so a prefab without them still works; the message label
		// is required.
		if (OkButtonLabel != null)
		{
			OkButtonLabel.text = YMDataManager.GetInstance().GetString(4801,
	             "평가하러 가기", YMLanguageType.Language);
		}

		if (CancelButtonLabel != null)
		{
			CancelButtonLabel.text = YMDataManager.GetInstance().GetString(4802,
	             "나중에 하기", YMLanguageType.Language);
		}
	}

	public void OkButtonClick()
	{
		YMGlobalFunc.GetInstance().OpenMarket();
		
		PlayerPrefs.SetInt(DisableAssessment, 1);
		
		DestoryPopup();
	}
	

	public void CancelButtonClick()
	{
		DateTime Now = DateTime.Now;
		// Saved as the local time's default string form, which depends on the current culture.
		PlayerPrefs.SetString(ChekcAssessmentTime, Now.ToString());

		DestoryPopup();
	}
}
