/*
 * Runs the login screen. While resources load, it shows progress on the loading panel; once they
 * complete, it switches to the login panel, shows the terms-of-use popup once if not yet accepted,
 * and allows login. Start sets up the login connection and ad services and starts a coroutine that
 * reads the saved login type; a saved type other than none arms an automatic login. Update polls
 * these states every frame. LoginButtonClick connects to the login server first, or to the other
 * server once login has succeeded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using YMDebugDLL;
using Shared;
using YMPacket;

public class YMUILoginScene : MonoBehaviour
{
    public UILabel LoadingStateLabel;
    public UILabel LoadingPercentTextLabel;
    public UISprite LoadingBarSprite;
    public UILabel ResourceVersionLabel;
    public UILabel VersionLabel;
    
    public GameObject LoadingObjects;
    public GameObject LoginObjects;

    public UILabel LoginStateLabel;

    public YMLoginNetworkConnect LoginNetworkConnect;
    public YMMMNetworkConnect MMNetworkConnect;

    public GameObject ExtraLoginObjects;
    public GameObject GoogleLoginObjects;
    public UILabel StartTextLabel;

    /// <summary>
    /// Indexed by the YMLanguage value: the slot that matches the language is shown, the others are
    /// hidden, and null slots are skipped.
    /// </summary>
    public GameObject[] GameLogoObjects = new GameObject[5];
    public GameObject SponsorLogoObjects;
    bool _CheckTermsOfUse;
    /// <summary>
    /// Set when a login type is saved. It is cleared after one attempt, and while set it makes
    /// LoginButtonClick do nothing.
    /// </summary>
    bool _AutoExtreaLogin;

	void Start ()
	{
        YMGlobalFunc.ResetResolution();
        
        LoadingObjects.gameObject.SetActive(false);
        LoginObjects.gameObject.SetActive(false);

        LoginNetworkConnect.Initialize(this);
        
        // The login type is read 0.3 seconds later in this coroutine, so the start text set below
        // is refreshed by Update afterwards.
        StartCoroutine(ShowPopup());

        //박스
        {
            YMAdPopcon.GetInstance().LoadEndingAd();
        }
        //리워드
        {
            YMUnityAds.GetInstance().Initilaize();
            YMAdColony.GetInstance().Initilaize();
        }

        YMNextApps.GetInstance().Initialize();
        
        UpdateExtraLoginObjects();
        UpdateLogoObjects();
	}

    IEnumerator ShowPopup()
    {
        yield return new WaitForSeconds(0.3f);

        YMIgawManager.ShowPopup("Notice");

        // A missing key reads as 0; the stored value becomes the current login type.
        YMUserDataManager.GetInstance().LoginType = (YMPacket.YMLoginType)PlayerPrefs.GetInt(SettingNames.LoginType, 0);
        if (YMUserDataManager.GetInstance().LoginType != YMPacket.YMLoginType.YMLT_NONE)
        {
            _AutoExtreaLogin = true;
        }
    }

	void Update () 
	{
        YMGlobalFunc.UpdateResolution();
        UpdateLoadResourceState();
        UpdateExtraLoginObjects();
        UpdateAutoExtraLogin();
        
        if (YMPluginsManager.GetInstance().Version.Length > 0)
        {
            VersionLabel.text = YMPluginsManager.GetInstance().Version;
        }
	}

    void UpdateExtraLoginObjects()
    {
        if (YMUserDataManager.GetInstance().LoginType == YMLoginType.YMLT_NONE)
        {
            ExtraLoginObjects.gameObject.SetActive(true);
            StartTextLabel.text = YMDataManager.GetInstance().GetString(547, "시 작 (Guest)", YMLanguageType.Language);
        }
        else
        {
            ExtraLoginObjects.gameObject.SetActive(false);
            StartTextLabel.text = YMDataManager.GetInstance().GetString(542, "시 작", YMLanguageType.Language);
        }
    }

    void UpdateLogoObjects()
    {
        YMLanguage Language = YMSettingManager.GetInstance().GetLanguage();
        for (int i = 0; i < GameLogoObjects.Length; ++i )
        {
            if (i == (int)Language)
            {
                if (GameLogoObjects[i])
                {
                    GameLogoObjects[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (GameLogoObjects[i])
                {
                    GameLogoObjects[i].gameObject.SetActive(false);
                }
            }
        }

        if (Language == YMLanguage.YML_KOREAN)
        {
            SponsorLogoObjects.gameObject.SetActive(true);
        }
        else
        {
            SponsorLogoObjects.gameObject.SetActive(false);
        }
    }

    void UpdateAutoExtraLogin()
    {
        if (!_AutoExtreaLogin)
        {
            return;
        }

        if (YMResourceManager.GetInstance().GetResourceStep() != YMResourceStep.Complete)
        {
            return;
        }

        // Types other than Google and Facebook start no login here, but the flag is still cleared.
        if (YMUserDataManager.GetInstance().LoginType == YMPacket.YMLoginType.YMLT_GOOGLE)
        {
            GoogleLoginClick();
        }
        else if (YMUserDataManager.GetInstance().LoginType == YMPacket.YMLoginType.YMLT_FACEBOOK)
        {
            FacebookLoginClick();
        }

        _AutoExtreaLogin = false;
    }

    void UpdateLoadResourceState()
    {
        // For example, Progress 0.456 gives 45 after truncation, shows "45%", and fills the bar to
        // 0.456.
        int Percent = (int)(YMResourceManager.GetInstance().Progress * 100);
        string PercentString = string.Format("{0}%", Percent);

        LoadingBarSprite.fillAmount = YMResourceManager.GetInstance().Progress;
        LoadingPercentTextLabel.text = PercentString;
        ResourceVersionLabel.text = YMResourceManager.GetInstance().ResourceVersion;

        if(YMResourceManager.GetInstance().GetResourceStep() == YMResourceStep.Complete)
        {
            LoadingObjects.gameObject.SetActive(false);
            LoginObjects.gameObject.SetActive(true);

            // When the network schedule exists, its state text replaces the start prompt.
            if (YMMMNetUnitySchedule.Instance != null)
            {
                LoginStateLabel.text = YMMMNetUnitySchedule.Instance.StateString;
            }
            else
            {
                LoginStateLabel.text = YMDataManager.GetInstance().GetString(550, "시작 버튼을 누르세요.", YMLanguageType.Language);
            }

            // Called every frame once loading is complete; the _CheckTermsOfUse flag makes it act
            // only once.
            CheckTermsOfUse();
        }
        else
        {
            LoadingObjects.gameObject.SetActive(true);
            LoginObjects.gameObject.SetActive(false);

            LoadingStateLabel.text = YMResourceManager.GetInstance().StateString;
        }       
    }

    void CheckTermsOfUse()
    {
        if (_CheckTermsOfUse)
        {
            return;
        }

        _CheckTermsOfUse = true;
        int IsTermsOfUse = PlayerPrefs.GetInt(SettingNames.IsTermsOfUse, 0);
        // 0, or no saved value, means not accepted; LoginButtonClick ignores clicks until a
        // nonzero value is stored.
        if (IsTermsOfUse == 0)
        {
            
            YMUITermsOfUsePopupInfo Info = new YMUITermsOfUsePopupInfo();
            YMUIPopupManager.GetInstance().Popup(Info);
        }
    }

    public void LoginButtonClick()
    {
        int IsTermsOfUse = PlayerPrefs.GetInt(SettingNames.IsTermsOfUse, 0);
        if (IsTermsOfUse == 0)
        {
            return;
        }

        if (_AutoExtreaLogin)
        {
            return;
        }

        if (YMResourceManager.GetInstance().GetResourceStep() != YMResourceStep.Complete)
        {
            return;
        }


        if (YMUserDataManager.GetInstance().LoginType == YMPacket.YMLoginType.YMLT_GOOGLE)
        {
            // For Google, the click does nothing until Google sign-in has finished.
            if (!YMGoogleManager.Instance.IsLogin())
            {
                //로그인 
                return;
            }

            LoginNetworkConnect.SetUserID(YMLoginType.YMLT_GOOGLE, YMGoogleManager.Instance.UserID);
        }
        else if (YMUserDataManager.GetInstance().LoginType == YMPacket.YMLoginType.YMLT_FACEBOOK)
        {
            LoginNetworkConnect.SetUserID(YMLoginType.YMLT_FACEBOOK, YMFacebookManager.Instance.UserID);
        }

        // For any other login type, no user ID is set here before connecting.
        if (!YMLoginServer.Instance.LoginSucceed)
        {
            LoginNetworkConnect.Connect();
        }
        else
        {
            MMNetworkConnect.Connect();
        }       
    }

    public void GoogleLoginClick()
    {
        // Shows the waiting indicator before sign-in starts; nothing in this class hides it.
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);

        YMDebug.Log(YMLogType.YMLT_TEST, "GoogleLoginClick");
        YMGoogleManager.Instance.Initialize();
        YMGoogleManager.Instance.Login();
    }

    public void FacebookLoginClick()
    {
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1.0f);

        YMDebug.Log(YMLogType.YMLT_TEST, "FacebookLoginClick");
        YMFacebookManager.Instance.Login();
    }
}
