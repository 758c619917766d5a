/*
 * Wraps Google Play Games sign-in through Unity's Social API. Initialize activates the Play Games
 * platform once and clears the cached identity. Login authenticates only when the user is not
 * already signed in. LoginCallBack records the user ID and name and stores Google as the login
 * type, or, on failure, shows a localized message box and stores none. A coroutine then waits
 * until the local user's email is available and logs it.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using YMPacket;

public class YMGoogleManager : MonoSingleton<YMGoogleManager> {
	/// <summary>
	/// Makes Activate run at most once per manager instance, however often Initialize is called.
	/// </summary>
	private bool IsInitialize = false;
	public string UserID { get; private set; }
	public string UserName { get; private set; }
	
	public void Initialize() {
		if (IsInitialize) {
			return;
		}
		IsInitialize = true;
		
		UserID = string.Empty;
		UserName = string.Empty;
		PlayGamesPlatform.Activate();
	}
	
	public void Login() {
		// The casts to Play Games types in Logout and LoginCallBack need Initialize to have
		// activated that platform first.
		if (!Social.localUser.authenticated) {
			Social.localUser.Authenticate(LoginCallBack);
		}
	}
	
	public void Logout() {
		if (Social.localUser.authenticated) {
			((PlayGamesPlatform) Social.Active).SignOut();
		}
	}
			
	public bool IsLogin() {
		return Social.localUser.authenticated;
	}
	
	public void LoginCallBack(bool result) {
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
		// The login type is cleared first, so it ends as Google only on the success path below.
		YMUserDataManager.GetInstance().LoginType = YMPacket.YMLoginType.YMLT_NONE;
		
		// Success is read from Social.localUser.authenticated; the callback's result flag is only
		// logged.
		bool LoginSuccess = Social.localUser.authenticated;
		if (!LoginSuccess) {
			YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language), 
			                                          YMDataManager.GetInstance().GetString(9021, "구글 로그인에 실패했습니다.\n다시 시도해 주세요", YMLanguageType.Language), null, false);
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_Alert, "Failed to sign in with Google Play Games.");
			PlayerPrefs.SetInt(SettingNames.LoginType, (int)YMLoginType.YMLT_NONE);
			return;
		}
		
		UserID = ((PlayGamesLocalUser)Social.localUser).id;
		UserName = ((PlayGamesLocalUser)Social.localUser).userName;
		YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_Alert, "LoginCallBack : " + result + " UserID: " + UserID + " UserName:" + UserName);
		
		PlayerPrefs.SetInt(SettingNames.LoginType, (int)YMLoginType.YMLT_GOOGLE);
		YMUserDataManager.GetInstance().LoginType = YMPacket.YMLoginType.YMLT_GOOGLE;
		StartCoroutine(GetEmail());
	}
	
	private IEnumerator GetEmail() {
	    // Polls every frame until the email is non-empty. If it is never provided, the coroutine
	    // keeps running.
	    while (string.IsNullOrEmpty(((PlayGamesLocalUser)Social.localUser).Email)) {
	      yield return null;
		}
	    Debug.Log ("Local user's email is " + ((PlayGamesLocalUser) Social.localUser).Email);
	}
	
	public Texture2D GetProfileImage() {
		if (Social.localUser.authenticated) {
			return Social.localUser.image;
		}
		return null;
	}
	
	public string GetName() {
		if (Social.localUser.authenticated) {
			return Social.localUser.userName;
		}
		return null;
	}
}
