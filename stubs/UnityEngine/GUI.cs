// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine.GUI, GUILayout, GUILayoutOption): the
// debug OnGUI code runs, but nothing is drawn.
namespace UnityEngine
{
	public class GUILayoutOption
	{
	}

	public class GUI
	{
		public static Color contentColor { get; set; } = Color.white;

		public static void Label(Rect position, string text)
		{
		}
	}

	public class GUILayout
	{
		public static void BeginArea(Rect screenRect)
		{
		}

		public static void EndArea()
		{
		}

		public static void Label(string text, params GUILayoutOption[] options)
		{
		}
	}
}
