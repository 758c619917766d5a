/*
 * Drives three Igaworks ad features: an interstitial, an ending ad, and the Adpopcorn offerwall.
 * Initialize creates the interstitial and subscribes its events, registers the ending-ad listener,
 * and routes button clicks to OnBtnClickListener. ShowInterstitialAd does nothing until Initialize
 * has run. The ending ad is loaded and then shown under the same spot key. The offerwall sets the
 * inherited IsOpen flag while open, and on close hands the collected _RewardCash entries to the
 * RewardPopup coroutine.
 */
using UnityEngine;
using IgaworksUnityAOS;
using IgawDisplayAd;
using YMDebugDLL;

public class YMAdPopcon : YMAdBase 
{
	/// <summary>
	/// Guards Setting so the offerwall listener and close handler are registered only once.
	/// </summary>
	private bool IsSetting = false;
	private static YMAdPopcon _instance;
	private IgawDisplayAd.Interstitial.Interstitial _InterstitialAd;

	string _AndroidInterstitialSpotkey = "YOUR_ANDROID_INTERSTITIAL_SPOT_KEY";
	string _AndroidEndingSpotkey = "YOUR_ANDROID_ENDING_SPOT_KEY";
	string _IOSInterstitialSpotkey = "YOUR_IOS_INTERSTITIAL_SPOT_KEY";

	public static YMAdPopcon GetInstance()
	{
		if(_instance == null){
			_instance = GameObject.FindObjectOfType(typeof(YMAdPopcon)) as YMAdPopcon;
			
			if( !_instance ) {
				GameObject go = new GameObject();
				go.name = "YMAdPopcon";
				_instance = go.AddComponent(typeof(YMAdPopcon)) as YMAdPopcon;
				DontDestroyOnLoad(_instance);
			}
		}
		return _instance;
	}

	public void Initialize()
	{
		IgawDisplayAdPlugin.init();
		
		_InterstitialAd = new IgawDisplayAd.Interstitial.Interstitial(_AndroidInterstitialSpotkey);
		_InterstitialAd.OnInterstitialReceiveSuccess += OnInterstitialReceiveSuccess;
		_InterstitialAd.OnInterstitialReceiveFailed += OnInterstitialReceiveFailed;
		_InterstitialAd.OnInterstitialClosed += OnInterstitialClosed;
		
		IgawDisplayAdPlugin.setEndingAdEventCallbackListener(_AndroidEndingSpotkey);
		IgawDisplayAdPlugin.OnBtnClickListener = OnBtnClickListener;
	}

	void OnDestory(){
		YMDebug.Log(YMLogType.Ad, "IgawDisplayAd destroy()");

		if(_InterstitialAd!=null){
			_InterstitialAd.OnInterstitialReceiveSuccess -= OnInterstitialReceiveSuccess;
			_InterstitialAd.OnInterstitialReceiveFailed -= OnInterstitialReceiveFailed;
			_InterstitialAd.OnInterstitialClosed -= OnInterstitialClosed;
		}
		IgawDisplayAdPlugin.destroy();
	}

	/* ENDING AD 로드 API 호출 */
	public void LoadEndingAd()
	{
		YMDebug.Log(YMLogType.Ad, "LoadEndingAd");
		IgawDisplayAdPlugin.loadEndingAd(_AndroidEndingSpotkey);
	}

	/* ENDING AD 노출 API호출 */
	public void DesplayEndingAd()
	{
		YMDebug.Log(YMLogType.Ad, "DesplayEndingAd");
		IgawDisplayAdPlugin.showEndingAd(_AndroidEndingSpotkey);
	}
	
	public void OnBtnClickListener(bool finish)
	{
		YMDebug.Log(YMLogType.Ad, "OnBtnClickListener event received : " + finish);
 		
		// A true value means the user chose to finish from the ending ad, so the game switches to
		// the exit scene. A false value is only logged.
		if(finish)
		{
			YMSceneManager.GetInstance().ChangeScene(Shared.YMScenes.YMS_EXIT);
		}
	}

	/* 전면 광고 호출 API */
	public  void ShowInterstitialAd ()
	{
		YMDebug.Log(YMLogType.Ad, "ShowInterstitialAd");
		
		if (_InterstitialAd != null) {
			_InterstitialAd.showInterstitialAd();
		}
	}


	public void OpenOfferwall()
	{
		Setting();

		// Stays true until HandleOfferWallClosed runs.
		IsOpen = true;
		IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
	}

	void Setting()
	{
		if(IsSetting == true) return ;

		IsSetting = true;
        
		IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
		IgaworksUnityPluginAOS.OnClosedOfferwallPage = HandleOfferWallClosed;
	}

	public void HandleOfferWallClosed()
	{
		IsOpen = false;
		YMDebug.Log(YMLogType.Ad, "OnClosedOfferwallPage Reward Count: "+_RewardCash.Count);
		if(_RewardCash.Count > 0){ 
			// GetRange gives the coroutine its own copy before the shared list is cleared. For
			// example, with 3 rewards, the popup receives all 3 and _RewardCash drops to 0.
			StartCoroutine( RewardPopup( _RewardCash.GetRange(0, _RewardCash.Count)));
			_RewardCash.Clear();
		}
	}

	public void OnInterstitialReceiveSuccess(object sender, System.EventArgs args) {
		YMDebug.Log(YMLogType.Ad, "OnInterstitialReceiveSuccess event received.");
	}
	
	public void OnInterstitialReceiveFailed(object sender, IgawDisplayAd.Common.ErrorResult errorResult) {
		YMDebug.Log(YMLogType.Ad, "OnInterstitialReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", errorMessage : " + errorResult.errorMessage);
	}
	
	public void OnInterstitialClosed(object sender, System.EventArgs args) {
		YMDebug.Log(YMLogType.Ad, "OnInterstitialClosed event received.");
	}
	
}
