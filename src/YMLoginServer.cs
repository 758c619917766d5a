/*
 * Holds the client's login-server connection and its session state, built on YMNetworkBase.
 * Initialize reads the host from settings, picks a default port by language (50003 for Korean,
 * 60003 otherwise), lets an ini value override it, then hands a new YMLoginNetworkHandler to the
 * base Initialize. ChangeIP replaces the inherited host and port, and GetDomainNameIP resolves a
 * host name to a single address string.
 */
using UnityEngine;
using System;
using System.Net;
using System.Net.Sockets;
using Shared;
using YMPacket;
using YMDebugDLL;

//-------------------------------------------------------------------------------
/// <summary>
/// YMLoginServer
/// </summary>
//-------------------------------------------------------------------------------
public class YMLoginServer : YMNetworkBase<YMLoginServer>
{
	public bool LoginSucceed = false;               // 로그인 Message 처리용 Flag

	public YMUSN USN;                               // 유저 식별자
	public short PublicKeySize = 0;                 // 암호화 키 Size
	public byte[] PublicKey;                        // 암호화를 위한 키
	public string Tocken;							// 세션 ID
	public int SelectServerIndex = 0;               // 접속한 게임 서버 (0 ~ (n - 1))


	/// <summary>
	/// Set to true by YMLoginNetworkHandler.OnConnectFailed; nothing here clears it.
	/// </summary>
	public bool IsConnectFailed = false;

    public YMLoginNetworkHandler NetworkHandler { get; private set; }

	//-------------------------------------------------------------------------------
	/// <summary>
	/// Initialize
	/// </summary>
	//-------------------------------------------------------------------------------
	public void Initialize()
    {
        string connectIP = string.Empty;
        int Port = 50003;

        connectIP = YMSettingManager.GetInstance().ReadSetting(SettingNames.LoginServerHost, "203.0.113.10");
        if (YMManagerOfManager.GetInstance().Language != YMLanguage.YML_KOREAN)
        {
			// 한국어가 아닌 별도의 언어이면 포트를 60003으로 변경
			Port = 60003;
        }
        // A port in the ini file wins over the language default.
        Port = YMSettingManager.GetInstance().GetSettingIni().ReadValueInt(SettingNames.LoginServerPort, Port);

        NetworkHandler = new YMLoginNetworkHandler();
        Initialize(NetworkHandler, "Login", connectIP, Port);
    }

    //-------------------------------------------------------------------------------
    /// <summary>
    /// 서버 전환시 해당 IP 및 Port 주소를 변경해줌
    /// </summary>
    //-------------------------------------------------------------------------------
    public void ChangeIP(string IP, int Port)
    {
        // Only the stored address changes; this method does not reconnect.
        _Host = IP;
        _Port = Port;
    }

    //-------------------------------------------------------------------------------
    /// <summary>
    /// 도메인 주소를 IP 주소로 변경해주는거
    /// </summary>
    //-------------------------------------------------------------------------------
    string GetDomainNameIP(string DomainName)
    {
        IPHostEntry IHE;
        try
        {
            IHE = Dns.GetHostEntry(DomainName);
        }
        catch (Exception e)
        {
            // Any lookup failure is logged and reported as an empty string, not rethrown.
            YMDebug.Log(YMLogType.YMLOG_WRITE, e.Message);
            return string.Empty;
        }

        string[] IPAddress = new string[IHE.AddressList.Length];

        // An empty address list also yields an empty string; otherwise the first resolved address
        // is returned.
        if (IHE.AddressList.Length <= 0)
            return string.Empty;

        for (int i = 0; i < IHE.AddressList.Length; ++i)
            IPAddress[i] = IHE.AddressList[i].ToString();

        return IPAddress[0];
    }
}
