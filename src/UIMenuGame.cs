/*
 * Drives the in-race HUD. While enabled it listens to language, logo-collection and
 * race-controller events, and uses them to move between the start prompt, start lights, game HUD
 * and results panel, and to update the lap and best-lap labels. Update handles Escape or Return by
 * pausing the race behind a confirmation popup and feeds the rpm and boost sliders every frame.
 * Once the Countdown event sets displayActive, LateUpdate refreshes speed, gear, damage, timers,
 * bonus and placing at most once per displayDelay seconds. LateUpdate also records the player's
 * RaceId and position, which the lap and results handlers read later.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using Modules;
using Managers;
using UIGlobals;
using Ralleria.Race;

public class UIMenuGame : MonoBehaviour
{
    // Text control
    [SerializeField]
    private UICanvasSwitcher canvasGame;
    [SerializeField]
    private Text textRaceLap;
    [SerializeField]
    private Text textRacePlacing;
    [SerializeField]
    private Text textRaceLapValue;
    [SerializeField]
    private Text textRacePlacingValue;
    [SerializeField]
    private Text textRaceBonusValue;

    [SerializeField]
    private Text textSpeedUnits;
    [SerializeField]
    private Text textRpmUnits;
    [SerializeField]
    private Text textSpeedValue;
    [SerializeField]
    private Text textGearValue;

    // Sliders
    [SerializeField]
    private Slider sliderRpm;

    // Timer
    [SerializeField]
    private Text textTimerBestLap;
    [SerializeField]
    private Text textTimerCurrent;
    [SerializeField]
    private Text textTimerBestLapValue;
    [SerializeField]
    private Text textTimerCurrentValue;

    [SerializeField]
    private Slider sliderBoost;

    [SerializeField]
    private Slider sliderDamage;

    // Control
    [SerializeField]
    private UICanvasSwitcher canvasLights;

    [SerializeField]
    private UICanvasSwitcher canvasStartRace;
    [SerializeField]
    private Text textStartRaceHeader;
    [SerializeField]
    private Text textStartRaceInfo;
    [SerializeField]
    private Button buttonStartYes;
    [SerializeField]
    private Button buttonStartNo;

    // References
    private RaceLogo raceLogo;
    private BikeTelemetry raceTelem;
    private RaceLights raceLights;

    private UIMenuResults panelResults;

    /// <summary>
    /// Stays false until the Countdown event, so the HUD values are not refreshed before the race
    /// is counting down.
    /// </summary>
    private bool displayActive;

    /// <summary>
    /// At 0.2 seconds LateUpdate refreshes the text at most five times a second rather than every
    /// frame.
    /// </summary>
    private float displayDelay = 0.2f;
    private float displayNext;

    /// <summary>
    /// Telemetry speed is scaled by this factor before unit conversion; for example 30 m/s becomes
    /// 20.01 and is shown as 72 km/h.
    /// </summary>
    private float speedReductionFactor = 0.667f; // 2/3rd is the magic number
    /// <summary>
    /// Race-timer value at which the player's current lap began; it is subtracted from the running
    /// timer to get the current-lap time.
    /// </summary>
    private float lastLapTime;

    private RaceId player;
    /// <summary>
    /// Highest lap number already written to the lap label, so the label only changes when a higher
    /// lap arrives.
    /// </summary>
    private int laps;
    private bool didLevelUp;

    private float speedUnitsMultiplier;
    /// <summary>
    /// One-based position of the player in the current placings, worked out in LateUpdate.
    /// </summary>
    private int currentPosition;

    //--------------------------------------------------

    void OnEnable()
    {
        // Each subscription here is undone in OnDisable, so the static events stop calling this
        // HUD once it is disabled or destroyed.
        LanguageManager.OnLanguageChanged += OnLanguageChanged;

        Collectable.OnLogoCollected += OnLogoCollected;

        RaceController.OnRaceController += OnRaceController;
        RaceController.OnRaceControllerPlayer += OnRaceControllerPlayer;
    }

    void OnDisable()
    {
        LanguageManager.OnLanguageChanged -= OnLanguageChanged;

        Collectable.OnLogoCollected -= OnLogoCollected;

        RaceController.OnRaceController -= OnRaceController;
        RaceController.OnRaceControllerPlayer -= OnRaceControllerPlayer;
    }

    //--------------------------------------------------

    void Start()
    {
        Manager.Language.Refresh();

        raceLogo = gameObject.GetComponent<RaceLogo>();
        // The telemetry is found by searching the whole scene rather than this GameObject; the
        // sliders in Update read it every frame.
        raceTelem = UnityEngine.Object.FindObjectOfType<BikeTelemetry>();
        raceLights = gameObject.GetComponent<RaceLights>();
        // Pushes the first HUD refresh one displayDelay into the future.
        displayNext = Time.time + displayDelay;

        panelResults = gameObject.GetComponent<UIMenuResults>();

        // The Yes button takes the current canvas highlight colour before the start prompt is
        // shown.
        buttonStartYes.GetComponentInChildren<Image>().color = Manager.Canvas.CurrentHilight;
        canvasStartRace.Show();
    }

    void Update()
    {
        // While a popup is open, Escape closes it and resumes the race, and the early return skips
        // the slider update for that frame.
        if (Manager.Canvas.IsShowing) {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                Manager.Canvas.HidePopup();
                Manager.Game.RaceController.PauseRace(false);
                return;
            }
        }
        else {
            // With no popup open, Escape or Return puts the results panel on standby, opens the
            // return-to-menu popup and pauses the race until ReturnCallback decides what happens
            // next.
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return)) {
                Manager.Audio.PlayMenuChange();
                panelResults.Standby();
                Manager.Canvas.ShowPopup(Manager.Language.GetString("messagePopupHeader"), Manager.Language.GetString("messagePopupReturn"), Manager.Language.GetString("buttonOkay"), ReturnCallback);
                Manager.Game.RaceController.PauseRace(true);
            }
        }

        sliderRpm.value = raceTelem.Rpm();
        sliderBoost.value = raceTelem.Boost();
    }

    void LateUpdate()
    {
        if (!displayActive) return;

        if (Time.time > displayNext) {
            int count = Manager.Game.RaceController.CurrentPlacings.Count;
            // The placings are read in order, so index i means position i + 1; a player at index 2
            // of 8 shows "3 / 8". If no entry is the player, player and currentPosition keep their
            // earlier values.
            for (int i = 0; i < count; i++) {
                if (Manager.Game.RaceController.CurrentPlacings[i].IsPlayer) {
                    player = Manager.Game.RaceController.CurrentPlacings[i];
                    currentPosition = (i + 1);
                    break;
                }
            }

            // Unity's boolean test on the telemetry object is false when it is missing or
            // destroyed; displayNext is then not advanced, so the refresh is tried again on the
            // next frame.
            if (raceTelem) {
                float speed = (raceTelem.Speed() * speedReductionFactor);
                if (Manager.Preference.Data.Units == UIGlobals.UnitSetting.Metric) {
                    // The unit preference is checked on every refresh, so a change of units shows
                    // up at the next refresh.
                    textSpeedValue.text = (Convert_Ms_Kmh(speed)).ToString("F0");
                }
                else {
                    textSpeedValue.text = (Convert_Ms_Mph(speed)).ToString("F0");
                }

                textGearValue.text = raceTelem.Gear();
                sliderDamage.value = raceTelem.Damage();

                // Current-lap time is the running timer minus the start of the lap; a timer of
                // 95.4 with lastLapTime 62.1 gives 33.3 seconds, shown as "00:33.30".
                textTimerCurrentValue.text = BuildLapSpan(Manager.Game.RaceController.CurrentTimer.CurrentTime() - lastLapTime);

                textRaceBonusValue.text = Manager.Game.RaceController.CurrentScore.TimeBonusFormatted(4);
                textRacePlacingValue.text = currentPosition.ToString() + " / " + count.ToString();
                displayNext = (Time.time + displayDelay);
            }
        }
    }

    public void OnClick(Button button)
    {
        Manager.Audio.PlayMenuChange();

        // The clicked button is matched by reference. Yes hides the prompt, shows the lights and
        // starts the race; No hides the prompt and loads the main menu scene asynchronously.
        if (button == buttonStartYes) {
            canvasStartRace.Hide();
            canvasLights.Show();
            Manager.Game.RaceController.StartRace();
        }
        else if (button == buttonStartNo) {
            canvasStartRace.Hide();
            Manager.Scene.SetSceneAsync(SceneNames.MenuMain);
        }
    }

    //--------------------------------------------------
    // Methods
    //--------------------------------------------------

    private string BuildLapSpan(float secs)
    {
        // Formats seconds as minutes, seconds and hundredths; 83.456 gives 1 minute, 23 seconds
        // and 456 ms, and 456 / 10 truncates to 45, so the result is "01:23.45". Only the Minutes
        // component is used, so whole hours are not shown.
        TimeSpan t_span = TimeSpan.FromSeconds(secs);
        int hundredths = (t_span.Milliseconds / 10);
        return (string.Format("{0:D2}:{1:D2}.{2:D2}", t_span.Minutes, t_span.Seconds, hundredths));
    }

    //--------------------------------------------------
    // Callback
    //--------------------------------------------------

    private void PauseCallback(bool okay)
    {
        // Resumes the race whatever the okay flag says.
        Manager.Game.RaceController.PauseRace(false);
    }

    private void ReturnCallback(bool okay)
    {
        // Confirming the popup loads the main menu asynchronously; cancelling it resumes the
        // paused race.
        if (okay)
        {
            Manager.Scene.SetSceneAsync(SceneNames.MenuMain);
        }
        else
        {
            Manager.Game.RaceController.PauseRace(false);
        }
    }

    //--------------------------------------------------
    // Race Controller
    //--------------------------------------------------

    private void OnRaceController(RaceControllerActivity activity)
    {
        // Standby shows the HUD; Countdown turns on the lights and enables the periodic refresh;
        // Started turns off the lights and fades their canvas over 2 seconds; Results swaps the
        // HUD for the results panel.
        switch (activity)
        {
            case RaceControllerActivity.Standby:
                canvasGame.Show();
                break;
            case RaceControllerActivity.Countdown:
                displayActive = true;
                raceLights.SetOn();
                break;
            case RaceControllerActivity.Started:
                raceLights.SetOff();
                canvasLights.FadeOut(2.0f);
                break;
            case RaceControllerActivity.Results:
                canvasGame.Hide();
                // Position and final time come from the values LateUpdate last recorded for the
                // player, and the logo count and time bonus come from the race logo and the race
                // controller's score.
                panelResults.Show(currentPosition,
                                  player.FinalTime,
                                  raceLogo.Collected(),
                                  Manager.Game.RaceController.CurrentScore.TimeBonus());
                break;
            default:
                break;
        }
    }

    private void OnRaceControllerPlayer(RaceId bike)
    {
        // The player's latest line crossing starts the current lap.
        if (bike.IsPlayer) lastLapTime = bike.FinalTime;

        // This test does not check IsPlayer, so whichever bike first reports a higher lap moves
        // the label on. With TotalLaps 3, lap 1 shows "1 / 3", lap 2 shows "2 / 3", and lap 3 or
        // above takes the branch below and shows "Final".
        if ((bike.CurrentLap > laps) && (bike.CurrentLap < Manager.Game.RaceController.TotalLaps)) {
            textRaceLapValue.text = (bike.CurrentLap).ToString() + " / " + Manager.Game.RaceController.TotalLaps.ToString();
            laps = bike.CurrentLap;
        }
        else if ((bike.CurrentLap > laps) && (bike.CurrentLap >= Manager.Game.RaceController.TotalLaps)) {
            textRaceLapValue.text = "Final";
            laps = bike.CurrentLap;
        }

        // Best lap is read from the player entry recorded in LateUpdate, not from the bike passed
        // in; a value of zero or less blanks the label.
        if (player.CurrentBestLapTime > 0.0f) {

            textTimerBestLapValue.text = BuildLapSpan(player.CurrentBestLapTime);
        }
        else {
            textTimerBestLapValue.text = string.Empty;
        }

    }

    private void OnLogoCollected(int index)
    {
        // Hands the collected logo's index to the RaceLogo component fetched in Start.
        raceLogo.SetLogo(index);
    }

    //--------------------------------------------------
    // Localisation
    //--------------------------------------------------

    private void OnLanguageChanged()
    {
        // Rewrites every localised label. The speed unit label is chosen from the same unit
        // preference that LateUpdate uses to convert speed, and the start header adds the current
        // track from the stages module.
        textRaceLap.text = Manager.Language.GetString("labelRaceLap");
        textRacePlacing.text = Manager.Language.GetString("labelRacePlacing");

        if (Manager.Preference.Data.Units == UIGlobals.UnitSetting.Metric)
        {
            textSpeedUnits.text = Manager.Language.GetString("labelRaceKmh");
        }
        else
        {
            textSpeedUnits.text = Manager.Language.GetString("labelRaceMph");
        }

        textRpmUnits.text = Manager.Language.GetString("labelRaceRpm");

        textTimerBestLap.text = Manager.Language.GetString("labelTimerBestLap");
        textTimerCurrent.text = Manager.Language.GetString("labelTimerCurrent");

        textStartRaceHeader.text = Manager.Language.GetString("textStartRaceHeader") + " " + Module.Stages.Data.CurrentTrack.ToString();
        textStartRaceInfo.text = Manager.Language.GetString("textStartRaceInfo");
        buttonStartYes.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonYes");
        buttonStartNo.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonMenu");
    }

    //--------------------------------------------------
    // Unit conversions
    //--------------------------------------------------

    // Miles per hour -> Metres per second
    private float Convert_Mph_To_Ms(float value) { return ClampZero(value * 0.44704f); }
    /// <summary>
    /// 2.237 turns metres per second into miles per hour; 20 m/s gives 44.74 mph.
    /// </summary>
    private float Convert_Ms_Mph(float value) { return ClampZero(value * 2.237f); }

    // Kilometres per hour -> Metres per second
    private float Convert_Kmh_To_Ms(float value) { return ClampZero(value * 0.277778f); }
    /// <summary>
    /// 3.6 turns metres per second into kilometres per hour; 20 m/s gives 72 km/h.
    /// </summary>
    private float Convert_Ms_Kmh(float value) { return ClampZero(value * 3.6f); }

    /// <summary>
    /// Each conversion passes its result through here, so a negative speed is shown as 0.
    /// </summary>
    private float ClampZero(float value)
    {
        return (value < 0.0f) ? 0.0f : value;
    }
}
