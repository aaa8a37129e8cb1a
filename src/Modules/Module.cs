using UnityEngine;

namespace Modules
{
	/// <summary>Finds the game modules among its children, like Manager does for the managers.</summary>
	public class Module : MonoBehaviour
	{
		private static StageModule _stages;
		public static StageModule Stages { get { return _stages; } }

		private static ProfileModule _profile;
		public static ProfileModule Profile { get { return _profile; } }

		private static ParseModule _parseWrapper;
		public static ParseModule ParseWrapper { get { return _parseWrapper; } }

		private static SocialModule _social;
		public static SocialModule Social { get { return _social; } }

		private void Awake()
		{
			_stages = GetComponentInChildren<StageModule>();
			_profile = GetComponentInChildren<ProfileModule>();
			_parseWrapper = GetComponentInChildren<ParseModule>();
			_social = GetComponentInChildren<SocialModule>();

			// Keep the modules alive across scene loads
			DontDestroyOnLoad(gameObject);
		}
	}
}
