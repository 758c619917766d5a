// Stand-in for the Unity engine's Android bridge (UnityEngine.AndroidJNI): there is no Java VM here;
// AttachCurrentThread does nothing and answers 0 (success).
namespace UnityEngine
{
	public static class AndroidJNI
	{
		public static int AttachCurrentThread()
		{
			return 0;
		}
	}
}
