/*
 * Declares the speed, RPM, acceleration, gear, boost and damage readouts that concrete bike
 * telemetry components implement.
 */
using UnityEngine;

public abstract class BikeTelemetry : MonoBehaviour {

	abstract public float Speed();
	abstract public float Rpm();
	abstract public float EngineRpm();
	abstract public float Accel();
	abstract public string Gear();
	abstract public float Boost();
	abstract public float Damage();
}
