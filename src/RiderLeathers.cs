/*
 * Applies the body and helmet textures chosen by the current rider colour once, in Start. It does
 * this only when the Stages module is present. It does not track later colour changes, raise
 * events or touch animation. Missing textures are logged and leave the material unchanged.
 */
using UnityEngine;
using Managers;

/// <summary>
/// Manges changing leather and rider textures.
/// Attach to the parent of the model
/// </summary>
public class RiderLeathers : MonoBehaviour {

	[SerializeField]
	private GameObject body;
	[SerializeField]
	private GameObject helmet;

	#region MonoBehaviour
	// Use this for initialization
	void Start () {
		
		// Only initiate if we are using the Stages module
		if (Modules.Module.Stages) {
			// Runs only once; a later colour change is not picked up by this component.
			ChangeLeathers();
		}
	}

	#endregion

	void ChangeLeathers(){

		string riderName, helmetName;
		
		// This mapping matches CharacterParent: Obrinor and LC135 get their own pair, and any
		// other colour uses the orange/black pair.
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

		// Body and helmet are handled independently, so one missing texture still lets the other
		// be applied.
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
	}
}
