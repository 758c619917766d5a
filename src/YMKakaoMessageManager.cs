/*
 * Sends Kakao link messages to friends (heart gifts, in-game invites, install invites and an item
 * message) through KakaoLeaderboardExtension and turns their failures into popups. The single
 * component is reached through Instance, which finds or creates it on demand. Each send passes a
 * template number together with meta info, usually a sender_name made of the player's game
 * nickname followed by the Kakao nickname in parentheses. An install invite remembers the target
 * user id, so that once Kakao reports success the same id can be forwarded to the game server in a
 * packet.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;



public class YMKakaoMessageManager : MonoBehaviour
{
    #region Private Fields
    private static YMKakaoMessageManager _instance = null;
    #endregion

    #region Properties

    public static YMKakaoMessageManager Instance
    {
        get
        {
            // Unity's overloaded bool check also treats a destroyed component as missing, so a
            // stale reference triggers a new search.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(YMKakaoMessageManager)) as YMKakaoMessageManager;

                if (!_instance)
                {
                    // Only a newly created object is marked DontDestroyOnLoad; one found in the
                    // scene keeps its normal lifetime.
                    GameObject go = new GameObject() { name = "YMKakaoMessageManager" };
                    _instance = go.AddComponent(typeof(YMKakaoMessageManager)) as YMKakaoMessageManager;

                    DontDestroyOnLoad(_instance);
                }
            }
            return _instance;
        }
    }
    #endregion

    #region Monobehaviour Callbacks

    void Start()
    {
    }

    void Update()
    {
    }
    #endregion

    private string HeartMessageNumber = "2760"; // 하트 선물하기 번호
    private string InviteInGameNumber = "2765"; // 親舊 招待 Invite to play the game with you 번호
    private string InstallInviteNumber = "2670"; // 친구 초대 Invite to friends - Install Invite

    #region 메시지 보내기
        // 답례 메시지
    void onAcceptGameMessageComplete()
    {
    }

    void onAcceptGameMessageError(string status, string message)
    {
        showAlertErrorMessage(status, message);
    }

    /// <summary>
    /// Uses the same format as the Kakao manager's helper: null parts are skipped, so two nulls
    /// show an empty alert.
    /// </summary>
    protected void showAlertErrorMessage(string code, string message)
    {
        string Error = string.Empty;
        if (code != null)
        {
            Error = Error + "Error Code : " + code;
        }

        if (message != null)
        {
            Error += "\n";
            Error = Error + "Error Message : " + message;
        }

        KakaoNativeExtension.Instance.ShowAlertMessage(Error);
    }

    // 이미지
    void onSendImageMessageComplete()
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoMessageDebug, "onSendImageMessageComplete : Friend Invite Complete");
    }

    void onSendImageMessageError(string status, string message)
    {
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoMessageDebug, "onSendImageMessageError : Friend Invite Error: " + message + " status: " + status);
    }

    public void HeartSendMessage(string UserId)
    {
        StringBuilder UserName = new StringBuilder();
        // sender_name becomes for example "Hero(KakaoNick)" for game nickname Hero and Kakao
        // nickname KakaoNick.
        UserName.Append(YMUserDataManager.GetInstance().UserInfo.NickName);
        UserName.Append("(");
        UserName.Append(KakaoLocalUser.Instance.nickName);
        UserName.Append(")");
                
        Dictionary<string, string> metaInfo = new Dictionary<string, string>();
        metaInfo.Add("sender_name", UserName.ToString());
        
        // No image is attached here; KakaoSendMessageItem passes one in the third argument.
        // Success and failure go to the shared game-message handlers.
        KakaoLeaderboardExtension.Instance.SendLinkMessage(HeartMessageNumber, UserId, null, null, metaInfo, onSendLinkGameMessageComplete, onSendLinkGameMessageError);
    }

    public void InviteSendMessage(string UserId)
    {
        StringBuilder UserName = new StringBuilder();
        UserName.Append(YMUserDataManager.GetInstance().UserInfo.NickName);
        UserName.Append("(");
        UserName.Append(KakaoLocalUser.Instance.nickName);
        UserName.Append(")");
        
        StringBuilder ServerName = new StringBuilder();
        ServerName.Append("(");
        // The selected server name is wrapped in its own parentheses and sent as a second meta
        // key, ServerName.
        ServerName.Append(YMUserDataManager.GetInstance().GetSelectedServerName());
        ServerName.Append(")");
                
        Dictionary<string, string> metaInfo = new Dictionary<string, string>();
        metaInfo.Add("sender_name", UserName.ToString());
        metaInfo.Add("ServerName", ServerName.ToString());

        KakaoLeaderboardExtension.Instance.SendLinkMessage(InviteInGameNumber, UserId,null, null, metaInfo, onSendLinkGameMessageComplete, onSendLinkGameMessageError);
    }

    string _InstallInviteUserId = string.Empty;
    public void InstallInviteSendMessage(string UserId)
    {
        // Kept for onSendLinkInstallInviteMessageComplete, which needs the id after the
        // asynchronous send; a second invite sent before the first completes overwrites it.
        _InstallInviteUserId = UserId;

        StringBuilder UserName = new StringBuilder();
        UserName.Append(YMUserDataManager.GetInstance().UserInfo.NickName);
        UserName.Append("(");
        UserName.Append(KakaoLocalUser.Instance.nickName);
        UserName.Append(")");

        Dictionary<string, string> metaInfo = new Dictionary<string, string>();
        metaInfo.Add("sender_name", UserName.ToString());

        // Unlike the other sends, success goes to the install-invite handler; failure still uses
        // the shared error handler, which clears the stored id.
        KakaoLeaderboardExtension.Instance.SendLinkMessage(InstallInviteNumber, UserId, null, null, metaInfo,onSendLinkInstallInviteMessageComplete, onSendLinkGameMessageError);
    }

    void onSendLinkInstallInviteMessageComplete()
    {
        // Shows the waiting indicator while the server request is pending; this handler does not
        // hide it again.
        YMWaitingManager.GetInstance().VisibleWaitingObject(true, 1f);
        
        // Convert.ToInt64 throws FormatException for non-numeric text, so the stored id has to be
        // the numeric Kakao user id.
        long KakaoUserID = Convert.ToInt64(_InstallInviteUserId);
        YMPacket.YMMMPacketKakaoMessageReq Packet = new YMPacket.YMMMPacketKakaoMessageReq();
        Packet.m_KakaoUserID = KakaoUserID;
        Packet.m_MessageType = 2;
        MonoSingleton<YMMMServer>.Instance.Send(Packet);
    }

    void onSendLinkGameMessageComplete()
    {
        // On success the waiting indicator is hidden and the event is logged; nothing else is
        // updated.
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        YMDebugDLL.YMDebug.Log(YMDebugDLL.YMLogType.YMKakaoMessageDebug, "onSendLinkGameMessageComplete");
    }

    void onSendLinkGameMessageError(string status, string message)
    {
        // Clears the pending install-invite id first, so a failed invite is never forwarded to the
        // server.
        _InstallInviteUserId = string.Empty;        
        YMWaitingManager.GetInstance().VisibleWaitingObject(false, 1f);
        string ShowMessage = string.Empty;
        // Convert.ToInt32 returns 0 for a null status, which falls to the default case, and throws
        // FormatException for non-numeric text.
        int iStatus = Convert.ToInt32(status);
        switch (iStatus)
        {
            case 8:
                ShowMessage = YMDataManager.GetInstance().GetString(470, "Guest Login상태에서는 지원하지 않는 기능입니다.", YMLanguageType.Language); 
                break;
            case 10:
                ShowMessage = YMDataManager.GetInstance().GetString(471, "계정 연결에는 성공하였으나\n 해당 사용자의 카카오계정은 아직 이메일 인증을 받지 않았습니다.", YMLanguageType.Language);
                break;
            case -31: // 동일 친구에게 31일 이후에 메시지 발송이 가능합니다.   
                ShowMessage = YMDataManager.GetInstance().GetString(498, "동일 친구에게 31일 이후에 메시지 발송이 가능합니다.", YMLanguageType.Language);
                break;
            case -17: // 상대방이 메시지 수신을 거부하는 경우
                ShowMessage = YMDataManager.GetInstance().GetString(492, "상대방이 메시지 수신을 차단하여 보낼 수 없습니다.", YMLanguageType.Language);
                break;
            case -32: // 일일에 30번까지 발송 가능합니다.
                ShowMessage = YMDataManager.GetInstance().GetString(499, "1일 초대 횟수 30회를 초과하였습니다.", YMLanguageType.Language);
                break;
            case -14: // 해당 사용자의 디바이스는 지원 디바이스가 아닙니다.
                ShowMessage = YMDataManager.GetInstance().GetString(472, "지원하지 않는 OS를 사용하는 유저입니다.", YMLanguageType.Language);
                break;
            case -13: // 등록되지 않은 사용자입니다.
                ShowMessage = YMDataManager.GetInstance().GetString(473, "등록되지 않은 사용자입니다.", YMLanguageType.Language);
                break;
            case -11: // 탈퇴한 사용자입니다.
                ShowMessage = YMDataManager.GetInstance().GetString(474, "탈퇴한 사용자입니다.", YMLanguageType.Language);
                break;
            case -10:
                ShowMessage = YMDataManager.GetInstance().GetString(475, "해당 사용자의 카카오 계정 정보를 찾을 수 없습니다", YMLanguageType.Language); 
                break;
            default:
                // Unknown codes show the SDK text with the raw status below it: message "fail"
                // with status "-99" gives "fail\n\n(-99)".
                StringBuilder Error = new StringBuilder();
                Error.Append(message);
                Error.Append("\n\n");
                Error.Append("(");
                Error.Append(status);
                Error.Append(")");
                ShowMessage = Error.ToString();
                break;
        }

        // Every branch ends here in a popup titled with string 34.
        YMUIPopupManager.GetInstance().MessageBox(YMDataManager.GetInstance().GetString(34, "알림", YMLanguageType.Language), ShowMessage);
    }
    #endregion

    /// <summary>
    /// Sends template "2671" with an image URL and a tag1 meta entry in place of sender_name.
    /// </summary>
    public void KakaoSendMessageItem(string UserId)
    {
        string imageUrl = "http://images.example/th/test_item_110x110_c.jpg";

        Dictionary<string, string> metaInfo = new Dictionary<string, string>();
        metaInfo.Add("tag1", "아이템");

        KakaoLeaderboardExtension.Instance.SendLinkMessage("2671", UserId, imageUrl, null, metaInfo, onSendLinkGameMessageComplete, onSendLinkGameMessageError);
    }
}
