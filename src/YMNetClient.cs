using UnityEngine;
using System.Text;
using System;

/// <summary>
/// 서버 연결 타입이다~
/// </summary>
public enum YMWebConnectType
{
    WEB_SERVER_1,									// 현재 홈페이지 서버 주소

    WEB_SERVER_2,									// 백업용 서버 주소

    PATCH_SERVER,								// 패치용 서버 주소
}

/// <summary>
/// 웹으로 통신할 주소이다.
/// </summary>
public class YMWebURL
{
	//입점에서 사용할 페이지 URL
	public static readonly string TermsGameService = "/prisalor/papapa/TermsGameService.html";
	public static readonly string TermsUser = "/prisalor/papapa/TermsUser.html";
	public static readonly string ServerCheck = "/prisalor/papapa/ServerCheck.html";

	//패치에서 사용할 페이지 URL
	public static readonly string AssetBundleListAndroid = "/prisalor/papapa2/patch/android/assetbundles/assetbundlelist.html";
	public static readonly string AssetBundleListIOS = "/prisalor/papapa2/patch/ios/assetbundles/assetbundlelist.html";
	public static readonly string Patch = "/prisalor/papapa2/patch/";
}

/// <summary>
/// 네트워크 관련 상수값이다.
/// </summary>
public class NetClientDefine
{
	/// <summary>
	/// [ 게임 서버 ]
	/// </summary>
	public static readonly string WebServerIP = "www.game-server.example";

	/// <summary>
	/// [ 게임 서버 ]
	/// </summary>
	public static readonly string WebServerIP2 = "203.0.113.10:8080";

	/// <summary>
	/// [ 패치 서버 ]
	/// </summary>
	public static readonly string PatchServerIP = "www.game-server.example";

	/// <summary>
	/// 에셋번들 리스트를 가져오는 URL
	/// </summary>
	/// <returns>URL 주소</returns>
	public static string GetAssetBundleListUrl(YMWebConnectType ConnectType)
	{
		// The editor always gets the Android list, even when the build target is iOS.
		if(!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer)
		{
			return GetServerUrl( ConnectType, YMWebURL.AssetBundleListIOS );
		}
		return GetServerUrl( ConnectType, YMWebURL.AssetBundleListAndroid );
	}

	/// <summary>
	/// 최종 URL을 만들어준다.
	/// </summary>
	/// <param name="WebUrl">해당 WebURL</param>
	/// <returns>최종 URL 경로</returns>
	public static string GetServerUrl(YMWebConnectType ConnectType, string WebUrl)
	{
		StringBuilder TempURL = new StringBuilder();
		if(ConnectType == YMWebConnectType.WEB_SERVER_1)
		{
			TempURL.Append("http://");
			TempURL.Append(YMSettingManager.GetInstance().ReadSetting(SettingNames.WebServerHost, WebServerIP));
			TempURL.Append(WebUrl);
			return TempURL.ToString();
		}
		else if(ConnectType == YMWebConnectType.WEB_SERVER_2)
		{
			TempURL.Append("http://");
			TempURL.Append(WebServerIP2);
			TempURL.Append(WebUrl);
			return TempURL.ToString();
		}
		else if(ConnectType == YMWebConnectType.PATCH_SERVER)
		{
			TempURL.Append("http://");
			TempURL.Append(PatchServerIP);
			TempURL.Append(WebUrl);
			return TempURL.ToString();
		}
		// A type with no branch above yields an empty string, not a partial URL.
		return string.Empty;
	}

	/// <summary>
	/// PacketID를 보내주면 이름을 조합해서 리턴해준다.
	/// </summary>
	/// <param name="PacketType">패킷 타입</param>
	/// <returns>리턴 타입의 이름</returns> 
	public static string GetTypeToString(int PacketType)
	{
		// The enums are tried in this order, so a value defined in several enums gets the first
		// matching label. A value in none of them gives "none".
		if(Enum.IsDefined(typeof(YMPacket.YMPacketType), PacketType))
		{
			return ((YMPacket.YMPacketType)PacketType).ToString() + "(Common)";
		}
		else if(Enum.IsDefined(typeof(YMPacket.YMGSPacketType), PacketType))
		{
			return ((YMPacket.YMGSPacketType)PacketType).ToString() + "(GameServer)";
		}
		else if(Enum.IsDefined(typeof(YMPacket.YMLSPacketType), PacketType))
		{
			return ((YMPacket.YMLSPacketType)PacketType).ToString() + "(LoginServer)";
		}
		else if(Enum.IsDefined(typeof(YMPacket.YMMMPacketType), PacketType))
		{
			return ((YMPacket.YMMMPacketType)PacketType).ToString() + "(MMServer)";
		}
		return "none";
	}
}
