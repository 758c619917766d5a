// Stand-in for the AdColony SDK (legacy 2.x, global static class AdColony): no video service here.
// IsVideoAvailable answers false and ShowVideoAd shows nothing (returns false), so no reward is earned.
public static class AdColony
{
	public delegate void VideoStartedDelegate();
	public delegate void VideoFinishedDelegate(bool adShown);

	public static VideoStartedDelegate OnVideoStarted;
	public static VideoFinishedDelegate OnVideoFinished;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	public static bool IsVideoAvailable(string zoneId)
	{
		return false;
	}

	public static bool ShowVideoAd(string zoneId)
	{
		return false;
	}
}
