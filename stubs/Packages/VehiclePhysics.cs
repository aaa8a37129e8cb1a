// Stand-in for the third-party vehicle-physics package (three copies under the project's namespaces): plain state
// that the HUDs, telemetry and wheel scripts read and the host or tests set; no physics of its own.
using UnityEngine;

namespace Vehicle.Common
{
	/// <summary>The state every copy's vehicle component holds (speeds, engine, boost, stunts, drive inputs).</summary>
	public abstract class VehicleParentBase : MonoBehaviour
	{
		public float forwardSpeed, sideSpeed, velMag, accelInput, accelConstant, brake, drive, slip, spawnTime, damage;
		public float boost, tempBoost, score, tempScore, driftDist, airDistance, airHeight, minPitch, maxPitch, volumeFactor = 1f;
		public int gear, boostType, boostChain;
		public bool hasEngine, oneGrounded, boosting, crashing, drifting, autoShift, ebrakeButton, ignition, inWater, singleAxle;
		public AudioSource engine;
		public Transform norm;
		public Vector3 otherVelocity;
		public Transform[] wheels = new Transform[0];
	}

	public class VehicleParent : VehicleParentBase { }

	/// <summary>Per-wheel settings next to the WheelCollider; Start records the initial radius and grips.</summary>
	public class RvpWheelCollider : MonoBehaviour
	{
		public CapsuleCollider wideCollider, vertCollider;
		public bool driven, ebrake, invert;
		public float width, rimWidth, poppedRadius, camber, grip = 1f, sideGrip = 1f, initialGrip, initialSideGrip, initialRadius;

		void Start()
		{
			WheelCollider w = GetComponent<WheelCollider>();
			if (w) { initialRadius = w.radius; }
			initialGrip = grip;
			initialSideGrip = sideGrip;
		}
	}

	public class RvpWheelEnhance : MonoBehaviour
	{
		public float poppedHeight, poppedRadius;
		public PhysicMaterial mat;

		public void Start() { if (mat == null) { mat = new PhysicMaterial(); } }
	}

	/// <summary>A laid skid mark (its mesh is on the MeshFilter); done is set when the wheel ends it.</summary>
	public class TireMarkScript : MonoBehaviour
	{
		public bool done, isSmooth;
		public Material rimMaterial;
	}

	/// <summary>Frame factors in 50 Hz steps (1 at 0.02 s).</summary>
	public static class VehicleTiming
	{
		public static float delta => Time.deltaTime * 50f;
		public static float fixedDelta => Time.fixedDeltaTime * 50f;
	}

	public static class VehicleParams
	{
		public static bool metricUnits = true;
		public static Transform tireMark;
		public static float tireMarkLength, tireMarkQuality;
	}
}

namespace Ralleria.Common.RVP
{
	public class BikeParent : global::Vehicle.Common.VehicleParentBase { }

	public static class RVP_Timing
	{
		public static float delta => Time.deltaTime * 50f;
	}

	public static class RVP_Params
	{
		public static bool metricUnits = true;
	}
}

namespace Zendero.Vehicle
{
	public class VehicleParent : global::Vehicle.Common.VehicleParentBase { }

	public class CarWheelColScript : MonoBehaviour
	{
		public CapsuleCollider wideCol, vertCol;
		public bool driven, ebrake, invert;
		public float width, rimWidth, poppedRadius, camber, grip = 1f, sideGrip = 1f, initialGrip, initialSideGrip, initialRadius;

		void Start()
		{
			WheelCollider w = GetComponent<WheelCollider>();
			if (w) { initialRadius = w.radius; }
			initialGrip = grip;
			initialSideGrip = sideGrip;
		}
	}

	public class WheelEnhance : global::Vehicle.Common.RvpWheelEnhance { }

	public class TireMarkScript : global::Vehicle.Common.TireMarkScript { }
}

namespace Zendero.Common
{
	/// <summary>The package's global settings and frame factors (50 Hz steps).</summary>
	public static class ControlScript
	{
		public static float delta => Time.deltaTime * 50f;
		public static float fixedDelta => Time.fixedDeltaTime * 50f;
		public static bool metricUnits = true;
		public static Transform tireMark;
		public static float tireMarkLength, tireMarkQuality;
	}
}

/// <summary>The package's helper functions.</summary>
public static class F
{
	/// <summary>A normalized (0..1) screen position in pixels.</summary>
	public static Vector2 NormalViewPos(this Vector3 pos) => new Vector2(pos.x * Screen.width, pos.y * Screen.height);
}
