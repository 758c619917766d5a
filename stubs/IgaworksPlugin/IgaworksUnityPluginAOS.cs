// Stand-in for the IGAWorks Unity plug-in for Android (IgaworksUnityAOS.IgaworksUnityPluginAOS: Adbrix,
// LiveOps, Adpopcorn, Coupon): no IGAWorks service here. Calls are accepted and do nothing; the coupon
// check answers through OnSendCouponFailed (on the next frame, as the plug-in answers after the call
// returns), and openOfferwall answers at once through OnClosedOfferwallPage (no offerwall is shown).
using System.Collections;
using UnityEngine;

namespace IgaworksUnityAOS
{
	public class IgaworksUnityPluginAOS
	{
		public delegate void onClosedOfferwallPage();
		public delegate void onSendCouponSucceed(string msg, int itemKey, string itemName, long quantity);
		public delegate void onSendCouponFailed(string msg);

		public static onClosedOfferwallPage OnClosedOfferwallPage;
		public static onSendCouponSucceed OnSendCouponSucceed;
		public static onSendCouponFailed OnSendCouponFailed;

		public static void InitPlugin()
		{
		}

		public static class Common
		{
			public static void startApplication()
			{
			}

			public static void startSession()
			{
			}

			public static void endSession()
			{
			}

			public static void setUserId(string userId)
			{
			}
		}

		public static class Adbrix
		{
			public static void firstTimeExperience(string name)
			{
			}

			public static void firstTimeExperience(string name, string param)
			{
			}

			public static void retention(string name)
			{
			}

			public static void retention(string name, string param)
			{
			}

			public static void buy(string name)
			{
			}

			public static void buy(string name, string param)
			{
			}
		}

		public static class Adpopcorn
		{
			public static void openOfferwall()
			{
				if (OnClosedOfferwallPage != null)
					OnClosedOfferwallPage();
			}

			public static void setSensorLandscapeEnable(bool enable)
			{
			}

			public static void setAdpopcornOfferwallEventListener()
			{
			}
		}

		public static class Coupon
		{
			public static void checkCoupon(string couponText)
			{
				IgaworksUnityPluginAOSReceiver.GetInstance().StartCoroutine(IgaworksUnityPluginAOSReceiver.SendCouponFailed("Coupon service is not available."));
			}
		}

		public static class LiveOps
		{
			public static void initialize()
			{
			}

			public static void requestPopupResource()
			{
			}

			public static void showPopUp(string spaceKey)
			{
			}

			public static void enableService(bool enable)
			{
			}

			public static void setNotificationIconStyle(string smallIcon, string largeIcon, string argb)
			{
			}

			public static void setNormalClientPushEvent(long second, string contentText, int eventId, bool alwaysIsShown)
			{
			}
		}
	}

	// The object the plug-in's answers arrive on, kept across scenes.
	internal class IgaworksUnityPluginAOSReceiver : MonoBehaviour
	{
		private static IgaworksUnityPluginAOSReceiver _instance;

		public static IgaworksUnityPluginAOSReceiver GetInstance()
		{
			if (_instance == null)
			{
				GameObject go = new GameObject("IgaworksUnityPluginAOSReceiver");
				DontDestroyOnLoad(go);
				_instance = go.AddComponent<IgaworksUnityPluginAOSReceiver>();
			}
			return _instance;
		}

		public static IEnumerator SendCouponFailed(string msg)
		{
			yield return null;
			if (IgaworksUnityPluginAOS.OnSendCouponFailed != null)
				IgaworksUnityPluginAOS.OnSendCouponFailed(msg);
		}
	}
}

// Imported by the game with no member used; a type makes the namespace exist.
namespace IgaworksUnityAOS.QA
{
	internal static class NamespaceMarker
	{
	}
}
