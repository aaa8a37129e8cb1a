// Stand-in for the game engine's scripting API: Time (advanced by EngineHost.Frame).
namespace UnityEngine
{
	public static class Time
	{
		internal static double now, real;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup => (float)real;
		public static int frameCount { get; internal set; }
	}
}
