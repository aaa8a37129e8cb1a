// Stand-in for the third-party waypoint utility: how far along the circuit the object has got.
using UnityEngine;

namespace Ralleria.Common
{
	public class WaypointProgressTracker : MonoBehaviour
	{
		public float progressDistance;
	}
}
