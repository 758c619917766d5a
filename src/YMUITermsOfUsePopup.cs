/*
 * Asks the player to accept two terms toggles before playing. OK with both toggles on stores
 * acceptance in PlayerPrefs and closes the popup. Closing any other way changes to the exit scene.
 * The Show methods open the full texts in the message popup, and the user terms come in Korean or
 * English.
 */
using UnityEngine;
using Shared;

public class YMUITermsOfUsePopupInfo : YMUIPopupInfo
{
	public YMUITermsOfUsePopupInfo()
		: base( YMPopupType.YMPT_TERMS_OF_USE, YMUIPopupLayer.DEFAULT )
	{
		UIPoupPrefab = YMGlobalUI.GetInstance().PopupTermsOfUsePrefab;
	}
}

public class YMUITermsOfUsePopup : YMUIPopup
{
	YMUITermsOfUsePopupInfo _UIPopupInfo;
	
	public UIToggle Service;
	public UIToggle User;
	public UIButton OKButton;

	public GameObject GameServiceObjects;

	public TextAsset TermsUser;
	public TextAsset TermsGameService;
    public TextAsset TermsUserEnglish;

	bool _IsTermsOfUse = false;
	
	// Use this for initialization
	public override void Initialize(YMUIPopupInfo UIPopupInfo) 
	{
		base.Initialize(UIPopupInfo);
		
		_UIPopupInfo = UIPopupInfo as YMUITermsOfUsePopupInfo;

        // For languages other than Korean, the service toggle is pre-checked and its objects are
        // hidden, so only User has to be accepted.
        if (YMManagerOfManager.GetInstance().Language != YMLanguage.YML_KOREAN)
        {
            Service.value = true;
            GameServiceObjects.gameObject.SetActive(false);
        }
	}
	
	public override void ClosePopup()
	{
		// Only OKButtonClick sets the flag, so every other close leads to the exit scene.
		if( _IsTermsOfUse == false )
		{
			YMSceneManager.GetInstance().ChangeScene( YMScenes.YMS_EXIT );
		}
		
		base.ClosePopup();
	}
	
	public void OKButtonClick()
	{
		if( Service.value == false || User.value == false )
		{
			YMUIPopupManager.GetInstance().MiniMessageBox( YMDataManager.GetInstance().GetString(9035, "약관을 동의하지 않으면 게임을 플레이 할 수 없습니다.", YMLanguageType.Language), false );
			return;
		}
		
		// Set before ClosePopup, so the override does not switch to the exit scene.
		_IsTermsOfUse = true;
		
		PlayerPrefs.SetInt(SettingNames.IsTermsOfUse, 1);
		
		ClosePopup();
	}
	
	public void ShowGameService()
	{
		YMUITermsOfUseMessagePopupInfo PopupInfo = new YMUITermsOfUseMessagePopupInfo();
		PopupInfo.Message = TermsGameService.text;
		YMUIPopupManager.GetInstance().Popup( PopupInfo );
	}
		
	public void ShowUser()
	{
		YMUITermsOfUseMessagePopupInfo PopupInfo = new YMUITermsOfUseMessagePopupInfo();

        if (YMManagerOfManager.GetInstance().Language == YMLanguage.YML_KOREAN)
        {
            PopupInfo.Message = TermsUser.text;
        }
        else
        {
            // Every language other than Korean gets the English user terms.
            PopupInfo.Message = TermsUserEnglish.text;
        }

		YMUIPopupManager.GetInstance().Popup( PopupInfo );
	}
}
