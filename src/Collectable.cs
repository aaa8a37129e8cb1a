/*
 * Drives one pickup on the track. It spins or faces the camera while available. When the player
 * touches it during a started race, it hides and applies its effect. Start reads height and turn
 * speed from a CollectableParent above it and drops the item onto the track by raycast. Race state
 * arrives through the static RaceController event. Time pickups add a time bonus directly, while
 * boost and logo pickups are announced through static events. A pickup either returns after a
 * delay or is deactivated for good.
 */
using UnityEngine;
using System.Collections;
using Managers;

using Ralleria.Race;

public class Collectable : MonoBehaviour {

	public enum ROTATE { None, CW, CCW, To_Camera }

	public delegate void BoostEvent();
	public delegate void LogoEvent(int sequenceNumber);

	/// <summary>
	/// Static events carry collections from every Collectable, so listeners cannot tell which
	/// instance fired.
	/// </summary>
	public static event BoostEvent OnBoostCollected;
	public static event LogoEvent OnLogoCollected;

	[SerializeField]
	private CollectableType type;
	[SerializeField]
	private ROTATE rotate;

	[Header("Respawn delay")]
	[SerializeField]
	private bool respawn;
	[SerializeField]
	private float respawnTime = 5;

	[Header("Logo sequence index")]
	[SerializeField]
	private int sequenceNumber;
	[SerializeField]
	private GameObject particlePrefab;

	/// <summary>
	/// Accumulated yaw in degrees, seeded from the starting Y angle so spinning continues from the
	/// placed orientation.
	/// </summary>
	private float _rotation;
	private float _speed;
	private float _height;
	private bool _collected;
	private CollectableParent _collectableParent;

	/// <summary>
	/// Offset added on collection and subtracted on respawn; the two must stay paired or the item
	/// drifts 20 units per cycle.
	/// </summary>
	private Vector3 _hidePosition = new Vector3(0,-20,0);

	/// <summary>
	/// Starts as Standby, so nothing can be collected until a Started activity arrives.
	/// </summary>
	private RaceControllerActivity _raceState = RaceControllerActivity.Standby;

	#region Mono
	void OnEnable () {
		RaceController.OnRaceController +=OnRaceController;
	}

	void OnDisable() {
		RaceController.OnRaceController -=OnRaceController;
	}

	void Start () {

		_rotation = gameObject.transform.localEulerAngles.y;

		// Requires a CollectableParent on this object or an ancestor; the parent's settings are
		// shared by all its children.
		_collectableParent = gameObject.GetComponentInParent<CollectableParent>();
		_height = _collectableParent.HeightAboveGround;
		// The turn speed is scaled by 10 into degrees per second: the default of 15 gives 150
		// degrees per second.
		_speed = _collectableParent.TurnSpeed * 10;

		SetHeightAboveTrack();
	}

	

	// Update is called once per frame
	void Update () {
		if (!_collected) {
			switch (rotate) {
			case ROTATE.CW:
				_rotation += _speed * Time.deltaTime;
				gameObject.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, _rotation, transform.localEulerAngles.z);			
				break;
			case ROTATE.CCW:
				_rotation -= _speed * Time.deltaTime;
				gameObject.transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, _rotation, transform.localEulerAngles.z);
				break;
			case ROTATE.To_Camera:
				// Aligns the item's forward and up with the camera's, so it faces the same way as
				// the view rather than pointing at the camera position.
				gameObject.transform.LookAt(gameObject.transform.position + Camera.main.transform.rotation * Vector3.forward, Camera.main.transform.rotation * Vector3.up);
				break;
			}

		}
	}

	void OnTriggerEnter(Collider other) {



		// The _collected flag blocks repeat triggers while the item is hidden and waiting to
		// respawn.
		if (!_collected && other.CompareTag("Player") && _raceState == RaceControllerActivity.Started) {
			_collected = true;
			
			if (particlePrefab != null) {
				GameObject particle = Instantiate (particlePrefab, gameObject.transform.position, Quaternion.identity) as GameObject;
				Destroy (particle, 3);
			}

			// Hide
			gameObject.transform.position += _hidePosition;

			if (respawn) {
				// The coroutine needs this object to stay active, so only non-respawning items are
				// deactivated. Deactivating also unsubscribes from race events through OnDisable.
				StartCoroutine(RespawnItem(respawnTime));
			} else {
				gameObject.SetActive (false);
			}

			// Do something useful.
			switch (type) {
			case CollectableType.Time:
				Manager.Game.RaceController.CurrentScore.AddTimeBonus(1);
                Manager.Game.RaceController.PlaySound (RaceController.RaceSound.Time);
				break;
			case CollectableType.Logo:
                Manager.Game.RaceController.PlaySound (RaceController.RaceSound.Logo);
				PublishLogoEvent(sequenceNumber);
				break;
			case CollectableType.Boost:
                Manager.Game.RaceController.PlaySound (RaceController.RaceSound.Boost);
				PublishBoostEvent();
				break;
			default:
				break;
			}
		}	
	}

	#endregion

	// Locate the height above the track, use a bit of a hack to test it with a raycast.
	// Update once on Start()
	private void SetHeightAboveTrack() {
		RaycastHit hit;
		
		if (Physics.Raycast(transform.position, Vector3.down, out hit)) {
			
			// Repositions only when the ray hits a Track-tagged object. Example: track hit at y =
			// 2 with a height of 1 moves the item to y = 3.
			if (hit.transform.CompareTag("Track") && hit.distance != _height) {
				gameObject.transform.position = new Vector3(gameObject.transform.position.x, hit.point.y + _height, gameObject.transform.position.z);
			}
		}
	}
	private void OnRaceController(RaceControllerActivity activity) {
		switch (activity) {
		// Init and Introduction leave the stored state unchanged; the other listed activities
		// replace it.
		case RaceControllerActivity.Init:
		case RaceControllerActivity.Introduction:
			break;
		case RaceControllerActivity.Standby:
		case RaceControllerActivity.Started:
		case RaceControllerActivity.Finished:
		case RaceControllerActivity.Stopped:
			_raceState = activity;
			break;
		}
	}

	private IEnumerator RespawnItem(float t) {
		yield return new WaitForSeconds(t);
		// Moves the item back by the hide offset and re-enables collection, but does not re-run
		// the height check.
		gameObject.transform.position -= _hidePosition;
		_collected = false;
	}

	private void PublishBoostEvent() {
		if (OnBoostCollected != null) { OnBoostCollected(); }
	}

	private void PublishLogoEvent(int sequenceNumber) {
		if (OnLogoCollected != null) { OnLogoCollected(sequenceNumber); }
	}
}
