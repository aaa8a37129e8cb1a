/*
 * Turns a WheelCollider and its RvpWheelCollider companion into a visible wheel with skid effects.
 * Each fixed step works out a visual spin rate, a steer angle and a smoothed slip value; the slip
 * drives the screech AudioSource and grows a tire-mark mesh strip under the contact point, which
 * is kept in lists carried from one step to the next. Each frame places the wheel at the
 * suspension height, sets camber for suspension types 1 and 2, moves the wide and vertical enhance
 * colliders, and plays a landing sound. Start caches the components every later method uses.
 * Driving over ground tagged "Spikes" calls PopTire, which swaps in the popped radius, lower grip
 * and rim visuals; FixTire restores the initial values.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Vehicle.Common
{
	public class RvpWheel : MonoBehaviour {

		float delta;
		float fixedDelta;

		public WheelCollider wheelCollider;

		/// <summary>
		/// Yaw offset between the parent and this wheel, captured in Start and applied to
		/// steerAngle each fixed step so the visual wheel keeps its starting yaw.
		/// </summary>
		float steerDelta;
		public Transform car;

		bool skidding;

		//	These are the Tire Marks that will be imprinted on streets whenever a wheel is skidding
		Transform curMark;
		Mesh tireMesh;
		List<Vector3> tireVerts;
		List<int> tireTris;
		List<Vector2> tireuv;
		List<Color> tireCol;
		TireMarkScript curMarkScript;
		MeshFilter curMarkMesh;

		/// <summary>
		/// Counts down by fixedDelta; a new vertex pair is added only when it reaches exactly 0,
		/// and it is then reset to VehicleParams.tireMarkQuality.
		/// </summary>
		float skidTimer;
		Transform curTireObj;
		/// <summary>
		/// Alternates each vertex pair so the UVs flip along the strip.
		/// </summary>
		bool curuv;
		/// <summary>
		/// Index of the oldest vertex still in the strip's triangles; it advances by one pair each
		/// time the oldest quad is dropped, so the fade ramp follows the tail.
		/// </summary>
		int alphaLength;
		bool fading;
		
		public bool doesSkid = true;	//In case there's a wheel that doesn't skid
		
		/// <summary>
		/// Smoothed skid strength; above 0.01 the wheel counts as skidding, and while marks are
		/// drawn it is clamped to 0..0.5.
		/// </summary>
		float slip;
		public AudioSource screech;
		AudioClip screechClip;
		float width;

		/// <summary>
		/// Longitudinal skid from wheelspin, the e-brake, braking or vehicle slip; reset to 0 every
		/// fixed step, and later sources overwrite earlier ones.
		/// </summary>
		float forwardSkid;

		/// <summary>
		/// wheelRot is the current visual spin rate; it eases toward wheelLerp at a rate of
		/// wheelLerpAmount.
		/// </summary>
		float wheelRot;
		float wheelLerp;
		float wheelLerpAmount;

		RvpWheelCollider rvpWheelCollider;

		RvpWheelEnhance wideEnhance;
		RvpWheelEnhance vertEnhance;

		[System.NonSerialized]
		public VehicleParent vehicleParent;

		/// <summary>
		/// Start forces this to 0 for vehicles with fewer than three wheels unless they are flagged
		/// singleAxle.
		/// </summary>
		public int suspensionType;	//0 = normal suspension, 1 = modified suspension (adds camber based on ride height), 2 = solid axle suspension (Cambered based on ride height)
		public float camberFactor;

		public bool isSmooth;	//Is this tire smooth?
		public bool popped;	//Is this tire popped?
		float poppedRadius;

		public Transform tire;

		Vector3 normDir;
		/// <summary>
		/// Despite the name, this is a vector: the mark-local axis across the direction of travel,
		/// used to offset the two edge vertices of the strip.
		/// </summary>
		Vector3 normQuat;

		float targetPitch = 1;

		public AudioSource popSound;
		public AudioSource hitSnd;

		public AudioClip[] tireSnd;
		public AudioClip rimSnd;
		/// <summary>
		/// How closely velocity lines up with the wheel's forward, floored at 0.7 (0.3 when
		/// popped); it scales the mark width, so marks get narrower when sliding sideways.
		/// </summary>
		float dirDot = 1;

		public AudioClip rimScrape;

		bool wasGrounded;
		/// <summary>
		/// Sums fixedDelta while airborne; the landing sound in Update needs it above 50.
		/// </summary>
		float airTime;

	    void Start () {
	    	steerDelta = transform.parent.localEulerAngles.y - transform.localEulerAngles.y;

			tireVerts = new List<Vector3>();
			tireTris = new List<int>();
			tireuv = new List<Vector2>();
			tireCol = new List<Color>();

			// Both wheelCollider and car must carry the components fetched here; later methods use
			// them without null checks.
			rvpWheelCollider = wheelCollider.GetComponent<RvpWheelCollider>();

			// The enhance components are fetched only when both colliders exist; PopTire and
			// FixTire test the same condition before touching them.
			if(rvpWheelCollider.wideCollider && rvpWheelCollider.vertCollider)
			{
				wideEnhance = rvpWheelCollider.wideCollider.GetComponent<RvpWheelEnhance>();
				vertEnhance = rvpWheelCollider.vertCollider.GetComponent<RvpWheelEnhance>();
			}

			vehicleParent = car.gameObject.GetComponent<VehicleParent>();

			width = rvpWheelCollider.width;
			poppedRadius = rvpWheelCollider.poppedRadius;

			//Sets up the Screech AudioClip; without a screech source the wheel doesn't skid.
			if(screech)
			{
				screechClip = screech.clip;
			}
			else
			{
				// Because a wheel without a screech source never skids, the code that sets up
				// marks can use screech freely.
				doesSkid = false;
			}

			if(vehicleParent.wheels.Length < 3 && !vehicleParent.singleAxle)
			{
				suspensionType = 0;
			}
	    }

		void FixedUpdate () {
			fixedDelta = VehicleTiming.fixedDelta;

			//Timers
			skidding = false;
			// Clamped at 0 so the exact equality test that gates adding new vertices can be met.
			skidTimer = Mathf.Max(0, skidTimer - fixedDelta);

			//Air Time
			if(!wheelCollider.isGrounded)
			{
				airTime += fixedDelta;
			}
			else
			{
				airTime = 0;
			}

			//Colliders
			WheelHit wheelHit;
			// The return value is ignored, so wheelHit is default when airborne; its collider is
			// only read while skidding, which is forced off when not grounded.
			wheelCollider.GetGroundHit(out wheelHit);

			forwardSkid = 0;

			//Wheel Spin
			if(Mathf.Abs(wheelCollider.rpm) > 1)
			{
				// True unless this is an e-brake wheel and the e-brake button is held, in which
				// case the wheel's visual spin is stopped.
				if(!rvpWheelCollider.ebrake || (!vehicleParent.ebrakeButton && rvpWheelCollider.ebrake))
				{
					if(Mathf.Abs(wheelCollider.rpm) > Mathf.Abs(wheelCollider.motorTorque))
					{
						// Spin follows the real rpm. With fixedDelta 1 the step factor is
						// 1*(5-4)=1, so rpm 415 gives a target of -20.
						wheelLerp = -(wheelCollider.rpm/20.75f) * (fixedDelta * (5-fixedDelta*4));
						wheelLerpAmount = 0.5f;
											
						//This wheel is slipping because it is spinning!
						forwardSkid = 0;
					}
					else
					{
						bool reversing = false;

						// The reverse case is checked only when sideways speed is under half the
						// forward speed, so a sliding car is not treated as reversing.
						if(Mathf.Abs(vehicleParent.sideSpeed) < Mathf.Abs(vehicleParent.forwardSpeed)*0.5f)
						{
							// Covers rolling backward while driving forward, or rolling forward in
							// reverse gear with manual shifting, for driven wheels only.
							if(vehicleParent.forwardSpeed < 0 && vehicleParent.drive > 0 && rvpWheelCollider.driven || vehicleParent.forwardSpeed > 0 && vehicleParent.drive > 0 && vehicleParent.gear == -1 && !vehicleParent.autoShift && rvpWheelCollider.driven)
							{
								wheelLerp = -wheelCollider.motorTorque / (5 * (vehicleParent.autoShift ? 1 : Mathf.Abs(vehicleParent.gear))) * Mathf.Abs(vehicleParent.accelConstant*0.5f) * (fixedDelta * (5-fixedDelta*4));
								wheelLerpAmount = 0.1f;

								if(Mathf.Abs(vehicleParent.accelConstant) > 0.5f && rvpWheelCollider.driven)
								{
									// Gives 0..10; for example an accelConstant of 0.8 gives
									// 20*0.3=6.
									forwardSkid = 20 * Mathf.Clamp(Mathf.Abs(vehicleParent.accelConstant)-0.5f, 0, 0.5f);
								}

								reversing = true;
							}
						}

						// If the wheel is airborne and not reversing, wheelLerp and
						// wheelLerpAmount keep their previous values unless the airborne block
						// below replaces them.
						if(!reversing && wheelCollider.isGrounded)
						{
							wheelLerp = -wheelCollider.motorTorque / (3 * (vehicleParent.autoShift ? 1 : Mathf.Abs(vehicleParent.gear))) * Mathf.Abs(vehicleParent.accelConstant) * (fixedDelta * (5-fixedDelta*4));
							wheelLerpAmount = 0.1f;

							if(Mathf.Abs(vehicleParent.accelConstant) > 0.5f && rvpWheelCollider.driven)
							{
								forwardSkid = 20 * Mathf.Clamp(Mathf.Abs(vehicleParent.accelConstant)-0.5f, 0, 0.5f);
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
				//Wheels are not moving. How sad.
				wheelLerp = 0;
				wheelLerpAmount = 0.5f;
			}

			//Wheel Move
			if(rvpWheelCollider.driven && !wheelCollider.isGrounded)
			{
				if(!rvpWheelCollider.ebrake || (!vehicleParent.ebrakeButton && rvpWheelCollider.ebrake))
				{
					// A driven airborne wheel spins at accelConstant, signed by gear direction
					// under manual shifting, whenever that is larger than the current target.
					wheelLerp = Mathf.Abs(vehicleParent.accelConstant) > Mathf.Abs(wheelLerp) ? vehicleParent.accelConstant * (vehicleParent.autoShift?1:Mathf.Sign(vehicleParent.gear)) : wheelLerp;
					wheelLerpAmount = 0.5f;
				}
				
			}

			if(vehicleParent.ebrakeButton && rvpWheelCollider.ebrake && Mathf.Abs(vehicleParent.forwardSpeed) > 0.01f)
			{
				// The e-brake skid grows with forward speed and is capped at 10, replacing any
				// wheelspin skid.
				forwardSkid = Mathf.Clamp(Mathf.Abs(vehicleParent.forwardSpeed), 0, 10);
			}

			//Let the wheel spin freely when inWater
			if(vehicleParent.inWater && !wheelCollider.isGrounded)
			{
				// In water with no ground contact, undriven wheels, or driven ones with no
				// throttle or ignition, coast to a stop at a slow easing rate.
				if((vehicleParent.accelInput == 0 || !vehicleParent.ignition) && rvpWheelCollider.driven || !rvpWheelCollider.driven)
				{
					if(!rvpWheelCollider.ebrake || (!vehicleParent.ebrakeButton && rvpWheelCollider.ebrake))
					{
						wheelLerp = 0;
						wheelLerpAmount = 0.01f;
					}
				}
				
			}

			//Perform the wheel spin
			wheelRot = Mathf.Lerp(wheelRot, wheelLerp, wheelLerpAmount * fixedDelta);
			// Mathf.Lerp clamps its t, so wheelLerpAmount*fixedDelta above 1 snaps straight to the
			// target.
			transform.Rotate(0, 0, wheelRot * fixedDelta);

			//Wheel turn
			if(vehicleParent.spawnTime > 50)
			{
				Vector3 angle = transform.localEulerAngles;
				angle.y = wheelCollider.steerAngle - steerDelta * (rvpWheelCollider.invert?1:-1);
				transform.localEulerAngles = angle;
			}


			//Brake Skid (adds skid to the wheel being braked. THIS DOES NOT APPLY TO HANDBRAKE SKIDDING!
			if(wheelCollider.brakeTorque > 70 * vehicleParent.brake)
			{
				if(vehicleParent.wheels.Length > 2 || vehicleParent.singleAxle)	//It won't effect 2-wheelers to add a brake skid factor
				{
					if(car.rigidbody.velocity.magnitude > 0.5f)
					{
						forwardSkid = Mathf.Min(wheelCollider.brakeTorque * 0.1f, 10);
					}
				}
			}

			//Slip to Skid (applies slip to this individual wheel)
			if(vehicleParent.slip > 0 && rvpWheelCollider.driven)
			{
				forwardSkid = vehicleParent.slip;
			}

			//Skid and Screech
			if(Mathf.Abs(wheelHit.sidewaysSlip) > 1 || forwardSkid > 0)
			{
				// Each source is weighted 0.05 when alone and 0.025 when both are present. For
				// example, sidewaysSlip 4 with forwardSkid 6 targets 0.1+0.15=0.25, while
				// sidewaysSlip 4 alone targets 0.2. The forward term is halved only if
				// sidewaysSlip rounds to a non-zero value.
				slip = Mathf.Lerp(slip, Mathf.Clamp(Mathf.Abs(wheelHit.sidewaysSlip), 0, 10) * (0.05f-0.025f*Mathf.Abs(System.Math.Sign(forwardSkid)) ) + forwardSkid * (0.05f-0.025f*Mathf.Abs(System.Math.Sign(Mathf.RoundToInt(wheelHit.sidewaysSlip))) ), 0.1f * fixedDelta);
			}
			else
			{
				slip = Mathf.Lerp(slip, 0, 0.1f * fixedDelta);
			}

			if(slip > 0.01f) skidding = true;

			if(!wheelCollider.isGrounded || !doesSkid)
			{
				skidding = false;
				if(screech)
				{
					screech.enabled = false;
				}
			}
			else
			{
				// This branch runs only when doesSkid is true, which Start allows only when
				// screech is set.
				screech.enabled = true;
			}

			//If a tire should leave a mark, this section of the script is where it is all handled.
			if(skidding && skidTimer == 0)
			{
				//Mesh for the skidmarks
				dirDot = Mathf.Max(popped?0.3f:0.7f, Mathf.Abs(Vector3.Dot(car.rigidbody.velocity.normalized, wheelCollider.transform.forward)));
				normDir = vehicleParent.norm.transform.TransformDirection(new Vector3(vehicleParent.sideSpeed, 0, vehicleParent.forwardSpeed));

				if(!screech.isPlaying)	//Restart the Screech Sound if it isn't playing
				{
					screech.Play();
					// Starting at a random point keeps repeated screeches from sounding identical.
					screech.time = Random.Range(0, screech.clip.length);
				}

				slip = Mathf.Clamp(slip, 0, 0.5f);

				screech.enabled = true;
				screech.volume = Mathf.Lerp(screech.volume, slip*2, Mathf.Max(0.1f, slip)*fixedDelta) * Mathf.Max(0.3f, vehicleParent.volumeFactor*0.9f);
				// The pitch eases toward 0.5+slip*2, so the maximum slip of 0.5 aims for 1.5,
				// scaled by timeScale.
				targetPitch = Mathf.Lerp(targetPitch, 0.5f + slip*2, 0.1f * fixedDelta);
				screech.pitch = targetPitch * Time.timeScale;

				//Instantiate the Skidmarks and create the meshes for markings
				if(!curMark)
				{
					curTireObj = wheelHit.collider.transform;
					// A new mark is spawned at the bottom of the wheel and parented to the object
					// being driven on, so the mark moves with that object.
					curMark = Object.Instantiate(VehicleParams.tireMark, wheelCollider.transform.position + wheelCollider.transform.up * -wheelCollider.radius, Quaternion.identity) as Transform;
					
					curMark.parent = curTireObj;

					curMarkScript = curMark.GetComponent<TireMarkScript>();
					curMarkMesh = curMark.GetComponent<MeshFilter>();

					//Add rim effects if this tire is popped
					if(popped)
					{
						curMark.renderer.material = curMarkScript.rimMaterial;

						// The clip chosen here records whether the mark began popped; the append
						// branch compares it to end the mark if the tire pops or is fixed
						// mid-skid.
						screech.clip = rimScrape;

						width = rvpWheelCollider.rimWidth;
					}
					else
					{
						curMarkScript.isSmooth = isSmooth;

						screech.clip = screechClip;

						width = rvpWheelCollider.width;
					}
					
					// The first step adds only one vertex pair and no triangles; a quad appears
					// once the second pair is added.
					curMarkMesh.mesh = new Mesh();
					tireMesh = curMarkMesh.mesh;
					
					tireVerts = new List<Vector3>();
					tireuv = new List<Vector2>();
					tireCol = new List<Color>();

					// Travel direction rotated 90° about the surface normal, expressed in the
					// mark's local space.
					normQuat = curMark.InverseTransformDirection(Quaternion.AngleAxis(90, wheelHit.normal) * normDir.normalized).normalized;

					// Each edge vertex is the hit point lifted 0.02 along the normal, shifted by
					// ±width*dirDot across travel, plus a small otherVelocity term.
					tireVerts.Add(vehicleParent.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + wheelHit.normal * 0.02f) + (normQuat * width * dirDot));
					tireVerts.Add(vehicleParent.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + wheelHit.normal * 0.02f) + (normQuat * -width * dirDot));
					
					tireuv.Add(new Vector2(0, 0));
					tireuv.Add(new Vector2(1, 1));

					// Alpha carries the current slip, so harder skids leave darker marks.
					tireCol.Add(new Color(255,255,255,slip));
					tireCol.Add(new Color(255,255,255,slip));

					curuv = true;
				}
				else
				{
					normQuat = curMark.InverseTransformDirection(Quaternion.AngleAxis(90, wheelHit.normal) * normDir.normalized).normalized;

					//The skid marks from smooth tires doesn't appear on rims or cut off tires, ignore if that happens!
					if((popped && screech.clip != rimScrape) || (!popped && screech.clip == rimScrape))
					{
						skidding = false;
					}

					//Switching objects will break the skidmarks because if it switched objects, the object the tire marks are currently tracking doesn't exist anymore. So stop skidding in this case.
					if(curTireObj != wheelHit.collider.transform || tireVerts.Count*0.5f > Mathf.Max(VehicleParams.tireMarkLength, 30) * 10)
					{
						skidding = false;
					}

					//This stuff is to get around the problem of being unable to add new vertices
					tireVerts = new List<Vector3>();
					tireTris = new List<int>();
					tireuv = new List<Vector2>();
					tireVerts = tireMesh.vertices.ToList<Vector3>();
					tireTris = tireMesh.triangles.ToList<int>();
					tireuv = tireMesh.uv.ToList<Vector2>();
					tireCol = tireMesh.colors.ToList<Color>();

					//This is where it starts to get unbearably annoying to know how it works.
					//Basically the same thing as above, but now it's making quads connecting each point together by using triangles defined by certatin reference vertices.
					tireVerts.Add(vehicleParent.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + wheelHit.normal * 0.02f) + (normQuat * width * dirDot));
					tireVerts.Add(vehicleParent.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + wheelHit.normal * 0.02f) + (normQuat * -width * dirDot));

					// Two triangles join the previous pair (Count-4, Count-3) to the new pair
					// (Count-2, Count-1); with four vertices they are (2,0,1) and (2,1,3).
					tireTris.Add(tireVerts.Count-2);
					tireTris.Add(tireVerts.Count-4);
					tireTris.Add(tireVerts.Count-3);

					tireTris.Add(tireVerts.Count-2);
					tireTris.Add(tireVerts.Count-3);
					tireTris.Add(tireVerts.Count-1);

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

					tireCol.Add(new Color(255,255,255,slip));
					tireCol.Add(new Color(255,255,255,slip));

					// Fading starts once the pair count exceeds the cap minus 10; with a cap of 30
					// this happens at 42 vertices.
					if(tireVerts.Count * 0.5f > Mathf.Max(VehicleParams.tireMarkLength, 30) - 10)
					{
						fading = true;
					}

					if(fading)
					{
						// The 22 oldest visible vertices get an alpha ramp of 0, 0.01, 0.05 and
						// then steps of 0.05 up to 0.45, two vertices per step; Min keeps any
						// alpha that is already lower.
						tireCol[alphaLength] = new Color(255,255,255,Mathf.Min(0, tireCol[alphaLength].a));		//Oldest vertices faded completely

						tireCol[alphaLength+1] = new Color(255,255,255,Mathf.Min(0, tireCol[alphaLength+1].a));

						tireCol[alphaLength+2] = new Color(255,255,255,Mathf.Min(0.01f, tireCol[alphaLength+2].a));

						tireCol[alphaLength+3] = new Color(255,255,255,Mathf.Min(0.01f, tireCol[alphaLength+3].a));

						tireCol[alphaLength+4] = new Color(255,255,255,Mathf.Min(0.05f, tireCol[alphaLength+4].a));

						tireCol[alphaLength+5] = new Color(255,255,255,Mathf.Min(0.05f, tireCol[alphaLength+5].a));

						tireCol[alphaLength+6] = new Color(255,255,255,Mathf.Min(0.10f, tireCol[alphaLength+6].a));

						tireCol[alphaLength+7] = new Color(255,255,255,Mathf.Min(0.10f, tireCol[alphaLength+7].a));

						tireCol[alphaLength+8] = new Color(255,255,255,Mathf.Min(0.15f, tireCol[alphaLength+8].a));

						tireCol[alphaLength+9] = new Color(255,255,255,Mathf.Min(0.15f, tireCol[alphaLength+9].a));

						tireCol[alphaLength+10] = new Color(255,255,255,Mathf.Min(0.20f, tireCol[alphaLength+10].a));

						tireCol[alphaLength+11] = new Color(255,255,255,Mathf.Min(0.20f, tireCol[alphaLength+11].a));

						tireCol[alphaLength+12] = new Color(255,255,255,Mathf.Min(0.25f, tireCol[alphaLength+12].a));

						tireCol[alphaLength+13] = new Color(255,255,255,Mathf.Min(0.25f, tireCol[alphaLength+13].a));

						tireCol[alphaLength+14] = new Color(255,255,255,Mathf.Min(0.3f, tireCol[alphaLength+14].a));

						tireCol[alphaLength+15] = new Color(255,255,255,Mathf.Min(0.3f, tireCol[alphaLength+15].a));

						tireCol[alphaLength+16] = new Color(255,255,255,Mathf.Min(0.35f, tireCol[alphaLength+16].a));

						tireCol[alphaLength+17] = new Color(255,255,255,Mathf.Min(0.35f, tireCol[alphaLength+17].a));

						tireCol[alphaLength+18] = new Color(255,255,255,Mathf.Min(0.4f, tireCol[alphaLength+18].a));

						tireCol[alphaLength+19] = new Color(255,255,255,Mathf.Min(0.4f, tireCol[alphaLength+19].a));

						tireCol[alphaLength+20] = new Color(255,255,255,Mathf.Min(0.45f, tireCol[alphaLength+20].a));
						
						tireCol[alphaLength+21] = new Color(255,255,255,Mathf.Min(0.45f, tireCol[alphaLength+21].a));

					}

					//Remove the oldest triangles once the mark is longer than the tire mark length.
					if(tireVerts.Count*0.5f > Mathf.Max(VehicleParams.tireMarkLength, 30))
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

				if(tireVerts.Count > 0)
				{
					//Assign the mesh with the arrays
					tireMesh.vertices = tireVerts.ToArray();
					// Vertices are assigned before triangles because Unity checks triangle indices
					// against the current vertex count.
					tireMesh.triangles = tireTris.ToArray();
					tireMesh.uv = tireuv.ToArray();
					tireMesh.colors = tireCol.ToArray();
		    
					tireMesh.RecalculateNormals();

					skidTimer = VehicleParams.tireMarkQuality;
				}
			}

			//This happens every fixed frame a tire is skidding without adding vertices
			if(skidding && skidTimer > 0 && tireVerts.Count > 2 && wheelCollider.isGrounded && curMark)
			{
				tireMesh = curMarkMesh.mesh;

				tireVerts[tireVerts.Count-2] = vehicleParent.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + normDir * 0.02f * fixedDelta + wheelHit.normal * 0.02f) + (normQuat * width * dirDot);
				tireVerts[tireVerts.Count-1] = vehicleParent.otherVelocity * 0.01f * fixedDelta + curMark.InverseTransformPoint(wheelHit.point + normDir * 0.02f * fixedDelta + wheelHit.normal * 0.02f) + (normQuat * -width * dirDot);
				
				//Assign the mesh with the new vertices (while keeping the old ones)
				tireMesh.vertices = tireVerts.ToArray();

				tireMesh.RecalculateNormals();
				tireMesh.RecalculateBounds();
			}

			//This is used whenever the wheel is not skidding for a while.
			if(!skidding && curMark)
			{
				// The finished mark stays in the scene, handed off to its TireMarkScript, while
				// every strip state and the screech are reset so the next skid starts a new mark.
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
			else if(!skidding && !curMark && tireVerts.Count > 0)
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

		void Update () {
			delta = VehicleTiming.delta;

			//Wait, how did the wheel fold over itself? Happens sometimes because of suspension raising too quickly, even with suspension expansion smoothness turned all the way down!
			Vector3 angle = transform.localEulerAngles;
			// Pitch is forced to the camber every frame, overwriting any tilt on that axis.
			angle.x = rvpWheelCollider.camber;
			transform.localEulerAngles = angle;

			//Initialize Raycasts
			RaycastHit hit;
			Ray rc = new Ray();
			rc.origin = wheelCollider.transform.position;
			rc.direction = -wheelCollider.transform.up;

			WheelHit ground;

			if(wheelCollider.GetGroundHit(out ground))
			{
				if(ground.collider.transform.tag == "Spikes" && !popped && tire)
				{
					PopTire();
				}

				//Suspension
				if(ground.collider.Raycast(rc, out hit, wheelCollider.suspensionDistance + wheelCollider.radius))
				{
					angle = transform.localPosition;
					angle.y = Mathf.Min(0, (-(hit.distance - wheelCollider.radius)));
					transform.localPosition = angle;
				}
			}
			else
			{
				angle = transform.localPosition;
				// In the air, the wheel eases down toward full suspension extension.
				angle.y = Mathf.Lerp(transform.localPosition.y, -wheelCollider.suspensionDistance, 0.05f*delta);
				transform.localPosition = angle;
			}

			switch(suspensionType)
			{
				case 1:
					// With suspensionDistance 0.3 and camberFactor 0, y = -0.2 gives 0.5*40-20 =
					// 0, and y = 0 gives -8. Other suspension types leave camber unchanged.
					rvpWheelCollider.camber = (((wheelCollider.suspensionDistance - transform.localPosition.y) * (40 + camberFactor)) - (20 + camberFactor));
				break;
				
				case 2:
					// With suspensionDistance 0.3, y = -0.2 gives -15+15 = 0; camber rises as the
					// wheel drops.
					rvpWheelCollider.camber = (((wheelCollider.suspensionDistance - transform.localPosition.y) * -30) + 15);
				break;
			}

			//Move the enhance colliders along
			if(rvpWheelCollider.wideCollider && rvpWheelCollider.vertCollider)
			{
				angle = rvpWheelCollider.wideCollider.transform.localPosition;
				angle.y = transform.localPosition.y;
				rvpWheelCollider.wideCollider.transform.localPosition = angle;

				angle = rvpWheelCollider.vertCollider.transform.localPosition;
				// The vertical collider sits half its height along the cambered up axis, so at
				// camber 0 it is directly above the wheel by height/2.
				angle.x = transform.localPosition.x - (Mathf.Sin(rvpWheelCollider.camber * Mathf.PI/180) * (rvpWheelCollider.vertCollider.height*0.5f));
				angle.y = transform.localPosition.y + (Mathf.Cos(rvpWheelCollider.camber * Mathf.PI/180) * (rvpWheelCollider.vertCollider.height*0.5f));
				rvpWheelCollider.vertCollider.transform.localPosition = angle;
			}


			// Fires only on the first frame of contact after more than 50 of accumulated air time.
			if(wheelCollider.isGrounded && !wasGrounded && hitSnd && airTime > 50)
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
				// A velMag of 5 gives volume 0.35 and pitch 0.74 at timeScale 1; volumeFactor is
				// applied afterwards, so it does not affect pitch.
				hitSnd.volume = Mathf.Clamp01(vehicleParent.velMag*0.1f) * 0.7f;
				hitSnd.pitch = 0.6f + hitSnd.volume * 0.4f * Time.timeScale;
				hitSnd.volume *= vehicleParent.volumeFactor;
			}

			wasGrounded = wheelCollider.isGrounded;
		}

	    /// <summary>
	    /// Runs only once and needs both tire and popSound. It shrinks the collider to the popped
	    /// radius, gives the enhance colliders their popped sizes with no bounce, cuts both grips
	    /// to 0.4 and hides the tire so the rim shows.
	    /// </summary>
	    void PopTire()
	    {
	    	if(!popped && tire && popSound)
	    	{
	    		popped = true;

	    		//Deflate/pop the tire
	    		wheelCollider.radius = poppedRadius;

	    		if(rvpWheelCollider.wideCollider && rvpWheelCollider.vertCollider)
	    		{
		    		rvpWheelCollider.wideCollider.height = wideEnhance.poppedHeight;
		    		rvpWheelCollider.vertCollider.height = vertEnhance.poppedHeight;
		    		rvpWheelCollider.wideCollider.radius = wideEnhance.poppedRadius;
		    		rvpWheelCollider.vertCollider.radius = vertEnhance.poppedRadius;

		    		Vector3 rimOffset = rvpWheelCollider.vertCollider.transform.localPosition;
		    		// The vertical enhance collider is raised to half the popped radius to match
		    		// the smaller wheel.
		    		rimOffset.y = poppedRadius * 0.5f;
		    		rvpWheelCollider.vertCollider.transform.localPosition = rimOffset;

		    		// Start is called again on both enhance components after their sizes change.
		    		wideEnhance.Start();
		    		vertEnhance.Start();

		    		wideEnhance.mat.bounciness = 0;
		    		vertEnhance.mat.bounciness = 0;
	    		}

	    		rvpWheelCollider.grip = 0.4f;
	    		rvpWheelCollider.sideGrip = 0.4f;

	    		//Disable the tire so the rim appears instead
	    		tire.gameObject.SetActive(false);

	    		skidding = false;

	    		//Pop!
	    		popSound.Play();
	    		popSound.pitch = Time.timeScale;
				popSound.volume = vehicleParent.volumeFactor;
	    	}
	    }

	    /// <summary>
	    /// Reverses PopTire using the initial radius and grips: enhance radii become width, heights
	    /// become 2r and r, the vertical offset becomes r/2 and bounciness 0.5. Unlike PopTire, it
	    /// does not need popSound.
	    /// </summary>
	    void FixTire()
	    {
	    	if(popped && tire)
	    	{
	    		popped = false;

	    		//Reinflate the tire
	    		wheelCollider.radius = rvpWheelCollider.initialRadius;

	    		if(rvpWheelCollider.wideCollider && rvpWheelCollider.vertCollider)
	    		{
		    		rvpWheelCollider.wideCollider.radius = rvpWheelCollider.width;
		    		rvpWheelCollider.vertCollider.radius = rvpWheelCollider.width;

		    		rvpWheelCollider.wideCollider.height = wheelCollider.radius * 2;
		    		rvpWheelCollider.vertCollider.height = wheelCollider.radius;

		    		Vector3 rimOffset = rvpWheelCollider.vertCollider.transform.localPosition;
		    		rimOffset.y = wheelCollider.radius * 0.5f;
		    		rvpWheelCollider.vertCollider.transform.localPosition = rimOffset;

		    		wideEnhance.Start();
		    		vertEnhance.Start();

		    		wideEnhance.mat.bounciness = 0.5f;
		    		vertEnhance.mat.bounciness = 0.5f;
				}

		    	rvpWheelCollider.grip = rvpWheelCollider.initialGrip;
		    	rvpWheelCollider.sideGrip = rvpWheelCollider.initialSideGrip;

	    		//Enable the tire so the rim disappears
	    		tire.gameObject.SetActive(true);

	    		skidding = false;
	    	}
	    }
	}
}
