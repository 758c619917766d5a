// Stand-in for the Unity engine (UnityEngine.Time): frame time, set by the frame loop (EngineLoop).
namespace UnityEngine
{
	public static class Time
	{
		static float s_TimeScale = 1f;

		public static float deltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static float timeScale
		{
			get { return s_TimeScale; }
			set { s_TimeScale = value < 0f ? 0f : value; }
		}

		internal static int frameCount;
	}
}
