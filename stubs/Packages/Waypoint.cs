// Stand-in for the third-party waypoint utility: how far along the circuit the object has got.
using UnityEngine;

namespace Ralleria.Common
{
	public class WaypointProgressTracker : MonoBehaviour
	{
		public float progressDistance;

		/// <summary>Progress grows with the bike's speed while its control drives it.</summary>
		void Update()
		{
			MSK.BikeControl bike = GetComponent<MSK.BikeControl>();
			if (bike != null && bike.enabled) progressDistance += bike.CurrentSpeed * Time.deltaTime;
		}
	}
}
