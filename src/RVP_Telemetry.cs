/*
 * Implements the telemetry readouts from a BikeParent that Start fetches from the same GameObject.
 * The speed, RPM and gear rules match what HUDScript shows on screen, and each getter returns a
 * default until the BikeParent has been found.
 */
using UnityEngine;
using Ralleria.Common.RVP;

public class RVP_Telemetry : BikeTelemetry {

	private BikeParent bikeParent;
	
	private void Start() {
		bikeParent = this.gameObject.GetComponent<BikeParent>();
	}
	
	public override float Speed () {
		if ( bikeParent ) {
			// On the ground, speed is the larger of the absolute forward and sideways speeds; in
			// the air it is the full velocity magnitude.
			return bikeParent.oneGrounded ?
				Mathf.Max (Mathf.Abs (bikeParent.forwardSpeed), Mathf.Abs (bikeParent.sideSpeed)) :
				bikeParent.velMag;
		}
		return 0.0f;
	}
	
	public override float Rpm () {
		if ( bikeParent && bikeParent.hasEngine && Time.timeScale > 0f)
		{
			// Maps engine pitch onto the pitch range scaled by timeScale, so minPitch 0.5,
			// maxPitch 2, timeScale 1 and pitch 1.25 give 0.5; the timeScale > 0 check keeps the
			// divisor from becoming zero while paused.
			return (bikeParent.engine.pitch - bikeParent.minPitch*Time.timeScale) / (bikeParent.maxPitch*Time.timeScale- bikeParent.minPitch*Time.timeScale);
		}
		return 0.0f;
	}
	
	public override float EngineRpm () {
		if ( bikeParent ) {
			return 0.0f;
		}
		return 0.0f;
	}
	
	public override float Accel () {
		if ( bikeParent ) {
			return bikeParent.accelInput;
		}
		return 0.0f;
	}
	
	public override string Gear () {
		if ( bikeParent ) {
			// Positive gears show their number, 0 shows N and negative values show R.
			return bikeParent.gear > 0 ? bikeParent.gear.ToString() : bikeParent.gear == 0 ? "N" : "R";
		}
		return string.Empty;
	}
	
	public override float Boost () {
		if ( bikeParent ) {
			return bikeParent.boost;
		}
		return 0.0f;
	}
	
	public override float Damage () {
		if ( bikeParent ) {
			return bikeParent.damage;
		}
		return 0.0f;
	}
}
