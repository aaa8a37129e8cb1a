/*
 * Implements the telemetry readouts by reading a BikeControl that Start fetches from the same
 * GameObject. Every getter first checks that component with Unity's implicit bool test, so before
 * Start, or on an object without BikeControl, it returns 0 or an empty string instead of reading.
 */
using UnityEngine;
using Ralleria.Common.MSK;

public class MSK_Telemetry : BikeTelemetry {
	
	private BikeControl bikeControl;
	
	private void Start () {
		bikeControl = this.gameObject.GetComponent<BikeControl>();
	}
	
	public override float Speed () {
		if ( bikeControl ) {
			return bikeControl.CurrentSpeed;
		}
		return 0.0f;
	}
	
	public override float Rpm () {
		if ( bikeControl ) {
			// Normalised against the configured maximum, so motorRPM 3000 with maxRPM 6000 gives
			// 0.5.
			return bikeControl.motorRPM/bikeControl.bikeSetting.maxRPM;
		}
		return 0.0f;
	}
	
	public override float EngineRpm () {
		if ( bikeControl ) {
			return bikeControl.motorRPM;
		}
		return 0.0f;
	}
	
	public override float Accel () {
		if ( bikeControl ) {
			return bikeControl.accel;
		}
		return 0.0f;
	}
	
	public override string Gear () {
		if ( bikeControl ) {
			// Gear 0 shows as N; any other value, including a negative one, is printed as its
			// number.
			return bikeControl.CurrentGear == 0 ? "N" : bikeControl.CurrentGear.ToString();
		}
		return string.Empty;
	}
	
	public override float Boost () {
		if ( bikeControl ) {
			return bikeControl.BoostValue;
		}
		return 0.0f;
	}
	
	public override float Damage () {
		if ( bikeControl ) {
			return bikeControl.DamageValue;
		}
		return 0.0f;
	}
}
