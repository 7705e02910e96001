// Stand-in for Unity's UnityEngine.Time (game time driven by Host.Frame: 0.02 s a frame times timeScale).
namespace UnityEngine
{
	public static class Time
	{
		internal const float FrameLength = 0.02f;
		internal static double s_time;
		internal static double s_realtime;
		internal static float s_deltaTime;
		internal static bool s_inFixedStep;
		static float s_timeScale = 1f;

		public static float time
		{
			get { return (float)s_time; }
		}

		public static float deltaTime
		{
			get { return s_inFixedStep ? fixedDeltaTime : s_deltaTime; }
		}

		public static float fixedDeltaTime { get; set; } = 0.02f;

		public static float timeScale
		{
			get { return s_timeScale; }
			set { s_timeScale = value < 0f ? 0f : value; }
		}

		// Simulated: FrameLength per frame run, whatever the time scale.
		public static float realtimeSinceStartup
		{
			get { return (float)s_realtime; }
		}

		public static int frameCount { get; internal set; }

		internal static void Reset()
		{
			s_time = s_realtime = 0;
			s_deltaTime = 0f;
			s_inFixedStep = false;
			s_timeScale = 1f;
			fixedDeltaTime = 0.02f;
			frameCount = 0;
		}
	}
}
