/*
 * Builds and drives the options popup. Initialize fills the localized labels, sets each ON/OFF
 * toggle pair from the stored settings, and shows the coupon, logout and terms controls according
 * to user data and language. Each *Change handler compares its toggle with the stored value and
 * returns when nothing changed; otherwise it writes the new value to the setting manager or
 * PlayerPrefs. The click handlers open other popups through YMUIPopupManager, and the terms popups
 * take their text from the assigned TextAssets. Logout runs in a fixed order: a yes/no box, the
 * provider logout, the DelayLogout coroutine that clears the login type, a one-second wait, a
 * notice box, and then the exit scene.
 */
using UnityEngine;
using System.Collections;
using YMPacket;




public class YMUIOptionPopup : YMUIPopup
{
    private YMUIOptionPopupInfo _UIPopupInfo;

    // 설정
    public UILabel TitleLabel;

    public UILabel BGMTextLabel;
    public UILabel EffectSoundTextLabel;
    public UILabel ChatTextLabel;
    public UILabel RightControllerTextLabel;
    public UILabel RlarmTextLabel;

    public UIToggle BGMToggleON;
    public UIToggle BGMToggleOFF;
    public UIToggle EffectToggleON;
    public UIToggle EffectToggleOFF;
    public UIToggle ChatToggleON;
    public UIToggle ChatToggleOFF;
    public UIToggle RightControllerToggleON;
    public UIToggle RightControllerToggleOFF;
    public UIToggle RlarmToggleON;
    public UIToggle RlarmToggleOFF;

    // 서비스 이용약관
    public TextAsset TermsUser;
    public TextAsset TermsGameService;
    public TextAsset TermsUserEnglish;

	public GameObject GameServiceObjects;

    // 로그아웃 버튼
    public GameObject UILoginObjects;
    public GameObject GoogleLogoutButton;
    public GameObject FacebookLogoutButton;

    // 쿠폰 버튼 보이기
    public GameObject CouponObjects;


    public override void Initialize(YMUIPopupInfo UIPopupInfo)
	{
		base.Initialize(UIPopupInfo);

		_UIPopupInfo = UIPopupInfo as YMUIOptionPopupInfo;

        // 설정
        TitleLabel.text = YMDataManager.GetInstance().GetString(4350, "설정", YMLanguageType.Language);

        // Each GetString call takes a string ID, a fallback text and the current language; this
        // class sets these labels only once, in Initialize.
        BGMTextLabel.text = YMDataManager.GetInstance().GetString(4351, "배경음", YMLanguageType.Language);
        EffectSoundTextLabel.text = YMDataManager.GetInstance().GetString(4352, "효과음", YMLanguageType.Language);
        ChatTextLabel.text = YMDataManager.GetInstance().GetString(4353, "채팅", YMLanguageType.Language);
        RightControllerTextLabel.text = YMDataManager.GetInstance().GetString(4354, "오른손 컨트롤러", YMLanguageType.Language);
        RlarmTextLabel.text = YMDataManager.GetInstance().GetString(4355, "알림", YMLanguageType.Language);

        // The coupon flag is read once here, so a later change is not reflected until the popup is
        // initialized again.
        if (YMUserDataManager.GetInstance().IsUseCoupon == true)
        {
            CouponObjects.gameObject.SetActive(true);
        }
        else
        {
            CouponObjects.gameObject.SetActive(false);
        }

        // Only the toggle that matches the stored value is set to true; the other toggle of each
        // pair is not written here.
        if (YMSettingManager.GetInstance().GetBGMSetting() == YMSetting.YM_ON)
        {
            BGMToggleON.value = true;
        }
        else
        {
            BGMToggleOFF.value = true;
        }

        if (YMSettingManager.GetInstance().GetEffectSetting() == YMSetting.YM_ON)
        {
            EffectToggleON.value = true;
        }
        else
        {
            EffectToggleOFF.value = true;
        }

		// Chat is stored directly in PlayerPrefs rather than in the setting manager; a missing key
		// reads as 1, so chat counts as on until the user turns it off.
		int UserChat = PlayerPrefs.GetInt("Option_UserChat", 1);
		if(UserChat == 1)
		{
			ChatToggleON.value = true;
		}
		else
		{
			ChatToggleOFF.value = true;
		}

		bool RightController = YMSettingManager.GetInstance().IsRightController;
		if (RightController == true)
		{
			RightControllerToggleON.value = true;
		}
		else
		{
			RightControllerToggleOFF.value = true;
		}

        // The stored flag means notifications are off, so the mapping is inverted: true selects
        // the OFF toggle.
        bool RlarmOff = YMSettingManager.GetInstance().IsRlarmOff;
        if (RlarmOff == true)
        {
            RlarmToggleOFF.value = true;
        }
        else
        {
            RlarmToggleON.value = true;
        }

        // 로그아웃
        if (YMUserDataManager.GetInstance().LoginType == YMLoginType.YMLT_NONE)
        {
            // Login type none hides all logout controls; any login type other than none, Google
            // and Facebook matches no branch and leaves these objects as the prefab set them.
            UILoginObjects.gameObject.SetActive(false);
        }
        else if (YMUserDataManager.GetInstance().LoginType == YMLoginType.YMLT_GOOGLE)
        {
            UILoginObjects.gameObject.SetActive(true);
            GoogleLogoutButton.gameObject.SetActive(true);
            FacebookLogoutButton.gameObject.SetActive(false);
        }
        else if (YMUserDataManager.GetInstance().LoginType == YMLoginType.YMLT_FACEBOOK)
        {
            UILoginObjects.gameObject.SetActive(true);
            GoogleLogoutButton.gameObject.SetActive(false);
            FacebookLogoutButton.gameObject.SetActive(true);
        }

		// 언어에 따라 보여주지 않는다.
		if(YMManagerOfManager.GetInstance().Language != YMLanguage.YML_KOREAN)
		{
			// The game service terms objects are only ever hidden, for any language other than
			// Korean; nothing in this class shows them again.
			GameServiceObjects.gameObject.SetActive(false);
		}

    }

    /// <summary>
    /// Returns early when the stored BGM setting already matches BGMToggleON; when there is no
    /// local player it also returns before storing anything, so the setting is left unchanged when
    /// nothing can play or stop the music.
    /// </summary>
    public void BGMChange()
    {
        bool OldBGM = (YMSettingManager.GetInstance().GetBGMSetting() == YMSetting.YM_ON)?true:false;

        if (OldBGM == BGMToggleON.value)
        {
            return;
        }

        YMLocalPlayerObject Player = YMObjectManager.GetInstance().GetLocalPlayer();
        if(Player == null)
        {
            return;
        }


        if (BGMToggleON.value == true)
        {
            YMSettingManager.GetInstance().SetBGMSetting(YMSetting.YM_ON);
            Player.PlayBGM(YMGlobalUI.GetInstance().BGMSound);
        }
        else
        {
            YMSettingManager.GetInstance().SetBGMSetting(YMSetting.YM_OFF);
            Player.StopBGM();
        }

        
    }

    /// <summary>
    /// Stores the effect sound choice only; unlike BGMChange it needs no player, because nothing is
    /// started or stopped here.
    /// </summary>
    public void EffectSoundChange()
    {
        bool OldEffect = (YMSettingManager.GetInstance().GetEffectSetting() == YMSetting.YM_ON) ? true : false;

        if (OldEffect == EffectToggleON.value)
        {
            return;
        }

        if (EffectToggleON.value == true)
        {
            YMSettingManager.GetInstance().SetEffectSetting(YMSetting.YM_ON);
        }
        else
        {
            YMSettingManager.GetInstance().SetEffectSetting(YMSetting.YM_OFF);
        }
    }

	/// <summary>
	/// Uses the same default of 1 as Initialize, so a key that was never saved is treated as on in
	/// both places and the comparison stays consistent.
	/// </summary>
	public void ChatChange()
	{
		int UserChat = PlayerPrefs.GetInt("Option_UserChat", 1);
        bool OldUserChat = (UserChat == 1) ? true : false;
		if(OldUserChat == ChatToggleON.value)
		{
			return;
		}
		
		if(ChatToggleON.value == true)
		{
			PlayerPrefs.SetInt("Option_UserChat", 1);
        }
		else
		{
			PlayerPrefs.SetInt("Option_UserChat", 0);
		}
    }

	/// <summary>
	/// Writes the choice to both PlayerPrefs and the setting manager so the saved value and the
	/// in-memory flag match; Initialize reads only the manager's flag.
	/// </summary>
	public void RightControllerChange()
	{
        bool OldRightController = YMSettingManager.GetInstance().IsRightController;
        if (OldRightController == RightControllerToggleON.value)
        {
			return;
		}

		if(RightControllerToggleON.value == true)
		{
			PlayerPrefs.SetInt(SettingNames.RightController, 1);
			YMSettingManager.GetInstance().IsRightController = true;
		}
		else
		{
			PlayerPrefs.SetInt(SettingNames.RightController, 0);
			YMSettingManager.GetInstance().IsRightController = false;
		}
	}

    public void RlarmChange()
    {
        bool OldRlarmOff = YMSettingManager.GetInstance().IsRlarmOff;
        // The test is != because the stored flag means off: it returns when off is true and the ON
        // toggle is false, or when off is false and the ON toggle is true, which is exactly when
        // nothing changed.
        if (OldRlarmOff != RlarmToggleON.value)
        {
            return;
        }

        if (RlarmToggleON.value == true)
        {
            PlayerPrefs.SetInt(SettingNames.RlarmOff, 0);
            YMSettingManager.GetInstance().IsRlarmOff = false;

            // Besides saving the flag, the live-ops service is switched on or off straight away.
            YMIgawManager.EnableLiveOpsService(true);
        }
        else
        {
            PlayerPrefs.SetInt(SettingNames.RlarmOff, 1);
            YMSettingManager.GetInstance().IsRlarmOff = true;

            YMIgawManager.EnableLiveOpsService(false);
        }
    }

    public void ShowCouponClick()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_TEST, "ShowCoupon Click");

        YMUICouponPopupInfo PopupInfo = new YMUICouponPopupInfo();
        YMUIPopupManager.GetInstance().Popup(PopupInfo);
    }

    public void ShowTooltipClick()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_TEST, "ShowTooltip Click");

        YMUITooltipPopupInfo PopupInfo = new YMUITooltipPopupInfo();
        YMUIPopupManager.GetInstance().Popup(PopupInfo);
    }

    public void BlockUsersClick()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_TEST, "BlockUsers Click");

        YMUIBlockUserPopupInfo PopupInfo = new YMUIBlockUserPopupInfo();
        YMUIPopupManager.GetInstance().Popup(PopupInfo);
    }

    /// <summary>
    /// The game service terms come from one text asset only, whereas ShowUserClick picks Korean or
    /// English user terms by the current language.
    /// </summary>
    public void ShowGameServiceClick()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_TEST, "ShowGameServiceChick Click");
        YMUITermsOfUseMessagePopupInfo PopupInfo = new YMUITermsOfUseMessagePopupInfo();
        PopupInfo.Message = TermsGameService.text;
        YMUIPopupManager.GetInstance().Popup(PopupInfo);
    }
    public void ShowUserClick()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_TEST, "ShowUserChick Click");
        YMUITermsOfUseMessagePopupInfo PopupInfo = new YMUITermsOfUseMessagePopupInfo();
        if(YMManagerOfManager.GetInstance().Language == YMLanguage.YML_KOREAN){
            PopupInfo.Message = TermsUser.text;
        }
        else
        {
            PopupInfo.Message = TermsUserEnglish.text;
        }
        YMUIPopupManager.GetInstance().Popup(PopupInfo);
    }

    public void DeleteAccountClick()
    {
        YMUIDeleteAccountBoxInfo PopupInfo = new YMUIDeleteAccountBoxInfo();
        YMUIPopupManager.GetInstance().Popup(PopupInfo);
    }

    /// <summary>
    /// Asks for confirmation first, handing GoogleLogoutOK to the yes/no box as its callback; the
    /// Facebook path below mirrors this with its own provider.
    /// </summary>
    public void GoogleLogoutButtonClick()
    {
        YMUIPopupManager.GetInstance().MessageBoxYesOrNo(
        YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language),
        YMDataManager.GetInstance().GetString(4363, "로그아웃을 하면 게임이 종료됩니다.\n 로그아웃 하시겠습니까?", YMLanguageType.Language),
            GoogleLogoutOK, null, false);
    }
    /// <summary>
    /// Logs out from the provider, shows the waiting object, then leaves the rest to DelayLogout;
    /// that coroutine runs on this popup, so it stops if the popup's GameObject is destroyed or
    /// deactivated during the wait.
    /// </summary>
    private void GoogleLogoutOK(GameObject Object)
    {
        MonoSingleton<YMGoogleManager>.Instance.Logout();

        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 0);
        StartCoroutine(DelayLogout());
    }


    public void FacebookLogoutButtonClick()
    {
        YMUIPopupManager.GetInstance().MessageBoxYesOrNo(
        YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language),
        YMDataManager.GetInstance().GetString(4363, "로그아웃을 하면 게임이 종료됩니다.\n 로그아웃 하시겠습니까?", YMLanguageType.Language),
            FacebookLogoutOK, null, false);
    }
    private void FacebookLogoutOK(GameObject Object)
    {
        MonoSingleton<YMFacebookManager>.Instance.Logout();

        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 0);
        StartCoroutine(DelayLogout());
    }

    IEnumerator DelayLogout()
    {
        // The login type is cleared in memory and stored as 0 in PlayerPrefs before the one-second
        // wait begins, so the cleared value is already saved when the wait starts.
        YMUserDataManager.GetInstance().LoginType = YMLoginType.YMLT_NONE;
        PlayerPrefs.SetInt(SettingNames.LoginType, 0);

        yield return new WaitForSeconds(1f);

        // The waiting object is hidden before the notice box appears; LogoutCompletion, the
        // callback given to that box, finishes the logout.
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);

        YMUIPopupManager.GetInstance().MessageBox(
            YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language), 
            YMDataManager.GetInstance().GetString(4364, "로그 아웃 되었습니다.", YMLanguageType.Language), 
            LogoutCompletion, false);
    }
    /// <summary>
    /// Last step of both logout paths: it switches to the exit scene.
    /// </summary>
    private void LogoutCompletion(GameObject Object)
    {
        YMSceneManager.GetInstance().ChangeScene(Shared.YMScenes.YMS_EXIT);
    }
}
