// Stand-in for the Facebook SDK for Unity (Facebook.Unity): no sign-in service here.
// FB.Init sets IsInitialized and calls back; IsLoggedIn stays false and LogInWithReadPermissions answers
// a cancelled login through its callback, so the game shows its "Facebook login failed" message.
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get { return null; } }

		public string UserId { get; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return false; } }

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			if (callback != null)
				callback(new LoginResult());
		}

		public static void LogOut()
		{
		}

		private class LoginResult : ILoginResult
		{
			public string RawResult { get { return "{\"cancelled\":true}"; } }
		}
	}
}
