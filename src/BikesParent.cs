/*
 * Drives the garage bike display from the stages data. ChangeBikeClass activates one of three bike
 * models, ChangeBikeColor retextures the active Lagenda or LC135 model, and CreateNumber paints
 * the player's number onto the Petronas plates. Class and colour changes compare against the last
 * applied value, so repeated calls do nothing, and each real change raises the static OnBikeChange
 * before any model or texture is touched. Start applies the class first, then the colour.
 */
using UnityEngine;
using Modules;
using Managers;

public class BikesParent : MonoBehaviour 
{
	public delegate void BikeChangeEvent();
	public static event BikeChangeEvent OnBikeChange;
    
    public Bike[] bikes;
    
    /// <summary>
    /// Last class applied; the first call compares against the enum's default value.
    /// </summary>
    private UIGlobals.BikeClass previousBikeClass;
    private UIGlobals.BikeColors previousBikeColor;
    private UISubMenuGarage parent;
    /// <summary>
    /// Number texture made by the last CreateNumber, kept so the next call can destroy it.
    /// </summary>
    private Texture2D numberTexture;
    
    private string bikeTextureDirectory = "BikeTextures";
	
	private void Start()
	{
        ChangeBikeClass();
        ChangeBikeColor();
	}

	public void ChangeBikeClass()
	{
        if (previousBikeClass == Module.Stages.Data.CurrentBike) {
			return;
		} else {
			// The event fires before the models switch, so listeners run while the old model is
			// still active.
			PublishEvent();
            previousBikeClass = Module.Stages.Data.CurrentBike;
		}

        // Index 1 is the LC135 model, index 2 the Petronas model, and index 0 every other class;
        // exactly one is left active.
        if (Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.LC135) {
            bikes[0].bikeParent.SetActive(false);
            bikes[2].bikeParent.SetActive(false);
            bikes[1].bikeParent.SetActive(true);
        } else if (Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Petronas) {
			bikes[0].bikeParent.SetActive(false);
            bikes[1].bikeParent.SetActive(false);
			bikes[2].bikeParent.SetActive(true);
			CreateNumber();
		} else {
			bikes[1].bikeParent.SetActive(false);
			bikes[2].bikeParent.SetActive(false);
			bikes[0].bikeParent.SetActive(true);
		}
	}
	
	public void ChangeBikeColor()
	{
        // Petronas has no colour textures, so colour changes are skipped for it and
        // previousBikeColor keeps its old value.
        if (previousBikeColor == Module.Stages.Data.CurrentBikeColor || Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Petronas) {
			return;
		} else {
			PublishEvent();
            previousBikeColor = Module.Stages.Data.CurrentBikeColor;
		}
		
		string textureName, bikeCategory;
		int activeIndex = 0;
		
        if (Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.LC135) {
            //Change texture file
            if (Module.Stages.Data.CurrentBikeColor == UIGlobals.BikeColors.LC135_Black) {
				textureName = "135LC_black";
            } else if (Module.Stages.Data.CurrentBikeColor == UIGlobals.BikeColors.LC135_Blue) {
				textureName = "135LC_blue";
			} else {
				textureName = "135LC_orange";
			}
			
			bikeCategory = "135LC";
			// activeIndex matches the model that ChangeBikeClass activates for the same class.
			activeIndex = 1;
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
			activeIndex = 0;
		}
	
        Texture2D texture = (Texture2D)Resources.Load(bikeTextureDirectory + "/" + bikeCategory + "/" + textureName, typeof(Texture2D));
	
		if (texture) {
			for (int i = 0; i < bikes[activeIndex].bikeParts.Length; i ++) {
				bikes[activeIndex].bikeParts[i].renderer.material.SetTexture("_MainTex", texture);
			}
		} else {
            Manager.Debug.Display("Couldn't find the bike texture", Extensions.MessageType.Error);
		}
	}
	
	/// <summary>
	/// Refreshes the plate after the player's number changes; the other classes have no plate.
	/// </summary>
	public void ChangeBikeNumber()
	{
        if (Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Petronas) {
			CreateNumber();
		}
	}
	
    #region CreateNumber
    private void CreateNumber()
	{
		// One BikeNumber component makes every number, and the texture made before is destroyed.
		BikeNumber numCreate = gameObject.GetComponent<BikeNumber>();
		if (!numCreate) {
			numCreate = gameObject.AddComponent<BikeNumber>();
		}
		if (numberTexture) {
			Destroy(numberTexture);
		}

        Texture2D newTexture = numCreate.CreateNumberTexture(Module.Profile.Data.PlayerNumber);
		numberTexture = newTexture;
	
		// Only the Petronas model at index 2 carries number plates.
		for (int i = 0; i < bikes[2].numberPlate.Length; i ++) {
			bikes[2].numberPlate[i].renderer.material.SetTexture("_MainTex", newTexture);
		}
	}
    #endregion
	
	#region PublishEvent
	private void PublishEvent()
	{
		if (OnBikeChange != null) {
			OnBikeChange();
		}
	}
	#endregion
}
