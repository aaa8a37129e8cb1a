/*
 * Animates a visible wheel from its WheelCollider and draws skid marks under it. FixedUpdate spins
 * the wheel from rpm or drive input, blends sideways slip and forward skid into a smoothed slip
 * value, drives the screech sound, and grows a tire-mark mesh one vertex pair at a time while
 * skidding. When skidding ends, the mark is flagged done and released. Update sets the wheel's
 * height and camber from the ground contact, moves the extra wide and vert colliders, pops the
 * tire on a "Spikes" collider, and drives sparks and landing sounds. SparkScript follows the
 * sparkPos and sparkRot that Update writes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Zendero.Vehicle
{
	public class CarWheelScript : MonoBehaviour 
	{
		public bool doesSkid = true;
		
		/// <summary>
		/// Copied from Common.ControlScript at the start of Update and FixedUpdate; every rate and
		/// easing in this class is scaled by them.
		/// </summary>
		float delta;
		float fixedDelta;
		
		public WheelCollider wheelCol;

		/// <summary>
		/// Yaw offset between the parent and this wheel at Start. FixedUpdate adds or subtracts it
		/// from the collider's steer angle, depending on wheelScript.invert, so the model keeps
		/// that offset while steering.
		/// </summary>
		float steerDelta;
		
		public Transform car;
		
		bool skidding;
		float targetPitch = 1;
		
		/// <summary>
		/// The tire-mark object currently being extended, or null when no mark is in progress; the
		/// lists below hold working copies of its mesh data.
		/// </summary>
		Transform curMark;
		Mesh tireMesh;
		List<Vector3> tireVerts;
		List<int> tireTris;
		List<Vector2> tireuv;
		List<Color> tireCol;
		TireMarkScript curMarkScript;
		MeshFilter curMarkMesh;
		/// <summary>
		/// Counts down by fixedDelta. A new mark segment is added only when it reaches exactly 0,
		/// and it is then reset to tireMarkQuality, so that value sets the spacing between
		/// segments.
		/// </summary>
		float skidTimer;
		Transform curTireObj;
		/// <summary>
		/// Flips on each appended segment so UV pairs alternate along the mark.
		/// </summary>
		bool curuv;

		/// <summary>
		/// Vertex index of the oldest pair still used by a triangle; it advances by 2 whenever the
		/// oldest quad is dropped, so the fade ramp follows the tail.
		/// </summary>
		int alphaLength;

		bool fading;
		
		/// <summary>
		/// Smoothed skid strength; above 0.01 counts as skidding, and it is clamped to 0.5 while a
		/// mark is drawn.
		/// </summary>
		float slip;
		float dirDot = 1;
		/// <summary>
		/// Lengthwise skid contribution, reset to 0 at the start of every physics step and raised
		/// by throttle, ebrake, braking or vehicle slip.
		/// </summary>
		float forwardSkid;
		
		public AudioSource screech;
		AudioClip screechClip;

		float width;

		/// <summary>
		/// wheelRot eases toward wheelLerp at rate wheelLerpAmount * fixedDelta and is applied as a
		/// z rotation each step.
		/// </summary>
		float wheelRot;
		float wheelLerp;
		float wheelLerpAmount;
		
		CarWheelColScript wheelScript;

		WheelEnhance wideEnhance;
		WheelEnhance vertEnhance;

		[System.NonSerialized]
		public VehicleParent carScript;

		/// <summary>
		/// In Update, 1 and 2 select camber formulas; Start forces 0 on vehicles with fewer than
		/// three wheels unless singleAxle is set.
		/// </summary>
		public int suspensionType;
		public float camberFactor;

		public bool isSmooth;

		public bool popped;
		float poppedRadius;
		public Transform tire;

		/// <summary>
		/// normDir is the vehicle's velocity direction in world space; normQuat is a direction in
		/// the mark's local space, perpendicular to travel, that offsets the two edge vertices of
		/// each segment.
		/// </summary>
		Vector3 normDir;
		Vector3 normQuat;

		public ParticleSystem spark;
		SparkScript sparkScr;
		[System.NonSerialized]
		public Vector3 sparkPos;
		[System.NonSerialized]
		public Quaternion sparkRot;

		public AudioSource popSound;

		public AudioSource hitSnd;
		public AudioClip[] tireSnd;
		public AudioClip rimSnd;
		public AudioClip rimScrape;

		/// <summary>
		/// airTime grows by fixedDelta while airborne; a landing sound needs a grounded transition
		/// after more than 50 of it.
		/// </summary>
		bool wasGrounded;
		float airTime;
		
		void Start()
		{
			steerDelta = transform.parent.localEulerAngles.y - transform.localEulerAngles.y;

			tireVerts = new List<Vector3>();
			tireTris = new List<int>();
			tireuv = new List<Vector2>();
			tireCol = new List<Color>();
			
			wheelScript = wheelCol.GetComponent<CarWheelColScript>();
			
			// The enhancement components are looked up only when both extra colliders exist; every
			// later use sits behind the same check.
			if(wheelScript.wideCol && wheelScript.vertCol)
			{
				wideEnhance = wheelScript.wideCol.GetComponent<WheelEnhance>();
				vertEnhance = wheelScript.vertCol.GetComponent<WheelEnhance>();
			}
			
			carScript = car.gameObject.GetComponent<VehicleParent>();
			
			width = wheelScript.width;
			poppedRadius = wheelScript.poppedRadius;

			if (spark)
			{
				// Unparents the spark's parent object so it is not carried by the wheel's
				// rotation; SparkScript on that object follows this wheel through target instead.
				spark.transform.parent.parent = null;
				sparkScr = spark.transform.parent.GetComponent<SparkScript>();
				sparkScr.target = transform;
			}
			
			if(screech)
			{
				screechClip = screech.clip;
			}
			else
			{
				// Without a screech source, no skid marks are drawn either.
				doesSkid = false;
			}

			if(carScript.wheels.Length < 3 && !carScript.singleAxle)
			{
				suspensionType = 0;
			}
		}
		
		void FixedUpdate()
		{
			fixedDelta = Common.ControlScript.fixedDelta;
		
			skidding = false;
			skidTimer = Mathf.Max(0, skidTimer - fixedDelta);

			if(!wheelCol.isGrounded)
			{
				airTime += fixedDelta;
			}
			else
			{
				airTime = 0;
			}
			
			WheelHit wheelHit;
			wheelCol.GetGroundHit(out wheelHit);
			
			forwardSkid = 0;

			// Below 1 rpm the wheel eases toward a stop.
			if(Mathf.Abs(wheelCol.rpm) > 1)
			{
				// True when this wheel has no ebrake or the ebrake button is not held.
				if(!wheelScript.ebrake || (!carScript.ebrakeButton && wheelScript.ebrake))
				{
					// When rpm outweighs motor torque, the model follows rpm. Example: rpm 415 at
					// fixedDelta 1 gives wheelLerp = -20 * (1 * (5 - 4)) = -20.
					if(Mathf.Abs(wheelCol.rpm) > Mathf.Abs(wheelCol.motorTorque))
					{
						wheelLerp = (-wheelCol.rpm / 20.75f) * (fixedDelta * (5 - fixedDelta * 4));
						wheelLerpAmount = 0.5f;
						forwardSkid = 0;
					}
					else
					{
						// Sideways speed is under half the forward speed, so the wheel is spun
						// from motor torque and throttle.
						if(Mathf.Abs(carScript.sideSpeed) < (Mathf.Abs(carScript.forwardSpeed) * 0.5f))
						{
							// Driven wheel rolling backward under forward drive, or a manual
							// reverse gear while rolling forward; this case uses a divisor of 5
							// and half the accel constant.
							if((carScript.forwardSpeed < 0 && carScript.drive > 0 && wheelScript.driven) || (carScript.forwardSpeed > 0 && carScript.drive > 0 && carScript.gear == -1 && !carScript.autoShift && wheelScript.driven))
							{
								wheelLerp = (-wheelCol.motorTorque / (5 * (carScript.autoShift ? 1 : Mathf.Abs(carScript.gear)))) * Mathf.Abs(carScript.accelConstant * 0.5f) * (fixedDelta * (5 - fixedDelta * 4));
								wheelLerpAmount = 0.1f;
								
								if(Mathf.Abs(carScript.accelConstant) > 0.5f && wheelScript.driven)
								{
									// Throttle above 0.5 adds a forward skid. Example:
									// accelConstant 0.8 gives 20 * 0.3 = 6; any throttle of 1 or
									// more gives 10.
									forwardSkid = 20 * Mathf.Clamp(Mathf.Abs(carScript.accelConstant) - 0.5f, 0, 0.5f);
								}
							}
							else
							{
								// Airborne wheels in this case keep the previous wheelLerp.
								if(wheelCol.isGrounded)
								{
									wheelLerp = (-wheelCol.motorTorque / (3 * (carScript.autoShift ? 1 : Mathf.Abs(carScript.gear)))) * Mathf.Abs(carScript.accelConstant) * (fixedDelta * (5 - fixedDelta * 4));
									wheelLerpAmount = 0.1f;
									
									if(Mathf.Abs(carScript.accelConstant) > 0.5f && wheelScript.driven)
									{
										forwardSkid = 20 * Mathf.Clamp(Mathf.Abs(carScript.accelConstant) - 0.5f, 0, 0.5f);
									}
								}
							}
						}
						else
						{
							if(wheelCol.isGrounded)
							{
								wheelLerp = (-wheelCol.motorTorque / (3 * (carScript.autoShift ? 1 : Mathf.Abs(carScript.gear)))) * Mathf.Abs(carScript.accelConstant) * (fixedDelta * (5 - fixedDelta * 4));
								wheelLerpAmount = 0.1f;

								if(Mathf.Abs(carScript.accelConstant) > 0.5f && wheelScript.driven)
								{
									forwardSkid = 20 * Mathf.Clamp(Mathf.Abs(carScript.accelConstant) - 0.5f, 0, 0.5f);
								}
							}
						}
					}
				}
				else
				{
					wheelLerp = 0;
					wheelLerpAmount = 0.5f;
				}
			}
			else
			{
				wheelLerp = 0;
				wheelLerpAmount = 0.5f;
			}

			// An airborne driven wheel spins with throttle when that beats the current target; in
			// manual, the sign follows the gear.
			if(wheelScript.driven)
			{
				if((!wheelScript.ebrake || (!carScript.ebrakeButton && wheelScript.ebrake)) && !wheelCol.isGrounded)
				{
					wheelLerp = (Mathf.Abs(carScript.accelConstant) > Mathf.Abs(wheelLerp)) ? carScript.accelConstant * (carScript.autoShift ? 1 : Mathf.Sign(carScript.gear)) : wheelLerp;
					wheelLerpAmount = 0.5f;
				}
			}

			// A held ebrake skids in proportion to forward speed, capped at 10.
			if(carScript.ebrakeButton && wheelScript.ebrake && Mathf.Abs(carScript.forwardSpeed) > 0.01f)
			{
				forwardSkid = Mathf.Clamp(Mathf.Abs(carScript.forwardSpeed), 0, 10);
			}

			if(carScript.inWater)
			{
				// In water, airborne wheels that are undriven or have no throttle or ignition
				// drift to a stop very slowly.
				if((((carScript.accelInput == 0 || !carScript.ignition) && wheelScript.driven) || !wheelScript.driven) && !wheelCol.isGrounded)
				{
					if(!wheelScript.ebrake || (!carScript.ebrakeButton && wheelScript.ebrake))
					{
						wheelLerp = 0;
						wheelLerpAmount = 0.01f;
					}
				}
			}

			wheelRot = Mathf.Lerp(wheelRot, wheelLerp, wheelLerpAmount * fixedDelta);
			transform.Rotate(0, 0, wheelRot * fixedDelta);
			
			// Steering is applied to the model only once spawnTime passes 50.
			if(carScript.spawnTime > 50)
			{
				var e = transform.localEulerAngles;
				e.y = wheelCol.steerAngle - (steerDelta * (wheelScript.invert ? 1 : -1));
				transform.localEulerAngles = e;
			}
			
			// Hard braking on a vehicle moving faster than 0.5 skids. Example: brakeTorque 50
			// gives forwardSkid 5, capped at 10.
			if(wheelCol.brakeTorque > (70 * carScript.brake))
			{
				if(carScript.wheels.Length > 2 || carScript.singleAxle)
				{
					if(car.rigidbody.velocity.magnitude > 0.5f)
					{
						forwardSkid = Mathf.Min(wheelCol.brakeTorque * 0.1f, 10);
					}
				}
			}
	
			// Vehicle-wide slip overrides the other forward skid sources for driven wheels.
			if(carScript.slip > 0 && wheelScript.driven)
			{
				forwardSkid = carScript.slip;
			}
			
			// Each source is weighted 0.05 alone or 0.025 when both are present. Example:
			// sidewaysSlip 4 alone targets 0.2; sidewaysSlip 4 with forwardSkid 6 targets 0.1 +
			// 0.15 = 0.25.
			if(Mathf.Abs(wheelHit.sidewaysSlip) > 1 || forwardSkid > 0)
			{
				slip = Mathf.Lerp(slip, (Mathf.Clamp(Mathf.Abs(wheelHit.sidewaysSlip), 0, 10) * (0.05f - 0.025f * Mathf.Abs(System.Math.Sign(forwardSkid)))) + (forwardSkid * (0.05f - 0.025f * Mathf.Abs(System.Math.Sign(Mathf.RoundToInt(wheelHit.sidewaysSlip))))), 0.1f * fixedDelta);
			}
			else
			{
				slip = Mathf.Lerp(slip, 0, 0.1f * fixedDelta);
			}
			
			if(slip > 0.01f)
			{
				skidding = true;
			}

			if(!wheelCol.isGrounded || !doesSkid)
			{
				skidding = false;
				
				if(screech)
				{
					screech.enabled = false;
				}
			}
			else
			{
				screech.enabled = true;
			}
			
			if(skidding && skidTimer == 0)
			{
				// The mark narrows as velocity turns away from the wheel's heading, down to 0.7 of
				// width (0.3 when popped).
				dirDot = Mathf.Max(popped ? 0.3f : 0.7f, Mathf.Abs(Vector3.Dot(car.rigidbody.velocity.normalized, wheelCol.transform.forward)));
			
				normDir = carScript.norm.transform.TransformDirection(new Vector3(carScript.sideSpeed, 0, carScript.forwardSpeed));
					
				if(!screech.isPlaying)
				{
					screech.Play();
					// Starting at a random point keeps repeated screeches from sounding identical.
					screech.time = Random.Range(0, screech.clip.length);
				}
			
				slip = Mathf.Clamp(slip, 0, 0.5f);
				
				screech.enabled = true;
				screech.volume = Mathf.Lerp(screech.volume, slip * 2, Mathf.Max(0.1f, slip) * fixedDelta) * Mathf.Max(0.3f, carScript.volumeFactor * 0.9f);
				targetPitch = Mathf.Lerp(targetPitch, 0.5f + (slip * 2), 0.1f * fixedDelta);
				screech.pitch = targetPitch * Time.timeScale;

				// Starts a new mark at the bottom of the wheel, parented to the hit collider so it
				// moves with that surface.
				if(!curMark)
				{
					curTireObj = wheelHit.collider.transform;
					
					curMark = (Transform) Instantiate(Common.ControlScript.tireMark, wheelCol.transform.position + (wheelCol.transform.up * -wheelCol.radius), Quaternion.identity);

					curMark.parent = curTireObj;

					curMarkScript = curMark.GetComponent<TireMarkScript>();
					curMarkMesh = curMark.GetComponent<MeshFilter>();

					// A popped wheel uses the rim material, the rim scrape clip and the rim width;
					// the clip chosen here is compared on later segments.
					if(popped)
					{
						curMark.renderer.material = curMarkScript.rimMaterial;
						screech.clip = rimScrape;
						width = wheelScript.rimWidth;
					}
					else
					{
						curMarkScript.isSmooth = isSmooth;
						screech.clip = screechClip;
						width = wheelScript.width;
					}

					curMarkMesh.mesh = new Mesh();
					
					tireMesh = curMarkMesh.mesh;
					tireVerts = new List<Vector3>();
					tireuv = new List<Vector2>();
					tireCol = new List<Color>();
					
					normQuat = curMark.InverseTransformDirection(Quaternion.AngleAxis(90, wheelHit.normal) * normDir.normalized).normalized;

					// Each segment adds a vertex pair either side of the contact point, 0.02 above
					// it along the normal and offset by plus and minus width * dirDot, with a
					// small otherVelocity term added.
					tireVerts.Add(((carScript.otherVelocity) * 0.01f) * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + (wheelHit.normal * 0.02f)) + normQuat * width * dirDot);
					tireVerts.Add(((carScript.otherVelocity) * 0.01f) * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + (wheelHit.normal * 0.02f)) + normQuat * -width * dirDot);
					tireuv.Add(new Vector2(0, 0));
					tireuv.Add(new Vector2(1, 1));
					
					tireCol.Add(new Color(255, 255, 255, slip));
					tireCol.Add(new Color(255, 255, 255, slip));
					
					curuv = true;
				}
				else
				{
					normQuat = curMark.InverseTransformDirection(Quaternion.AngleAxis(90, wheelHit.normal) * normDir.normalized).normalized;
				
					// A clip that no longer matches the popped state ends this mark, so the next
					// one starts with the right material and sound.
					if((popped && screech.clip != rimScrape) || (!popped && screech.clip == rimScrape))
					{
						skidding = false;
					}

					// Changing surface or exceeding ten times the length limit ends the mark.
					// Example: tireMarkLength 20 is raised to 30, so the limit is 300 pairs.
					if(curTireObj != wheelHit.collider.transform || (tireVerts.Count * 0.5f) > (Mathf.Max(Common.ControlScript.tireMarkLength, 30) * 10))
					{
						skidding = false;
					}

					tireVerts = new List<Vector3>();
					tireTris = new List<int>();
					tireuv = new List<Vector2>();
					// Reads the current mesh back, so the lists match what is drawn before the new
					// pair is appended.
					tireVerts = tireMesh.vertices.ToList<Vector3>();
					tireTris = tireMesh.triangles.ToList<int>();
					tireuv = tireMesh.uv.ToList<Vector2>();
					tireCol = tireMesh.colors.ToList<Color>();
					
					tireVerts.Add(((carScript.otherVelocity) * 0.01f) * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + (wheelHit.normal * 0.02f)) + normQuat * width * dirDot);
					tireVerts.Add(((carScript.otherVelocity) * 0.01f) * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + (wheelHit.normal * 0.02f)) + normQuat * -width * dirDot);
					
					// Two triangles join the previous pair (Count-4, Count-3) to the new pair
					// (Count-2, Count-1) to form one quad.
					tireTris.Add(tireVerts.Count - 2);
					tireTris.Add(tireVerts.Count - 4);
					tireTris.Add(tireVerts.Count - 3);
					
					tireTris.Add(tireVerts.Count - 2);
					tireTris.Add(tireVerts.Count - 3);
					tireTris.Add(tireVerts.Count - 1);
					
					if(!curuv)
					{
						tireuv.Add(new Vector2(0, 0));
						tireuv.Add(new Vector2(1, 1));
						
						curuv = true;
					}
					else
					{
						tireuv.Add(new Vector2(0, 1));
						tireuv.Add(new Vector2(1, 0));
						
						curuv = false;
					}
					
					tireCol.Add(new Color(255, 255, 255, slip));
					tireCol.Add(new Color(255, 255, 255, slip));
					
					// Fading begins ten pairs before the trim limit. Example: a limit of 30 starts
					// it after 20 pairs.
					if((tireVerts.Count * 0.5f) > (Mathf.Max(Common.ControlScript.tireMarkLength, 30) - 10))
					{
						fading = true;
					}
					
					// Caps alpha on the 22 vertices from alphaLength in steps from 0 up to 0.45,
					// so the tail of the mark fades out.
					if(fading)
					{
						tireCol[alphaLength] = new Color(255, 255, 255, Mathf.Min(0, tireCol[alphaLength].a));
						tireCol[alphaLength + 1] = new Color(255, 255, 255, Mathf.Min(0, tireCol[alphaLength + 1].a));

						tireCol[alphaLength + 2] = new Color(255, 255, 255, Mathf.Min(0.01f, tireCol[alphaLength + 2].a));
						tireCol[alphaLength + 3] = new Color(255, 255, 255, Mathf.Min(0.01f, tireCol[alphaLength + 3].a));

						tireCol[alphaLength + 4] = new Color(255, 255, 255, Mathf.Min(0.05f, tireCol[alphaLength + 4].a));
						tireCol[alphaLength + 5] = new Color(255, 255, 255, Mathf.Min(0.05f, tireCol[alphaLength + 5].a));

						tireCol[alphaLength + 6] = new Color(255, 255, 255, Mathf.Min(0.1f, tireCol[alphaLength + 6].a));
						tireCol[alphaLength + 7] = new Color(255, 255, 255, Mathf.Min(0.1f, tireCol[alphaLength + 7].a));

						tireCol[alphaLength + 8] = new Color(255, 255, 255, Mathf.Min(0.15f, tireCol[alphaLength + 8].a));
						tireCol[alphaLength + 9] = new Color(255, 255, 255, Mathf.Min(0.15f, tireCol[alphaLength + 9].a));

						tireCol[alphaLength + 10] = new Color(255, 255, 255, Mathf.Min(0.2f, tireCol[alphaLength + 10].a));
						tireCol[alphaLength + 11] = new Color(255, 255, 255, Mathf.Min(0.2f, tireCol[alphaLength + 11].a));

						tireCol[alphaLength + 12] = new Color(255, 255, 255, Mathf.Min(0.25f, tireCol[alphaLength + 12].a));
						tireCol[alphaLength + 13] = new Color(255, 255, 255, Mathf.Min(0.25f, tireCol[alphaLength + 13].a));

						tireCol[alphaLength + 14] = new Color(255, 255, 255, Mathf.Min(0.3f, tireCol[alphaLength + 14].a));
						tireCol[alphaLength + 15] = new Color(255, 255, 255, Mathf.Min(0.3f, tireCol[alphaLength + 15].a));

						tireCol[alphaLength + 16] = new Color(255, 255, 255, Mathf.Min(0.35f, tireCol[alphaLength + 16].a));
						tireCol[alphaLength + 17] = new Color(255, 255, 255, Mathf.Min(0.35f, tireCol[alphaLength + 17].a));

						tireCol[alphaLength + 18] = new Color(255, 255, 255, Mathf.Min(0.4f, tireCol[alphaLength + 18].a));
						tireCol[alphaLength + 19] = new Color(255, 255, 255, Mathf.Min(0.4f, tireCol[alphaLength + 19].a));

						tireCol[alphaLength + 20] = new Color(255, 255, 255, Mathf.Min(0.45f, tireCol[alphaLength + 20].a));
						tireCol[alphaLength + 21] = new Color(255, 255, 255, Mathf.Min(0.45f, tireCol[alphaLength + 21].a));
					}

					// Past the length limit, the oldest quad's six indices are dropped; its
					// vertices stay in the arrays and alphaLength moves past them.
					if((tireVerts.Count * 0.5f) > Mathf.Max(Common.ControlScript.tireMarkLength, 30))
					{
						tireTris.RemoveAt(0);
						tireTris.RemoveAt(0);
						tireTris.RemoveAt(0);
						tireTris.RemoveAt(0);
						tireTris.RemoveAt(0);
						tireTris.RemoveAt(0);
						alphaLength += 2;
					}
				}
				
				// Writes the lists back to the mesh and restarts the spacing timer.
				if(tireVerts.Count > 0)
				{
					tireMesh.vertices = tireVerts.ToArray();
					tireMesh.triangles = tireTris.ToArray();
					tireMesh.uv = tireuv.ToArray();
					tireMesh.colors = tireCol.ToArray();
					tireMesh.RecalculateNormals();
				
					skidTimer = Common.ControlScript.tireMarkQuality;
				}
			}
			
			// Between segments, the newest pair slides to the current contact so the mark's
			// leading edge tracks the wheel.
			if(skidding && skidTimer > 0 && tireVerts.Count > 2 && wheelCol.isGrounded && curMark)
			{
				tireMesh = curMarkMesh.mesh;
				
				tireVerts[tireVerts.Count - 2] = ((carScript.otherVelocity) * 0.01f) * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + normDir * 0.02f * fixedDelta + (wheelHit.normal * 0.02f)) + normQuat * width * dirDot;
				tireVerts[tireVerts.Count - 1] = ((carScript.otherVelocity) * 0.01f) * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + normDir * 0.02f * fixedDelta + (wheelHit.normal * 0.02f)) + normQuat * -width * dirDot;
				
				tireMesh.vertices = tireVerts.ToArray();
				tireMesh.RecalculateNormals();
				tireMesh.RecalculateBounds();
			}
			
			// Ends the current mark: it is flagged done and released, all mark state is reset, and
			// the screech is silenced.
			if(!skidding && curMark)
			{
				curMarkScript.done = true;
				curMark = null;
				curTireObj = null;
				tireMesh = null;
				tireVerts.Clear();
				tireTris.Clear();
				tireuv.Clear();
				tireCol.Clear();
				skidTimer = 0;
				curuv = false;
				alphaLength = 0;
				fading = false;
				
				screech.volume = 0;
				screech.enabled = false;
				screech.pitch = Time.timeScale;
				targetPitch = Time.timeScale;
				
				screech.Stop();
			}

			// Clears leftover mark data when no mark object remains.
			if(!skidding && !curMark && (tireVerts.Count > 0))
			{
				curTireObj = null;
				tireVerts.Clear();
				tireTris.Clear();
				tireuv.Clear();
				tireCol.Clear();
				skidTimer = 0;
				curuv = false;
				alphaLength = 0;
				fading = false;
				
				screech.volume = 0;
				screech.enabled = false;
				screech.pitch = Time.timeScale;
				targetPitch = Time.timeScale;
				
				screech.Stop();
			}
		}
		
		void Update()
		{
			delta = Common.ControlScript.delta;

			RaycastHit raycastHit;
			Ray xRay = new Ray();
			
			var lPos = transform.localEulerAngles;
			// Camber comes from wheelScript.camber each frame, and the suspension cases below
			// update that value.
			lPos.x = wheelScript.camber;
			transform.localEulerAngles = lPos;
			
			xRay.origin = wheelCol.transform.position;
			xRay.direction = -wheelCol.transform.up;
			
			WheelHit wheelHit;
			
			if(wheelCol.GetGroundHit(out wheelHit))
			{
				if(wheelHit.collider.transform.tag == "Spikes" && !popped && tire)
				{
					PopTire();
				}
				
				// Places the model on the ground along the collider's down ray. Example: hit
				// distance 0.6 with radius 0.4 gives local y = -0.2; the result is never above 0.
				if(wheelHit.collider.Raycast(xRay, out raycastHit, wheelCol.suspensionDistance + wheelCol.radius))
				{
					lPos = transform.localPosition;
					lPos.y = Mathf.Min(0, -(raycastHit.distance - wheelCol.radius));
					transform.localPosition = lPos;
				}

				if(spark)
				{
					// Sparks show only for a popped wheel that is skidding and moving.
					if(popped && skidding)
					{
						if(Mathf.Abs(carScript.forwardSpeed) > 0 || Mathf.Abs(carScript.sideSpeed) > 0)
						{
							sparkPos = wheelHit.point;
							sparkRot = Quaternion.LookRotation(carScript.otherVelocity.normalized + carScript.norm.TransformDirection(new Vector3(carScript.sideSpeed, 0, carScript.forwardSpeed)).normalized, wheelCol.transform.up);
							// Spark lifetime and emission grow with screech volume and forward
							// speed; emission never falls below 30.
							spark.startLifetime = screech.volume * Mathf.Min(2, Mathf.Abs(carScript.forwardSpeed * 0.1f));
							spark.emissionRate = Mathf.Max(30, 200 * screech.volume * Mathf.Min(1, Mathf.Abs(carScript.forwardSpeed * 0.1f)));
						
							if(!spark.isPlaying)
							{
								spark.Play();
							}
						}
						else
						{
							if(!spark.isStopped)
							{
								spark.Stop();
								spark.Clear();
							}
						}
					}
					else
					{
						if(!spark.isStopped)
						{
							spark.Stop();
							spark.Clear();
						}
					}
				}
			}
			else
			{
				lPos = transform.localPosition;
				// In the air, the model eases toward full suspension extension.
				lPos.y = Mathf.Lerp(transform.localPosition.y, -wheelCol.suspensionDistance, 0.05f * delta);
				transform.localPosition = lPos;

				if(spark)
				{
					if(!spark.isStopped)
					{
						spark.Stop();
					}
				}
			}
			
			switch(suspensionType)
			{
				case(1):
					// Example: suspensionDistance 0.2, local y -0.1 and camberFactor 0 give 0.3 *
					// 40 - 20 = -8 degrees.
					wheelScript.camber = ((wheelCol.suspensionDistance - transform.localPosition.y) * (40 + (camberFactor))) - (20 + (camberFactor));
					break;
				case(2):
					// Example: the same inputs give 0.3 * -30 + 15 = 6 degrees.
					wheelScript.camber = ((wheelCol.suspensionDistance - transform.localPosition.y) * -30) + 15;
					break;
			}
			
			if(wheelScript.wideCol && wheelScript.vertCol)
			{
				lPos = wheelScript.wideCol.transform.localPosition;
				lPos.y = transform.localPosition.y;
				wheelScript.wideCol.transform.localPosition = lPos;
				
				lPos = wheelScript.vertCol.transform.localPosition;
				// Keeps vertCol's centre half its height up along the cambered wheel axis.
				lPos.x = transform.localPosition.x - Mathf.Sin(wheelScript.camber * Mathf.Deg2Rad) * (wheelScript.vertCol.height * 0.5f);
				lPos.y = transform.localPosition.y + Mathf.Cos(wheelScript.camber * Mathf.Deg2Rad) * (wheelScript.vertCol.height * 0.5f);
				wheelScript.vertCol.transform.localPosition = lPos;
			}

			// Plays only on the first grounded frame after a long enough airtime.
			if(wheelCol.isGrounded && !wasGrounded && hitSnd && airTime > 50)
			{
				if(popped)
				{
					hitSnd.clip = rimSnd;
				}
				else
				{
					hitSnd.clip = tireSnd[Random.Range(0, tireSnd.Length)];
				}

				hitSnd.Play();
				// Volume is derived before volumeFactor scales it, so pitch ignores volumeFactor.
				// Example: velMag 5 gives volume 0.35 and pitch 0.74 at timeScale 1.
				hitSnd.volume = Mathf.Clamp01(carScript.velMag * 0.1f) * 0.7f;
				hitSnd.pitch = 0.6f + (hitSnd.volume * 0.4f * Time.timeScale);
				hitSnd.volume *= carScript.volumeFactor;
			}

			wasGrounded = wheelCol.isGrounded;
		}
		
		/// <summary>
		/// Runs at most once per pop, and only when a tire model and pop sound exist. It shrinks
		/// the collider, swaps in the enhancement's popped sizes, zeroes their bounciness, cuts
		/// grip to 0.4 and hides the tire model.
		/// </summary>
		void PopTire()
		{
			if(popped == false && tire && popSound)
			{
				popped = true;
				
				wheelCol.radius = poppedRadius;

				if(wheelScript.wideCol && wheelScript.vertCol)
				{
					wheelScript.wideCol.height = wideEnhance.poppedHeight;
					wheelScript.vertCol.height = vertEnhance.poppedHeight;
					wheelScript.wideCol.radius = wideEnhance.poppedRadius;
					wheelScript.vertCol.radius = vertEnhance.poppedRadius;
					var lPos = wheelScript.vertCol.transform.localPosition;
					lPos.y = poppedRadius * 0.5f;
					wheelScript.vertCol.transform.localPosition = lPos;
					
					wideEnhance.Start();
					vertEnhance.Start();

					wideEnhance.mat.bounciness = 0;
					vertEnhance.mat.bounciness = 0;
				}
				
				wheelScript.grip = 0.4f;
				wheelScript.sideGrip = 0.4f;
				
				tire.gameObject.SetActive(false);
				
				skidding = false;

				popSound.Play();
				popSound.pitch = Time.timeScale;
				popSound.volume = carScript.volumeFactor;
			}
		}
		
		/// <summary>
		/// Undoes PopTire using the initial radius and grip stored on wheelScript; the extra
		/// colliders take the wheel width as radius and heights derived from the restored radius.
		/// </summary>
		void FixTire()
		{
			if(popped && tire)
			{
				popped = false;
				
				wheelCol.radius = wheelScript.initialRadius;

				if(wheelScript.wideCol && wheelScript.vertCol)
				{
					wheelScript.wideCol.radius = wheelScript.width;
					wheelScript.vertCol.radius = wheelScript.width;
					wheelScript.wideCol.height = wheelCol.radius * 2;
					wheelScript.vertCol.height = wheelCol.radius;
					var lPos = wheelScript.vertCol.transform.localPosition;
					lPos.y = wheelCol.radius * 0.5f;
					wheelScript.vertCol.transform.localPosition = lPos;
					
					wideEnhance.Start();
					vertEnhance.Start();
					
					wideEnhance.mat.bounciness = 0.5f;
					vertEnhance.mat.bounciness = 0.5f;
				}
				
				wheelScript.grip = wheelScript.initialGrip;
				wheelScript.sideGrip = wheelScript.initialSideGrip;
				
				tire.gameObject.SetActive(true);
				
				skidding = false;
			}
		}
	}
}
