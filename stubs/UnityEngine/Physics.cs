// Stand-in for the game engine's scripting API: physics (rays, colliders, rigidbodies, wheel colliders). There is no
// simulation: every ray cast answers "no hit", a wheel's ground query answers the contact the host set, as of the last
// physics step; values set are kept.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 _direction;
		public Vector3 origin;
		public Vector3 direction { get { return _direction; } set { _direction = value.normalized; } }
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public static class Physics
	{
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { hitInfo = default; return false; }
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
	}

	public class BoxCollider : Collider { }

	public class PhysicMaterial : Object
	{
		public float bounciness;
	}

	public class CapsuleCollider : Collider
	{
		public float radius = 0.5f, height = 2f;
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public struct WheelHit
	{
		public Collider collider;
		public Vector3 point, normal;
		public float sidewaysSlip;
	}

	/// <summary>Touches ground only while the host sets groundHit (the contact physics would report) with a collider;
	/// a contact set takes effect at the frame's physics step, after FixedUpdate and before Update.</summary>
	public sealed class WheelCollider : Collider
	{
		public float radius = 0.5f, suspensionDistance = 0.3f, motorTorque, brakeTorque, steerAngle, rpm;
		public WheelHit groundHit;
		WheelHit contact;
		public bool isGrounded { get { return contact.collider != null; } }
		public bool GetGroundHit(out WheelHit hit) { hit = contact; return isGrounded; }
		internal void Step() { contact = groundHit; }
	}
}
