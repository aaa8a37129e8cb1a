/*
 * Drives two looping engine sounds from the arrow and space keys. Each frame, Update turns key
 * input into an engine state and an rpm step, then clamps rpm between 1 and 3. It then sets the
 * pitch and volume of the base and extra sources using a formula chosen by that state.
 */
using UnityEngine;

public class MotorbikeSoundDemo : MonoBehaviour
{
	public AudioClip bikeIdle;
	public AudioClip bikeTick;

	AudioSource motorbikeBase;
	AudioSource motorbikeExtra;

	/// <summary>
	/// Per-frame change in rpm. It is not reset between frames, so after a key release the negative
	/// step keeps lowering rpm until the clamp holds it at 1.
	/// </summary>
	float throttle = 0;
	ENGINE_STATE engineState = ENGINE_STATE.Idle;

	float currentBasePitch = 1.0f;
	float currentExtraPitch = 1.0f;

	float currentBaseVolume = 0.5f;
	float currentExtraVolume = 0.5f;

	float currentEngineRpm = 1;

	void Start()
	{
		// Both sources are added at runtime; a missing clip leaves that source without one.
		motorbikeBase = gameObject.AddComponent<AudioSource>();
		motorbikeExtra = gameObject.AddComponent<AudioSource>();

		if (bikeIdle) {
			motorbikeBase.clip = bikeIdle;
		}
		if (bikeTick) {
			motorbikeExtra.clip = bikeTick;
		}

		motorbikeBase.loop = true;
		motorbikeExtra.loop = true;

		motorbikeBase.volume = currentBaseVolume;
		motorbikeExtra.volume = currentExtraVolume;

		motorbikeBase.pitch = currentBasePitch;
		motorbikeExtra.pitch = currentExtraPitch;

		motorbikeBase.Play();
		motorbikeExtra.Play();
	}

	void Update()
	{
		//Just for demo.
		if (Input.GetKey(KeyCode.UpArrow))
		{
			// The checks run in this order, so Up wins over Down and held arrows win over Space.
			// The GetKeyUp branches fire only on the release frame.
			engineState = ENGINE_STATE.Accelerate;
			throttle = 30.0f / 1000.0f;
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			engineState = ENGINE_STATE.Brake;
			throttle = -10.0f / 1000.0f;
		}
		else if (Input.GetKeyUp(KeyCode.UpArrow) || Input.GetKeyUp(KeyCode.DownArrow))
		{
			engineState = ENGINE_STATE.EngineBrake;
			throttle = -5.0f / 1000.0f;
		}
		else if (Input.GetKey(KeyCode.Space))
		{
			engineState = ENGINE_STATE.Rev;
			throttle = 60.0f / 1000.0f;
		}
		else if (Input.GetKeyUp(KeyCode.Space))
		{
			// Releasing Space keeps the Rev state, so the Rev formulas apply while rpm falls.
			engineState = ENGINE_STATE.Rev;
			throttle = -15.0f / 1000.0f;
		}

		currentEngineRpm += throttle;
		currentEngineRpm = Mathf.Clamp(currentEngineRpm, 1.0f, 3.0f);

		// Exact equality works because Clamp returns the bound itself once rpm drops below 1.
		if (currentEngineRpm == 1) {
			engineState = ENGINE_STATE.Idle;
		}

		if (engineState == ENGINE_STATE.Rev) {
			// Example at the top rpm of 3: base volume 1.5 clamps to 1, extra volume 1 − 2.7
			// clamps to 0.1, base pitch is 1.5 and extra pitch stays 0.5.
			currentBaseVolume = Mathf.Clamp(currentEngineRpm * 0.5f, 0.5f, 1.0f);
			currentExtraVolume = Mathf.Clamp(1.0f - (currentEngineRpm * 0.9f), 0.1f, 1.0f);
			currentBasePitch = currentEngineRpm * 0.5f;
			currentExtraPitch = 0.5f;
		}
		else if (engineState == ENGINE_STATE.EngineBrake) {
			currentBaseVolume = Mathf.Clamp(currentEngineRpm * 0.6f, 0.5f, 1.0f);
			currentExtraVolume = Mathf.Clamp(1.0f - (currentEngineRpm * 0.3f), 0.1f, 1.0f);
			currentBasePitch = currentEngineRpm * 0.4f;
			currentExtraPitch = currentEngineRpm * 0.4f;
		}
		else {
			currentBaseVolume = Mathf.Clamp(currentEngineRpm * 0.5f, 0.5f, 1.0f);
			// At rpm 1 this gives base volume 0.5, extra volume 0.4 and both pitches 0.5. At rpm 3
			// extra volume bottoms out at 0.2 and both pitches reach 1.5.
			currentExtraVolume = Mathf.Clamp(1.0f - (currentEngineRpm * 0.6f), 0.2f, 1.0f);
			currentBasePitch = currentEngineRpm * 0.5f;
			currentExtraPitch = currentEngineRpm * 0.5f;
		}

		motorbikeBase.pitch = currentBasePitch;
		motorbikeExtra.pitch = currentExtraPitch;

		motorbikeBase.volume = currentBaseVolume;
		motorbikeExtra.volume = currentExtraVolume;
	}
}
