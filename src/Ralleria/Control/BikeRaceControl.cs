using UnityEngine;
using Ralleria.Common.MSK;

namespace Ralleria.Control
{
	/// <summary>Lets the bike's BikeControl drive only while racing.</summary>
	public abstract class BikeRaceControl : MonoBehaviour
	{
		public bool Racing { get; private set; }

		public void StartRacing() { SetRacing(true); }

		public void StopRacing() { SetRacing(false); }

		private void SetRacing(bool racing)
		{
			Racing = racing;
			BikeControl control = GetComponent<BikeControl>();
			if (control) control.enabled = racing;
		}
	}

	/// <summary>The player's bike.</summary>
	public class BikePlayerControl : BikeRaceControl { }

	/// <summary>A droid's bike.</summary>
	public class BikeAIControl : BikeRaceControl { }
}
