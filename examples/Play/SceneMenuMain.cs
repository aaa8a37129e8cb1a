// The host's part: the main menu scene, as its scene file would hold it.
using UnityEngine;
using static Play.Build;

namespace Play
{
	public static partial class Scenes
	{
		static void MenuMain(Transform scene)
		{
			MainCamera(scene);
		}
	}
}
