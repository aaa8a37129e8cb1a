using UnityEngine;

namespace Ralleria
{
	/// <summary>Race camera: follows Target from behind and above.</summary>
	public class RalleriaCamera : MonoBehaviour
	{
		[SerializeField] private float distance = 4f;
		[SerializeField] private float height = 1.5f;

		public Transform Target { get; set; }

		/// <summary>The rider's view point, handed over from the player's BikeControl.</summary>
		public Transform CameraRiderView { get; set; }

		private void LateUpdate()
		{
			if (!Target) return;
			transform.position = Target.position - Target.forward * distance + Vector3.up * height;
			transform.LookAt(Target.position, Vector3.up);
		}
	}
}
