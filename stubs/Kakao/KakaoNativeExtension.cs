// Stand-in for the Kakao Game SDK's old Unity plug-in (KakaoNativeExtension, KakaoLeaderboardExtension):
// no Kakao service here. Calls are accepted and answer nothing (no callback is ever made), there is no
// cached token and the access token is empty, so nobody is signed in.
using System.Collections.Generic;

public class KakaoNativeExtension
{
	public delegate void CompleteDelegate();
	public delegate void AuthorizedDelegate(bool authorized);
	public delegate void ErrorDelegate(string status, string message);

	private static KakaoNativeExtension _instance;

	public static KakaoNativeExtension Instance
	{
		get
		{
			if (_instance == null)
				_instance = new KakaoNativeExtension();
			return _instance;
		}
	}

	protected KakaoNativeExtension()
	{
	}

	public static bool hasValidTokenCache()
	{
		return false;
	}

	public static string getAccessToken()
	{
		return string.Empty;
	}

	public void Init(CompleteDelegate complete, CompleteDelegate tokens)
	{
	}

	public void Authorized(AuthorizedDelegate complete)
	{
	}

	public void Login(CompleteDelegate complete, ErrorDelegate error)
	{
	}

	public void LocalUser(CompleteDelegate complete, ErrorDelegate error)
	{
	}

	public void Friends(CompleteDelegate complete, ErrorDelegate error)
	{
	}

	public void ShowMessageBlockDialog(CompleteDelegate complete, ErrorDelegate error)
	{
	}

	public void Logout(CompleteDelegate complete, ErrorDelegate error)
	{
	}

	public void Unregister(CompleteDelegate complete, ErrorDelegate error)
	{
	}

	public void SendLinkMessage(string templateId, string receiverId, string imagePath, string executeUrl, Dictionary<string, string> metaInfo, CompleteDelegate complete, ErrorDelegate error)
	{
	}

	public void ShowAlertMessage(string message)
	{
	}
}

public class KakaoLeaderboardExtension : KakaoNativeExtension
{
	private static KakaoLeaderboardExtension _instance;

	public new static KakaoLeaderboardExtension Instance
	{
		get
		{
			if (_instance == null)
				_instance = new KakaoLeaderboardExtension();
			return _instance;
		}
	}
}
