using UnityEngine;

using Ralleria.Race;

namespace Managers {
	/// <summary>Handle all basic game functions/logic</summary>
	public class GameManager : MonoBehaviour {

		/// <summary>Track the generic Race Controller</summary>
		private RaceController raceController;
		public RaceController RaceController { get { return raceController; } }


		public void RegisterController(RaceController rc)
		{
			// Only one race is tracked; registering another replaces it without notice.
			raceController = rc;
		}

		public void ReleaseController()
		{
			// Callers reading RaceController after this get null.
			raceController = null;
		}
	}
}
