/*
 * Keeps the player's options: sound, push, language and the tutorial popup flag live in an ini
 * file in the documents folder, while three controller and tooltip flags come from Unity's
 * PlayerPrefs. SettingNames supplies the key strings for both stores. Initialize loads the file
 * and reads every option into fields, the setters change only the fields, and SaveSetting writes
 * the ini-backed fields back and saves the file. Other string keys can also be read and written in
 * the same ini.
 */
using UnityEngine;
using Shared;

#pragma warning disable 0169

/// <summary>
/// Key strings shared by the ini file and PlayerPrefs; changing one leaves values already stored
/// under the old key unread.
/// </summary>
public class SettingNames{
	public static readonly string BGM = 				"BGM";
	public static readonly string Effect = 				"Effect";
	public static readonly string Push = 				"Push";
	public static readonly string IsTermsOfUse = 		"IsTermsOfUse";	
	public static readonly string Language = 			"Language";
	public static readonly string AutoDown = 			"AutoDown";
	public static readonly string IsPopupTutorial = 	"IsPopupTutorial";
	public static readonly string SingleLastPalyMapIndex= "SingleLastPalyMapIndex";
	
	public static readonly string SingleLastPalyMapPosY = "SingleLastPalyMapPosY";
	public static readonly string ResourceVersion = 	"ResourceVersion";
	public static readonly string ResetDelayTime = 		"ResetDelayTime";
	public static readonly string MapChageDelayTime =   "MapChageDelayTime";
	public static readonly string LastPlayMapIndex =	"LastPlayMapIndex";
    public static readonly string RightController = "RightController";
    public static readonly string RlarmOff = "RlarmOff";
    public static readonly string IsDontShowTooltip = "IsDontShowTooltip";
    public static readonly string CheckEventPopupTime = "CheckEventPopupTime";
	public static readonly string ChangeChatColor = "ChangeChatColor";
	public static readonly string IsClearTutorial01 = "IsClearTutorial01";
	
	public static readonly string LoginType = "LoginType";

	// Server addresses; the code's own addresses apply where these keys are absent.
	public static readonly string LoginServerHost = "LoginServerHost";
	public static readonly string LoginServerPort = "LoginServerPort";
	public static readonly string WebServerHost = "WebServerHost";
}


internal class YMSettingManager : YMManager
{
    public const string OptionUserChat = "Option_UserChat";
	
	private YMSetting _EffectSetting = YMSetting.YM_ON;
	private YMSetting _BGMSetting = YMSetting.YM_ON;
	private YMSetting _PushSetting = YMSetting.YM_ON;
	private bool _IsTermsOfUse = false;
	private YMLanguage _Language = YMLanguage.YML_KOREAN;
	
	
    private bool _IsPopupTutorial = true;
	
    /// <summary>
    /// File name only; Initialize turns it into a full path under the documents folder.
    /// </summary>
    private string _SettingFileName = "Setting.txt";
    
    private YMCSharpIni _SettingIni = new YMCSharpIni();


    /// <summary>
    /// These three flags are read from PlayerPrefs on load but SaveSetting does not write them, so
    /// a change persists only if it is stored to PlayerPrefs elsewhere.
    /// </summary>
    public bool IsRightController = false;
    public bool IsRlarmOff = false;
    public bool IsDontShowTooltip = false;

    private static YMSettingManager instance;
    public YMSettingManager()
    {
        instance = this;
    }

    public static YMSettingManager GetInstance()
    {
        if (instance == null)
        {
            Debug.LogError("New YMSettingManager() Error!!");
        }

        return instance;
    }

    /// <summary>
    /// Order matters: the path is set before LoadIni, and UpdateSetting(true) runs after the load
    /// so the reads see the saved values.
    /// </summary>
    public override bool Initialize()
    {
        string strSettingFullPath = YMGlobalFunc.GetInstance().PathForDocumentsFile(_SettingFileName);
        _SettingIni.Initialize(strSettingFullPath);
        _SettingIni.LoadIni();

        UpdateSetting(true);   // 여기서 모든 옵션들을 읽어들인다.

        return true;
    }

    public override void Terminate()
    {
    }

    /// <summary>
    /// Fields are copied into the ini first so the saved file holds the current options.
    /// </summary>
    public void SaveSetting()
    {
        UpdateSetting(false);

        _SettingIni.SaveIni();
    }
    
    /// <summary>
    /// One method for both directions so load and save use the same keys. On load a missing key
    /// gives its default: 1 for BGM, Effect and Push, 0 for language, true for the tutorial popup.
    /// </summary>
    private void UpdateSetting(bool IsLoad)
    {
        if (IsLoad) // Ini를 로딩하는 경우에 
        {
            // Stored integers are cast straight to the enum types.
            _BGMSetting = (YMSetting) _SettingIni.ReadValueInt(SettingNames.BGM, 1);
            _EffectSetting = (YMSetting)_SettingIni.ReadValueInt(SettingNames.Effect, 1);
            _PushSetting = (YMSetting)_SettingIni.ReadValueInt(SettingNames.Push, 1);
			_Language = (YMLanguage)_SettingIni.ReadValueInt(SettingNames.Language, 0);
            _IsPopupTutorial = (bool) _SettingIni.ReadValueBool(SettingNames.IsPopupTutorial, true);
            // PlayerPrefs holds these as ints; Convert.ToBoolean turns any nonzero value into
            // true.
            IsRightController = System.Convert.ToBoolean(PlayerPrefs.GetInt(SettingNames.RightController, 0));
            IsRlarmOff = System.Convert.ToBoolean(PlayerPrefs.GetInt(SettingNames.RlarmOff, 0));
            IsDontShowTooltip = System.Convert.ToBoolean(PlayerPrefs.GetInt(SettingNames.IsDontShowTooltip, 0));
        }
        else // 설정을 읽어서 ini에 저장함
        {
            _SettingIni.WriteValueInt(SettingNames.BGM, (int)_BGMSetting);
            _SettingIni.WriteValueInt(SettingNames.Effect, (int)_EffectSetting);
            _SettingIni.WriteValueInt(SettingNames.Push, (int)_PushSetting);
			_SettingIni.WriteValueInt(SettingNames.Language, (int)_Language);
			_SettingIni.WriteValueBool(SettingNames.IsPopupTutorial, (bool)_IsPopupTutorial);
        }
    }

    private void SaveTestSetting()
    {
        YMLocalPlayerObject LocalPlayer = YMObjectManager.GetInstance().GetLocalPlayer();

        if (LocalPlayer == null)
        {
            return;
        }
    }
    

    /// <summary>
    /// Writes any string key into the same ini as the built-in options; a key equal to one
    /// UpdateSetting writes is overwritten by the next SaveSetting.
    /// </summary>
    public void WriteSetting(string key, string Value)
    {
        _SettingIni.WriteValueString(key, Value);
    }

    /// <summary>
    /// Reads a string key from the loaded ini, with Default as the fallback value.
    /// </summary>
    public string ReadSetting(string key, string Default)
    {
        return _SettingIni.ReadValueString(key,Default);
    }
	
	/// <summary>
	/// Exposes the live ini object, so edits through it bypass the typed fields.
	/// </summary>
	public YMCSharpIni GetSettingIni()
    {
        return _SettingIni;
    }
	
	/// <summary>
	/// These getters and setters only touch fields; nothing reaches the file until SaveSetting.
	/// </summary>
	public YMSetting GetEffectSetting()
    {
        return _EffectSetting;
    }
	public void SetEffectSetting( YMSetting IsEffect)
    {
        _EffectSetting = IsEffect;
    }
	public YMSetting GetBGMSetting()
    {
        return _BGMSetting;
    }
	public void SetBGMSetting( YMSetting IsBGM)
    {
        _BGMSetting = IsBGM;
    }
	
	public YMSetting GetPushSetting()
    {
        return _PushSetting;
    }
	public void SetPushSetting( YMSetting IsPush)
    {
        _PushSetting = IsPush;
    }	
    public bool GetIsPopupTutorial()
    {
        return _IsPopupTutorial;
    }
    public void SetIsPopupTutorial( bool Value)
    {
        _IsPopupTutorial = Value;
    }
	
	public YMLanguage GetLanguage()
    {
        return _Language;
    }
	public void SetLanguage( YMLanguage Value)
    {
        _Language = Value;
    }
}
