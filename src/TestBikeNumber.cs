/*
 * Adds a BikeNumber component at start, renders the number 24 into a texture, and puts that one
 * texture on both the side and front surfaces.
 */
using Ralleria.UI;
using UnityEngine;

public class TestBikeNumber : MonoBehaviour {
	public GameObject surfaceSide;
	public GameObject surfaceFront;
	
	private BikeNumber bikeNumber;
	
	// Use this for initialization
	void Start () 
	{
		bikeNumber = this.gameObject.AddComponent<BikeNumber>();
		Texture2D texture = bikeNumber.CreateNumberTexture("24");
		surfaceSide.renderer.material.SetTexture("_MainTex",texture);
		surfaceFront.renderer.material.SetTexture("_MainTex",texture);
	}
}
