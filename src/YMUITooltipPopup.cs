/*
 * Shows one of several tooltip pages, starting at a random one, with wrap-around previous and next
 * buttons and an "x/N" page label. A toggle mirrors the settings' don't-show flag, and each change
 * is written to both the setting and PlayerPrefs.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Shared;

public class YMUITooltipPopupInfo : YMUIPopupInfo
{
	public YMUITooltipPopupInfo()
		: base( YMPopupType.YMPT_TOOLTIP, YMUIPopupLayer.DEFAULT )
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupTooltipPrefab;
	}
}

public class YMUITooltipPopup : YMUIPopup 
{
	private YMUITooltipPopupInfo 	_UIPopupInfo;

    public List<GameObject> Tooltips = new List<GameObject>();
	
	public UILabel PageLabel;
    public UIToggle DontShowToggle;

	private int _Index = 0;
	
	// Use this for initialization
	public override void Initialize(YMUIPopupInfo UIPopupInfo) 
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUITooltipPopupInfo;

        // With no tooltips, no page shows, and the toggle and label are not set.
        if (Tooltips.Count <= 0) return;
        // The int overload of Random.Range excludes the maximum, so the index is 0 to Count - 1.
        _Index = UnityEngine.Random.Range(0, Tooltips.Count);
        Tooltips[_Index].SetActive(true);

		DontShowToggle.value = YMSettingManager.GetInstance().IsDontShowTooltip;
		
		UpdatePageLabel();
	}
	
	private void UpdatePageLabel()
	{
		StringBuilder sb = new StringBuilder();
		// Displayed 1-based; index 2 of 5 tooltips reads "3/5".
		sb.Append( _Index + 1 );
		sb.Append("/");
		sb.Append( Tooltips.Count );
		
		PageLabel.text = sb.ToString();
	}
	
	public void PrevButtonClick()
	{
		Tooltips[_Index].SetActive(false);		
		_Index--;
		if( _Index < 0 ) 
			_Index = Tooltips.Count - 1;		
		Tooltips[_Index].SetActive(true);		
		UpdatePageLabel();
	}
	
	public void NextButtonClick()
	{
		Tooltips[_Index].SetActive(false);
		_Index++;
		if( _Index >= Tooltips.Count ) 
			_Index = 0;		
		Tooltips[_Index].SetActive(true);
		UpdatePageLabel();
	}
	
	public void DontShowPopupChange()
	{
		bool IsDontShowTooltip = YMSettingManager.GetInstance().IsDontShowTooltip;
		// Nothing is written when the toggle already matches the setting, for example right after
		// Initialize copied the setting into it.
		if( IsDontShowTooltip == DontShowToggle.value ) return;
		
		if( DontShowToggle.value == true )
		{
			PlayerPrefs.SetInt(SettingNames.IsDontShowTooltip, 1);
			YMSettingManager.GetInstance().IsDontShowTooltip = true;
		}
		else
		{
			PlayerPrefs.SetInt(SettingNames.IsDontShowTooltip, 0);
			YMSettingManager.GetInstance().IsDontShowTooltip = false;
		}		
	}
}
