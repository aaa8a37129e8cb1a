using System;

namespace Extensions
{
	public static class TimeDisplay
	{
		/// <summary>Seconds as "mm:ss.hh", the form of the race HUD's lap times.</summary>
		public static string BuildTimeSpan(float secs)
		{
			TimeSpan span = TimeSpan.FromSeconds(secs);
			return string.Format("{0:D2}:{1:D2}.{2:D2}", span.Minutes, span.Seconds, span.Milliseconds / 10);
		}
	}
}
