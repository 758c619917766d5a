// Stand-in for the IGAWorks DisplayAd plug-in (IgawDisplayAd: IgawDisplayAdPlugin, Interstitial): no ad
// service here. The interstitial has no ad: showInterstitialAd answers OnInterstitialReceiveFailed. The
// ending ad shows nothing, and showEndingAd answers OnBtnClickListener(true) at once (the "finish" button),
// which is how Back leaves the game.
using System;

namespace IgawDisplayAd
{
	public static class IgawDisplayAdPlugin
	{
		public delegate void onBtnClickListener(bool finish);

		public static onBtnClickListener OnBtnClickListener;

		public static void init()
		{
		}

		public static void destroy()
		{
		}

		public static void setEndingAdEventCallbackListener(string spotKey)
		{
		}

		public static void loadEndingAd(string spotKey)
		{
		}

		public static void showEndingAd(string spotKey)
		{
			if (OnBtnClickListener != null)
				OnBtnClickListener(true);
		}
	}
}

namespace IgawDisplayAd.Common
{
	public class ErrorResult : EventArgs
	{
		public int errorCode;
		public string errorMessage;
	}
}

namespace IgawDisplayAd.Interstitial
{
	public class Interstitial
	{
		public event EventHandler OnInterstitialReceiveSuccess;
		public event EventHandler<IgawDisplayAd.Common.ErrorResult> OnInterstitialReceiveFailed;
		public event EventHandler OnInterstitialClosed;

		public Interstitial(string spotKey)
		{
		}

		public void showInterstitialAd()
		{
			if (OnInterstitialReceiveFailed != null)
				OnInterstitialReceiveFailed(this, new IgawDisplayAd.Common.ErrorResult { errorCode = 0, errorMessage = "No ad available." });
		}
	}
}
