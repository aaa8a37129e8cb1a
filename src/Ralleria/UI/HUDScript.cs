/*
 * Drives an in-world HUD for a BikeParent bike. Start resolves the TextMesh components, picks
 * meter meshes and boost colors from the bike's boostType, and fixes metric or imperial units;
 * Update then reads the bike every frame. Update tracks drifting and jumping, eases the boost,
 * temp boost and RPM meters through their materials' _Cutoff and _Color, places every element at
 * fixed viewport points of cam, and writes speed, gear, chain, stunt and score text. Each optional
 * shadow text mirrors its main text and is nudged by an offset that depends on screen width. OnGUI
 * adds a slider that resizes the HUD camera.
 */
using Ralleria.Common.RVP;
using System;
using UnityEngine;
using Random=UnityEngine.Random;

namespace Ralleria.UI
{
	public class HUDScript : MonoBehaviour
	{
		public Transform target; // the bike
		/// <summary>
		/// BikeParent of target, assigned in Start only when target is set; Update reads it every
		/// frame.
		/// </summary>
		BikeParent targetScript;
		
		/// <summary>
		/// Camera whose viewport places every HUD element each frame and whose orthographicSize the
		/// OnGUI slider sets.
		/// </summary>
		public Camera cam;
		
		// game objects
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
		/// The four shadow copies are offset right, down, left and up; Update fills them only when
		/// all four are assigned, and the same layout holds for the other shadow groups.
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
		
		// meshes
		public Mesh comboostMeter;
		/// <summary>
		/// For boostType 1 or 3, Start swaps these meshes onto meters and meterBack and enables the
		/// shade and text objects.
		/// </summary>
		public Mesh comboostMeterBack;
		public GameObject comboostMeterShade;
		public GameObject comboostText;
		
		// text meshes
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
		
		public Light guiLight;
		
		/// <summary>
		/// Holds sin(15 × Time.time), refreshed each Update; its absolute value pulses the boost
		/// colors and it wobbles the RPM meter's blue.
		/// </summary>
		float timeSin = 0f;
		/// <summary>
		/// The boost color after Start applies boostColors; Update tints relative to this value,
		/// not to the color currently being eased.
		/// </summary>
		Color initialBoostColor;
		Material boostMat;
		Material tempBoostMat;
		/// <summary>
		/// Indexed by the bike's boostType, so it needs an entry for every boostType in use.
		/// </summary>
		public Color[] boostColors;
		
		/// <summary>
		/// Empty, "Drift: " or "Jump: "; also decides which measurement the stunt text shows.
		/// </summary>
		string stuntIndicate = string.Empty;
		/// <summary>
		/// Text of the previous stunt, repeated in the small stunt display while the timer runs.
		/// </summary>
		string stuntTextPrev = string.Empty;
		bool stunting;
		bool wasStunting;
		/// <summary>
		/// Set to 100 on every stunting frame and counted down to 0, at which point the stunt text
		/// starts sliding away.
		/// </summary>
		float stuntTimer = 0f;
		/// <summary>
		/// Viewport offset subtracted from the stunt text's height: 0 keeps it on screen, and past
		/// 0.25 the text is cleared.
		/// </summary>
		float stuntPos = 0f;
		float distUnit;
		string distUnit2;
		float speedUnit;
		/// <summary>
		/// Either 0 or -1, and scales a 0.05 per-channel dimming of the boost color.
		/// </summary>
		float boostTypeConstant = 0f;
		
		// Use this for initialization
		public void  Start () 
		{
			// set up the UI components
			speedometerText = speedometer.GetComponent<TextMesh>();
			// Main text meshes are required, while each shadow mesh is looked up only when its
			// Transform is assigned.
			if (speedometerShadow) speedometerShadowText = speedometerShadow.GetComponent<TextMesh>();
			gearText = gear.GetComponent<TextMesh>();
			if (gearShadow) gearShadowText = gearShadow.GetComponent<TextMesh>();
			chainNumberText = chainNumber.GetComponent<TextMesh>();
			if (chainNumberShadow) chainNumberShadowText = chainNumberShadow.GetComponent<TextMesh>();
			
			stuntScoreText = stuntScore.GetComponent<TextMesh>();
			if (stuntScoreShadow0) stuntScoreShadow0Text = stuntScoreShadow0.GetComponent<TextMesh>();
			if (stuntScoreShadow1) stuntScoreShadow1Text = stuntScoreShadow1.GetComponent<TextMesh>();
			if (stuntScoreShadow2) stuntScoreShadow2Text = stuntScoreShadow2.GetComponent<TextMesh>();
			if (stuntScoreShadow3) stuntScoreShadow3Text = stuntScoreShadow3.GetComponent<TextMesh>();
			
			stuntScoreSmallText = stuntScoreSmall.GetComponent<TextMesh>();
			if (stuntScoreShadowSmall0) stuntScoreSmallShadow0Text = stuntScoreShadowSmall0.GetComponent<TextMesh>();
			if (stuntScoreShadowSmall1) stuntScoreSmallShadow1Text = stuntScoreShadowSmall1.GetComponent<TextMesh>();
			if (stuntScoreShadowSmall2) stuntScoreSmallShadow2Text = stuntScoreShadowSmall2.GetComponent<TextMesh>();
			if (stuntScoreShadowSmall3) stuntScoreSmallShadow3Text = stuntScoreShadowSmall3.GetComponent<TextMesh>();
			
			tempScoreText = tempScore.GetComponent<TextMesh>();
			if (tempScoreShadow0) tempScoreShadow0Text = tempScoreShadow0.GetComponent<TextMesh>();
			if (tempScoreShadow1) tempScoreShadow1Text = tempScoreShadow1.GetComponent<TextMesh>();
			if (tempScoreShadow2) tempScoreShadow2Text = tempScoreShadow2.GetComponent<TextMesh>();
			if (tempScoreShadow3) tempScoreShadow3Text = tempScoreShadow3.GetComponent<TextMesh>();
			
			totalScoreText = totalScore.GetComponent<TextMesh>();
			if (totalScoreShadow0) totalScoreShadow0Text = totalScoreShadow0.GetComponent<TextMesh>();
			if (totalScoreShadow1) totalScoreShadow1Text = totalScoreShadow1.GetComponent<TextMesh>();
			if (totalScoreShadow2) totalScoreShadow2Text = totalScoreShadow2.GetComponent<TextMesh>();
			if (totalScoreShadow3) totalScoreShadow3Text = totalScoreShadow3.GetComponent<TextMesh>();
			
			// Check what boost type we're using, and set the meters accordingly
			if (target) 
			{
				targetScript = target.GetComponent<BikeParent>();
				// Boost types 1 and 3 use the comboost meter layout.
				if (targetScript.boostType == 1 || targetScript.boostType == 3)
				{
					meters.GetComponent<MeshFilter>().mesh = comboostMeter;
					meterBack.GetComponent<MeshFilter>().mesh = comboostMeterBack;
					comboostMeterShade.SetActive(true);
					comboostText.SetActive(true);
				}
			}
			
			// set up our boost meter to get the right color
			boostMat = new Material(boostMeter.renderer.material);
			// Copying the material gives this HUD its own instance, so color changes do not touch
			// the material the renderer started with.
			boostMeter.renderer.material = boostMat;
			
			if (targetScript) 
			{
				boostMat.SetColor("_Color", boostColors[targetScript.boostType]);
			}
			
			// Captured after the boostColors tint, so later pulsing and dimming start from the
			// bike's own boost color.
			initialBoostColor = boostMat.GetColor("_Color");
			
			// for comboost, set up a temp boost meter
			if (targetScript.boostType == 1 || targetScript.boostType == 3)
			{
				// Copied from the boost material after it was tinted, so the temp meter starts in
				// the same color.
				tempBoostMat = new Material(boostMeter.renderer.material);
				tempBoostMeter.renderer.material = tempBoostMat;
			}
			else
			{
				// otherwise disable it
				tempBoostMeter.gameObject.SetActive(false);
			}
			
			// we want our HUD to match our unit label (metric/imperial)
			distUnit = RVP_Params.metricUnits ? 1f : 1.094f;
			distUnit2 = RVP_Params.metricUnits ? " m" : " yds";
			// Velocity is scaled by 3.6 for km/h or 2.237 for mph, so 10 m/s shows 36 or 22;
			// distUnit above likewise turns meters into yards with 1.094.
			speedUnit = RVP_Params.metricUnits ? 3.6f : 2.237f;
		}

		/// <summary>
		/// Reads targetScript on every frame, so Start must have found a BikeParent on target.
		/// </summary>
		void Update ()
		{
			// used for correcting proportion of shadow on some texts
			float screenRatio = Mathf.Clamp(1920f/Screen.width, 1f, 2f);
			
			// update our stunt display
			stuntTimer = Mathf.Max(0f, stuntTimer - 0.02f * RVP_Timing.delta);
			// This must be captured before `stunting` is recomputed. The stunting text below uses it
			// to detect the first frame of a new stunt.
			wasStunting = stunting;
			// A drift counts only once driftDist rounds to at least 1, so tiny slides are ignored.
			if (targetScript.drifting && Mathf.Round(targetScript.driftDist) > 0f)
			{
				// Going straight from a jump to a drift spends one frame with an empty indicator
				// and stunting false. On the next frame the drift starts with wasStunting false,
				// and that moves the jump's text into stuntTextPrev.
				if (stuntIndicate == "Jump: ")
				{
					stuntIndicate = string.Empty;
					stunting = false;
				}
				else
				{
					stuntIndicate = "Drift: ";
					stunting = true;
				}
				// The timer loses 0.02 × RVP_Timing.delta per frame, so from 100 it reaches 0
				// after 5000 frames at a delta of 1.
				stuntTimer = 100f;
			}
			else if (!targetScript.oneGrounded && !targetScript.crashing)
			{
				// Being airborne without crashing counts as a jump, and leaving a drift passes
				// through the same one-frame reset.
				if (stuntIndicate == "Drift: ")
				{
					stuntIndicate = string.Empty;
					stunting = false;
				}
				else
				{
					stuntIndicate = "Jump: ";
					stunting = true;
				}
				stuntTimer = 100f;
			}
			else
			{
				// This covers being on the ground without drifting, or crashing; stuntIndicate
				// keeps its value so the crash check below can still see a jump.
				stunting = false;
			}
			
			// boost meter
			timeSin = Mathf.Sin(Time.time * 15f);
			
			// we are using boostTypeConstant to subtract from the colors based on some conditions
			// to make them appear translucent.
			boostTypeConstant = 
				targetScript.boostType == 1 || targetScript.boostType == 2 || targetScript.boostType == 4 ? 
				targetScript.boost == 1f || targetScript.boosting ? 0 : -1 : 0;
				
			// Cutoff moves 10% of the way to 1 − boost each frame: from 0 with boost 0.5 it goes
			// to 0.05, then 0.095, so the fill eases instead of jumping.
			boostMeter.renderer.material.SetFloat("_Cutoff", Mathf.Lerp(boostMeter.renderer.material.GetFloat("_Cutoff"), 1f - targetScript.boost, 0.1f));
			// While boosting, each channel pulses between 0.05 and 0.1 above initialBoostColor;
			// otherwise it is dimmed by 0.05 when boostTypeConstant is -1. The material color
			// eases toward that target by 0.02 × delta.
			boostMeter.renderer.material.SetColor("_Color", 
				Color.Lerp(boostMeter.renderer.material.GetColor("_Color"),
				targetScript.boosting ? new Color(initialBoostColor.r + 0.05f + 0.05f * Mathf.Abs(timeSin), initialBoostColor.g + 0.05f + 0.05f * Mathf.Abs(timeSin), initialBoostColor.b + 0.05f + 0.05f * Mathf.Abs(timeSin), 1f) :
				new Color(initialBoostColor.r + 0.05f * boostTypeConstant, initialBoostColor.g + 0.05f * boostTypeConstant, initialBoostColor.b + 0.05f * boostTypeConstant, 1f),
				0.02f * RVP_Timing.delta));
				
			// for comboost, update the temp boost as well
			if (targetScript.boostType == 1 || targetScript.boostType == 3)
			{
				// The temp meter fills from tempBoost. While tempBoost is exactly 1 its color
				// pulses between 0.15 and 0.10 below the boost color; otherwise it sits 0.2 below.
				tempBoostMeter.renderer.material.SetFloat("_Cutoff", Mathf.Lerp(tempBoostMeter.renderer.material.GetFloat("_Cutoff"), 1f - targetScript.tempBoost, 0.1f));
				tempBoostMeter.renderer.material.SetColor("_Color", 
					Color.Lerp(tempBoostMeter.renderer.material.GetColor("_Color"),
					targetScript.tempBoost == 1f ? new Color(initialBoostColor.r - 0.15f + 0.05f * Mathf.Abs(timeSin), initialBoostColor.g - 0.15f + 0.05f * Mathf.Abs(timeSin), initialBoostColor.b - 0.15f + 0.05f * Mathf.Abs(timeSin), 1f) :
					new Color(initialBoostColor.r - 0.2f, initialBoostColor.g - 0.2f, initialBoostColor.b - 0.2f, 1f),
					0.02f * RVP_Timing.delta));
			}
			
			// The meter background brightens while boosting and eases back to a dimmer grey
			// otherwise, both at 0.7 alpha.
			meterBack.renderer.material.SetColor("_Color", 
				Color.Lerp(meterBack.renderer.material.GetColor("_Color"),
				targetScript.boosting ? new Color(0.5f, 0.52f, 0.6f, 0.7f) : new Color(0.4f, 0.42f, 0.5f, 0.7f),
				0.02f * RVP_Timing.delta));
			
			// RPM meter (just using pitch of engine)
			if (targetScript.hasEngine && Time.timeScale > 0f)
			{
				// Uses the same pitch normalisation as the telemetry Rpm: minPitch 0.5, maxPitch
				// 2, timeScale 1 and pitch 1.25 give 0.5; the timeScale check above avoids a zero
				// divisor.
				float rpm = (targetScript.engine.pitch - targetScript.minPitch * Time.timeScale)/(targetScript.maxPitch * Time.timeScale- targetScript.minPitch * Time.timeScale);
				rpmMeter.renderer.material.SetFloat("_Cutoff", 1f - rpm);
				// The color shifts from green to red: rpm 0.5 gives about (0.6, 0.8, 0.1), while
				// rpm 1 gives (1.2, 0.3) with blue wobbling around 0.1.
				rpmMeter.renderer.material.SetColor("_Color",
					new Color(rpm * 1.2f, Mathf.Max(1.2f - rpm, 0.2f) + 0.1f, 0.1f + timeSin * 0.1f * rpm, 1f));
			}
			
			// set up our HUD positions
			meters.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 2f));
			// All meter parts share the bottom-left viewport point (0.02, 0.04), and z is the
			// distance from cam. Meters and meterShade at 2 are nearest, then the boost and RPM
			// fills at 2.001, the temp meter at 2.002 and meterBack at 3.
			boostMeter.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 2.001f));
			tempBoostMeter.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 2.002f));
			
			// stuntPos lowers the stunt text from 4% above the bottom edge; once it exceeds 0.04
			// the text is below the viewport.
			stuntScore.position = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.04f - stuntPos, 1f));
			totalScore.position = cam.ViewportToWorldPoint(new Vector3(0.97f, 0.95f, 1f));
			
			meterShade.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 2f));
			meterBack.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 3f));
			rpmMeter.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 2.001f));
			
			// update the speed and other HUD elements
			float velMag = targetScript.oneGrounded ?
				 Mathf.Max(Mathf.Abs(targetScript.forwardSpeed), Mathf.Abs(targetScript.sideSpeed)) : 
				 targetScript.velMag;
			// The displayed speed is rounded and capped at 9999.
			speedometerText.text = Mathf.Min(9999f, Mathf.Round(velMag * speedUnit)).ToString();
			if (speedometerShadow)
			{
				speedometerShadowText.text = speedometerText.text;
			}
			
			gearText.text = 
				targetScript.gear > 0 ? 
				targetScript.gear.ToString() : 
				targetScript.gear == 0 ? "N" : "R";
			
			if (gearShadow)
			{
				gearShadowText.text = gearText.text;
			}
			
			// Shows the boost chain as, for example, x3.
			chainNumberText.text = "x" + targetScript.boostChain.ToString();
			
			if (chainNumberShadow)
			{
				chainNumberShadowText.text = chainNumberText.text;
			}
			
			// stunting text
			if (stunting)
			{
				// On the first stunting frame, the text still on screen is saved as the previous
				// stunt before being overwritten.
				if(!wasStunting) stuntTextPrev = stuntScoreText.text;
				
				// A drift shows driftDist and a jump shows the larger of airDistance and
				// airHeight, each converted by distUnit, rounded and given group separators; a
				// 12.4 m drift in imperial reads 14 yds.
				stuntScoreText.text = stuntIndicate + (stuntIndicate == "Drift: " ? 
					Mathf.Round(targetScript.driftDist * distUnit).ToString("n0") + distUnit2 :
					Mathf.Round(Mathf.Max(targetScript.airDistance, targetScript.airHeight) * distUnit).ToString("n0") + distUnit2);
			}
			else if (targetScript.crashing && stuntIndicate == "Jump: ")
			{
				// Only a crash during a jump replaces the text; other frames without a stunt leave
				// the last text in place.
				stuntScoreText.text = "Crashed";
			}
			
			if (stuntScoreShadow0 && stuntScoreShadow1 && stuntScoreShadow2 && stuntScoreShadow3)
			{
				stuntScoreShadow0Text.text = stuntScoreText.text;
				stuntScoreShadow1Text.text = stuntScoreText.text;
				stuntScoreShadow2Text.text = stuntScoreText.text;
				stuntScoreShadow3Text.text = stuntScoreText.text;
			}
			
			// stunt text slides off screen if nothing happens for a while
			if (stuntTimer == 0f)
			{
				// With the timer at 0, the offset eases toward 0.5 by 0.002 × delta of the
				// remaining distance; past 0.25 the main text and the saved previous text are
				// cleared.
				stuntPos = Mathf.Lerp(stuntPos, 0.5f, 0.002f * RVP_Timing.delta);
				
				if (stuntPos > 0.25)
				{
					stuntScoreText.text = string.Empty;
					stuntTextPrev = string.Empty;
				}
			}
			else
			{
				// While the timer runs, the text slides back to its home position and the small
				// display repeats stuntTextPrev.
				stuntPos = Mathf.Lerp(stuntPos, 0f, 0.01f * RVP_Timing.delta);
				stuntScoreSmallText.text = stuntTextPrev;
				
				if (stuntScoreShadowSmall0 && stuntScoreShadowSmall1 && stuntScoreShadowSmall2 && stuntScoreShadowSmall3)
				{
					stuntScoreSmallShadow0Text.text = stuntTextPrev;
					stuntScoreSmallShadow1Text.text = stuntTextPrev;
					stuntScoreSmallShadow2Text.text = stuntTextPrev;
					stuntScoreSmallShadow3Text.text = stuntTextPrev;
				}
			}
			
			// Each offset is 0.012 × screenRatio, where screenRatio is 1920 divided by the screen
			// width and clamped to 1–2. A 1920 px screen gives 0.012, 1280 px gives 0.018, and 960
			// px or narrower gives 0.024; screens wider than 1920 stay at 0.012.
			if (stuntScoreShadow0 && stuntScoreShadow1 && stuntScoreShadow2 && stuntScoreShadow3)
			{
				Vector3 tempPos = stuntScoreShadow0.localPosition;
				tempPos.x = 0.012f * screenRatio;
				stuntScoreShadow0.localPosition = tempPos;
				
				tempPos = stuntScoreShadow1.localPosition;
				tempPos.y = -0.012f * screenRatio;
				stuntScoreShadow1.localPosition = tempPos;
				
				tempPos = stuntScoreShadow2.localPosition;
				tempPos.x = -0.012f * screenRatio;
				stuntScoreShadow2.localPosition = tempPos;
				
				tempPos = stuntScoreShadow3.localPosition;
				tempPos.y = 0.012f * screenRatio;
				stuntScoreShadow3.localPosition = tempPos;
			}
			
			if (stuntScoreShadowSmall0 && stuntScoreShadowSmall1 && stuntScoreShadowSmall2 && stuntScoreShadowSmall3)
			{
				Vector3 tempPos = stuntScoreShadowSmall0.localPosition;
				tempPos.x = 0.012f * screenRatio;
				stuntScoreShadowSmall0.localPosition = tempPos;
				
				tempPos = stuntScoreShadowSmall1.localPosition;
				tempPos.y = -0.012f * screenRatio;
				stuntScoreShadowSmall1.localPosition = tempPos;
				
				tempPos = stuntScoreShadowSmall2.localPosition;
				tempPos.x = -0.012f * screenRatio;
				stuntScoreShadowSmall2.localPosition = tempPos;
				
				tempPos = stuntScoreShadowSmall3.localPosition;
				tempPos.y = 0.012f * screenRatio;
				stuntScoreShadowSmall3.localPosition = tempPos;
			}
				
			
			// update the total score and stunt score as well
			totalScoreText.text = "Score: " + targetScript.score.ToString("n0");
			// Comboost types with a nonzero chain append the multiplier, so tempScore 1500 with
			// chain 3 reads "Stunt: 1,500 x 3" under a comma-grouping culture.
			tempScoreText.text = "Stunt: " + targetScript.tempScore.ToString("n0") + 
				((targetScript.boostType == 1 || targetScript.boostType == 3) && targetScript.boostChain > 0 ? 
				" x " + targetScript.boostChain.ToString("n0") : string.Empty);
			
			if (totalScoreShadow0 && totalScoreShadow1 && totalScoreShadow2 && totalScoreShadow3)
			{
				totalScoreShadow0Text.text = totalScoreText.text;
				totalScoreShadow1Text.text = totalScoreText.text;
				totalScoreShadow2Text.text = totalScoreText.text;
				totalScoreShadow3Text.text = totalScoreText.text;
				
				Vector3 tempPos = totalScoreShadow0.localPosition;
				tempPos.x = 0.012f * screenRatio;
				totalScoreShadow0.localPosition = tempPos;
				
				tempPos = totalScoreShadow1.localPosition;
				tempPos.y = -0.012f * screenRatio;
				totalScoreShadow1.localPosition = tempPos;
				
				tempPos = totalScoreShadow2.localPosition;
				tempPos.x = -0.012f * screenRatio;
				totalScoreShadow2.localPosition = tempPos;
				
				tempPos = totalScoreShadow3.localPosition;
				tempPos.y = 0.012f * screenRatio;
				totalScoreShadow3.localPosition = tempPos;
			}
			
			if (tempScoreShadow0 && tempScoreShadow1 && tempScoreShadow2 && tempScoreShadow3)
			{
				tempScoreShadow0Text.text = tempScoreText.text;
				tempScoreShadow1Text.text = tempScoreText.text;
				tempScoreShadow2Text.text = tempScoreText.text;
				tempScoreShadow3Text.text = tempScoreText.text;
				
				Vector3 tempPos = tempScoreShadow0.localPosition;
				tempPos.x = 0.012f * screenRatio;
				tempScoreShadow0.localPosition = tempPos;
				
				tempPos = tempScoreShadow1.localPosition;
				tempPos.y = -0.012f * screenRatio;
				tempScoreShadow1.localPosition = tempPos;
				
				tempPos = tempScoreShadow2.localPosition;
				tempPos.x = -0.012f * screenRatio;
				tempScoreShadow2.localPosition = tempPos;
				
				tempPos = tempScoreShadow3.localPosition;
				tempPos.y = 0.012f * screenRatio;
				tempScoreShadow3.localPosition = tempPos;
			}
		}
		
		void OnGUI()
		{
			GUI.Label(new Rect(F.NormalViewPos(new Vector2(0.02f, 0.15f)).x, F.NormalViewPos(new Vector2(0.02f, 0.15f)).y, 100f, 100f), "HUD Size");
			// The slider's value is written straight to cam.orthographicSize on every GUI pass,
			// which keeps it between 2 and 7.
			cam.orthographicSize = GUI.HorizontalSlider(new Rect(F.NormalViewPos(new Vector2(0.02f, 0.2f)).x, F.NormalViewPos(new Vector2(0.02f, 0.2f)).y, F.NormalViewPos(new Vector2(0.1f, 0.01f)).x, 20f), cam.orthographicSize, 2f, 7f);
		}
	}
}
