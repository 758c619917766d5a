/*
 * Wraps the Facebook Unity SDK login. Login initializes the SDK if needed, then starts a coroutine
 * that waits for initialization and either reads the existing session or requests read
 * permissions. On success, GetUserData records the user ID and stores Facebook as the login type
 * in both PlayerPrefs and YMUserDataManager. On failure, HandleResult shows a localized message
 * box and resets the stored type to none. OnHideUnity pauses game time while the SDK covers the
 * game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using YMPacket;

public class YMFacebookManager : MonoSingleton<YMFacebookManager> {
	public string UserID { get; private set; }
	public string UserName { get; private set; }
	
	public void Login() {
		if (!Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.Init(this.OnInitComplete, this.OnHideUnity);
		}
		
		// The coroutine starts whether or not Init was called here, and it polls every frame. This
		// covers both an SDK that is already initialized and one whose Init is still pending.
		StartCoroutine(ProcessLogin());
	}
	private IEnumerator ProcessLogin() {
		// If initialization never completes, this loop keeps yielding every frame.
		while(!Facebook.Unity.FB.IsInitialized) {
			yield return null;
		}
		if (Facebook.Unity.FB.IsLoggedIn) {
			YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
			GetUserData();
		}
		else {
			// These permissions are requested only when there is no existing session; an already
			// logged-in user skips the prompt.
			List<string> Permission = new List<string>() { "public_profile", "email", "user_friends" };
			Facebook.Unity.FB.LogInWithReadPermissions(Permission, HandleResult);
		}
	}
	
	public void Logout() {
		Facebook.Unity.FB.LogOut();
	}
	
	public bool IsLogin() {
		return Facebook.Unity.FB.IsLoggedIn;
	}
	
	public Texture2D GetProfileImage() {
		return null;
	}
	
	public string GetName() {
		return null;
	}
	
	#region private func.
	private void OnInitComplete() {
		if (Facebook.Unity.FB.IsInitialized) {
			Facebook.Unity.FB.ActivateApp();
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_Alert, "Facebook OnInitComplete");
		}
		else {
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_Alert, "Facebook Failed!! OnInitComplete");
		}
	}
	
	private void OnHideUnity(bool isGameShown) {
		if (!isGameShown) {
			// A time scale of 0 freezes time-based updates while the SDK's UI is in front, and 1
			// restores normal speed.
			Time.timeScale = 0;
		}
		else {
			Time.timeScale = 1;
		}
		YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_Alert, "Facebook OnHideUnity isGameShown: " + isGameShown);
	}
	
	void HandleResult(Facebook.Unity.IResult result) {
		YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
		// The login type is reset to none first, so only the logged-in check below can set it back
		// to Facebook.
		YMUserDataManager.GetInstance().LoginType = YMPacket.YMLoginType.YMLT_NONE;
		
		if (Facebook.Unity.FB.IsLoggedIn) {
			GetUserData();
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_Alert, "Success Response: " + result.RawResult);
		}
		else {
			// The title and body come from string IDs 34 and 9020, with inline default text passed
			// alongside.
			YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language), 
			                                           YMDataManager.GetInstance().GetString(9020, "페이스북 로그인에 실패했습니다.\n다시 시도해 주세요", YMLanguageType.Language), null, false);
			YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_Alert, "User cancelled login");
			PlayerPrefs.SetInt(SettingNames.LoginType, (int)YMLoginType.YMLT_NONE);
		}
	}
	
	private void GetUserData() {
		Facebook.Unity.AccessToken token = Facebook.Unity.AccessToken.CurrentAccessToken;
		UserID = token.UserId;
		YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_Alert, "Facebook UserID: " + UserID);
		// Persisting the type in PlayerPrefs lets later sessions see which login was last used
		// successfully.
		PlayerPrefs.SetInt(SettingNames.LoginType, (int)YMLoginType.YMLT_FACEBOOK);
		YMUserDataManager.GetInstance().LoginType = YMPacket.YMLoginType.YMLT_FACEBOOK;
	}	
	#endregion
}
