/*
 * Swaps the rider's body and helmet textures to match the current rider colour, and plays animator
 * states in response to audio events. ChangeLeathers runs once from Start and can be called again
 * later. It does nothing unless the colour has changed since its last run. On a change it raises
 * the static OnGearChange event, loads the two textures and applies them. AudioEvents is
 * subscribed while the component is enabled.
 */
using UnityEngine;
using Managers;

/// <summary>
/// Changes the leathers for the two versions
/// </summary>

public class CharacterParent : MonoBehaviour {

	public delegate void GearChangeEvent();
	/// <summary>
	/// Static, so each subscriber hears gear changes from every CharacterParent instance.
	/// </summary>
	public static event GearChangeEvent OnGearChange;

	public GameObject body;
	public GameObject helmet;

	/// <summary>
	/// Colour applied by the last effective ChangeLeathers call, used to skip repeated requests for
	/// the same colour.
	/// </summary>
	private UIGlobals.RiderColors _previousRiderColors;
	private Animator _character;

	#region Mono

	void OnEnable () {
		AudioEvents.OnAudioEvent += OnAudioEvent;
	
	}

	void OnDisable() {
		AudioEvents.OnAudioEvent -= OnAudioEvent;
	}

	// Use this for initialization
	void Start () {
		// ChangeLeathers and OnAudioEvent both read this Animator, which must sit on the same
		// GameObject.
		_character = gameObject.GetComponent<Animator>();
		ChangeLeathers();
	
	}

	#endregion

	public void ChangeLeathers() {
		
		if (_previousRiderColors == Modules.Module.Stages.Data.CurrentRiderColor) {
			return;
		}
		
		// Subscribers are notified before the new textures are loaded and applied.
		PublishEvent();

		_previousRiderColors = Modules.Module.Stages.Data.CurrentRiderColor;
		
		string riderName, helmetName;
		
		// Obrinor and LC135 get their own texture pair; every other colour falls back to the
		// orange/black pair.
		if (Modules.Module.Stages.Data.CurrentRiderColor == UIGlobals.RiderColors.Obrinor) {
			riderName = "RiderObrinor";
			helmetName = "HelmetObrinor";
		} else if (Modules.Module.Stages.Data.CurrentRiderColor == UIGlobals.RiderColors.LC135) {
			riderName = "RiderRalleria";
			helmetName = "HelmetRalleria";
		} else {
			riderName = "RiderOrangeBlack";
			helmetName = "HelmetOrange";
		}
		
		
		Texture2D riderUniformTexture = Resources.Load("Character/"+ riderName, typeof(Texture2D)) as Texture2D;
		Texture2D helmetTexture = Resources.Load("Character/"+ helmetName, typeof(Texture2D)) as Texture2D;
		
		// A missing texture is logged and leaves that material's current texture in place, without
		// blocking the other part.
		if (riderUniformTexture) {
			body.renderer.material.SetTexture("_MainTex", riderUniformTexture);
		} else {
			Manager.Debug.Display("Couldn't find the rider leathers", Extensions.MessageType.Error);	
		}
		
		if (helmetTexture) {
			helmet.renderer.material.SetTexture("_MainTex", helmetTexture);
		} else {
			Manager.Debug.Display("Couldn't find the rider helmet", Extensions.MessageType.Error);
		}

		// The "Looking" reaction plays only when layer 0 is idle, so a change made mid-dance does
		// not interrupt it.
		if (_character.GetCurrentAnimatorStateInfo(0).IsName("Idle")) {
			_character.CrossFade("Looking", 0.25f);
		}
	}

	private void PublishEvent() {
		if (OnGearChange != null) { OnGearChange(); }
	}

	#region Private Methods

	private void OnAudioEvent(AudioActivity activity) {
		Manager.Debug.Display("Received an audio event: " + activity.ToString());
		
		// Standby snaps straight to Idle, and the end of the chorus blends back to Idle over 0.5
		// s. Other activities are ignored.
		switch (activity) {
		case AudioActivity.Standby:
			_character.Play("Idle");
			break;
		case AudioActivity.Chorus_Starts:
			_character.CrossFade("Gangnam", 0.15f);
			break;
		case AudioActivity.Chorus_Ends:
			_character.CrossFade("Idle", 0.5f);
			break;
			
		}
	}
	#endregion
}
