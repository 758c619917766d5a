/*
 * Drives Kakao account sign-in through KakaoNativeExtension callbacks and keeps the results as
 * flags that other code can poll through the read-only properties. SettingKakao starts SDK
 * initialization. onInitComplete then asks for authorization while onTokens checks for a cached
 * token, and either success path requests the local user. onLocalUserComplete copies the profile
 * and access token into _MyKakaoInfo and goes on to request the friend list, whose completion sets
 * KakaoFriendsComplete. Each step writes its progress or error text to the login scene when that
 * scene is current. Logout and unregister end in a popup whose OK button moves to the exit scene.
 */
using System;
using System.Text;
using UnityEngine;

public class YMKakaoManager : YMManager
{
    /// <summary>
    /// Set by the constructor, so GetInstance returns null, after logging an error, until a manager
    /// has been built. A second construction replaces the stored instance.
    /// </summary>
    static YMKakaoManager instance;
    /// <summary>
    /// Set when onAuthorized reports success and cleared when it reports failure; the token-cache
    /// path in onTokens never touches it.
    /// </summary>
    bool _KakaoTalkLogin;
    bool _KakaoLoginSuccess;
    bool _KakaoFriendsComplete;
    /// <summary>
    /// Raised by a refused authorization, a missing token cache, a login error or a profile error,
    /// and reset by onLocalUserComplete, so a later successful profile fetch overrides an earlier
    /// failure. A friend-list error does not raise it.
    /// </summary>
    bool _IsKakaoLoingFailed;

    /// <summary>
    /// Filled field by field in onLocalUserComplete or TestAppFriendAddInfo; messageBlocked is
    /// refreshed again after the block dialog.
    /// </summary>
    YMKakaoUserInfo _MyKakaoInfo; // 카카오계정에서 가져온 USER 정보

    public YMKakaoManager()
    {
        instance = this;
        // Turns on IsUpdate for this manager, although Tick itself has an empty body.
        _IsUpdate = true;
    }

    public static YMKakaoManager GetInstance()
    {
        if(instance == null)
        {
            Debug.LogError("New YMInputManager()");
        }

        return instance;
    }

    #region 프로퍼티
    public bool KakaoTalkLogin { get { return _KakaoTalkLogin; } }
    public bool KakaoLoginSuccess { get { return _KakaoLoginSuccess; } }
    public bool KakaoFriendsComplete { get { return _KakaoFriendsComplete; } }
    public bool IsKakaoLoingFailed { get { return _IsKakaoLoingFailed; } }
    public YMKakaoUserInfo KakaoInfo { get { return _MyKakaoInfo; } }
    #endregion

    #region public 함수
    public void SettingKakao()
    {
        // Entry point of the sign-in chain: Init is given onInitComplete and onTokens, and each of
        // them can lead on to a LocalUser request.
        KakaoNativeExtension.Instance.Init(onInitComplete, onTokens);
    }

    public override void Tick(float fDeltaTime)
    {
    }
    #endregion

    #region 카카오계정 초기화 함수
    // 카카오 SDK 초기화가 완료
    void onInitComplete()
    {
        // The cast yields null when another scene is current, so the message is skipped instead of
        // failing; the same guard is repeated before each SetStateMessage below.
        YMLoginScene LoginScene = YMSceneManager.GetInstance().GetCurrentScene() as YMLoginScene;
        if (LoginScene != null)
        {
            LoginScene.SetStateMessage("카카오계정으로 로그인 하세요.");
        }
        // Authorization starts only after the status text is set; its result arrives in
        // onAuthorized.
        KakaoNativeExtension.Instance.Authorized(onAuthorized);
    }

    // 카카오톡을 통한 인증을 시도했을 때
    void onAuthorized(bool _authorized)
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao _authorized: " + _authorized);
        if (_authorized)
        {
            _KakaoTalkLogin = true;
            // Fetches the profile. onLocalUserComplete continues to the friend list, while
            // onLocalUserError ends the chain.
            KakaoNativeExtension.Instance.LocalUser(onLocalUserComplete, onLocalUserError);
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug, "Merci_Kakao LocalUser");
            YMLoginScene LoginScene = YMSceneManager.GetInstance().GetCurrentScene() as YMLoginScene;
            if (LoginScene != null)
            {
                LoginScene.SetStateMessage("카카오톡으로부터 정보를 가져오는중..");
            }
        }
        else
        {
            // A refused authorization leaves KakaoLoginSuccess untouched and starts no further
            // request.
            _KakaoTalkLogin = false;
            _IsKakaoLoingFailed = true;
        }
    }

    // 로컬에 로그인 토큰 정보가 있는지 체크
    void onTokens()
    {
        bool hasTokenCache = false;
        // A valid cached token skips authorization and goes straight to the profile request;
        // without one, only the failure flag is raised.
        if (KakaoNativeExtension.hasValidTokenCache())
        {
            KakaoNativeExtension.Instance.LocalUser(onLocalUserComplete, onLocalUserError);
            hasTokenCache = true;
        }
        else
        {
            _IsKakaoLoingFailed = true;
        }
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao onTokens hasValidTokenCache: " + hasTokenCache);
    }

    public void Login()
    {
        // Success goes to onLoginComplete, which has an empty body, so this call by itself starts
        // no profile or friend request; failure goes to onLoginError.
        KakaoNativeExtension.Instance.Login(onLoginComplete, onLoginError);
    }
    #endregion

    #region 카카오 로그인
    // 카카오 로그인이 나가고 로그인 성공
    void onLoginComplete()
    {
    }

    // 카카오 로그인 실패함
    void onLoginError(string status, string message)
    {
        // Marks the failure before reporting it; the SDK's message text is shown unchanged in the
        // login scene.
        _IsKakaoLoingFailed = true;
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao onLoginError ErrorCode: " + status + " message: " + message);

        YMLoginScene LoginScene = YMSceneManager.GetInstance().GetCurrentScene() as YMLoginScene;
        if (LoginScene != null)
        {
            LoginScene.SetStateMessage(message); // 로그인 정보 가져오기 실패.
        }
    }

    /// <summary>
    /// Joins "Error Code : c" and "\nError Message : m" and skips any null part. Code "-10" with
    /// message "denied" gives "Error Code : -10\nError Message : denied", a null code leaves a
    /// leading line break, and two nulls show an empty alert.
    /// </summary>
    void showAlertErrorMessage(string code, string message)
    {
        string Error = string.Empty;
        if(code != null)
        {
            Error = Error + "Error Code : " + code;
        }

        if(message != null)
        {
            Error += "\n";
            Error = Error + "Error Message : " + message;
        }

        KakaoNativeExtension.Instance.ShowAlertMessage(Error);
    }
    #endregion

    #region 카카오계정 정보 가져오기
    // 로컬 유저 정보 획득 완료
    void onLocalUserComplete()
    {
        YMLoginScene LoginScene = YMSceneManager.GetInstance().GetCurrentScene() as YMLoginScene;
        if (LoginScene != null)
        {
            LoginScene.SetStateMessage("카카오톡으로부터 정보를 가져오는중...");
        }
        // Success clears the failure flag that onTokens or onAuthorized may have set earlier in
        // the same sign-in.
        _KakaoLoginSuccess = true;
        _IsKakaoLoingFailed = false;

        // Kakao Key 등록 및 토큰 정보 등록
        _MyKakaoInfo.nickName = KakaoLocalUser.Instance.nickName;
        _MyKakaoInfo.hashedTalkUserId = KakaoLocalUser.Instance.hashedTalkUserId;
        _MyKakaoInfo.userId = KakaoLocalUser.Instance.userId;
        _MyKakaoInfo.profileImageUrl = KakaoLocalUser.Instance.profileImageUrl;
        _MyKakaoInfo.countryIso = KakaoLocalUser.Instance.countryIso;
        _MyKakaoInfo.messageBlocked = KakaoLocalUser.Instance.messageBlocked;
        // The access token is read from the extension's static getter, not from KakaoLocalUser,
        // when the profile arrives.
        _MyKakaoInfo.AccessToken = KakaoNativeExtension.getAccessToken();     
        
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao onLocalUserComplete userID: " + KakaoLocalUser.Instance.userId);

        // This is the only call of GetKakaoFriends in this class, so friends are requested only
        // after a profile has been fetched.
        GetKakaoFriends();
    }

    // 로컬 유저 정보 획득 실패
    void onLocalUserError(string status, string message)
    {
        // A profile error sets the failure flag and requests no friends.
        _IsKakaoLoingFailed = true;
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug, "Merci_Kakao onLocalUserError ErrorCode: " + status + " message: " + message);

        YMLoginScene LoginScene = YMSceneManager.GetInstance().GetCurrentScene() as YMLoginScene;
        if (LoginScene != null)
        {
            LoginScene.SetStateMessage(message); // 로그인 정보 가져오기 실패.
        }
    }
    #endregion

    #region 카카오톡 친구정보 가져오기
    void GetKakaoFriends()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug, "Merci_Kakao GetKakaoFriends");

        YMLoginScene LoginScene = YMSceneManager.GetInstance().GetCurrentScene() as YMLoginScene;
        if (LoginScene != null)
        {
            LoginScene.SetStateMessage("카카오톡 친구목록을 요청중..");
        }

        // Results go to onFriendsComplete or onFriendsError; the error path changes neither
        // KakaoFriendsComplete nor the failure flag.
        KakaoNativeExtension.Instance.Friends(onFriendsComplete, onFriendsError);
    }

    void onFriendsComplete()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao onFriendsComplete");
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao AppFriendCount: " + KakaoFriends.Instance.appFriends.Count + " FriendCount: " + KakaoFriends.Instance.friends.Count);

        // One builder is reused for every log line; setting Length to 0 before each friend empties
        // it, so entries never run together.
        StringBuilder sb = new StringBuilder();
        // Both loops read the count once up front and log each entry with its index, app friends
        // first and then all friends.
        for (int i = 0, count = KakaoFriends.Instance.appFriends.Count; i < count; i++)
        {
            KakaoFriends.Friend appFriend = KakaoFriends.Instance.appFriends[i];
            sb.Length = 0;
            sb.Append("Merci_Kakao AppFriend [");
            sb.Append(i.ToString());
            sb.Append("]");
            sb.Append(" Name: ");
            sb.Append(appFriend.nickname);
            sb.Append("UserID: ");
            sb.Append(appFriend.userid);
            sb.Append(" messageBlocked: ");
            sb.Append(appFriend.messageBlocked);
            sb.Append(" supportedDevice: ");
            sb.Append(appFriend.supportedDevice);
            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,sb.ToString());
        }

        for (int i = 0, count = KakaoFriends.Instance.friends.Count; i < count; i++)
        {
            KakaoFriends.Friend friend = KakaoFriends.Instance.friends[i];
            sb.Length = 0;
            sb.Append("Merci_Kakao Friend [");
            sb.Append(i.ToString());
            sb.Append("]");
            sb.Append(" Name: ");
            sb.Append(friend.nickname);
            sb.Append("UserID: ");
            sb.Append(friend.userid);
            sb.Append(" messageBlocked: ");
            sb.Append(friend.messageBlocked);
            sb.Append(" supportedDevice: ");
            sb.Append(friend.supportedDevice);

            YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,sb.ToString());
        }

        YMLoginScene LoginScene = YMSceneManager.GetInstance().GetCurrentScene() as YMLoginScene;
        if (LoginScene != null)
        {
            LoginScene.SetStateMessage("카카오톡 친구목록을 받음");
        }
        // Setting the flag is the last step here, after every friend has been logged and the
        // status text updated.
        _KakaoFriendsComplete = true;
    }

    void onFriendsError(string status, string message)
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao onFriendsError ErrorCode: " + status + " message: " + message);

        YMLoginScene LoginScene = YMSceneManager.GetInstance().GetCurrentScene() as YMLoginScene;
        if (LoginScene != null)
        {
            LoginScene.SetStateMessage(message); // 로그인 정보 가져오기 실패.
        }
    }
    #endregion

    #region 메시지 전송
    void onSendImageMessageComplete()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao Succeed SendImageMessage");
    }

    void onSendImageMessageError(string status, string message)
    {
        // Reports a failed image message in the login scene's status line, the same way the login
        // errors are reported.
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao onSendImageMessageError ErrorCode: " + status + " message: " + message);

        YMLoginScene LoginScene = YMSceneManager.GetInstance().GetCurrentScene() as YMLoginScene;
        if (LoginScene != null)
        {
            LoginScene.SetStateMessage(message); // 로그인 정보 가져오기 실패.
        }
    }
    #endregion

    #region 메시징 차단 기능
    public void KakaoMessageBlock()
    {
        // Opens the SDK's message-block dialog. Both outcomes re-read messageBlocked from
        // KakaoLocalUser, so _MyKakaoInfo follows the current value even when the dialog reports
        // an error.
        KakaoNativeExtension.Instance.ShowMessageBlockDialog(onMessageBlockDialogComplete, onMessageBlockDialogError);
    }

    void onMessageBlockDialogComplete()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao onMessageBlockDialogComplete Blocked: " + KakaoLocalUser.Instance.messageBlocked.ToString());
        _MyKakaoInfo.messageBlocked = KakaoLocalUser.Instance.messageBlocked;
    }

    void onMessageBlockDialogError(string status, string message)
    {
        _MyKakaoInfo.messageBlocked = KakaoLocalUser.Instance.messageBlocked;
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoDebug,"Merci_Kakao onMessageBlockDialogError Blocked: " + KakaoLocalUser.Instance.messageBlocked.ToString() + " status: " + status + " message: " + message);
    }
    #endregion

    #region 로그아웃
    public void KakaoLogOut()
    {
        // Returns early while a logout request is pending; onLogoutComplete clears the flag.
        if(IsLogOutClick == true)
            return;

        IsLogOutClick = true;
        KakaoNativeExtension.Instance.Logout(onLogoutComplete, onLogoutError);
    }

    public void KakaoUnregister()
    {
        if(IsUnregisterClick == true)
            return;

        // Set before the request, so a second tap returns early until onUnregisterComplete clears
        // it.
        IsUnregisterClick = true;
        KakaoNativeExtension.Instance.Unregister(onUnregisterComplete, onUnregisterError);
    }

    void onLogoutComplete()
    {
        IsLogOutClick = false;
        // Shows a popup built from table strings 6 and 87; its OK button calls OKExitScene.
        YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), YMDataManager.GetInstance().GetString(87, "게임을 종료 합니다.", YMLanguageType.Language), OKExitScene);
    }

    void onLogoutError(string status, string message)
    {
        
    }

    /// <summary>
    /// Used by KakaoLogOut and KakaoUnregister above; C# allows fields to be declared after the
    /// methods that use them.
    /// </summary>
    bool IsUnregisterClick = false;// unregistering flag
    bool IsLogOutClick = false;
    void onUnregisterComplete()
    {
        // Hides the waiting indicator before the exit popup appears.
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        IsUnregisterClick = false;
        YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러", YMLanguageType.Language), YMDataManager.GetInstance().GetString(87, "게임을 종료 합니다.", YMLanguageType.Language), OKExitScene);
    }

    void OKExitScene(GameObject Object)
    {
        // The popup's GameObject argument is ignored; leaving the game goes through the scene
        // manager's exit scene.
        YMSceneManager.GetInstance().ChangeScene(Shared.YMScenes.YMS_EXIT);
    }

    void onUnregisterError(string status, string message)
    {
        
    }
    #endregion

    #region 테스트 용도
    /// <summary>
    /// Fills KakaoFriends and _MyKakaoInfo with fixed entries so that friend features can run
    /// without the SDK. Both shared lists are cleared first, then four friends and six app friends
    /// are added. AccessToken is not set here, and one user id appears in both lists.
    /// </summary>
    public void TestAppFriendAddInfo()
    {
        KakaoFriends.Instance.friends.Clear();
        KakaoFriends.Instance.appFriends.Clear();

        //내정보
        _MyKakaoInfo.nickName = "Test";
        _MyKakaoInfo.hashedTalkUserId = "BC_w8fHwLwQ";
        _MyKakaoInfo.userId = "88307948481342176";
        _MyKakaoInfo.profileImageUrl = "";
        _MyKakaoInfo.countryIso = "KR";
        _MyKakaoInfo.messageBlocked = false;

        // 친구목록 
        KakaoFriends.Friend newFriends = new KakaoFriends.Friend();        
        newFriends.nickname = "TEST01";
        newFriends.userid = "88812588033524288";
        newFriends.profileImageUrl = "";
        newFriends.messageBlocked = false;
        newFriends.supportedDevice = false;
        KakaoFriends.Instance.friends.Add(newFriends);

        // A new Friend is created before each Add, so entries added earlier keep their own values.
        newFriends = new KakaoFriends.Friend();        
        newFriends.nickname = "SuportedDevice";
        newFriends.userid = "12341";
        newFriends.profileImageUrl = "";
        newFriends.messageBlocked = false;
        newFriends.supportedDevice = true;
        KakaoFriends.Instance.friends.Add(newFriends);

        newFriends = new KakaoFriends.Friend();        
        newFriends.nickname = "TEST02";
        newFriends.userid = "123344";
        newFriends.profileImageUrl = "";
        newFriends.messageBlocked = false;
        newFriends.supportedDevice = true;
        KakaoFriends.Instance.friends.Add(newFriends);

        newFriends = new KakaoFriends.Friend();        
        newFriends.nickname = "TEST03";
        newFriends.userid = "1233445";
        newFriends.profileImageUrl = "http://profile.example/th/test_profile_110x110_c.jpg";
        newFriends.messageBlocked = true;
        newFriends.supportedDevice = true;
        KakaoFriends.Instance.friends.Add(newFriends);

        // App 친구목록 
        KakaoFriends.Friend newAppFriends = new KakaoFriends.Friend();        
        newAppFriends.nickname = "TestPhone";
        newAppFriends.userid = "93095768299719314";
        newAppFriends.profileImageUrl = "";
        newAppFriends.messageBlocked = false;
        KakaoFriends.Instance.appFriends.Add(newAppFriends);

        newAppFriends = new KakaoFriends.Friend();
        newAppFriends.nickname = "테스트친구";
        newAppFriends.userid = "93177044517550611";
        newAppFriends.profileImageUrl = "http://profile.example/th/test_profile_110x110_c.jpg";
        newAppFriends.messageBlocked = false;
        newAppFriends.supportedDevice = true;
        KakaoFriends.Instance.appFriends.Add(newAppFriends);

        newAppFriends = new KakaoFriends.Friend();
        newAppFriends.nickname = "테스터";
        newAppFriends.userid = "12342";
        newAppFriends.profileImageUrl = "";
        newAppFriends.messageBlocked = true;
        newAppFriends.supportedDevice = true;
        KakaoFriends.Instance.appFriends.Add(newAppFriends);

        newAppFriends = new KakaoFriends.Friend();
        newAppFriends.nickname = "totos";
        newAppFriends.userid = "88812588033524288";
        newAppFriends.profileImageUrl = "";
        newAppFriends.messageBlocked = false;
        KakaoFriends.Instance.appFriends.Add(newAppFriends);

        newAppFriends = new KakaoFriends.Friend();
        newAppFriends.nickname = "test9";
        newAppFriends.userid = "93177044517550613";
        newAppFriends.profileImageUrl = "";
        newAppFriends.messageBlocked = false;
        KakaoFriends.Instance.appFriends.Add(newAppFriends);

        newAppFriends = new KakaoFriends.Friend();
        newAppFriends.nickname = "test11";
        newAppFriends.userid = "93177044517550612";
        newAppFriends.profileImageUrl = "";
        newAppFriends.messageBlocked = false;
        KakaoFriends.Instance.appFriends.Add(newAppFriends);
    }
    #endregion
}
