/*
 * Provides a static wrapper over the IgaworksUnityPluginAOS plugin. Initialize starts the plugin,
 * its application session and a LiveOps popup resource request. InitializeUser then binds the
 * session to a user number and configures LiveOps notifications and landscape sensing. The other
 * methods forward names, optional parameters and push settings unchanged to the plugin's Adbrix
 * and LiveOps calls.
 */
using UnityEngine;
using IgaworksUnityAOS;
using YMPacket;

public class YMIgawManager
{
	public const string IOSAppKey    = "IOS_APP_KEY";
	public const string IOSHashKey   = "IOS_HASH_KEY";

	public static bool Initialize()
	{
		Debug.Log("YMIgawManager Initialize()");

		// InitPlugin comes first, ahead of the session and LiveOps calls that follow it.
		IgaworksUnityPluginAOS.InitPlugin();
		IgaworksUnityPluginAOS.Common.startApplication();
		IgaworksUnityPluginAOS.Common.startSession ();
		IgaworksUnityPluginAOS.LiveOps.requestPopupResource ();

		return true;
	}

	public static void InitializeUser( YMUSN USN )
	{
		// The user ID sent is whatever YMUSN.ToString produces.
		IgaworksUnityPluginAOS.Common.setUserId(USN.ToString());

		//android only
		IgaworksUnityPluginAOS.LiveOps.initialize();
		IgaworksUnityPluginAOS.LiveOps.setNotificationIconStyle("ics_launcher", "ic_launcher", "00261900");
		
		IgaworksUnityPluginAOS.Adpopcorn.setSensorLandscapeEnable(true);
	}

	public static void Retention( string Name )
	{
		IgaworksUnityPluginAOS.Adbrix.retention( Name );
	}

	public static void Retention( string Name , string Param )
	{
		IgaworksUnityPluginAOS.Adbrix.retention( Name , Param );
	}

	public static void FirstTimeExperience( string Name )
	{
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience( Name );
	}

	public static void FirstTimeExperience( string Name , string Param )
	{
		IgaworksUnityPluginAOS.Adbrix.firstTimeExperience( Name , Param );
	}

	public static void Buy( string Name )
	{
		IgaworksUnityPluginAOS.Adbrix.buy( Name );
	}

	public static void Buy( string Name , string Param )
	{
		IgaworksUnityPluginAOS.Adbrix.buy( Name , Param );
	}

	public static void ShowPopup( string SpaceKey )
	{
		IgaworksUnityPluginAOS.LiveOps.showPopUp ( SpaceKey );
	}

	public static void EnableLiveOpsService( bool Enable )
	{
		IgaworksUnityPluginAOS.LiveOps.enableService ( Enable );
	}

	public static void LiveOpsSetNormalClientPushEvent( long Second , string ContentText , int EventId , bool AlwaysIsShown )
	{
		IgaworksUnityPluginAOS.LiveOps.setNormalClientPushEvent( Second , ContentText , EventId , AlwaysIsShown );
	}
}
