using UnityEngine;

namespace Ralleria.Race
{
	/// <summary>A checkpoint trigger on the track: 0 is the start/finish line.</summary>
	public class RaceCheckpoint : MonoBehaviour
	{
		[SerializeField] private int checkPointId;

		public int CheckPointId { get { return checkPointId; } }
	}
}
