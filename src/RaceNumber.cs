/*
 * Puts a race number on a bike's three plates: SetNumber builds a texture from the number text
 * through an added BikeNumber component and assigns it as each plate material's main texture.
 */
using UnityEngine;

public class RaceNumber : MonoBehaviour {

    public GameObject frontPlate;
    public GameObject rearPlateLeft;
    public GameObject rearPlateRight;

    private BikeNumber bikeNumber;
	
	void Start () {
	
	}
	
    // from int
    public void SetNumber(int number)
    {
        SetNumber(number.ToString());
    }

    public void SetNumber(string number)
    {
        bikeNumber = gameObject.AddComponent<BikeNumber>();
        
        Texture2D numberTexture = bikeNumber.CreateNumberTexture(number);

        // set plates
        frontPlate.renderer.material.SetTexture("_MainTex", numberTexture);
        rearPlateLeft.renderer.material.SetTexture("_MainTex", numberTexture);
        rearPlateRight.renderer.material.SetTexture("_MainTex", numberTexture);
    }
}
