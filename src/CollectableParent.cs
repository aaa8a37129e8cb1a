/*
 * Holds the shared hover height and turn speed that each child Collectable reads once in Start.
 */
using UnityEngine;

public class CollectableParent : MonoBehaviour {

	[SerializeField]
	private float heightAboveGround = 1.0f;

	[SerializeField]
	private float turnSpeed = 15.0f;

	public float HeightAboveGround {
		get { return heightAboveGround; }
	}

	public float TurnSpeed {
		get { return turnSpeed; }
	}
}
