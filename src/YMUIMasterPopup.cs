/*
 * Defines a popup in the MIDDLE layer built from the master prefab. Its info carries optional OK
 * and cancel delegates, and the popup keeps that info from Initialize.
 */
using UnityEngine;
using Shared;

public class YMUIMasterPopupInfo : YMUIPopupInfo
{
	public YMUIPopupManager.DelegateMethod	 OkMethod;		//!< 확인 버튼 이벤트 
	public YMUIPopupManager.DelegateMethod	 CancelMethod;	//!< 닫기 버튼 이벤트
	
	public YMUIMasterPopupInfo() : base (YMPopupType.YMPT_MASTER, YMUIPopupLayer.MIDDLE)
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupMasterPrefab;
	}
}

public class YMUIMasterPopup : YMUIPopup
{
	private YMUIMasterPopupInfo		_UIPopupInfo;
	
	public UILabel					DrillLabel;
	public UILabel					O2Label;
	public UILabel					DefenceLabel;
	public UILabel					LevelLabel;
	
	public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUIMasterPopupInfo;
	}
	
	/// <summary>
	/// These selections are static, so every instance shares them and they persist between openings
	/// of the popup.
	/// </summary>
	private static int SelectDrillGrade = 0;
	
	private static int SelectDrillItemID = 0;
	private static int SelectO2ItemID = 0;
	private static int SelectO2Grade = 0;
	private static int SelectDefenceItemID = 0;
	private static int SelectDefenceGrade = 0;
}
