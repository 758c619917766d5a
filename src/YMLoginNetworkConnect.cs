/*
 * Runs the login-server handshake from the login scene and, on success, hands off to the next
 * connection. Connect opens the login server if needed, polling each frame for up to seven
 * seconds. It then sends a login request keyed by the device identifier. A successful login asks
 * for the server list, keeps the usable servers and selects the first one, storing the returned
 * key, token and server index on YMLoginServer. SetSucceed then calls the scene's
 * MMNetworkConnect. Every failure path resets the shared IsConnecting flag through SetFailed and
 * usually shows a popup. Initialize must run before success for that handoff to happen.
 */
using UnityEngine;
using System;
using System.Linq;
using YMSave;
using DG.Tweening;
using YMUtil;
using System.Collections;
using Shared;

public class YMLoginNetworkConnect : MonoBehaviour
{
    /// <summary>
    /// Set only by Initialize; while it is null, SetSucceed closes the login connection but starts
    /// no further connection.
    /// </summary>
    private YMUILoginScene _UILoginScene;

    /// <summary>
    /// Sent as the login ID by Login; Start fills it with the device identifier.
    /// </summary>
    private string _UserID;
    /// <summary>
    /// True from SetConnect until SetFailed or SetSucceed clears it; while it is set, Connect
    /// returns at once, so repeated requests cannot start a second connect coroutine.
    /// </summary>
    public bool IsConnecting { get; private set; }

    /// <summary>
    /// Tick count taken right after the connect call, against which ServerConnect measures its
    /// timeout.
    /// </summary>
    private long _ConnectingTime;

    public void SetUserID(YMPacket.YMLoginType LoginType, string UserID)
    {
        // A null ID is ignored, so the previously stored ID stays in use.
        if (UserID == null)
        {
            return;
        }

        _UserID = UserID;
    }
    
    public void Initialize(YMUILoginScene UILoginScene)
    {
        _UILoginScene = UILoginScene;
    }

    private void Start()
    {
        // Without a network handler, nothing is subscribed and _UserID stays unset.
        if (YMLoginServer.Instance.NetworkHandler == null)
        {
            return;
        }

        SetUserID(YMPacket.YMLoginType.YMLT_NONE, SystemInfo.deviceUniqueIdentifier);
        // Login acks that arrive as plain network events are routed to OnNetworkMsg from here on.
        YMLoginServer.Instance.NetworkHandler.NetEvent += OnNetworkMsg;
    }

    private void OnDestroy()
    {
        // Both checks let teardown run after the server object or its handler is gone; the
        // unsubscribe matters because the event would otherwise keep a reference to this destroyed
        // component.
        if (YMLoginServer.Instance == null)
        {
            return;
        }

        if (YMLoginServer.Instance.NetworkHandler == null)
        {
            return;
        }

        YMLoginServer.Instance.NetworkHandler.NetEvent -= OnNetworkMsg;
    }

    private void SetConnect()
    {
        // Raising the flag before any network work makes the Connect guard effective even while
        // the coroutine is still waiting.
        IsConnecting = true;
        YMWaitingManager.GetInstance().VisibleWaitingObject(true);
    }

    private void SetFailed()
    {
        // Dropping an open login connection makes the next Connect start again through
        // ServerConnect instead of reusing a half-finished session.
        if (YMLoginServer.Instance.IsConnected())
        {
            YMLoginServer.Instance.Disconnect();
        }

        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);
        // Clearing the flag last lets a retry popup's ReconnectServer reach Connect again.
        IsConnecting = false;
    }

    public void SetSucceed()
    {
        // The login server is only needed until a game server has been selected, so it is closed
        // before the next connection is started.
        if (YMLoginServer.Instance.IsConnected())
        {
            YMLoginServer.Instance.Disconnect();
        }

        IsConnecting = false;
        if (_UILoginScene != null)
        {
            _UILoginScene.MMNetworkConnect.Connect();
        }
    }

    /// <summary>
    /// Popup callbacks take the clicked GameObject, which none of them use.
    /// </summary>
    private void Quit(GameObject objTemp)
    {
        YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_EXIT);
    }

    private void CancelDeleteAccount(GameObject objTemp)
    {
        YMPacket.YMLSPacketCancelDeleteAccountReq LSPacketCancelDeleteAccountReq =
            new YMPacket.YMLSPacketCancelDeleteAccountReq();
        // Sent without a reply callback here, over the login connection that LoginAck leaves open
        // for the deleting-account case.
        YMLoginServer.Instance.Send(LSPacketCancelDeleteAccountReq);
    }

    private void VersionErrorExit(GameObject objTemp)
    {
        // Opens the store first, then leaves the game, so the user can fetch the newer version.
        YMGlobalFunc.GetInstance().OpenMarket();
        YMSceneManager.GetInstance().ChangeScene(YMScenes.YMS_EXIT);
    }

    private void ReconnectServer(GameObject objTemp)
    {
        // Goes through Connect, so the IsConnecting guard still applies; SetFailed has already
        // cleared the flag by the time the user answers the popup.
        Connect();
    }

    public void Connect()
    {
        if (IsConnecting == true)
        {
            return;
        }
        
        SetConnect();

        // With a live login connection, the connect step is skipped and Login runs straight away.
        if (YMLoginServer.Instance.IsConnected() == false)
        {
            StartCoroutine(ServerConnect(0.0f));
            return;
        }

        Login();
    }

    private IEnumerator ServerConnect(float DelayTime)
    {
        // Connect passes 0, so the wait ends on the next frame.
        yield return new WaitForSeconds(DelayTime);

        YMLoginServer.Instance.Connect();
        _ConnectingTime = DateTime.Now.Ticks;

        while (YMLoginServer.Instance.IsConnected() == false)
        {
            if (YMLoginServer.Instance.IsConnectFailed == true)
            {
                YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMLT_DEBUG, "YMLoginServer.Instance.IsConnectFailed ");
                // The failure flag is reset before reporting, so a stale value cannot end the next
                // attempt at once.
                YMLoginServer.Instance.IsConnectFailed = false;
                
                YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(6, "에러"),
                    YMDataManager.GetInstance().GetString(83, "서버에 접속할 수 없습니다.\n 다시시도 하시겠습니까?"),
                    ReconnectServer, null);
                SetFailed();
                yield break;
            }
        
            long NowTicks = DateTime.Now.Ticks;

            // Ticks are 100-nanosecond units, so dividing by 10000 gives milliseconds; a gap of
            // 70,000,001 ticks becomes 7000.0001 and fails the check below.
            double TimeGap = (NowTicks - _ConnectingTime) / 10000f;
            
            if (TimeGap > 7000)
            {
                // The timeout path only hides the waiting overlay; unlike the failure flag above,
                // it shows no retry popup.
                SetFailed();
                yield break;
            }
            
            yield return null;
        }

        Login();
    }
    
    private YMResult OnNetworkMsg(int InPacketType, byte[] InBuffer)
    {
        // Only login acks are handled here; every other packet type falls through untouched.
        switch (InPacketType)
        {
            case YMPacket.YMLSPacketLoginAck.PACKET_TYPE:
            {
                YMPacket.YMLSPacketLoginAck LSPacketLoginAck = new YMPacket.YMLSPacketLoginAck();
                LSPacketLoginAck.ReadPacket(InBuffer);
                LoginAck(false, LSPacketLoginAck);
            }
                break;
        }
        
        return YMResult.YMR_NOT_PROCESSED;
    }

    /// <summary>
    /// Builds the login request from the stored ID, an empty password, fixed client version fields,
    /// the hash from YMHackManager and the login type held by YMUserDataManager.
    /// </summary>
    private void Login()
    {
        YMPacket.YMLSPacketLoginReq LoginReq = new YMPacket.YMLSPacketLoginReq();
        LoginReq.m_ID = _UserID;
        LoginReq.m_PW = string.Empty;
        LoginReq.m_Version = 16777217;
        LoginReq.m_MagerVersion = 1;
        LoginReq.m_MinorVersion = 6;
        LoginReq.m_ApkHash = YMHackManager.GetInstance().Hash;

        LoginReq.m_LoginType = (byte)YMUserDataManager.GetInstance().LoginType;
        LoginReq.m_DeviceUniqueID = SystemInfo.deviceUniqueIdentifier;

        YMPacket.YMLSPacketLoginAck LoginAck = new YMPacket.YMLSPacketLoginAck();
        // The ack object is filled by the server layer and passed to LoginAck, together with a
        // flag saying whether the wait timed out.
        YMLoginServer.Instance.Send(LoginReq, LoginAck, (bool TimeOut, YMPacket.YMPacketBase PacketBase) => { this.LoginAck(TimeOut, PacketBase); });
    }

    private void LoginAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        if (TimeOut == true)
        {
            SetFailed();
            return;
        }

        YMPacket.YMLSPacketLoginAck LSPacketLoginAck = PacketBase as YMPacket.YMLSPacketLoginAck;
        // NONE is the success value; any other result ends the login here.
        if (LSPacketLoginAck.m_Result != YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.NONE)
        {
            if (LSPacketLoginAck.m_Result ==
                YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_NONE_USER_ACCOUNT)
            {
                //유저의 계정이 없을때는 계정추가창을 띄운다!
                YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);

                YMUICreateAccountPopupInfo PopupInfo = new YMUICreateAccountPopupInfo();
                YMUIPopupManager.GetInstance().Popup(PopupInfo);

                //Tutorial
                YMRoomManager.GetInstance().NextMapIndex = 5000;
            }
            else if (LSPacketLoginAck.m_Result ==
                     YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_USER_DELETING)
            {
                // SetFailed is skipped, so the login connection stays open for the cancel request
                // that the popup's yes button sends.
                YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1.0f);

                LoginError(LSPacketLoginAck);
            }
            else
            {
                // Failing before the popup disconnects and clears the flag, so the retry button in
                // LoginError can start a fresh Connect.
                SetFailed();
                LoginError(LSPacketLoginAck);
            }

            return;
        }

        YMIgawManager.FirstTimeExperience(YMIGADefine.LoginCompletion);

        // The USN is kept on the login server object for later requests.
        YMLoginServer.Instance.USN = LSPacketLoginAck.m_USN;

        YMPacket.YMLSPacketServerListReq ServerListReq = new YMPacket.YMLSPacketServerListReq();
        YMPacket.YMLSPacketServerListAck ServerListAck = new YMPacket.YMLSPacketServerListAck();
        YMLoginServer.Instance.Send(ServerListReq, ServerListAck, (bool TimeOut, YMPacket.YMPacketBase PacketBase) => { this.ServerListAck(TimeOut, PacketBase); });
        
    }

    private void ServerListAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        // Each reply step checks the timeout flag first, because no packet is available when it is
        // set.
        if (TimeOut == true)
        {
            SetFailed();
            return;
        }

        YMPacket.YMLSPacketServerListAck ServerListAck = PacketBase as YMPacket.YMLSPacketServerListAck;
        // Any result other than SUCCESS fails, and ListServerError only shows a message for NONE.
        if (ServerListAck.m_Result != YMPacket.YMLSPacketServerListAck.YMLSPacketResultType.SUCCESS)
        {
            SetFailed();

            ListServerError(ServerListAck.m_Result);

            return;
        }

        if (ServerListAck.m_PacketServerListInfos.Count <= 0)
        {
            SetFailed();

            string strMsg = YMDataManager.GetInstance().GetString(97, "접속할 수 있는 게임 서버가 없습니다.");
            YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMsg, null, false);
            return;
        }

        // Clearing first stops a retried login from adding servers to the list from an earlier
        // attempt.
        YMUserDataManager.GetInstance().ClearServers();
        bool IsVersionError = false;
        // Version-mismatch entries and entries flagged as none are skipped; for example, with one
        // of each plus one normal entry, only the normal one is added and selection goes ahead.
        for (int i = 0; i < ServerListAck.m_PacketServerListInfos.Count; ++i)
        {
            if (ServerListAck.m_PacketServerListInfos[i].m_IsVersionError == true)
            {
                IsVersionError = true;
                continue;
            }

            if (ServerListAck.m_PacketServerListInfos[i].m_IsNoneServer == true)
            {
                continue;
            }

            YMUserDataManager.GetInstance().AddServer(ServerListAck.m_PacketServerListInfos[i]);
        }

        var ServerInfos = YMUserDataManager.GetInstance().GetServerInfo();
        if (ServerInfos.Count <= 0)
        {
            // When every entry was rejected and at least one of them was a version mismatch, the
            // user is sent to the store instead of getting the plain no-server message.
            if (IsVersionError == true)
            {
                SetFailed();

                System.Text.StringBuilder Message = new System.Text.StringBuilder();
                Message.Append(YMDataManager.GetInstance()
                    .GetString(98, "게임서버와 버전이 일치하지 않습니다.\n 새로운 버전을 받으세요."));
                Message.Append("\n");
                Message.Append("Version: ");
                Message.Append(YMPluginsManager.GetInstance().Version);

                YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), Message.ToString(),
                    VersionErrorExit, true);
                return;
            }
            else
            {
                SetFailed();
                string strMsg = YMDataManager.GetInstance().GetString(97, "접속할 수 있는 게임 서버가 없습니다.");
                YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMsg, null, false);
                return;
            }
        }
        else
        {
            // The first entry enumerated from the kept servers is chosen automatically; its name
            // is saved for display before the select request goes out.
            var Info = ServerInfos.Values.First();

            YMPacket.YMLSPacketSelectServerReq SelectServerReq = new YMPacket.YMLSPacketSelectServerReq();
            SelectServerReq.m_SelectServerIndex = Info.m_ServerIndex;
            YMUserDataManager.GetInstance().SetSelectedServerName(Info.m_ServerName);
            YMPacket.YMLSPacketSelectServerAck SelectServerAck = new YMPacket.YMLSPacketSelectServerAck();

            YMLoginServer.Instance.Send(SelectServerReq, SelectServerAck, (bool TimeOut, YMPacket.YMPacketBase PacketBase) => { this.SelectServerAck(TimeOut, PacketBase); });
        }
    }

    void ListServerError(YMPacket.YMLSPacketServerListAck.YMLSPacketResultType Result)
    {
        switch (Result)
        {
            case YMPacket.YMLSPacketServerListAck.YMLSPacketResultType.NONE:
                string strMessage = YMDataManager.GetInstance().GetString(54, "레벨이 입장할 수 있는 최소 제한 레벨\n보다 높아야 합니다.");
                YMUIPopupManager.GetInstance()
                    .MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, false);
                break;
        }
    }

    private void SelectServerAck(bool TimeOut, YMPacket.YMPacketBase PacketBase)
    {
        if (TimeOut == true)
        {
            SetFailed();
            return;
        }

        YMPacket.YMLSPacketSelectServerAck SelectServerAck = PacketBase as YMPacket.YMLSPacketSelectServerAck;
        // Only SUCCESS continues; SelectServerError shows messages for the five listed codes and
        // nothing for the others.
        if (SelectServerAck.m_Result != YMPacket.YMLSPacketSelectServerAck.YMLSPacketResultType.SUCCESS)
        {
            SetFailed();
            SelectServerError(SelectServerAck.m_Result);

            return;
        }

        // The public key, token and selected index are stored on YMLoginServer for use after the
        // handoff in SetSucceed.
        YMLoginServer.Instance.LoginSucceed = true;
        YMLoginServer.Instance.PublicKeySize = SelectServerAck.m_PublicKeySize;
        YMLoginServer.Instance.PublicKey = SelectServerAck.m_PublicKey;
        YMLoginServer.Instance.Tocken = SelectServerAck.m_Tocken;
        YMLoginServer.Instance.SelectServerIndex = SelectServerAck.m_SelectServerIndex;

        var Infos = YMUserDataManager.GetInstance().GetServerInfo();
        // An index the server returns that is missing from the list built in ServerListAck fails
        // without a popup.
        if (!Infos.ContainsKey(SelectServerAck.m_SelectServerIndex))
        {
            SetFailed();
            return;
        }

        SetSucceed();
    }

    void LoginError(YMPacket.YMLSPacketLoginAck LSPacketLoginAck)
    {
        switch (LSPacketLoginAck.m_Result)
        {
            // No message here, because LoginAck already opened the create-account popup for this
            // result.
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_NONE_USER_ACCOUNT:
            {
            }
            break;
            
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_USER_DELETING:
            {
                string strMessage = YMDataManager.GetInstance().GetString(86,
                    "계정 삭제 대기중입니다.\n\n 계정은 탈퇴일로 부터 7일 후 완전히 삭제 됩니다.\n 복구 하시겠습니까?");
                // Yes sends the cancel-deletion request; no exits the game.
                YMUIPopupManager.GetInstance().MessageBoxYesOrNo(
                    YMDataManager.GetInstance().GetString(6, "에러"), strMessage,
                    CancelDeleteAccount, Quit);
            }
            break;
            
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_TOKEN_SERVER:
            {
                string strMessage = YMDataManager.GetInstance()
                    .GetString(80, "카카오톡 인증을 요청할 수 없습니다.\n 다시시도 하시겠습니까?");
                // Yes retries the whole connection through ReconnectServer; no exits.
                YMUIPopupManager.GetInstance().MessageBoxYesOrNo(YMDataManager.GetInstance().GetString(6, "에러"), strMessage,
                    ReconnectServer, Quit);
            }
            break;
            
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_LS_VERSION:
            {
                string strMessage =
                    YMDataManager.GetInstance().GetString(1, "버전이 일치하지 않습니다.\n 새로운 버전을 받으세요.");
                YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, VersionErrorExit, true);
            }
            break;
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_ID:
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_PW:
            {
                string strMessage = YMDataManager.GetInstance().GetString(2, "인증 오류");
                YMUIPopupManager.GetInstance()
                    .MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, true);
            }
            break;
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_MM_SERVER:
            {
                string strMessage = YMDataManager.GetInstance().GetString(3, "서버에 접속할 수 없습니다. (-1)");
                YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, true);
            }
            break;
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_USER_INFO:
            {
                string strMessage = YMDataManager.GetInstance().GetString(5, "유저정보를 가져올 수 없습니다.");
                YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, true);
            }
            break;
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_DB:
            {
                string strMessage = YMDataManager.GetInstance().GetString(32, "DB 오류");
                YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, true);
            }
            break;
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_REQUEST_HTTP:
            {
                string strMessage = YMDataManager.GetInstance().GetString(79, "서버 통신 에러..");
                YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, true);
            }
            break;
            
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_TOKEN:
            {
                string strMessage = YMDataManager.GetInstance()
                    .GetString(81, "카카오톡 인증 에러!!");
                YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, true);
            }
            break;
            
            case YMPacket.YMLSPacketLoginAck.YMLSPacketLoginResultType.ERROR_MAINTAINANCE:
            {
                // The maintenance popup shows the server-supplied message, link and button text
                // instead of a localized string.
                YMUIMaintainanceBoxInfo Info = new YMUIMaintainanceBoxInfo();
                Info.Mesaage = LSPacketLoginAck.m_Message;
                Info.Url = LSPacketLoginAck.m_Url;
                Info.UrlButtonMessage = LSPacketLoginAck.m_UrlButtonMessage;
                YMUIPopupManager.GetInstance().Popup(Info);
            }
            break;
            default:
            {
                // Unlisted result codes get this fixed text instead of a localized entry.
                string strMessage = "알수 없는 에러 None - 00001";
                YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, true);
            }
            break;
        }
    }

    private void SelectServerError(YMPacket.YMLSPacketSelectServerAck.YMLSPacketResultType Result)
    {
        string strMessage = "ERROR";

        switch (Result)
        {
            case YMPacket.YMLSPacketSelectServerAck.YMLSPacketResultType.ERROR_MIN_LEVEL_LIMIT:
                strMessage = YMDataManager.GetInstance().GetString(54, "레벨이 입장할 수 있는 최소 제한 레벨\n보다 높아야 합니다.");
                YMUIPopupManager.GetInstance()
                    .MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, false);
                break;

            case YMPacket.YMLSPacketSelectServerAck.YMLSPacketResultType.ERROR_MAX_LEVEL_LIMIT:
                strMessage = YMDataManager.GetInstance().GetString(55, "레벨이 입장할 수 있는 최대 제한 레벨\n보다 낮아야 합니다.");
                YMUIPopupManager.GetInstance()
                    .MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, false);
                break;

            case YMPacket.YMLSPacketSelectServerAck.YMLSPacketResultType.ERROR_FULL_SERVER:
                strMessage = YMDataManager.GetInstance().GetString(56, "서버 인원이 최대치 입니다.");
                YMUIPopupManager.GetInstance()
                    .MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, false);
                break;

            case YMPacket.YMLSPacketSelectServerAck.YMLSPacketResultType.ERROR_INVALED_SERVER:
                strMessage = YMDataManager.GetInstance().GetString(57, "유효하지 않는 서버입니다.");
                YMUIPopupManager.GetInstance()
                    .MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, false);
                break;

            case YMPacket.YMLSPacketSelectServerAck.YMLSPacketResultType.ERROR_DB:
                strMessage = YMDataManager.GetInstance().GetString(58, "서버 선택 DB 에러");
                YMUIPopupManager.GetInstance()
                    .MessageBox(YMDataManager.GetInstance().GetString(6, "에러"), strMessage, null, false);
                break;
        }
    }
}
