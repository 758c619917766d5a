// Stand-in for the Google Mobile Ads SDK (GoogleMobileAds, GoogleMobileAds.Api): no ad service here.
// InterstitialAd.IsLoaded answers false (LoadAd loads nothing), so the game never shows an interstitial.
namespace GoogleMobileAds.Api
{
	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class InterstitialAd
	{
		public InterstitialAd(string adUnitId)
		{
		}

		public bool IsLoaded()
		{
			return false;
		}

		public void LoadAd(AdRequest request)
		{
		}

		public void Show()
		{
		}
	}
}
