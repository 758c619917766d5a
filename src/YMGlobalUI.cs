/*
 * Keeps one persistent scene object that holds the inspector-set UI prefab references and audio
 * clips, and plays the lobby music. GetInstance returns the cached instance or searches the loaded
 * scenes for one. Awake keeps the first copy, destroys later ones, marks the object to survive
 * scene loads and adds the AudioSource that the music methods share. PlayBGMLobby checks the BGM
 * setting before looping the lobby clip. Both stop methods halt that one source, and
 * StopBGMPalyGame also turns off the global listener.
 */
using UnityEngine;

public class YMGlobalUI : MonoBehaviour {

	public GameObject MessageBoxPrefab;
	public GameObject MessageBoxYesOrNoPrefab;
	public GameObject MiniMessageBoxPrefab;
	public GameObject MiniMessageBoxItemPrefab;
	public GameObject RewardPopupPrefab;
	public GameObject GameCommentBoxPrefab;
	public GameObject CheckAttendanceEventPopupPrefab;
	
	// main
	public GameObject PopupMasterPrefab;
	public GameObject PopupCharacterInfoPrefab;
	public GameObject PopupBagPrefab;
	public GameObject PopupSellPrefab;
	public GameObject PopupBagExtendPrefab;
	public GameObject PopupMiddleTopInfosPrefab;
	public GameObject PopupItemPrefab;
	public GameObject PopupComposePopupPrefab;
	public GameObject PopupMineralPopupPrefab;
	public GameObject PopupMineralEnchantPopupPrefab;
	public GameObject PopupSelectPrefab;
	public GameObject PopupProcessingPopupPrefab;
	public GameObject PopupCardSelectPrefab;
	public GameObject PopupBuffPrefab;
	public GameObject PopupQuestPrefab;
	public GameObject PopupMailPrefab;
	public GameObject PopupRankPrefab;
	public GameObject PopupRankDetailPrefab;
	public GameObject PopupSellResourcePrefab;
	public GameObject PopupBuyCardPrefab;
	public GameObject PopupCardInfoPrefab;
	public GameObject PopupOptionPrefab;
	public GameObject PopupExcavatorPrefab;
	public GameObject PopupMonsterPrefab;
	public GameObject PopupGameOverPrefab;
	public GameObject PopupUserInfoPrefab;
	public GameObject PopupAchivementsPrefab;
	public GameObject PopupNewBuffPrefab;
	public GameObject PopupCreateAccountPrefab;
	public GameObject PopupAssessmentBoxPrefab;
	public GameObject PopupCashShopPrefab;
	public GameObject MaintainanceBoxPrefab;
	public GameObject PopupSpaceshipPrefab;
	public GameObject PopupMapResetBoxPrefab;
	public GameObject PopupMapInfoPrefab;
	public GameObject PopupDeleteAccountBoxPrefab;
	public GameObject PopupCouponPrefab;
	public GameObject PopupTooltipPrefab;
	public GameObject PopupChangeNicknamePrefab;
	public GameObject PopupItemListPrefab;
	public GameObject PopupRankRewardPrefab;
	public GameObject PopupBlockUserPrefab;
	public GameObject PopupFreeCashPrefab;
	public GameObject PopupEventPrefab;
	public GameObject PopupTermsOfUsePrefab;
	public GameObject PopupTermsOfUseMessagePrefab;
	public GameObject PopupChangeChatColorPrefab;
	public GameObject PopupHelpPrefab;
	public GameObject PopupBankPrefab;
	public GameObject PopupBankExtendPrefab;
	public GameObject PopupBuyStaminaPrefab;
	public GameObject PopupQuestionsPrefab;
	public GameObject PopupCharactersPrefab;
	public GameObject PopupCharacterEnchantPrefab;
	public GameObject PopupEnchantGradePopupPrefab;

	// etc
	public GameObject UIItemBoxPrefab;
	public GameObject UIWordBoublePrefab;
	public GameObject UIHeadHPBarPrefab;
	public GameObject IconObjectPrefab;
	public GameObject CardObjectPrefab;
	public GameObject UIBlockPrefab;
	public GameObject CharacterCardObjectPrefab;

	/// <summary>
	/// The lobby clip is the only clip this class plays itself, through PlayBGMLobby.
	/// </summary>
	public AudioClip BGMLobby;

	public AudioClip BGMSound;
	public AudioClip SoundStartCount;
	public AudioClip SoundStart;
	public AudioClip SoundGameResult;
	public AudioClip SoundStartBooster;
	public AudioClip SoundUseItem;
	public AudioClip SoundBreakTile;
	public AudioClip SoundDrill;
	public AudioClip SoundDoubleDrilling;
	public AudioClip SoundPickupCoin;
	public AudioClip SoundPickupMineral;
	public AudioClip SoundPickupEffectItem;
	public AudioClip SoundAlarm;
	public AudioClip SoundHit;
	public AudioClip SoundPickupScore;
	public AudioClip SoundBoom;
	public AudioClip SoundLanding;
	public AudioClip SoundMonsterCoin;
	public AudioClip SoundUIEnchant;
	public AudioClip SoundUIGacha;
	public AudioClip SoundUIShopBuyItem;
	public AudioClip SoundUIShopSellItem;
	public AudioClip SoundUIGetPresent;
	public AudioClip SoundUIDeleteMail;

    public YMUICommentBox _CommentBox;
	/// <summary>
	/// Optional listener that PlayBGMLobby enables and StopBGMPalyGame disables; both skip it when
	/// it is unassigned.
	/// </summary>
	public AudioListener GlobalAudioListener;
	/// <summary>
	/// Static, so it outlives scene loads; it is set by Awake or by the first successful lookup in
	/// GetInstance.
	/// </summary>
	static YMGlobalUI instance;
	/// <summary>
	/// Added in Awake, so the music methods depend on Awake having run on this object before they
	/// are called.
	/// </summary>
	AudioSource _AudioSource;
	
	
    /// <summary>
    /// When nothing is cached, searches for an active YMGlobalUI; if none exists it logs an error
    /// and returns null, and each later call searches again.
    /// </summary>
    public static YMGlobalUI GetInstance()
    {
        if (instance == null)
        {
            instance = FindObjectOfType(typeof(YMGlobalUI)) as YMGlobalUI;

            if (instance == null)
            {
                Debug.LogError("There needs to be one active YMGlobalUI script on a GameObject in your scene.");
            }
        }   
		
		return instance;
    }	
	
	void Awake()
	{
		// The first copy to wake keeps the instance; a second copy loaded with a later scene
		// destroys itself so that GetInstance keeps returning the first.
		if (instance != null && instance != this)
		{
			// The return skips DontDestroyOnLoad and the AudioSource setup for the copy being
			// destroyed, and leaves the instance pointing at the first copy.
			Destroy( gameObject );
			return;
		}
		instance = this;
		DontDestroyOnLoad( gameObject );
		
		// A single source plays all music, so assigning a new clip and calling Play replaces
		// whatever was playing.
		_AudioSource = gameObject.AddComponent<AudioSource>();
	}
	
	/// <summary>
	/// The listener is enabled before the setting check, so it turns on even when BGM is off.
	/// </summary>
	public void PlayBGMLobby()
	{
		if (GlobalAudioListener != null)
			GlobalAudioListener.enabled = true;

		// With the BGM option set to off, nothing starts, and music already playing is left as it
		// is.
		if (YMSettingManager.GetInstance().GetBGMSetting() == YMSetting.YM_OFF )
			return;

		_AudioSource.clip = BGMLobby;
		// Looping keeps the lobby music running until StopBGMLobby or StopBGMPalyGame stops the
		// shared source.
		_AudioSource.loop = true;
		_AudioSource.Play();
	}

	/// <summary>
	/// Stops the music but leaves the listener as it is.
	/// </summary>
	public void StopBGMLobby()
	{
		_AudioSource.Stop();
	}
	
	/// <summary>
	/// Also disables the listener, so sound stays silent until PlayBGMLobby turns the listener back
	/// on.
	/// </summary>
	public void StopBGMPalyGame()
	{
		if (GlobalAudioListener != null)
			GlobalAudioListener.enabled = false;

		_AudioSource.Stop();
	}
}
