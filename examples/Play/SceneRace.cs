// The host's part: the track scenes, the race HUD scene and the riders' prefabs.
using UnityEngine;
using static Play.Build;

namespace Play
{
	public static partial class Scenes
	{
		static void RegisterRace()
		{
		}
	}
}
