/*
 * Builds vehicle HUDs, single-wheel rigs, telemetry readers and an engine-sound demo in a bare
 * scene, then checks what each shows or does after simulated frames. Hud and Vehicle connect a HUD
 * to a VehicleParentBase through reflection, so one theory runs against three HUD and vehicle
 * pairs. Wheel builds a wheel rig for either package copy, whose field names differ, and registers
 * the tyre-mark prefab both as a resource and on the static the wheel reads. Each test sets
 * vehicle fields directly, calls Step to advance frames, and reads text meshes, materials, audio
 * and fields back by name.
 */
using System;
using System.Reflection;
using Managers;
using Ralleria.Common;
using Ralleria.Common.MSK;
using Ralleria.Common.RVP;
using Ralleria.Race;
using UnityEngine;
using Vehicle.Common;
using Xunit;
using static Play.Build;

namespace Ralleria.Tests
{
	public sealed partial class ComponentTests
	{
		// ---- Vehicle HUDs

		/// <summary>A HUD as its scene holds it: a text mesh/renderer per element, the HUD camera, the vehicle.</summary>
		static MonoBehaviour Hud(Type hudType, VehicleParentBase vehicle)
		{
			MonoBehaviour hud = (MonoBehaviour)Obj("HUD").AddComponent(hudType);
			// Fields are found by reflection so one helper fits every HUD type; target is skipped
			// here because it must point at the vehicle, which Set assigns below.
			foreach (FieldInfo f in hudType.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (f.FieldType == typeof(Transform) && f.Name != "target")
				{
					GameObject e = Part(f.Name, hud.transform);
					// Each element gets its own TextMesh, which Shown later reads back as the
					// displayed text.
					e.AddComponent<TextMesh>();
					f.SetValue(hud, e.transform);
				}
				else if (f.FieldType == typeof(GameObject)) { GameObject e = Obj(f.Name, hud.transform); e.SetActive(false); f.SetValue(hud, e); }
			// The HUD camera is orthographic; a test compares an element's position with this
			// camera's ViewportToWorldPoint.
			Camera cam = Obj("HUDCamera").AddComponent<Camera>();
			cam.orthographic = true;
			// Set takes name/value pairs. The comboostMeter mesh passed here is later expected, as
			// the same instance, on the meters' MeshFilter.
			Set(hud, "target", vehicle.transform, "cam", cam, "comboostMeter", new Mesh(), "comboostMeterBack", new Mesh(),
				"boostColors", new[] { new Color(1f, 0f, 0f), new Color(0f, 1f, 0f), new Color(0f, 0f, 1f), new Color(1f, 1f, 0f), new Color(0f, 1f, 1f) });
			return hud;
		}

		/// <summary>
		/// The engine pitch of 1.25 between minPitch 0.5 and maxPitch 2 sits midway in its range:
		/// (1.25 - 0.5) / (2 - 0.5) = 0.5. That is the rpm fraction the HUD meter and RVP telemetry
		/// report.
		/// </summary>
		static VehicleParentBase Vehicle(Type type)
		{
			GameObject car = Obj("Car");
			VehicleParentBase v = (VehicleParentBase)car.AddComponent(type);
			v.engine = car.AddComponent<AudioSource>();
			v.engine.pitch = 1.25f; v.minPitch = 0.5f; v.maxPitch = 2f; v.hasEngine = true;
			v.norm = Obj("Norm", car.transform).transform;
			return v;
		}

		/// <summary>
		/// Both helpers look an element up by its HUD field name; Shown returns its TextMesh text
		/// and Mat its renderer material.
		/// </summary>
		static string Shown(MonoBehaviour hud, string element) { return Get<Transform>(hud, element).GetComponent<TextMesh>().text; }
		static Material Mat(MonoBehaviour hud, string element) { return Get<Transform>(hud, element).renderer.material; }

		/// <summary>
		/// Each of the three HUD/vehicle pairs must format the same vehicle state identically.
		/// </summary>
		[Theory]
		[InlineData(typeof(Ralleria.UI.HUDScript), typeof(BikeParent))]
		[InlineData(typeof(global::Vehicle.UI.HUDScript), typeof(global::Vehicle.Common.VehicleParent))]
		[InlineData(typeof(Zendero.Common.HUDScript), typeof(Zendero.Vehicle.VehicleParent))]
		public void Hud_ShowsTheVehiclesState(Type hudType, Type vehicleType)
		{
			VehicleParentBase v = Vehicle(vehicleType);
			// While grounded, the speedometer follows forwardSpeed in metres per second: 20 × 3.6
			// = 72.
			v.oneGrounded = true; v.forwardSpeed = 20f; v.sideSpeed = -5f; v.gear = 3;
			v.boostType = 1; v.boost = 0.5f; v.boostChain = 2; v.score = 120f; v.tempScore = 45f;
			MonoBehaviour hud = Hud(hudType, v);
			// One frame lets the HUD copy the vehicle state into its elements.
			Step();

			Assert.Equal("72", Shown(hud, "speedometer"));
			Assert.Equal("72", Shown(hud, "speedometerShadow"));
			Assert.Equal("3", Shown(hud, "gear"));
			Assert.Equal("x2", Shown(hud, "chainNumber"));
			Assert.Equal("Score: 120", Shown(hud, "totalScore"));
			// The stunt line shows tempScore 45 next to the chain of 2; they are not multiplied
			// out.
			Assert.Equal("Stunt: 45 x 2", Shown(hud, "tempScore"));
			// The test reads 1 - _Cutoff as the rpm fraction, which is 0.5 given the pitch set up
			// in Vehicle.
			Assert.Equal(0.5f, 1f - Mat(hud, "rpmMeter").GetFloat("_Cutoff"), 3);
			Assert.Equal(0.05f, Mat(hud, "boostMeter").GetFloat("_Cutoff"), 3);
			// boostType 1 must switch on the comboost text and put the very comboostMeter mesh
			// from Hud onto the meters' filter.
			Assert.True(Get<GameObject>(hud, "comboostText").activeSelf);
			Assert.Same(Get<Mesh>(hud, "comboostMeter"), Get<Transform>(hud, "meters").GetComponent<MeshFilter>().mesh);
			Camera cam = Get<Camera>(hud, "cam");
			// The total score sits at viewport (0.97, 0.95), one unit in front of the HUD camera.
			Assert.Equal(cam.ViewportToWorldPoint(new Vector3(0.97f, 0.95f, 1f)), Get<Transform>(hud, "totalScore").position);

			// A drift distance of 12.4 is shown rounded to 12, and gear -1 is shown as R.
			v.drifting = true; v.driftDist = 12.4f; v.gear = -1;
			Step();
			Assert.Equal("Drift: 12 m", Shown(hud, "stuntScore"));
			Assert.Equal("Drift: 12 m", Shown(hud, "stuntScoreShadow2"));
			Assert.Equal("R", Shown(hud, "gear"));
		}

		/// <summary>Gear N, air speed from velMag, jump text (one blank frame after a drift), crash, and the text
		/// sliding away once the stunt timer runs out; a plain boost type hides the temp meter.</summary>
		[Fact]
		public void Hud_StuntTextAndGear()
		{
			VehicleParentBase v = Vehicle(typeof(BikeParent));
			// Gear 0 shows as N. A grounded drift fills the stunt line, and the default boost type
			// keeps the temp boost meter hidden.
			v.oneGrounded = true; v.drifting = true; v.driftDist = 30f; v.gear = 0; v.velMag = 10f;
			MonoBehaviour hud = Hud(typeof(Ralleria.UI.HUDScript), v);
			Step();
			Assert.Equal("N", Shown(hud, "gear"));
			Assert.False(Get<Transform>(hud, "tempBoostMeter").gameObject.activeSelf);
			Assert.Equal("Drift: 30 m", Shown(hud, "stuntScore"));

			// Leaving the ground ends the drift. The first frame still shows the drift text; the
			// second shows the jump and moves the drift to the small line.
			v.drifting = false; v.oneGrounded = false; v.airDistance = 4f; v.airHeight = 6.6f;
			Step();
			Assert.Equal("Drift: 30 m", Shown(hud, "stuntScore"));
			Step();
			// The jump text rounds airHeight 6.6 to 7.
			Assert.Equal("Jump: 7 m", Shown(hud, "stuntScore"));
			Assert.Equal("Drift: 30 m", Shown(hud, "stuntScoreSmall"));
			// In the air the speedometer uses velMag instead: 10 × 3.6 = 36.
			Assert.Equal("36", Shown(hud, "speedometer"));

			v.crashing = true;
			// A crash replaces the stunt text at once.
			Step();
			Assert.Equal("Crashed", Shown(hud, "stuntScore"));
			// A long step lets the stunt timer run out and the text slide away, leaving it empty.
			Step(110f, 0.5f);
			Assert.Equal("", Shown(hud, "stuntScore"));
		}

		// ---- Wheels

		sealed class Rig
		{
			/// <summary>
			/// Holds the parts of one wheel rig, so the test can drive the collider and read the
			/// sounds, tyre and marks back.
			/// </summary>
			public GameObject car, wheel, tire, road;
			public VehicleParentBase vehicle;
			public WheelCollider collider;
			/// <summary>
			/// script is the wheel component and colScript the wheel-collider component. Both are
			/// typed as Component because the two package copies share no type.
			/// </summary>
			public Component script, colScript;
			public AudioSource screech, pop, hit;
			public ParticleSystem spark;
		}

		/// <summary>A car with one wheel of the given package copy: collider, wide/vertical enhance colliders,
		/// sounds, tyre, the tyre-mark prefab (and for the Zendero copy, the spark rig).</summary>
		static Rig Wheel(bool zendero)
		{
			Rig r = new Rig();
			// The vehicle copy must match the wheel copy that zendero selects.
			r.vehicle = Vehicle(zendero ? typeof(Zendero.Vehicle.VehicleParent) : typeof(global::Vehicle.Common.VehicleParent));
			r.car = r.vehicle.gameObject;
			r.car.AddComponent<Rigidbody>();
			r.vehicle.wheels = new Transform[2];
			GameObject col = Obj("WheelCollider", r.car.transform);
			r.collider = col.AddComponent<WheelCollider>();
			r.collider.radius = 0.4f;
			// Each enhance collider is a child of the wheel collider with the copy's enhance
			// component and a CapsuleCollider. The capsule is returned to be assigned below.
			CapsuleCollider Enhanced(string name)
			{
				GameObject e = Obj(name, col.transform);
				Add(e, zendero ? typeof(Zendero.Vehicle.WheelEnhance) : typeof(RvpWheelEnhance), "poppedHeight", 0.3f, "poppedRadius", 0.05f);
				return e.AddComponent<CapsuleCollider>();
			}
			// Field names differ between the copies (wideCol/vertCol against
			// wideCollider/vertCollider). grip 1.2 and poppedRadius 0.3 are the values checked
			// after a pop.
			r.colScript = Add(col, zendero ? typeof(Zendero.Vehicle.CarWheelColScript) : typeof(RvpWheelCollider),
				zendero ? "wideCol" : "wideCollider", Enhanced("Wide"), zendero ? "vertCol" : "vertCollider", Enhanced("Vert"),
				"driven", true, "width", 0.1f, "rimWidth", 0.05f, "poppedRadius", 0.3f, "grip", 1.2f);
			r.wheel = Obj("Wheel", r.car.transform);
			r.tire = Obj("Tire", r.wheel.transform);
			// The screech loops. Pop and hit are separate sources, so each can be checked for
			// playing.
			r.screech = Sound("Screech", r.wheel);
			r.screech.loop = true;
			r.pop = Sound("Pop", r.wheel);
			r.hit = Sound("Hit", r.wheel);
			r.script = Add(r.wheel, zendero ? typeof(Zendero.Vehicle.CarWheelScript) : typeof(RvpWheel),
				zendero ? "wheelCol" : "wheelCollider", r.collider, "car", r.car.transform, "screech", r.screech,
				"popSound", r.pop, "tire", r.tire.transform, "rimScrape", Clip("RimScrape"), "hitSnd", r.hit, "tireSnd", new[] { Clip("TireHit") });

			// The tyre-mark prefab is registered as a resource and also set on the static field
			// that the chosen copy reads.
			GameObject mark = Part("TireMark");
			mark.AddComponent(zendero ? typeof(Zendero.Vehicle.TireMarkScript) : typeof(global::Vehicle.Common.TireMarkScript));
			EngineHost.RegisterResource("TireMark", mark);
			if (zendero) Zendero.Common.ControlScript.tireMark = mark.transform; else VehicleParams.tireMark = mark.transform;
			// Only the Zendero wheel has a spark field; its particle system sits under a SparkRig
			// child of the car.
			if (zendero)
			{
				GameObject sparks = Obj("SparkRig", r.car.transform);
				sparks.AddComponent<Zendero.Vehicle.SparkScript>();
				r.spark = Obj("Spark", sparks.transform).AddComponent<ParticleSystem>();
				Set(r.script, "spark", r.spark);
			}
			// The road's BoxCollider is the collider the faked ground hits report; skid marks are
			// expected as children of the road.
			r.road = Obj("Road");
			r.road.AddComponent<BoxCollider>();
			return r;
		}

		/// <summary>
		/// Adds a component and sets its fields from name/value pairs in one call.
		/// </summary>
		static Component Add(GameObject go, Type type, params object[] fields) { Component c = go.AddComponent(type); Set(c, fields); return c; }

		/// <summary>
		/// Each sound starts silent and holds a clip named after it, so a playing clip's name
		/// identifies which sound fired.
		/// </summary>
		static AudioSource Sound(string name, GameObject parent)
		{
			AudioSource s = Obj(name, parent.transform).AddComponent<AudioSource>();
			s.playOnAwake = false;
			s.clip = Clip(name);
			return s;
		}

		static bool Field(object o, string name) { return Get<bool>(o, name); }

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void Wheel_SpinsSteersSkidsAndPops(bool zendero)
		{
			Rig r = Wheel(zendero);
			// a wheel without the optional wide and vertical enhance colliders starts as well
			Set(Wheel(zendero).colScript, zendero ? "wideCol" : "wideCollider", null, zendero ? "vertCol" : "vertCollider", null);
			r.collider.rpm = 300f;
			r.collider.steerAngle = 25f;
			// The 1.1 s step has no ground hit, so the next contact counts as a landing after more
			// than a second in the air. In that step, rpm 300 turns the wheel on z and steerAngle
			// sets its local yaw to 25.
			r.vehicle.spawnTime = 100f;
			Step(1.1f);
			Assert.NotEqual(0f, r.wheel.transform.localEulerAngles.z);
			Assert.Equal(25f, r.wheel.transform.localEulerAngles.y, 3);

			// landing on the road after over a second in the air, sliding sideways: the landing sound, screech and a
			// growing skid mark laid on the road
			r.vehicle.forwardSpeed = 10f;
			// A road hit with sidewaysSlip 6 makes the wheel slide.
			r.collider.groundHit = new WheelHit { collider = r.road.GetComponent<Collider>(), normal = Vector3.up, point = new Vector3(0f, 0f, 1f), sidewaysSlip = 6f };
			Step(0.2f);
			Assert.True(r.hit.isPlaying);
			Assert.Equal("TireHit", r.hit.clip.name);
			Assert.True(r.screech.isPlaying);
			Assert.True(r.screech.volume > 0f);
			// The skid mark is the road's first child. At least 18 vertices and some triangles
			// show that it grew during the 0.2 s step.
			Transform mark = r.road.transform.GetChild(0);
			Assert.True(mark.GetComponent<MeshFilter>().mesh.vertices.Length >= 18);
			Assert.NotEmpty(mark.GetComponent<MeshFilter>().mesh.triangles);

			// grip again: the mark is finished and the screech stops
			r.collider.groundHit.sidewaysSlip = 0f;
			// A second of grip lets the mark set its done flag.
			Step(1f);
			Assert.True(Field(mark.GetComponent(zendero ? typeof(Zendero.Vehicle.TireMarkScript) : typeof(global::Vehicle.Common.TireMarkScript)), "done"));
			Assert.False(r.screech.isPlaying);

			// spikes pop the tyre: rim shows, less grip, the pop sounds
			r.road.tag = "Spikes";
			r.collider.groundHit.sidewaysSlip = 6f;
			Step(0.1f);
			Assert.True(Field(r.script, "popped"));
			Assert.False(r.tire.activeSelf);
			// The collider takes the colScript's poppedRadius of 0.3, and grip drops from 1.2 to
			// 0.4.
			Assert.Equal(0.3f, r.collider.radius);
			Assert.Equal(0.4f, Get<float>(r.colScript, "grip"));
			Assert.True(r.pop.isPlaying);
			// The looping screech source now plays the rim scrape clip.
			Assert.Same(Get<AudioClip>(r.script, "rimScrape"), r.screech.clip);
			if (zendero)
			{
				Assert.True(r.spark.isPlaying);
				// The spark rig is detached from the car and placed at the hit point (0, 0, 1).
				Assert.Null(r.spark.transform.parent.parent);
				Assert.Equal(new Vector3(0f, 0f, 1f), r.spark.transform.parent.position);
			}

			// a repair re-inflates it
			r.road.tag = "Untagged";
			// FixTire arrives by SendMessage, which reaches every component on the wheel object
			// that has that method; one frame applies it.
			r.wheel.SendMessage("FixTire");
			Step();
			Assert.False(Field(r.script, "popped"));
			Assert.True(r.tire.activeSelf);
			Assert.Equal(0.4f, r.collider.radius);
			Assert.Equal(1.2f, Get<float>(r.colScript, "grip"));
		}

		// ---- Telemetry

		[Fact]
		public void Telemetry_ReportsTheBikesState()
		{
			StartGame();
			// One object carries BikeControl, the progress tracker and both telemetry readers.
			GameObject msk = Obj("MskBike");
			BikeControl control = msk.AddComponent<BikeControl>();
			control.CurrentSpeed = 30f; control.motorRPM = 4500f; control.CurrentGear = 0; control.BoostValue = 0.7f; control.DamageValue = 0.2f; control.accel = 0.9f;
			WaypointProgressTracker progress = msk.AddComponent<WaypointProgressTracker>();
			progress.progressDistance = 812f;
			MSK_Telemetry mskT = msk.AddComponent<MSK_Telemetry>();
			RaceTelemetry race = msk.AddComponent<RaceTelemetry>();
			VehicleParentBase rvp = Vehicle(typeof(BikeParent));
			rvp.oneGrounded = false; rvp.velMag = 12f; rvp.gear = 2; rvp.boost = 0.4f; rvp.damage = 0.1f; rvp.accelInput = 1f;
			RVP_Telemetry rvpT = rvp.gameObject.AddComponent<RVP_Telemetry>();
			// A reader with no BikeControl beside it returns zero and an empty gear.
			MSK_Telemetry bare = Obj("NoBike").AddComponent<MSK_Telemetry>();
			Step();

			Assert.Equal((30f, 0.5f, 4500f, 0.9f, "N", 0.7f, 0.2f), (mskT.Speed(), mskT.Rpm(), mskT.EngineRpm(), mskT.Accel(), mskT.Gear(), mskT.Boost(), mskT.Damage()));
			// The RVP reader reports velMag 12 while airborne, and the same 0.5 rpm fraction from
			// the engine pitch set in Vehicle.
			Assert.Equal((12f, 0.5f, 1f, "2", 0.4f, 0.1f), (rvpT.Speed(), rvpT.Rpm(), rvpT.Accel(), rvpT.Gear(), rvpT.Boost(), rvpT.Damage()));
			Assert.Equal((0f, "", 0f), (bare.Speed(), bare.Gear(), bare.Damage()));
			// RaceTelemetry converts 30 m/s to 108 km/h (× 3.6) and passes the tracker's
			// progressDistance through as Position.
			Assert.Equal((108f, 0.5f, "N", 0.7f, 0.2f, progress.progressDistance), (race.Speed(), race.Rpm(), race.Gear(), race.Boost(), race.Damage(), race.Position));

			// No Step follows, so the race reader computes on each call. In US units, 30 m/s gives
			// 67 mph, and a negative speed reads as 0.
			Manager.Preference.Data.Units = UIGlobals.UnitSetting.US;
			control.CurrentGear = 4;
			Assert.Equal((67f, "4"), (race.Speed(), race.Gear()));
			control.CurrentSpeed = -3f;
			Assert.Equal(0f, race.Speed());
		}

		// ---- Engine sound demo

		[Fact]
		public void EngineSound_FollowsTheArrowKeysAndSpace()
		{
			// After one Step the demo holds two AudioSources: the looping idle clip first and the
			// tick clip second.
			MotorbikeSoundDemo demo = Add<MotorbikeSoundDemo>(Obj("Motorbike"), "bikeIdle", Clip("Idle", 2f), "bikeTick", Clip("Tick", 1f));
			Step();
			AudioSource[] s = demo.GetComponents<AudioSource>();
			Assert.True(s[0].isPlaying && s[1].isPlaying && s[0].loop);
			Assert.Equal(("Idle", "Tick"), (s[0].clip.name, s[1].clip.name));
			// At rest both pitches are 0.5, and the volumes are 0.5 and 0.4.
			Sounds(s, 0.5f, 0.5f, 0.5f, 0.4f);

			EngineHost.KeyDown(KeyCode.UpArrow);   // accelerate: +0.03 a frame
			Step(0.4f);
			Sounds(s, 0.8f, 0.8f, 0.8f, 0.2f);
			EngineHost.KeyUp(KeyCode.UpArrow);     // engine brake: -0.005 a frame
			Step(0.2f);
			Sounds(s, 0.62f, 0.62f, 0.93f, 0.535f);
			EngineHost.KeyDown(KeyCode.Space);     // rev: +0.06 a frame
			Step(0.2f);
			// Revving with space lifts the base pitch past 1 while the second source falls back to
			// pitch 0.5.
			Sounds(s, 1.075f, 0.5f, 1f, 0.1f);
			EngineHost.KeyUp(KeyCode.Space);
			EngineHost.KeyDown(KeyCode.DownArrow); // brake down to idle
			// Three seconds of braking return every value to the resting set.
			Step(3f);
			Sounds(s, 0.5f, 0.5f, 0.5f, 0.4f);
		}

		/// <summary>
		/// Checks pitch and volume of both sources to three decimals, base source first.
		/// </summary>
		static void Sounds(AudioSource[] s, float basePitch, float extraPitch, float baseVolume, float extraVolume)
		{
			Assert.Equal(basePitch, s[0].pitch, 3);
			Assert.Equal(extraPitch, s[1].pitch, 3);
			Assert.Equal(baseVolume, s[0].volume, 3);
			Assert.Equal(extraVolume, s[1].volume, 3);
		}
	}
}
