/*
 * At Start, when the stages module is present, loads a colour texture from Resources for the
 * serialized bike class and the current bike colour, then sets it as the main texture of every
 * listed bike part.
 */
using UnityEngine;
using Managers;
using Modules;

public class BikeRaceColors : MonoBehaviour 
{
    [SerializeField] private UIGlobals.BikeClass bike;
    [SerializeField] private GameObject[] bikeParts;
    private string bikeTextureDirectory = "BikeTextures";
	
	private void Start()
	{
        if (Module.Stages) {
            ChangeBikeColor();
        }
	}
	
    private void ChangeBikeColor()
	{
        // Petronas and Any keep whatever texture they already have.
        if (bike == UIGlobals.BikeClass.Petronas || bike == UIGlobals.BikeClass.Any) { return; }
		
		string textureName, bikeCategory;
		
		// Every class besides LC135 is handled as Lagenda, and a colour that matches no listed
		// case falls to the last branch, so an LC135 with a Lagenda colour gets 135LC_orange.
		if (bike == UIGlobals.BikeClass.LC135) {
            //Change texture file
            if (Module.Stages.Data.CurrentBikeColor == UIGlobals.BikeColors.LC135_Black) {
				textureName = "135LC_black";
			} else if (Module.Stages.Data.CurrentBikeColor == UIGlobals.BikeColors.LC135_Blue) {
				textureName = "135LC_blue";
			} else {
				textureName = "135LC_orange";
			}
			
			bikeCategory = "135LC";
		} else {
			//Change texture file
            if (Module.Stages.Data.CurrentBikeColor == UIGlobals.BikeColors.Lagenda_Orange) {
				textureName = "LagendaZ_orange";
            } else if (Module.Stages.Data.CurrentBikeColor == UIGlobals.BikeColors.Lagenda_Red) {
				textureName = "LagendaZ_red";
            } else if (Module.Stages.Data.CurrentBikeColor == UIGlobals.BikeColors.Lagenda_White) {
				textureName = "LagendaZ_white";
			} else {
				textureName = "LagendaZR_blue";
			}
			
			bikeCategory = "Lagenda";
		}

        // Example path: LC135 in blue loads BikeTextures/135LC/135LC_blue.
        Texture2D texture = (Texture2D)Resources.Load(bikeTextureDirectory + "/" + bikeCategory + "/" + textureName, typeof(Texture2D));

		// When no texture is found, the parts are left untouched and only an error is logged.
		if (texture) {
			for (int i = 0; i < bikeParts.Length; i ++) {
				bikeParts[i].renderer.material.SetTexture("_MainTex", texture);
			}
		} else {
            Manager.Debug.Display("Couldn't find the bike texture", Extensions.MessageType.Error);
		}
	}
}
