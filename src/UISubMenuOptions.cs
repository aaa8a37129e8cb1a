/*
 * Drives an options screen with four tabbed panels where the player cycles enum-backed settings
 * and moves sensitivity and volume sliders, then either saves or backs out. Init copies the
 * current settings from the managers into working ints and a separate revert snapshot, refreshes
 * every caption and slider, and opens the Main tab. UI-wired handlers then edit the working state:
 * language, steering, horizon, hand, sensitivity and volumes reach the managers at once, while
 * units and graphics stay local until save. Close restores the snapshot and Save writes the
 * working ints to preferences. While enabled, the component also listens for language and canvas
 * refresh events to relabel and recolor itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UI Class to handle Menu Options
/// </summary>
public class UISubMenuOptions : MonoBehaviour
{
    #region Definitions

    /// <summary>
    /// Tab identifiers used by SwapPanels and ShowCurrentPanel; a new value needs its own panel and
    /// tab button in HideAllPanels and a case in ShowCurrentPanel, or selecting it would leave
    /// every panel hidden.
    /// </summary>
    public enum Panels
    {
        Main,
        Steering,
        Volumes,
        Reset
    }

    #endregion

    #region Variables

    // To Language
    [SerializeField] private Text textOptionsHeader;
    [SerializeField] private Button buttonOptionsClose;
    [SerializeField] private Button buttonOptionsSave;
    // Panel Selections
    [SerializeField] private Button buttonOptionMain;
    [SerializeField] private Button buttonOptionSteering;
    [SerializeField] private Button buttonOptionVolumes;
    [SerializeField] private Button buttonOptionReset;
    // Panels
    [SerializeField] private RectTransform panelMain;
    [SerializeField] private RectTransform panelSteering;
    [SerializeField] private RectTransform panelVolumes;
    [SerializeField] private RectTransform panelReset;
    // To Language
    [SerializeField] private Text textLanguage;
    [SerializeField] private Text textUnits;
    [SerializeField] private Text textGraphics;
    // Main Panel
    [SerializeField] private Button buttonLanguage;
    [SerializeField] private Button buttonUnits;
    [SerializeField] private Button buttonGraphics;
    [SerializeField] private Text textGraphicsInfo;
    // To Language
    [SerializeField] private Text textSteering;
    [SerializeField] private Text textHorizon;
    [SerializeField] private Text textHand;
    [SerializeField] private Text textSensitivity;
    // Steering Panel
    [SerializeField] private Button buttonSteering;
    [SerializeField] private Button buttonHorizon;
    [SerializeField] private Slider sliderSensitivity;
    [SerializeField] private Button buttonSensitivityReset;
    [SerializeField] private Image sliderSensitivityFill;
    [SerializeField] private Button buttonHand;
    [SerializeField] private Text textSensitivityValue;
    // To Language
    [SerializeField] private Text textMusic;
    [SerializeField] private Text textRaceFx;
    [SerializeField] private Text textSoundFx;
    // Volumes Panel
    [SerializeField] private Slider sliderMusic;
    [SerializeField] private Slider sliderRaceFx;
    [SerializeField] private Slider sliderSoundFx;
    [SerializeField] private Image sliderMusicFill;
    [SerializeField] private Image sliderRaceFxFill;
    [SerializeField] private Image sliderSoundFxFill;
    [SerializeField] private Text textMusicValue;
    [SerializeField] private Text textRaceFxValue;
    [SerializeField] private Text textSoundFxValue;
    // To Language
    [SerializeField] private Text textResetInfo;
    // Reset Panel
    [SerializeField] private Button buttonReset;

    private UIMenuMain parent;
    private Panels currentPanel;

    /// <summary>
    /// Hidden panels are not deactivated but moved to local y 800. onScreen is never assigned, so
    /// it keeps its default of 0 and the visible panel sits at local y 0.
    /// </summary>
    private float offScreen = 800f;
    private float onScreen;

    // Current Settings
    private int language;
    /// <summary>
    /// Together with language above, these ints are the working copy of each enum setting, stored
    /// as ints so OnSettingChange can increment and wrap them. They are filled by CacheSettings.
    /// </summary>
    private int units;
    private int graphics;
    private int steering;
    private int horizon;
    private int hand;

    // Revert Settings
    private int revertLanguage;
    /// <summary>
    /// Snapshot taken once per Init and written back by RevertAllSettings when the player closes
    /// without saving; both steering sensitivities are kept because the single slider only shows
    /// the active mode's value.
    /// </summary>
    private int revertUnits;
    private int revertGraphics;
    private int revertSteering;
    private int revertHorizon;
    private int revertHand;
    private float revertTiltSensitivity;
    private float revertJoystickSensitivity;
    private float revertMusicVolume;
    private float revertRaceFxVolume;
    private float revertSoundFxVolume;

    // Slider event guard
    private bool initOnly = true;

    #endregion

    #region Functions

    /// <summary>
    /// Subscriptions live only while the component is enabled, and OnDisable removes the same two
    /// handlers, so a disabled menu is not relabelled or recolored.
    /// </summary>
    private void OnEnable()
    {
        Managers.LanguageManager.OnLanguageChanged += OnLanguageChanged;
        Managers.CanvasManager.OnCanvasRefresh += OnCanvasRefresh;
    }

    private void OnDisable()
    {
        Managers.LanguageManager.OnLanguageChanged -= OnLanguageChanged;
        Managers.CanvasManager.OnCanvasRefresh -= OnCanvasRefresh;
    }

    /// <summary>
    /// parent comes from the same GameObject and is needed by OnClick for Close and Save. Clearing
    /// initOnly here means slider events raised before Start are ignored by OnValueChanged, while
    /// later ones reach the managers.
    /// </summary>
    private void Start()
    {
        parent = gameObject.GetComponent<UIMenuMain>();
        initOnly = false;
    }

    /// <summary>
    /// Initialize Options Menu
    /// </summary>
    public void Init()
    {
        // CacheSettings has to run first because the language, units and graphics refreshes read
        // the working ints, and the revert snapshot below is copied from them.
        CacheSettings();
        RefreshAllSettings();

        // Cache Revert Settings
        revertLanguage = language;
        revertUnits = units;
        revertGraphics = graphics;
        revertSteering = steering;
        revertHorizon = horizon;
        revertHand = hand;

        // The sensitivities and volumes have no working copy, so they are snapshotted straight
        // from preference data and the audio manager.
        revertTiltSensitivity   = Managers.Manager.Preference.Data.TiltSensitivity;
        revertJoystickSensitivity = Managers.Manager.Preference.Data.JoystickSensitivity;

        revertMusicVolume   = Managers.Manager.Audio.MusicVolume;
        revertRaceFxVolume  = Managers.Manager.Audio.RaceFxVolume;
        revertSoundFxVolume = Managers.Manager.Audio.SoundFxVolume;

        // Every Init reopens the Main tab, whichever tab was last shown.
        SetPanels();
    }

    /// <summary>
    /// Set Panels
    /// </summary>
    private void SetPanels()
    {
        // Unlike SwapPanels there is no early return, so the layout is rebuilt even when Main is
        // already current.
        currentPanel = Panels.Main;
        HideAllPanels();
        ShowCurrentPanel();
    }

    /// <summary>
    /// Swap Panels
    /// </summary>
    /// <param name="panel"></param>
    private void SwapPanels(Panels panel)
    {
        // Re-selecting the active tab does nothing; its button is non-interactable anyway after
        // ShowCurrentPanel.
        if (currentPanel == panel) return;
        currentPanel = panel;
        HideAllPanels();
        ShowCurrentPanel();
    }

    /// <summary>
    /// Hide All Panels
    /// </summary>
    private void HideAllPanels()
    {
        // Every panel is moved off screen and every tab button re-enabled; ShowCurrentPanel then
        // restores only the current one, so hide must run before show.
        panelMain.localPosition     = new Vector3(0f, offScreen, 0f);
        panelSteering.localPosition = new Vector3(0f, offScreen, 0f);
        panelVolumes.localPosition  = new Vector3(0f, offScreen, 0f);
        panelReset.localPosition    = new Vector3(0f, offScreen, 0f);

        buttonOptionMain.interactable     = true;
        buttonOptionSteering.interactable = true;
        buttonOptionVolumes.interactable  = true;
        buttonOptionReset.interactable    = true;
    }

    /// <summary>
    /// Show Current Panel
    /// </summary>
    private void ShowCurrentPanel()
    {
        // The current panel moves to onScreen and its tab button is disabled, marking the active
        // tab. A value outside the four cases leaves all panels hidden.
        switch (currentPanel)
        {
            case Panels.Main:     panelMain.localPosition     = new Vector3(0f, onScreen, 0f); buttonOptionMain.interactable     = false; break;
            case Panels.Steering: panelSteering.localPosition = new Vector3(0f, onScreen, 0f); buttonOptionSteering.interactable = false; break;
            case Panels.Volumes:  panelVolumes.localPosition  = new Vector3(0f, onScreen, 0f); buttonOptionVolumes.interactable  = false; break;
            case Panels.Reset:    panelReset.localPosition    = new Vector3(0f, onScreen, 0f); buttonOptionReset.interactable    = false; break;
        }
    }

    #region Button Handling

    /// <summary>
    /// On Click
    /// </summary>
    /// <param name="button"></param>
    public void OnClick(Button button)
    {
        // Close reverts live changes before returning to the parent menu; Save writes the working
        // values first. Both depend on parent having been set in Start.
        if (button == buttonOptionsClose)
        {
            Managers.Manager.Audio.PlayMenuBack();
            RevertAllSettings();
            parent.ShowParent();
        }
        else if (button == buttonOptionsSave)
        {
            Managers.Manager.Audio.PlayMenuChange();
            SaveSettings();
            parent.ShowParent();
        }
        else if (button == buttonOptionMain)
        {
            // The four tab buttons only play a click and switch panels; they change no settings.
            Managers.Manager.Audio.PlayMenuClick();
            SwapPanels(Panels.Main);
        }
        else if (button == buttonOptionSteering)
        {
            Managers.Manager.Audio.PlayMenuClick();
            SwapPanels(Panels.Steering);
        }
        else if (button == buttonOptionVolumes)
        {
            Managers.Manager.Audio.PlayMenuClick();
            SwapPanels(Panels.Volumes);
        }
        else if (button == buttonOptionReset)
        {
            Managers.Manager.Audio.PlayMenuClick();
            SwapPanels(Panels.Reset);
        }
    }

    /// <summary>
    /// On Setting Button Click
    /// </summary>
    /// <param name="button"></param>
    public void OnSettingChange(Button button)
    {
        // The click sound plays for any button passed here, even one that matches no branch.
        Managers.Manager.Audio.PlayMenuClick();

        // Each cycling button increments its int and wraps to 0 once it reaches the number of
        // names in its enum. For example, with three GraphicSetting names, graphics steps 0, 1, 2,
        // 0.
        if (button == buttonLanguage)
        {
            language++;
            if (language >= System.Enum.GetNames(typeof(UIGlobals.Vernacular)).Length)
            {
                language = 0;
            }

            // Language is applied immediately through the language manager, which is why
            // SaveSettings does not write it and RevertAllSettings has to change it back.
            Managers.Manager.Language.Change((UIGlobals.Vernacular)language);
            RefreshSettingLanguage();
        }
        else if (button == buttonUnits)
        {
            // Units and graphics only change the working ints and the caption here; preferences
            // receive them in SaveSettings or are restored in RevertAllSettings.
            units++;
            if (units >= System.Enum.GetNames(typeof(UIGlobals.UnitSetting)).Length)
            {
                units = 0;
            }
            RefreshSettingUnits();
        }
        else if (button == buttonGraphics)
        {
            graphics++;
            if (graphics >= System.Enum.GetNames(typeof(UIGlobals.GraphicSetting)).Length)
            {
                graphics = 0;
            }
            RefreshSettingGraphics();
        }
        else if (button == buttonSteering)
        {
            steering++;
            if (steering >= System.Enum.GetNames(typeof(UIGlobals.SteeringControl)).Length)
            {
                steering = 0;
            }
            // Steering, horizon and hand are written into preference data at once because
            // RefreshSettingSteering reads its captions from preference data rather than from the
            // working ints.
            Managers.Manager.Preference.Data.Steering = (UIGlobals.SteeringControl)steering;
            RefreshSettingSteering();
        }
        else if (button == buttonHorizon)
        {
            horizon++;

            if (horizon >= System.Enum.GetNames(typeof(UIGlobals.HorizonControl)).Length)
            {
                horizon = 0;
            }
            Managers.Manager.Preference.Data.Horizon = (UIGlobals.HorizonControl)horizon;
            RefreshSettingSteering();
        }
        else if (button == buttonHand)
        {
            hand++;

            if (hand >= System.Enum.GetNames(typeof(UIGlobals.SteeringHand)).Length)
            {
                hand = 0;
            }
            Managers.Manager.Preference.Data.Hand = (UIGlobals.SteeringHand)hand;
            RefreshSettingSteering();
        }
        else if (button == buttonSensitivityReset)
        {
            // The reset button sets the slider, the controller sensitivity and the value label to
            // 0 directly.
            sliderSensitivity.value = 0f;
            Managers.Manager.Preference.SetControllerSensitivity(0f);
            textSensitivityValue.text = 0f.ToString("F2");
        }
    }

    /// <summary>
    /// On Reset Click
    /// </summary>
    /// <param name="button"></param>
    public void OnClickReset(Button button)
    {
        if (button == buttonReset)
        {
            Managers.Manager.Audio.PlayMenuClick();
            // The popup calls OnResetGameProgress with the player's choice; nothing is reset until
            // then.
            Managers.Manager.Canvas.ShowPopup("Tornado Run 2", "Reset your game progress?", "Confirm", OnResetGameProgress);
        }
    }

    /// <summary>
    /// On Slider Value Changed
    /// </summary>
    /// <param name="slider"></param>
    public void OnValueChanged(Slider slider)
    {
        // Until Start clears initOnly, slider changes are ignored entirely, both the manager call
        // and the label update.
        if (!initOnly)
        {
            if (slider == sliderSensitivity)
            {
                // Sensitivity is shown with two decimals, while volumes use the whole-percent text
                // from SliderVolumeValue.
                Managers.Manager.Preference.SetControllerSensitivity(slider.value);
                textSensitivityValue.text = slider.value.ToString("F2");
            }
            else if (slider == sliderMusic)
            {
                Managers.Manager.Audio.SetMusicVolume(slider.value);
                textMusicValue.text = SliderVolumeValue(slider.value);
            }
            else if (slider == sliderRaceFx)
            {
                Managers.Manager.Audio.SetRaceFxVolume(slider.value);
                textRaceFxValue.text = SliderVolumeValue(slider.value);
            }
            else if (slider == sliderSoundFx)
            {
                Managers.Manager.Audio.SetSoundFxVolume(slider.value);
                textSoundFxValue.text = SliderVolumeValue(slider.value);
            }
        }
    }

    /// <summary>
    /// Slider Volume Value
    /// </summary>
    /// <param name="val"></param>
    /// <returns></returns>
    private string SliderVolumeValue(float val)
    {
        // The slider value is scaled to a percentage and rounded to the nearest integer;
        // Convert.ToInt32 rounds exact halves to even, so 0.125 gives 12.5 and shows "12", while
        // 0.756 shows "76".
        return System.Convert.ToInt32(val * 100f).ToString("D");
    }

    #endregion

    /// <summary>
    /// Cache Settings
    /// </summary>
    private void CacheSettings()
    {
        // Reads each manager enum as an int so the working copies can be cycled numerically.
        language = (int)Managers.Manager.Language.CurrentLanguage;
        units    = (int)Managers.Manager.Preference.Data.Units;
        graphics = (int)Managers.Manager.Preference.Data.Graphics;
        steering = (int)Managers.Manager.Preference.Data.Steering;
        horizon  = (int)Managers.Manager.Preference.Data.Horizon;
        hand     = (int)Managers.Manager.Preference.Data.Hand;
    }

    /// <summary>
    /// Refresh All Settings
    /// </summary>
    private void RefreshAllSettings()
    {
        // Volume is refreshed here, unlike in OnLanguageChanged, because its labels are numbers
        // rather than language strings.
        RefreshSettingLanguage();
        RefreshSettingUnits();
        RefreshSettingGraphics();
        RefreshSettingSteering();
        RefreshSettingVolume();
    }

    /// <summary>
    /// Refresh Setting: Language
    /// </summary>
    private void RefreshSettingLanguage()
    {
        // Only two captions exist: 0 shows the English entry and every other value shows the
        // Bahasa entry.
        if (language == 0)
        {
            buttonLanguage.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listLanguageEnglish");
        }
        else
        {
            buttonLanguage.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listLanguageBahasa");
        }
    }

    /// <summary>
    /// Refresh Setting: Units
    /// </summary>
    private void RefreshSettingUnits()
    {
        // 0 shows the metric caption; any other value shows the US caption.
        if (units == 0)
        {
            buttonUnits.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listUnitsMetric");
        }
        else
        {
            buttonUnits.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listUnitsUS");
        }
    }

    /// <summary>
    /// Refresh Setting: Graphics
    /// </summary>
    private void RefreshSettingGraphics()
    {
        // 0 and 1 get their own caption and info text, and any higher value falls through to the
        // advanced strings.
        if (graphics == 0)
        {
            buttonGraphics.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listGraphicsFast");
            textGraphicsInfo.text = Managers.Manager.Language.GetString("lableGraphicsFast");
        }
        else if (graphics == 1)
        {
            buttonGraphics.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listGraphicsGood");
            textGraphicsInfo.text = Managers.Manager.Language.GetString("lableGraphicsGood");
        }
        else
        {
            buttonGraphics.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listGraphicsAdvanced");
            textGraphicsInfo.text = Managers.Manager.Language.GetString("lableGraphicsAdvanced");
        }
    }

    /// <summary>
    /// Refresh Setting: Steering
    /// </summary>
    private void RefreshSettingSteering()
    {
        // These captions come from preference data, not from the working ints. A value that
        // matches neither branch leaves the previous caption unchanged; the same holds for horizon
        // and hand.
        if (Managers.Manager.Preference.Data.Steering == UIGlobals.SteeringControl.Tilt)
        {
            buttonSteering.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listSteeringTilt");
        }
        else if (Managers.Manager.Preference.Data.Steering == UIGlobals.SteeringControl.Joystick)
        {
            buttonSteering.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listSteeringJoystick");
        }

        if (Managers.Manager.Preference.Data.Horizon == UIGlobals.HorizonControl.None)
        {
            buttonHorizon.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listHorizonNone");
        }
        else if (Managers.Manager.Preference.Data.Horizon == UIGlobals.HorizonControl.KeepLevel)
        {
            buttonHorizon.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listHorizonKeepLevel");
        }

        if (Managers.Manager.Preference.Data.Hand == UIGlobals.SteeringHand.Left)
        {
            buttonHand.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listSteeringLeft");
        }
        else if (Managers.Manager.Preference.Data.Hand == UIGlobals.SteeringHand.Right)
        {
            buttonHand.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("listSteeringRight");
        }

        // Sensitivity Slider
        sliderSensitivity.value = Managers.Manager.Preference.GetControllerSensitivity();
        // The slider is reloaded from the preference manager on each steering refresh, and its
        // label uses two decimals, for example 0.5 shows "0.50".
        textSensitivityValue.text = sliderSensitivity.value.ToString("F2");
    }

    /// <summary>
    /// Refresh Setting: Volume
    /// </summary>
    private void RefreshSettingVolume()
    {
        // Sliders are set from the audio manager's current volumes before their labels are
        // formatted from the slider values.
        sliderMusic.value   = Managers.Manager.Audio.MusicVolume;
        sliderRaceFx.value  = Managers.Manager.Audio.RaceFxVolume;
        sliderSoundFx.value = Managers.Manager.Audio.SoundFxVolume;

        textMusicValue.text   = SliderVolumeValue(sliderMusic.value);
        textRaceFxValue.text  = SliderVolumeValue(sliderRaceFx.value);
        textSoundFxValue.text = SliderVolumeValue(sliderSoundFx.value);
    }

    /// <summary>
    /// Revert All Settings
    /// </summary>
    private void RevertAllSettings()
    {
        // Revert language
        Managers.Manager.Language.Change((UIGlobals.Vernacular)revertLanguage);

        // Revert Units
        Managers.Manager.Preference.Data.Units = (UIGlobals.UnitSetting)revertUnits;

        // Revert Graphics
        Managers.Manager.Preference.Data.Graphics = (UIGlobals.GraphicSetting)revertGraphics;
        
        // Revert Steering Settings
        Managers.Manager.Preference.Data.Steering = (UIGlobals.SteeringControl)revertSteering;
        // Horizon and hand are restored after steering, so the check below sees the reverted
        // steering mode.
        Managers.Manager.Preference.Data.Horizon  = (UIGlobals.HorizonControl)revertHorizon;
        Managers.Manager.Preference.Data.Hand     = (UIGlobals.SteeringHand)revertHand;

        // Both modes' sensitivities are restored, the reverted mode's through the controller setting.
        if (Managers.Manager.Preference.Data.Steering == UIGlobals.SteeringControl.Tilt)
        {
            Managers.Manager.Preference.SetControllerSensitivity(revertTiltSensitivity);
            Managers.Manager.Preference.Data.JoystickSensitivity = revertJoystickSensitivity;
        }
        else
        {
            Managers.Manager.Preference.SetControllerSensitivity(revertJoystickSensitivity);
            Managers.Manager.Preference.Data.TiltSensitivity = revertTiltSensitivity;
        }

        // Revert Volume Settings
        Managers.Manager.Audio.FadeToMusicVolume(revertMusicVolume);
        // Music goes back through FadeToMusicVolume, while the two effect volumes use the direct
        // setters also used by the sliders.
        Managers.Manager.Audio.SetRaceFxVolume(revertRaceFxVolume);
        Managers.Manager.Audio.SetSoundFxVolume(revertSoundFxVolume);
    }

    /// <summary>
    /// Save Settings
    /// </summary>
    private void SaveSettings()
    {
        // Save All Preferences
        Managers.Manager.Preference.Data.Units    = (UIGlobals.UnitSetting)units;
        // Only the five preference enums are written here; language, sensitivity and volumes were
        // already applied as the player changed them. SavePlayerPrefs runs only after all five are
        // set.
        Managers.Manager.Preference.Data.Graphics = (UIGlobals.GraphicSetting)graphics;
        Managers.Manager.Preference.Data.Steering = (UIGlobals.SteeringControl)steering;
        Managers.Manager.Preference.Data.Horizon  = (UIGlobals.HorizonControl)horizon;
        Managers.Manager.Preference.Data.Hand     = (UIGlobals.SteeringHand)hand;
        Managers.Manager.Preference.SavePlayerPrefs();

        // Refresh Canvas
        Managers.Manager.Canvas.Refresh();
    }

    /// <summary>
    /// On Reset Game Progress
    /// </summary>
    /// <param name="confirm"></param>
    private void OnResetGameProgress(bool confirm)
    {
        // With false the popup was declined and nothing is touched.
        if (confirm)
        {
            // Stage progress is reset and saved before the stored racer name is deleted, then the
            // menus are refreshed to show it; a cancelled popup leaves all untouched.
            Modules.Module.Stages.ResetAndSave();
            Modules.Module.ParseWrapper.DeleteRacingName();
            Managers.Manager.Canvas.Refresh();
        }
    }

    #region Events

    /// <summary>
    /// On Canvas Refresh Event
    /// </summary>
    private void OnCanvasRefresh()
    {
        // The save button and all four slider fills take the canvas manager's current highlight,
        // while the reset button is always set to the fixed red.
        buttonOptionsSave.GetComponent<Image>().color    = Managers.Manager.Canvas.CurrentHilight;
        sliderSensitivityFill.GetComponent<Image>().color = Managers.Manager.Canvas.CurrentHilight;
        sliderMusicFill.GetComponent<Image>().color       = Managers.Manager.Canvas.CurrentHilight;
        sliderRaceFxFill.GetComponent<Image>().color      = Managers.Manager.Canvas.CurrentHilight;
        sliderSoundFxFill.GetComponent<Image>().color     = Managers.Manager.Canvas.CurrentHilight;
        buttonReset.GetComponent<Image>().color           = UIGlobals.UIColor32.RalleriaRed;
    }

    /// <summary>
    /// On Language Changed Event
    /// </summary>
    private void OnLanguageChanged()
    {
        // Each static label is looked up again by key in the current language.
        textOptionsHeader.text = Managers.Manager.Language.GetString("labelOptionsHeader");

        // Main Panel
        textLanguage.text = Managers.Manager.Language.GetString("labelLanguage");
        textUnits.text    = Managers.Manager.Language.GetString("labelUnits");
        textGraphics.text = Managers.Manager.Language.GetString("labelGraphics");

        // Steering Panel
        textSteering.text              = Managers.Manager.Language.GetString("labelSteeringControl");
        textHorizon.text               = Managers.Manager.Language.GetString("labelHorizonControl");
        textHand.text                  = Managers.Manager.Language.GetString("labelSteeringOrientation");
        textSensitivity.text           = Managers.Manager.Language.GetString("labelSensitivity");
        // The sensitivity reset button, the Reset tab and the reset button all use the same
        // buttonReset string.
        buttonSensitivityReset.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonReset");

        // Volumes Panel
        textMusic.text   = Managers.Manager.Language.GetString("labelMusic");
        textRaceFx.text  = Managers.Manager.Language.GetString("labelRaceFx");
        textSoundFx.text = Managers.Manager.Language.GetString("labelSoundFx");

        // Reset Panel
        textResetInfo.text = Managers.Manager.Language.GetString("labelResetGame");

        // Panels and Tabs
        buttonOptionsSave.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonSave");
        buttonOptionMain.GetComponentInChildren<Text>().text      = Managers.Manager.Language.GetString("buttonMain");
        buttonOptionSteering.GetComponentInChildren<Text>().text  = Managers.Manager.Language.GetString("buttonSteering");
        buttonOptionVolumes.GetComponentInChildren<Text>().text   = Managers.Manager.Language.GetString("buttonVolumes");
        buttonOptionReset.GetComponentInChildren<Text>().text     = Managers.Manager.Language.GetString("buttonReset");

        // Buttons
        buttonReset.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonReset");

        // Refesh Settings since they don't have language variables
        RefreshSettingLanguage();
        // Volume labels are left alone because they are numbers; the steering refresh also reloads
        // the sensitivity slider from the preference manager.
        RefreshSettingUnits();
        RefreshSettingGraphics();
        RefreshSettingSteering();
    }

    #endregion

    #endregion
}
