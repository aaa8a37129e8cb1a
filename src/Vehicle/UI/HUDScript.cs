/*
 * Draws a vehicle HUD from the state of one Common.VehicleParent: boost, temp boost and rpm
 * meters, speed, gear, boost chain, a drift or jump readout, and the total and stunt scores. Start
 * caches every TextMesh, picks meter meshes and boost materials by the vehicle's boostType, and
 * sets unit factors. Update reads from the cached vehicle script every frame, so it relies on
 * Start having found it on target. Each text can have optional shadow copies that receive the same
 * string and are offset in four directions by an amount scaled to screen width. OnGUI adds a
 * slider that sets the HUD camera's orthographic size.
 */
using UnityEngine;

namespace Vehicle.UI
{
    public class HUDScript : MonoBehaviour
    {
        /// <summary>
        /// Vehicle whose VehicleParent component feeds every readout; it is looked up once in
        /// Start.
        /// </summary>
        public Transform target;
        Common.VehicleParent targetScript;
        public Camera cam;
        /// <summary>
        /// Main meter and text transforms are used without null checks, while every transform with
        /// Shadow in its name is optional and skipped when unassigned.
        /// </summary>
        public Transform meters, boostMeter, tempBoostMeter, rpmMeter, meterShade, meterBack, speedometer, speedometerShadow, stuntScore, stuntScoreShadow0, stuntScoreShadow1, stuntScoreShadow2, stuntScoreShadow3, stuntScoreSmall, stuntScoreShadowSmall0, stuntScoreShadowSmall1, stuntScoreShadowSmall2, stuntScoreShadowSmall3, totalScore, totalScoreShadow0, totalScoreShadow1, totalScoreShadow2, totalScoreShadow3, tempScore, tempScoreShadow0, tempScoreShadow1, tempScoreShadow2, tempScoreShadow3, gear, gearShadow, chainNumber, chainNumberShadow;
        public Mesh comboostMeter, comboostMeterBack;
        public GameObject comboostMeterShade, comboostText;
        TextMesh speedometerText, speedometerShadowText, gearText, gearShadowText, chainNumberText, chainNumberShadowText, stuntScoreText, stuntScoreShadow0Text, stuntScoreShadow1Text, stuntScoreShadow2Text, stuntScoreShadow3Text, stuntScoreSmallText, stuntScoreSmallShadow0Text, stuntScoreSmallShadow1Text, stuntScoreSmallShadow2Text, stuntScoreSmallShadow3Text, tempScoreText, tempScoreShadow0Text, tempScoreShadow1Text, tempScoreShadow2Text, tempScoreShadow3Text, totalScoreText, totalScoreShadow0Text, totalScoreShadow1Text, totalScoreShadow2Text, totalScoreShadow3Text;
        public Light guiLight;
        /// <summary>
        /// Sine of Time.time * 15, ranging from -1 to 1, shared by the pulsing boost colours and
        /// the rpm meter's blue channel.
        /// </summary>
        float timeSin;
        /// <summary>
        /// Boost meter colour right after Start applies the boostColors entry; every later boost
        /// and temp boost tint is an offset from it.
        /// </summary>
        Color initialBoostColor;
        Material boostMat, tempBoostMat;
        /// <summary>
        /// Indexed directly by boostType, so it needs an entry for every boost type a vehicle can
        /// have.
        /// </summary>
        public Color[] boostColors;
        /// <summary>
        /// stuntIndicate holds "Drift: ", "Jump: " or empty, and stuntTextPrev keeps the stunt text
        /// from before the current stunt for the small line.
        /// </summary>
        string stuntIndicate, stuntTextPrev, distUnit2;
        /// <summary>
        /// wasStunting holds last frame's stunting so Update can spot the first frame of a new
        /// stunt.
        /// </summary>
        bool stunting, wasStunting;
        /// <summary>
        /// stuntTimer counts down from 100 after a stunt, stuntPos is the stunt text's downward
        /// viewport offset, and boostTypeConstant is 0 or -1 and dims the idle boost meter.
        /// </summary>
        float stuntTimer, stuntPos, distUnit, speedUnit, boostTypeConstant;
        // Use this for initialization
        public void Start()
        {
            // Each shadow's TextMesh is fetched only if its transform is assigned; otherwise that
            // field stays null and the guarded blocks in Update skip it.
            speedometerText = speedometer.GetComponent<TextMesh>();
            if (speedometerShadow)
            {
                speedometerShadowText = speedometerShadow.GetComponent<TextMesh>();
            }
            gearText = gear.GetComponent<TextMesh>();
            if (gearShadow)
            {
                gearShadowText = gearShadow.GetComponent<TextMesh>();
            }
            chainNumberText = chainNumber.GetComponent<TextMesh>();
            if (chainNumberShadow)
            {
                chainNumberShadowText = chainNumberShadow.GetComponent<TextMesh>();
            }
            stuntScoreText = stuntScore.GetComponent<TextMesh>();
            if (stuntScoreShadow0)
            {
                stuntScoreShadow0Text = stuntScoreShadow0.GetComponent<TextMesh>();
            }
            if (stuntScoreShadow1)
            {
                stuntScoreShadow1Text = stuntScoreShadow1.GetComponent<TextMesh>();
            }
            if (stuntScoreShadow2)
            {
                stuntScoreShadow2Text = stuntScoreShadow2.GetComponent<TextMesh>();
            }
            if (stuntScoreShadow3)
            {
                stuntScoreShadow3Text = stuntScoreShadow3.GetComponent<TextMesh>();
            }
            stuntScoreSmallText = stuntScoreSmall.GetComponent<TextMesh>();
            if (stuntScoreShadowSmall0)
            {
                stuntScoreSmallShadow0Text = stuntScoreShadowSmall0.GetComponent<TextMesh>();
            }
            if (stuntScoreShadowSmall1)
            {
                stuntScoreSmallShadow1Text = stuntScoreShadowSmall1.GetComponent<TextMesh>();
            }
            if (stuntScoreShadowSmall2)
            {
                stuntScoreSmallShadow2Text = stuntScoreShadowSmall2.GetComponent<TextMesh>();
            }
            if (stuntScoreShadowSmall3)
            {
                stuntScoreSmallShadow3Text = stuntScoreShadowSmall3.GetComponent<TextMesh>();
            }
            tempScoreText = tempScore.GetComponent<TextMesh>();
            if (tempScoreShadow0)
            {
                tempScoreShadow0Text = tempScoreShadow0.GetComponent<TextMesh>();
            }
            if (tempScoreShadow1)
            {
                tempScoreShadow1Text = tempScoreShadow1.GetComponent<TextMesh>();
            }
            if (tempScoreShadow2)
            {
                tempScoreShadow2Text = tempScoreShadow2.GetComponent<TextMesh>();
            }
            if (tempScoreShadow3)
            {
                tempScoreShadow3Text = tempScoreShadow3.GetComponent<TextMesh>();
            }
            totalScoreText = totalScore.GetComponent<TextMesh>();
            if (totalScoreShadow0)
            {
                totalScoreShadow0Text = totalScoreShadow0.GetComponent<TextMesh>();
            }
            if (totalScoreShadow1)
            {
                totalScoreShadow1Text = totalScoreShadow1.GetComponent<TextMesh>();
            }
            if (totalScoreShadow2)
            {
                totalScoreShadow2Text = totalScoreShadow2.GetComponent<TextMesh>();
            }
            if (totalScoreShadow3)
            {
                totalScoreShadow3Text = totalScoreShadow3.GetComponent<TextMesh>();
            }
            // Boost types 1 and 3 swap the meter and its back to the comboost meshes and show the
            // comboost shade and label; other types keep the scene's meshes.
            if (target)
            {
                targetScript = target.GetComponent<Common.VehicleParent>();
                if (targetScript.boostType == 1 || targetScript.boostType == 3)
                {
                    meters.GetComponent<MeshFilter>().mesh = comboostMeter;
                    meterBack.GetComponent<MeshFilter>().mesh = comboostMeterBack;
                    comboostMeterShade.SetActive(true);
                    comboostText.SetActive(true);
                }
            }
            // The boost meter gets its own Material copy, and all colour and cutoff changes in
            // Update go onto it.
            boostMat = new Material(boostMeter.renderer.material);
            boostMeter.renderer.material = boostMat;
            if (targetScript)
            {
                // Tint comes from boostColors[boostType], so for example boostType 2 uses
                // boostColors[2].
                boostMat.SetColor("_Color", boostColors[targetScript.boostType]);
            }
            // Read after the tint so the base colour already reflects the boost type.
            initialBoostColor = boostMat.GetColor("_Color");
            if (targetScript.boostType == 1 || targetScript.boostType == 3)
            {
                // Copied from the boost meter's material as it now stands, so the temp meter
                // starts with the same tint; types without temp boost hide that meter instead.
                tempBoostMat = new Material(boostMeter.renderer.material);
                tempBoostMeter.renderer.material = tempBoostMat;
            }
            else
            {
                tempBoostMeter.gameObject.SetActive(false);
            }
            // Treats game distances and speeds as metres and m/s. 1.094 converts metres to yards,
            // 3.6 gives km/h and 2.237 gives mph. For example, 10 m/s shows as 36 metric or 22
            // imperial.
            distUnit = Common.VehicleParams.metricUnits ? 1f : 1.094f;
            distUnit2 = Common.VehicleParams.metricUnits ? " m" : " yds";
            speedUnit = Common.VehicleParams.metricUnits ? 3.6f : 2.237f;
        }

        void Update()
        {
            // Scales shadow offsets: 1920 divided by screen width, clamped to 1..2. For example,
            // width 1280 gives 1.5 and width 3840 gives 0.5, which clamps to 1.
            float screenRatio = Mathf.Clamp(1920f / Screen.width, 1f, 2f);
            // Drains 0.02 per unit of Common.VehicleTiming.delta and never drops below 0, so the
            // exact == 0 test further down can fire.
            stuntTimer = Mathf.Max(0f, stuntTimer - 0.02f * Common.VehicleTiming.delta);
            wasStunting = stunting;
            // Drifting takes priority over being airborne, and it counts only once the rounded
            // drift distance is positive: 0.4 rounds to 0 and falls through to the jump or idle
            // branches.
            if (targetScript.drifting && Mathf.Round(targetScript.driftDist) > 0)
            {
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
                // A switch straight from a jump clears the indicator and stops stunting for one
                // frame. The next frame shows "Drift: ".
                stuntTimer = 100f;
            }
            else if (!targetScript.oneGrounded && !targetScript.crashing)
            {
                // With no wheel grounded and no crash this counts as a jump, with the same
                // one-frame clear when it follows a drift directly.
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
                // Grounded without a drift, or crashing: stunting stops but stuntIndicate keeps
                // its last value, which the crash check below relies on.
                stunting = false;
            }
            timeSin = Mathf.Sin(Time.time * 15f);
            // For boost types 1, 2 and 4 this is -1 while boost is below full and not in use, and
            // 0 otherwise; for all other types it is always 0.
            boostTypeConstant = targetScript.boostType == 1 || targetScript.boostType == 2 || targetScript.boostType == 4 ? targetScript.boost == 1f || targetScript.boosting ? 0 : -1 : 0;
            // Cutoff eases 10% of the way per frame toward 1 - boost, a per-frame rate not scaled
            // by delta. With boost 0.75 the target is 0.25, so from 0 the next frame gives 0.025.
            boostMeter.renderer.material.SetFloat("_Cutoff", Mathf.Lerp(boostMeter.renderer.material.GetFloat("_Cutoff"), 1f - targetScript.boost, 0.1f));
            // While boosting, the colour heads for the base plus 0.05 to 0.1 per channel, pulsing
            // with timeSin. Otherwise it heads for the base plus 0.05 * boostTypeConstant, which
            // means 0.05 darker when idle and not full.
            boostMeter.renderer.material.SetColor("_Color", Color.Lerp(boostMeter.renderer.material.GetColor("_Color"), targetScript.boosting ? new Color(initialBoostColor.r + 0.05f + 0.05f * Mathf.Abs(timeSin), initialBoostColor.g + 0.05f + 0.05f * Mathf.Abs(timeSin), initialBoostColor.b + 0.05f + 0.05f * Mathf.Abs(timeSin), 1f) : new Color(initialBoostColor.r + 0.05f * boostTypeConstant, initialBoostColor.g + 0.05f * boostTypeConstant, initialBoostColor.b + 0.05f * boostTypeConstant, 1f), 0.02f * Common.VehicleTiming.delta));
            if (targetScript.boostType == 1 || targetScript.boostType == 3)
            {
                // Temp boost fills like the main meter. It pulses 0.15 to 0.10 below the base
                // colour only when tempBoost is exactly 1, and otherwise holds 0.2 below.
                tempBoostMeter.renderer.material.SetFloat("_Cutoff", Mathf.Lerp(tempBoostMeter.renderer.material.GetFloat("_Cutoff"), 1f - targetScript.tempBoost, 0.1f));
                tempBoostMeter.renderer.material.SetColor("_Color", Color.Lerp(tempBoostMeter.renderer.material.GetColor("_Color"), targetScript.tempBoost == 1f ? new Color(initialBoostColor.r - 0.15f + 0.05f * Mathf.Abs(timeSin), initialBoostColor.g - 0.15f + 0.05f * Mathf.Abs(timeSin), initialBoostColor.b - 0.15f + 0.05f * Mathf.Abs(timeSin), 1f) : new Color(initialBoostColor.r - 0.2f, initialBoostColor.g - 0.2f, initialBoostColor.b - 0.2f, 1f), 0.02f * Common.VehicleTiming.delta));
            }
            // The meter backing eases to a lighter blue-grey while boosting and to a darker one
            // otherwise, keeping 0.7 alpha.
            meterBack.renderer.material.SetColor("_Color", Color.Lerp(meterBack.renderer.material.GetColor("_Color"), targetScript.boosting ? new Color(0.5f, 0.52f, 0.6f, 0.7f) : new Color(0.4f, 0.42f, 0.5f, 0.7f), 0.02f * Common.VehicleTiming.delta));
            if (targetScript.hasEngine && Time.timeScale > 0)
            {
                // Normalises engine pitch between minPitch and maxPitch, both scaled by
                // Time.timeScale. For example, min 1, max 3, timeScale 1 and pitch 2 give 0.5. The
                // timeScale > 0 guard skips the case where the divisor would be zero.
                float rpm = (targetScript.engine.pitch - (targetScript.minPitch * Time.timeScale)) / ((targetScript.maxPitch * Time.timeScale) - (targetScript.minPitch * Time.timeScale));
                rpmMeter.renderer.material.SetFloat("_Cutoff", 1f - rpm);
                // Red rises and green falls with rpm. For example, rpm 0.5 gives red 0.6 and green
                // max(0.7, 0.2) + 0.1 = 0.8, and blue pulses around 0.1 by up to 0.05.
                rpmMeter.renderer.material.SetColor("_Color", new Color(rpm * 1.2f, Mathf.Max(1.2f - rpm, 0.2f) + 0.1f, 0.1f + timeSin * 0.1f * rpm, 1f));
            }
            // Viewport x and y are screen fractions from the lower left, and z is distance from
            // the camera. The small z steps (2, 2.001, 2.002, 3) keep the overlapping meter layers
            // at fixed depths relative to each other.
            meters.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 2f));
            boostMeter.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 2.001f));
            tempBoostMeter.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 2.002f));
            // The stunt text sinks by stuntPos; at stuntPos 0.5 its y is -0.46, below the visible
            // screen.
            stuntScore.position = cam.ViewportToWorldPoint(new Vector3(0.5f, 0.04f - stuntPos, 1f));
            totalScore.position = cam.ViewportToWorldPoint(new Vector3(0.97f, 0.95f, 1f));
            meterShade.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 2f));
            meterBack.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 3f));
            rpmMeter.position = cam.ViewportToWorldPoint(new Vector3(0.02f, 0.04f, 2.001f));
            // On the ground the speed is the larger of the forward and sideways magnitudes; in the
            // air it is velMag. It is then converted, rounded and capped at 9999.
            float speedChoice = targetScript.oneGrounded ? Mathf.Max(Mathf.Abs(targetScript.forwardSpeed), Mathf.Abs(targetScript.sideSpeed)) : targetScript.velMag;
            speedometerText.text = Mathf.Min(9999f, Mathf.Round(speedChoice * speedUnit)).ToString();
            if (speedometerShadow)
            {
                speedometerShadowText.text = speedometerText.text;
            }
            // Positive gears show their number, 0 shows "N" and negatives show "R".
            gearText.text = targetScript.gear > 0 ? targetScript.gear.ToString() : targetScript.gear == 0 ? "N" : "R";
            if (gearShadow)
            {
                gearShadowText.text = gearText.text;
            }
            chainNumberText.text = "x" + targetScript.boostChain.ToString();
            if (chainNumberShadow)
            {
                chainNumberShadowText.text = chainNumberText.text;
            }
            if (stunting)
            {
                if (!wasStunting)
                {
                    // Saves the outgoing stunt text once, on a stunt's first frame, so the small
                    // line can show it while the new one counts up.
                    stuntTextPrev = stuntScoreText.text;
                }
                // A drift shows the drift distance, and a jump shows the larger of air distance
                // and air height. Both are converted by distUnit, rounded and formatted "n0", so
                // 1234.6 metres shows as "1,235 m" in a culture that groups with commas.
                stuntScoreText.text = stuntIndicate + (stuntIndicate == "Drift: " ? Mathf.Round(targetScript.driftDist * distUnit).ToString("n0") + distUnit2 : Mathf.Round(Mathf.Max(targetScript.airDistance, targetScript.airHeight) * distUnit).ToString("n0") + distUnit2);
            }
            else if (targetScript.crashing && stuntIndicate == "Jump: ")
            {
                // A crash ends a jump readout with "Crashed", while a crash after a drift leaves
                // the drift text.
                stuntScoreText.text = "Crashed";
            }
            // Shadows are copied only when all four exist, since the four TextMesh fields were
            // filled independently in Start.
            if (stuntScoreShadow0 && stuntScoreShadow1 && stuntScoreShadow2 && stuntScoreShadow3)
            {
                stuntScoreShadow0Text.text = stuntScoreText.text;
                stuntScoreShadow1Text.text = stuntScoreText.text;
                stuntScoreShadow2Text.text = stuntScoreText.text;
                stuntScoreShadow3Text.text = stuntScoreText.text;
            }
            if (stuntTimer == 0)
            {
                // Once the timer is empty the text slides down toward 0.5. Past 0.25 both stunt
                // strings are cleared, so the next stunt saves an empty previous line.
                stuntPos = Mathf.Lerp(stuntPos, 0.5f, 0.002f * Common.VehicleTiming.delta);
                if (stuntPos > 0.25)
                {
                    stuntScoreText.text = string.Empty;
                    stuntTextPrev = string.Empty;
                }
            }
            else
            {
                // While the timer runs, the text eases back up to 0 and the small line shows the
                // previous stunt.
                stuntPos = Mathf.Lerp(stuntPos, 0f, 0.01f * Common.VehicleTiming.delta);
                stuntScoreSmallText.text = stuntTextPrev;
                if (stuntScoreShadowSmall0 && stuntScoreShadowSmall1 && stuntScoreShadowSmall2 && stuntScoreShadowSmall3)
                {
                    stuntScoreSmallShadow0Text.text = stuntTextPrev;
                    stuntScoreSmallShadow1Text.text = stuntTextPrev;
                    stuntScoreSmallShadow2Text.text = stuntTextPrev;
                    stuntScoreSmallShadow3Text.text = stuntTextPrev;
                }
            }
            if (stuntScoreShadow0 && stuntScoreShadow1 && stuntScoreShadow2 && stuntScoreShadow3)
            {
                // The four shadow copies shift right, down, left and up by 0.012 * screenRatio
                // local units, changing only that one axis. For example, screenRatio 1.5 gives
                // 0.018.
                Vector3 shad = stuntScoreShadow0.localPosition;
                shad.x = 0.012f * screenRatio;
                stuntScoreShadow0.localPosition = shad;
                shad = stuntScoreShadow1.localPosition;
                shad.y = -0.012f * screenRatio;
                stuntScoreShadow1.localPosition = shad;
                shad = stuntScoreShadow2.localPosition;
                shad.x = -0.012f * screenRatio;
                stuntScoreShadow2.localPosition = shad;
                shad = stuntScoreShadow3.localPosition;
                shad.y = 0.012f * screenRatio;
                stuntScoreShadow3.localPosition = shad;
            }
            if (stuntScoreShadowSmall0 && stuntScoreShadowSmall1 && stuntScoreShadowSmall2 && stuntScoreShadowSmall3)
            {
                Vector3 shad = stuntScoreShadowSmall0.localPosition;
                shad.x = 0.012f * screenRatio;
                stuntScoreShadowSmall0.localPosition = shad;
                shad = stuntScoreShadowSmall1.localPosition;
                shad.y = -0.012f * screenRatio;
                stuntScoreShadowSmall1.localPosition = shad;
                shad = stuntScoreShadowSmall2.localPosition;
                shad.x = -0.012f * screenRatio;
                stuntScoreShadowSmall2.localPosition = shad;
                shad = stuntScoreShadowSmall3.localPosition;
                shad.y = 0.012f * screenRatio;
                stuntScoreShadowSmall3.localPosition = shad;
            }
            totalScoreText.text = "Score: " + targetScript.score.ToString("n0");
            // The stunt score gets an " x chain" suffix only for boost types 1 and 3 with a chain
            // above 0.
            tempScoreText.text = "Stunt: " + targetScript.tempScore.ToString("n0") + ((targetScript.boostType == 1 || targetScript.boostType == 3) && targetScript.boostChain > 0 ? " x " + targetScript.boostChain.ToString("n0") : string.Empty);
            if (totalScoreShadow0 && totalScoreShadow1 && totalScoreShadow2 && totalScoreShadow3)
            {
                // The total score shadows get the same text and the same four-way offset as the
                // stunt shadows.
                totalScoreShadow0Text.text = totalScoreText.text;
                totalScoreShadow1Text.text = totalScoreText.text;
                totalScoreShadow2Text.text = totalScoreText.text;
                totalScoreShadow3Text.text = totalScoreText.text;
                Vector3 shad = totalScoreShadow0.localPosition;
                shad.x = 0.012f * screenRatio;
                totalScoreShadow0.localPosition = shad;
                shad = totalScoreShadow1.localPosition;
                shad.y = -0.012f * screenRatio;
                totalScoreShadow1.localPosition = shad;
                shad = totalScoreShadow2.localPosition;
                shad.x = -0.012f * screenRatio;
                totalScoreShadow2.localPosition = shad;
                shad = totalScoreShadow3.localPosition;
                shad.y = 0.012f * screenRatio;
                totalScoreShadow3.localPosition = shad;
            }
            if (tempScoreShadow0 && tempScoreShadow1 && tempScoreShadow2 && tempScoreShadow3)
            {
                // Same copying and four-way offset, for the stunt score shadows.
                tempScoreShadow0Text.text = tempScoreText.text;
                tempScoreShadow1Text.text = tempScoreText.text;
                tempScoreShadow2Text.text = tempScoreText.text;
                tempScoreShadow3Text.text = tempScoreText.text;
                Vector3 shad = tempScoreShadow0.localPosition;
                shad.x = 0.012f * screenRatio;
                tempScoreShadow0.localPosition = shad;
                shad = tempScoreShadow1.localPosition;
                shad.y = -0.012f * screenRatio;
                tempScoreShadow1.localPosition = shad;
                shad = tempScoreShadow2.localPosition;
                shad.x = -0.012f * screenRatio;
                tempScoreShadow2.localPosition = shad;
                shad = tempScoreShadow3.localPosition;
                shad.y = 0.012f * screenRatio;
                tempScoreShadow3.localPosition = shad;
            }
        }

        void OnGUI()
        {
            GUI.Label(new Rect(F.NormalViewPos(new Vector2(0.02f, 0.15f)).x, F.NormalViewPos(new Vector2(0.02f, 0.15f)).y, 100, 100), "HUD Size");
            // The slider writes cam.orthographicSize within 2..7 and reads the current value back
            // on every OnGUI call, so the choice persists between frames.
            cam.orthographicSize = GUI.HorizontalSlider(new Rect(F.NormalViewPos(new Vector2(0.02f, 0.2f)).x, F.NormalViewPos(new Vector2(0.02f, 0.2f)).y, F.NormalViewPos(new Vector2(0.1f, 0.01f)).x, 20f), cam.orthographicSize, 2f, 7f);
        }
    }
}
