using UnityEngine;

/// <summary>
/// Light that follows the car - allows the reflection to be visible.. hacky. 
/// </summary>

public class ShadowFollow : MonoBehaviour {

	public Transform target;

	private Vector3 _original;
	// Use this for initialization
	void Start () {
		_original = gameObject.transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Tracks the target on x and z only; the height stays where it was at Start.
		gameObject.transform.position = new Vector3(target.position.x, _original.y, target.position.z);
	}
}
