using Managers;
using Modules;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Results board shown at race end; populates times and bonus deductions, reports stage progress
/// and enables Continue only when a new track or bike is unlocked.
/// </summary>
public class UIMenuResults : MonoBehaviour
{
    [SerializeField] Animator panelResults;

    [SerializeField] Text textResultsHeader;
    [SerializeField] Text textResultsPosition;
    [SerializeField] Text textResultsRalleriaBonus;
    [SerializeField] Text textResultsTimeBonus;
    [SerializeField] Text textResultsTotal;

    [SerializeField] Text textResultsPositionValue;
    [SerializeField] Text textResultsRalleriaBonusValue;
    [SerializeField] Text textResultsTimeBonusValue;

    [SerializeField] Text textResultsPositionTime;
    [SerializeField] Text textResultsRalleriaBonusTime;
    [SerializeField] Text textResultsTimeBonusTime;
    [SerializeField] Text textResultsTotalTime;

    [SerializeField] UIImageSwitch totalBackground;
    [SerializeField] Text textProgressInfo;

    [SerializeField] Button buttonNavigationMenuMain;
    [SerializeField] Button buttonNavigationReplay;
    [SerializeField] Button buttonNavigationContinue;

    [Header("Bonus Times")]
    [SerializeField] float logoCollectable = 1f;
    [SerializeField] float timeCollectable = 0.15f;

    /// <summary>
    /// Subscribed only while enabled so a disabled board never rewrites its labels on a language
    /// change.
    /// </summary>
    void OnEnable()
    { LanguageManager.OnLanguageChanged += OnLanguageChanged; }

    void OnDisable()
    { LanguageManager.OnLanguageChanged -= OnLanguageChanged; }

    void Start()
    {
        // Refresh is expected to raise OnLanguageChanged, which fills every label, so it must run
        // after OnEnable has subscribed.
        Manager.Language.Refresh();
        buttonNavigationContinue.GetComponent<Image>().color = Manager.Canvas.CurrentHilight; // set hilight color
        // Continue stays locked until Show reports a new track or bike.
        buttonNavigationContinue.interactable = false;
    }

    /// <summary>
    /// All button responses amongst the Results User Interface.
    /// </summary>
    /// <param name="button">Button that was clicked</param>
    public void OnClick(Button button)
    {
        Manager.Audio.PlayMenuChange();
        if (button == buttonNavigationMenuMain) // return to main menu
        { Manager.Scene.SetSceneAsync(UIGlobals.SceneNames.MenuMain); }

        else if (button == buttonNavigationReplay) // restart current scene
        { Manager.Scene.RestartScene(); }

        else if (button == buttonNavigationContinue) // update stages and return to menu
        {
            // set current stage to progress
            Module.Stages.Data.CurrentBike = Module.Stages.Data.ProgressBike;
            Module.Stages.Data.CurrentTrack = Module.Stages.Data.ProgressTrack;

            // refresh UI
            Manager.Canvas.SetCurrentHilight();

            // determin track to launch
            UIGlobals.SceneNames location;
            if (Module.Stages.Data.CurrentTrack == UIGlobals.TrackLocation.Indonesia)
            { location = UIGlobals.SceneNames.TrackIndonesia; }
            else if (Module.Stages.Data.CurrentTrack == UIGlobals.TrackLocation.Japan)
            { location = UIGlobals.SceneNames.TrackJapan; }
            else
            { location = UIGlobals.SceneNames.TrackMalaysia; }

            // load new stage
            Manager.Scene.SetSceneAsync(location);
        }
    }

    /// <summary>
    /// Enable/disable results board.
    /// </summary>
    public void Standby()
    { panelResults.Play("Results_standby"); }

    /// <summary>
    /// Populate and show results board.
    /// </summary>
    /// <param name="racePosition">Current race position</param>
    /// <param name="raceTime">Current total race time per lap</param>
    /// <param name="logoBonus">Total numbers Ralleria logo collected</param>
    /// <param name="timeBonus">Total numbers of time bonus collected</param>
    public void Show(int racePosition, float raceTime, int logoBonus, int timeBonus)
    {
        // Position suffix is built locally, not from the language table, so it stays English in
        // every language.
        textResultsPositionValue.text = BuildPosition(racePosition);
        textResultsRalleriaBonusValue.text = logoBonus.ToString();
        textResultsTimeBonusValue.text = timeBonus.ToString();

        // Each collected item subtracts a fixed number of seconds; e.g. 3 logos at 1s and 4 time
        // bonuses at 0.15s take 3.6s off a 95s race, giving 91.4s.
        float logoCollectable = (logoBonus * this.logoCollectable);
        float timeCollectable = (timeBonus * this.timeCollectable);
        // Total is not clamped, so large bonuses can drive it below zero.
        float total = raceTime - logoCollectable - timeCollectable;

        textResultsPositionTime.text = BuildLapSpan(raceTime);
        textResultsRalleriaBonusTime.text = "-" + BuildLapSpan(logoCollectable);
        textResultsTimeBonusTime.text = "-" + BuildLapSpan(timeCollectable);
        textResultsTotalTime.text = BuildLapSpan(total);

        // upgrade race stage
        switch (Module.Stages.UpgradeStage(racePosition, raceTime))
        {
            case (UIGlobals.UpgradedStage.NewTrack):
                textProgressInfo.text = Manager.Language.GetString("labelProgressInfoTrack");
                totalBackground.Set(true);
                buttonNavigationContinue.interactable = true;
                break;
            case (UIGlobals.UpgradedStage.NewBike):
                textProgressInfo.text = Manager.Language.GetString("labelProgressInfoBike");
                totalBackground.Set(true);
                buttonNavigationContinue.interactable = true;
                break;
            // Completion states highlight the total but keep Continue locked because there is no
            // further stage to load.
            case (UIGlobals.UpgradedStage.Completed_All):
                textProgressInfo.text = Manager.Language.GetString("labelProgressInfoCompletedAll");
                totalBackground.Set(true);
                buttonNavigationContinue.interactable = false;
                break;
            case (UIGlobals.UpgradedStage.Completed_Stage):
                textProgressInfo.text = Manager.Language.GetString("labelProgressInfoCompletedStage");
                totalBackground.Set(true);
                buttonNavigationContinue.interactable = false;
                break;
            case (UIGlobals.UpgradedStage.None):
            default:
                textProgressInfo.text = Manager.Language.GetString("labelProgressInfoDefault");
                totalBackground.Set(false);
                buttonNavigationContinue.interactable = false;
                break;
        }

        // show results board
        panelResults.Play("Results_reveal");

        // update fastest race time and send results to parse
        if (racePosition == 1) // if first place
        {
            // send results to parse.com only if fastest time is smaller than previous record times
            if (Module.Stages.UpdateRaceTime(total))
            { Module.ParseWrapper.SendRaceResult(Module.Stages.Data.CurrentTrack, Module.Stages.Data.CurrentBike, total); }
        }
    }

    /// <summary>
    /// Populate timespan in minutes, seconds and milliseconds.
    /// </summary>
    /// <param name="secs">Time allocated</param>
    /// <returns>Populated timespan value</returns>
    string BuildLapSpan(float secs)
    {
        // Minutes and Seconds are components, so times of an hour or more lose the hours; e.g.
        // 3725.5s shows as 02:05.50.
        TimeSpan span = TimeSpan.FromSeconds(secs);
        // Milliseconds divided by 10 gives hundredths for the two-digit field; e.g. 437ms shows as
        // 43.
        int hundredths = span.Milliseconds / 10;
        return string.Format("{0:D2}:{1:D2}.{2:D2}", span.Minutes, span.Seconds, hundredths);
    }

    /// <summary>
    /// Populate position string with numeric position.
    /// </summary>
    /// <param name="index">Numeric position</param>
    /// <returns>Populated string</returns>
    string BuildPosition(int index)
    {
        // Index 0 has a placeholder suffix; positions of 4 and above all get the last entry, so 21
        // shows as "21th".
        string[] Pos = new string[] { "xx", "st", "nd", "rd", "th" };
        int suffix = index;
        // Caps only the upper end; a negative position would index out of range.
        if (suffix >= Pos.Length) { suffix = Pos.Length - 1; } // cap length
        return string.Format("{0}{1}", index, Pos[suffix]);
    }

    /// <summary>
    /// Refresh language.
    /// </summary>
    void OnLanguageChanged()
    {
        textResultsHeader.text = Manager.Language.GetString("labelResultsHeader");
        textResultsPosition.text = Manager.Language.GetString("labelResultsPosition");
        textResultsRalleriaBonus.text = Manager.Language.GetString("labelResultsRalleriaBonus");
        textResultsTimeBonus.text = Manager.Language.GetString("labelResultsTimeBonus");
        textResultsTotal.text = Manager.Language.GetString("labelResultsTotal");
        // Resets the progress line to the default text, overwriting any progress message set by
        // Show.
        textProgressInfo.text = Manager.Language.GetString("labelProgressInfoDefault");

        // changing the text of buttons doesnt appear to work in the spritestate omg so lame workaround :(
        buttonNavigationMenuMain.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonMenu");
        buttonNavigationReplay.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonReplay");
        buttonNavigationContinue.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonContinue");
    }
}
