/*
 * Drives an in-world HUD for one vehicle: every frame it reads state from the target's
 * Vehicle.VehicleParent and writes it into TextMesh labels, meter materials and transforms placed
 * in front of a HUD camera. Start must run first, because it caches the TextMesh components, the
 * target script, a private copy of the boost material and the unit factors that Update depends on.
 * Update sets the drift or jump stunt text, animates the boost, temporary boost and rpm meters,
 * pins the elements to viewport positions, and copies each main label's text into its optional
 * shadow labels. OnGUI adds a slider that resizes the HUD through the camera's orthographic size.
 */
using UnityEngine;

#pragma warning disable CS0618

namespace Zendero.Common
{
	/// <summary>
	/// Meters work through the "_Cutoff" and "_Color" properties of their materials, so the fill of
	/// each meter is set as one minus its normalized value.
	/// </summary>
	public class HUDScript : MonoBehaviour
	{
		
		
		/// <summary>
		/// Vehicle whose VehicleParent is read; if it is unset, Start leaves targetScript
		/// unassigned.
		/// </summary>
		public Transform target;

		Vehicle.VehicleParent targetScript;
		
		/// <summary>
		/// Camera whose viewport coordinates place every HUD element each frame and whose
		/// orthographic size OnGUI changes.
		/// </summary>
		public Camera cam;
		
		public Transform meters;

		public Transform boostMeter;

		public Transform tempBoostMeter;

		public Transform rpmMeter;
		
		public Transform meterShade;
	
		public Transform meterBack;
	
		public Transform speedometer;

		public Transform speedometerShadow;
		
		public Transform stuntScore;
	
		/// <summary>
		/// Each text label may have four shadow copies; Update offsets them right, down, left and
		/// up of the label to draw an outline.
		/// </summary>
		public Transform stuntScoreShadow0;
	
		public Transform stuntScoreShadow1;
		
		public Transform stuntScoreShadow2;
	
		public Transform stuntScoreShadow3;

		public Transform stuntScoreSmall;
	
		public Transform stuntScoreShadowSmall0;

		public Transform stuntScoreShadowSmall1;
		
		public Transform stuntScoreShadowSmall2;
	
		public Transform stuntScoreShadowSmall3;
		
		public Transform totalScore;
	
		public Transform totalScoreShadow0;

		public Transform totalScoreShadow1;
		
		public Transform totalScoreShadow2;
	
		public Transform totalScoreShadow3;

		public Transform tempScore;
	
		public Transform tempScoreShadow0;

		public Transform tempScoreShadow1;
		
		public Transform tempScoreShadow2;
	
		public Transform tempScoreShadow3;
		
		public Transform gear;

		public Transform gearShadow;

		public Transform chainNumber;

		public Transform chainNumberShadow;

		/// <summary>
		/// Used only for boost types 1 and 3, which swap in these meshes and enable the extra shade
		/// and text objects.
		/// </summary>
		public Mesh comboostMeter;

		public Mesh comboostMeterBack;

		public GameObject comboostMeterShade;

		public GameObject comboostText;
		
		TextMesh speedometerText;
		TextMesh speedometerShadowText;
		TextMesh gearText;
		TextMesh gearShadowText;
		TextMesh chainNumberText;
		TextMesh chainNumberShadowText;

		TextMesh stuntScoreText;
		TextMesh stuntScoreShadow0Text;
		TextMesh stuntScoreShadow1Text;
		TextMesh stuntScoreShadow2Text;
		TextMesh stuntScoreShadow3Text;

		TextMesh stuntScoreSmallText;
		TextMesh stuntScoreSmallShadow0Text;
		TextMesh stuntScoreSmallShadow1Text;
		TextMesh stuntScoreSmallShadow2Text;
		TextMesh stuntScoreSmallShadow3Text;

		TextMesh tempScoreText;
		TextMesh tempScoreShadow0Text;
		TextMesh tempScoreShadow1Text;
		TextMesh tempScoreShadow2Text;
		TextMesh tempScoreShadow3Text;

		TextMesh totalScoreText;
		TextMesh totalScoreShadow0Text;
		TextMesh totalScoreShadow1Text;
		TextMesh totalScoreShadow2Text;
		TextMesh totalScoreShadow3Text;

		/// <summary>
		/// Serialized reference that nothing in this class reads or writes.
		/// </summary>
		public Light guiLight;
		
		/// <summary>
		/// Sine of time at 15 radians per second, shared by the boost and rpm colors for a pulse
		/// effect.
		/// </summary>
		float timeSin;
	
		/// <summary>
		/// Boost meter color after Start's per-type tint; all later boost colors are offsets from
		/// it.
		/// </summary>
		Color initialBoostColor;
		Material boostMat;
		Material tempBoostMat;
		/// <summary>
		/// Indexed directly by targetScript.boostType, so it needs an entry for every boost type in
		/// use.
		/// </summary>
		public Color[] boostColors;

		/// <summary>
		/// Holds "Drift: ", "Jump: " or empty, and passes through empty for one frame when the
		/// stunt kind changes.
		/// </summary>
		string stuntIndicate;
		string stuntTextPrev;
		bool stunting;
		bool wasStunting;
		/// <summary>
		/// Counts down from 100 after the last stunt frame; at zero the stunt text starts sliding
		/// off screen.
		/// </summary>
		float stuntTimer;
		/// <summary>
		/// Viewport offset subtracted from the stunt label's y, from 0 (shown) up toward 0.5 (moved
		/// off).
		/// </summary>
		float stuntPos;

		/// <summary>
		/// Meters to display units: 1 for metric, 1.094 for yards.
		/// </summary>
		float distUnit;
		string distUnit2;
		/// <summary>
		/// Meters per second to km/h (3.6) or mph (2.237).
		/// </summary>
		float speedUnit;

		/// <summary>
		/// -1 dims the idle boost color for boost types 1, 2 and 4 while boost is below full and
		/// not active, otherwise 0.
		/// </summary>
		float boostTypeConstant;

		// Use this for initialization
		public void Start ()
		{
			// Main labels are required; shadow labels are cached only when assigned, and Update
			// checks the same transforms before using them.
			speedometerText = speedometer.GetComponent<TextMesh> ();
			if (speedometerShadow) {
				speedometerShadowText = speedometerShadow.GetComponent<TextMesh> ();
			}
			gearText = gear.GetComponent<TextMesh>();
			if (gearShadow) {
				gearShadowText = gearShadow.GetComponent<TextMesh>();
			}
			chainNumberText = chainNumber.GetComponent<TextMesh>();
			if (chainNumberShadow) {
				chainNumberShadowText = chainNumberShadow.GetComponent<TextMesh>();
			}

			stuntScoreText = stuntScore.GetComponent<TextMesh> ();
			if (stuntScoreShadow0) {
				stuntScoreShadow0Text = stuntScoreShadow0.GetComponent<TextMesh> ();
			}
			if (stuntScoreShadow1) {
				stuntScoreShadow1Text = stuntScoreShadow1.GetComponent<TextMesh> ();
			}
			if (stuntScoreShadow2) {
				stuntScoreShadow2Text = stuntScoreShadow2.GetComponent<TextMesh> ();
			}
			if (stuntScoreShadow3) {
				stuntScoreShadow3Text = stuntScoreShadow3.GetComponent<TextMesh> ();
			}

			stuntScoreSmallText = stuntScoreSmall.GetComponent<TextMesh> ();
			if (stuntScoreShadowSmall0) {
				stuntScoreSmallShadow0Text = stuntScoreShadowSmall0.GetComponent<TextMesh> ();
			}
			if (stuntScoreShadowSmall1) {
				stuntScoreSmallShadow1Text = stuntScoreShadowSmall1.GetComponent<TextMesh> ();
			}
			if (stuntScoreShadowSmall2) {
				stuntScoreSmallShadow2Text = stuntScoreShadowSmall2.GetComponent<TextMesh> ();
			}
			if (stuntScoreShadowSmall3) {
				stuntScoreSmallShadow3Text = stuntScoreShadowSmall3.GetComponent<TextMesh> ();
			}
			tempScoreText = tempScore.GetComponent<TextMesh> ();
			if (tempScoreShadow0) {
				tempScoreShadow0Text = tempScoreShadow0.GetComponent<TextMesh> ();
			}
			if (tempScoreShadow1) {
				tempScoreShadow1Text = tempScoreShadow1.GetComponent<TextMesh> ();
			}
			if (tempScoreShadow2) {
				tempScoreShadow2Text = tempScoreShadow2.GetComponent<TextMesh> ();
			}
			if (tempScoreShadow3) {
				tempScoreShadow3Text = tempScoreShadow3.GetComponent<TextMesh> ();
			}

			totalScoreText = totalScore.GetComponent<TextMesh> ();
			if (totalScoreShadow0) {
				totalScoreShadow0Text = totalScoreShadow0.GetComponent<TextMesh> ();
			}
			if (totalScoreShadow1) {
				totalScoreShadow1Text = totalScoreShadow1.GetComponent<TextMesh> ();
			}
			if (totalScoreShadow2) {
				totalScoreShadow2Text = totalScoreShadow2.GetComponent<TextMesh> ();
			}
			if (totalScoreShadow3) {
				totalScoreShadow3Text = totalScoreShadow3.GetComponent<TextMesh> ();
			}
			
			if (target) {
				targetScript = target.GetComponent<Vehicle.VehicleParent> ();
				// Boost types 1 and 3 use the combined meter, so the meter and its background get
				// the alternate meshes and the extra shade and text are enabled.
				if (targetScript.boostType == 1 || targetScript.boostType == 3) {
					meters.GetComponent<MeshFilter> ().mesh = comboostMeter;
					meterBack.GetComponent<MeshFilter> ().mesh = comboostMeterBack;
					comboostMeterShade.SetActive (true);
					comboostText.SetActive (true);
				}
			}
			// Copying the material lets this HUD tint its boost meter without changing the shared
			// asset.
			boostMat = new Material (boostMeter.renderer.material);
			boostMeter.renderer.material = boostMat;
			if (targetScript) {
				// Tint comes from boostColors at the vehicle's boost type, and initialBoostColor
				// is read afterwards so it includes that tint.
				boostMat.SetColor ("_Color", boostColors [targetScript.boostType]);
			}
			initialBoostColor = boostMat.GetColor ("_Color");
			if (targetScript.boostType == 1 || targetScript.boostType == 3) {
				// The temporary meter starts from a copy of the boost meter's material; other
				// boost types hide it, and Update leaves it alone for them.
				tempBoostMat = new Material (boostMeter.renderer.material);
				tempBoostMeter.renderer.material = tempBoostMat;
			} else {
				tempBoostMeter.gameObject.SetActive (false);
			}

			// Unit factors are read once here, so changing ControlScript.metricUnits later does
			// not affect this HUD.
			distUnit = ControlScript.metricUnits ? 1f : 1.094f;
			distUnit2 = ControlScript.metricUnits ? " m" : " yds";
			speedUnit = ControlScript.metricUnits ? 3.6f : 2.237f;
		}
		
		// Update is called once per frame
		void Update ()
		{
			// Scales shadow offsets for narrow screens: 1920 px gives 1, 1280 px gives 1.5, and
			// anything at or below 960 px is capped at 2.
			float guiSizeConstant = Mathf.Clamp (1920f / Screen.width, 1f, 2f);

			// Counts down by 0.02 times ControlScript.delta and stops at 0; with delta at 1, a
			// full 100 takes 5000 updates.
			stuntTimer = Mathf.Max (0f, stuntTimer - (0.02f * ControlScript.delta));
			
			// Last frame's flag is saved before it is recomputed, so a false-to-true change can be
			// caught below.
			wasStunting = stunting;
			
			//sets drift text
			if (targetScript.drifting && Mathf.Round (targetScript.driftDist) > 0f) {
				// Changing straight from a jump to a drift clears the indicator and stops stunting
				// for one frame, so next frame counts as a new stunt and the jump text is moved to
				// the small label.
				if (stuntIndicate == "Jump: ") {
					stuntIndicate = string.Empty;
					stunting = false;
				} else {
					stuntIndicate = "Drift: ";
					stunting = true;
				}
				stuntTimer = 100f;
			}
			//jump text
			else if (!targetScript.oneGrounded && !targetScript.crashing) {
				if (stuntIndicate == "Drift: ") {
					stuntIndicate = string.Empty;
					stunting = false;
				} else {
					stuntIndicate = "Jump: ";
					stunting = true;
				}
				stuntTimer = 100f;
			} else {
				stunting = false;
			}
				
			timeSin = Mathf.Sin (Time.time * 15);
			// Example: boost type 2 with boost at 0.5 and not boosting gives -1; at boost 1 or
			// while boosting it gives 0, and boost types 0 and 3 always give 0.
			boostTypeConstant = (targetScript.boostType == 1 || targetScript.boostType == 2 || targetScript.boostType == 4) ? targetScript.boost == 1f || targetScript.boosting ? 0 : -1 : 0;
			// Eases the cutoff 10% per frame toward 1 - boost, so a full tank (boost 1) moves the
			// cutoff toward 0.
			boostMeter.renderer.material.SetFloat ("_Cutoff", Mathf.Lerp (boostMeter.renderer.material.GetFloat ("_Cutoff"), (1 - targetScript.boost), 0.1f));
			// While boosting, each channel rises 0.05 to 0.1 above the base and pulses with
			// timeSin; otherwise it stays at the base plus 0.05 times boostTypeConstant.
			boostMeter.renderer.material.SetColor ("_Color", Color.Lerp (boostMeter.renderer.material.GetColor ("_Color"), targetScript.boosting ? new Color (initialBoostColor.r + 0.05f + (0.05f * Mathf.Abs (timeSin)), initialBoostColor.g + 0.05f + (0.05f * Mathf.Abs (timeSin)), initialBoostColor.b + 0.05f + (0.05f * Mathf.Abs (timeSin)), 1f) : new Color (initialBoostColor.r + (0.05f * boostTypeConstant), initialBoostColor.g + (0.05f * boostTypeConstant), initialBoostColor.b + (0.05f * boostTypeConstant), 1f), 0.02f * ControlScript.delta));
			if (targetScript.boostType == 1 || targetScript.boostType == 3) {
				tempBoostMeter.renderer.material.SetFloat ("_Cutoff", Mathf.Lerp (tempBoostMeter.renderer.material.GetFloat ("_Cutoff"), (1 - targetScript.tempBoost), 0.1f));
				// A full temporary boost pulses between 0.15 and 0.1 below the base color;
				// otherwise it is 0.2 below.
				tempBoostMeter.renderer.material.SetColor ("_Color", Color.Lerp (tempBoostMeter.renderer.material.GetColor ("_Color"), targetScript.tempBoost == 1f ? new Color (initialBoostColor.r - 0.15f + (0.05f * Mathf.Abs (timeSin)), initialBoostColor.g - 0.15f + (0.05f * Mathf.Abs (timeSin)), initialBoostColor.b - 0.15f + (0.05f * Mathf.Abs (timeSin)), 1f) : new Color (initialBoostColor.r - 0.2f, initialBoostColor.g - 0.2f, initialBoostColor.b - 0.2f, 1f), 0.02f * ControlScript.delta));
			}
			// Background brightens while boosting and eases back otherwise, keeping alpha at 0.7.
			meterBack.renderer.material.SetColor ("_Color", Color.Lerp (meterBack.renderer.material.GetColor ("_Color"), targetScript.boosting ? new Color (0.5f, 0.52f, 0.6f, 0.7f) : new Color (0.4f, 0.42f, 0.5f, 0.7f), 0.02f * ControlScript.delta));
			// Skipping when timeScale is 0 keeps the pitch range, which is scaled by timeScale,
			// away from a zero divisor.
			if (targetScript.hasEngine && Time.timeScale > 0f) {
				// Maps engine pitch into 0..1 across the time-scaled pitch range; for example, min
				// 0.5, max 2, timeScale 1 and pitch 1.25 give 0.5.
				float normalizedPitch = (targetScript.engine.pitch - (targetScript.minPitch * Time.timeScale))
					/ ((targetScript.maxPitch * Time.timeScale) - (targetScript.minPitch * Time.timeScale));
				rpmMeter.renderer.material.SetFloat ("_Cutoff", 1 - normalizedPitch);
				// At 0.5 the color is red 0.6, green 0.8 and blue 0.1 plus a small pulse, so
				// higher rpm shifts it from green toward red.
				rpmMeter.renderer.material.SetColor ("_Color", new Color (
					normalizedPitch * 1.2f,
					Mathf.Max (1.2f - normalizedPitch, .2f) + .1f,
					.1f + (timeSin * .1f * normalizedPitch),
					1f));
			}

			//use objects to position elements
			meters.position = cam.ViewportToWorldPoint (new Vector3 (0.02f, 0.04f, 2f));
			// The small z steps set each layer's distance from the camera, which keeps the stacked
			// meter parts in a fixed depth order.
			boostMeter.position = cam.ViewportToWorldPoint (new Vector3 (0.02f, 0.04f, 2.001f));
			tempBoostMeter.position = cam.ViewportToWorldPoint (new Vector3 (0.02f, 0.04f, 2.002f));

			// Raising stuntPos moves the stunt label down and off the bottom of the view.
			stuntScore.position = cam.ViewportToWorldPoint (new Vector3 (0.5f, 0.04f - stuntPos, 1f));
			
			totalScore.position = cam.ViewportToWorldPoint (new Vector3 (0.97f, 0.95f, 1));
			
			meterShade.position = cam.ViewportToWorldPoint (new Vector3 (0.02f, 0.04f, 2));
			meterBack.position = cam.ViewportToWorldPoint (new Vector3 (0.02f, 0.04f, 3));
			rpmMeter.position = cam.ViewportToWorldPoint (new Vector3 (0.02f, 0.04f, 2.001f));

			// On the ground the larger of forward and sideways speed is shown, so sliding sideways
			// still reads as speed; in the air the full velocity magnitude is used.
			float speed = targetScript.oneGrounded ? Mathf.Max (Mathf.Abs (targetScript.forwardSpeed), Mathf.Abs (targetScript.sideSpeed)) : targetScript.velMag;
			// Rounded and capped at 9999; for example, 20 m/s shows as 72 in metric or 45
			// otherwise.
			speedometerText.text = Mathf.Min (9999, Mathf.Round (speed * speedUnit)).ToString ();
			if (speedometerShadow) {
				speedometerShadowText.text = speedometerText.text;
			}
			// Positive gears show their number, 0 shows "N" and negative shows "R".
			gearText.text = targetScript.gear > 0 ? targetScript.gear.ToString () : targetScript.gear == 0 ? "N" : "R";
			if (gearShadow) {
				gearShadowText.text = gearText.text;
			}
			chainNumberText.text = "x" + targetScript.boostChain.ToString ();
			if (chainNumberShadow) {
				chainNumberShadowText.text = chainNumberText.text;
			}

			if (stunting) {
				if (!wasStunting) {
					// Saved only on the first stunting frame, so the small label keeps the text of
					// the stunt that came before.
					stuntTextPrev = stuntScoreText.text;
				}
				// Drifts show drift distance; jumps show the larger of air distance and air
				// height, both converted and followed by the unit suffix.
				stuntScoreText.text = stuntIndicate + (stuntIndicate == "Drift: " ? Mathf.Round (targetScript.driftDist * distUnit).ToString ("n0") + distUnit2 : Mathf.Round (Mathf.Max (targetScript.airDistance, targetScript.airHeight) * distUnit).ToString ("n0") + distUnit2);
			} else if (targetScript.crashing && stuntIndicate == "Jump: ") {
				stuntScoreText.text = "Crashed";
			}
			// Shadow text is copied only when all four shadows exist, because Start caches each
			// one only when its transform is assigned.
			if (stuntScoreShadow0 && stuntScoreShadow1 && stuntScoreShadow2 && stuntScoreShadow3) {
				stuntScoreShadow0Text.text = stuntScoreText.text;
				stuntScoreShadow1Text.text = stuntScoreText.text;
				stuntScoreShadow2Text.text = stuntScoreText.text;
				stuntScoreShadow3Text.text = stuntScoreText.text;
			}
			// Once the timer reaches zero, the label eases toward 0.5 and its text and the saved
			// previous text are cleared after it passes 0.25.
			if (stuntTimer == 0) {
				stuntPos = Mathf.Lerp (stuntPos, 0.5f, 0.002f * ControlScript.delta);
				if (stuntPos > 0.25) {
					stuntScoreText.text = string.Empty;
					stuntTextPrev = string.Empty;
				}
			} else {
				// While the timer runs, the label eases back to 0 and the small label shows the
				// previous stunt.
				stuntPos = Mathf.Lerp (stuntPos, 0f, 0.01f * ControlScript.delta);
				stuntScoreSmallText.text = stuntTextPrev;
				if (stuntScoreShadowSmall0 && stuntScoreShadowSmall1 && stuntScoreShadowSmall2 && stuntScoreShadowSmall3) {
					stuntScoreSmallShadow0Text.text = stuntTextPrev;
					stuntScoreSmallShadow1Text.text = stuntTextPrev;
					stuntScoreSmallShadow2Text.text = stuntTextPrev;
					stuntScoreSmallShadow3Text.text = stuntTextPrev;
				}
			}
			
			// Shadow offsets are set again every frame from the current screen width, so resizing
			// the window takes effect at once.
			if (stuntScoreShadow0 && stuntScoreShadow1 && stuntScoreShadow2 && stuntScoreShadow3) {
				Vector3 pos = stuntScoreShadow0.localPosition;
				pos.x = 0.012f * guiSizeConstant;
				stuntScoreShadow0.localPosition = pos;
				pos = stuntScoreShadow1.localPosition;
				pos.y = -0.012f * guiSizeConstant;
				stuntScoreShadow1.localPosition = pos;
				pos = stuntScoreShadow2.localPosition;
				pos.x = -0.012f * guiSizeConstant;
				stuntScoreShadow2.localPosition = pos;
				pos = stuntScoreShadow3.localPosition;
				pos.y = 0.012f * guiSizeConstant;
				stuntScoreShadow3.localPosition = pos;
			}
			if (stuntScoreShadowSmall0 && stuntScoreShadowSmall1 && stuntScoreShadowSmall2 && stuntScoreShadowSmall3) {
				Vector3 pos = stuntScoreShadowSmall0.localPosition;
				pos.x = 0.012f * guiSizeConstant;
				stuntScoreShadowSmall0.localPosition = pos;
				pos = stuntScoreShadowSmall1.localPosition;
				pos.y = -0.012f * guiSizeConstant;
				stuntScoreShadowSmall1.localPosition = pos;
				pos = stuntScoreShadowSmall2.localPosition;
				pos.x = -0.012f * guiSizeConstant;
				stuntScoreShadowSmall2.localPosition = pos;
				pos = stuntScoreShadowSmall3.localPosition;
				pos.y = 0.012f * guiSizeConstant;
				stuntScoreShadowSmall3.localPosition = pos;
			}
			
			totalScoreText.text = "Score: " + targetScript.score.ToString ("n0");
			// Boost types 1 and 3 with a chain above zero add the multiplier; for example, 1500
			// with a chain of 3 reads "Stunt: 1,500 x 3".
			tempScoreText.text = "Stunt: " + targetScript.tempScore.ToString ("n0") + ((targetScript.boostType == 1 || targetScript.boostType == 3) && targetScript.boostChain > 0 ? " x " + targetScript.boostChain.ToString ("n0") : string.Empty);
			if (totalScoreShadow0 && totalScoreShadow1 && totalScoreShadow2 && totalScoreShadow3) {
				totalScoreShadow0Text.text = totalScoreText.text;
				totalScoreShadow1Text.text = totalScoreText.text;
				totalScoreShadow2Text.text = totalScoreText.text;
				totalScoreShadow3Text.text = totalScoreText.text;
				
				Vector3 pos = totalScoreShadow0.localPosition;
				pos.x = 0.012f * guiSizeConstant;
				totalScoreShadow0.localPosition = pos;
				pos = totalScoreShadow1.localPosition;
				pos.y = -0.012f * guiSizeConstant;
				totalScoreShadow1.localPosition = pos;
				pos = totalScoreShadow2.localPosition;
				pos.x = -0.012f * guiSizeConstant;
				totalScoreShadow2.localPosition = pos;
				pos = totalScoreShadow3.localPosition;
				pos.y = 0.012f * guiSizeConstant;
				totalScoreShadow3.localPosition = pos;
			}
			
			if (tempScoreShadow0 && tempScoreShadow1 && tempScoreShadow2 && tempScoreShadow3) {
				tempScoreShadow0Text.text = tempScoreText.text;
				tempScoreShadow1Text.text = tempScoreText.text;
				tempScoreShadow2Text.text = tempScoreText.text;
				tempScoreShadow3Text.text = tempScoreText.text;
				
				Vector3 pos = tempScoreShadow0.localPosition;
				pos.x = 0.012f * guiSizeConstant;
				tempScoreShadow0.localPosition = pos;
				pos = tempScoreShadow1.localPosition;
				pos.y = -0.012f * guiSizeConstant;
				tempScoreShadow1.localPosition = pos;
				pos = tempScoreShadow2.localPosition;
				pos.x = -0.012f * guiSizeConstant;
				tempScoreShadow2.localPosition = pos;
				pos = tempScoreShadow3.localPosition;
				pos.y = 0.012f * guiSizeConstant;
				tempScoreShadow3.localPosition = pos;
			}
		}

		void OnGUI ()
		{
			// Positions are fractions passed to F.NormalViewPos, and the same fraction is
			// evaluated once for x and once for y.
			GUI.Label (new Rect (F.NormalViewPos (new Vector2 (0.02f, 0.15f)).x, F.NormalViewPos (new Vector2 (0.02f, 0.15f)).y, 100f, 100f), "HUD Size");
			// The slider sets the HUD camera's orthographic size between 2 and 7, which rescales
			// every element placed through that camera.
			cam.orthographicSize = GUI.HorizontalSlider (new Rect (F.NormalViewPos (new Vector2 (0.02f, 0.2f)).x, F.NormalViewPos (new Vector2 (0.02f, 0.2f)).y, F.NormalViewPos (new Vector2 (0.1f, 0.01f)).x, 20f), cam.orthographicSize, 2f, 7f);
		}
	}
}
