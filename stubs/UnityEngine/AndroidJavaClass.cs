// Stand-in for the Unity engine's Android bridge (UnityEngine.AndroidJavaClass): a Java class handle with
// no Java device behind it; it answers like AndroidJavaObject (UnityPlayer.currentActivity: the installed
// game's activity; otherwise blank values, calls do nothing).
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
			: base(className)
		{
		}
	}
}
