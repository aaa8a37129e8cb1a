using UnityEngine;
using UIGlobals;

namespace Managers
{
	/// <summary>Loads scenes by SceneNames; the async form passes through the loading scene.</summary>
	public class SceneManager : MonoBehaviour
	{
		private SceneNames nextScene;
		private AsyncOperation loading;

		/// <summary>Progress of the load started by LoadNextScene, 0 before it.</summary>
		public float LoadingProgress
		{
			get { return (loading != null) ? loading.progress : 0f; }
		}

		public void SetScene(SceneNames scene)
		{
			Application.LoadLevel(scene.ToString());
		}

		/// <summary>Shows the loading scene, whose Start calls LoadNextScene.</summary>
		public void SetSceneAsync(SceneNames scene)
		{
			nextScene = scene;
			loading = null;
			Application.LoadLevel(SceneNames.MenuLoading.ToString());
		}

		public void LoadNextScene()
		{
			loading = Application.LoadLevelAsync(nextScene.ToString());
		}

		public void AddScene(SceneNames scene)
		{
			Application.LoadLevelAdditive(scene.ToString());
		}

		public void RestartScene()
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
	}
}
