// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements): no ad service here.
// Advertisement.isSupported and IsReady answer false, so the game takes its own "no ad" path;
// Show, if ever called, answers ShowResult.Failed.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
		public string gamerSid { get; set; }
	}

	public static class Advertisement
	{
		public static bool isSupported { get { return false; } }

		public static bool isShowing { get { return false; } }

		public static void Initialize(string gameId, bool testMode)
		{
		}

		public static bool IsReady(string placementId)
		{
			return false;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null)
				options.resultCallback(ShowResult.Failed);
		}
	}
}
