/*
 * Runs the main menu. Start configures the beta feedback button according to the release setting,
 * resets the time scale, refreshes language and canvas, starts the menu music, adds an
 * InternationalCodes component, shows the main canvas and asks for an announcement. Button clicks
 * go through OnClick to the Show methods; each of these asks the canvas manager to show one
 * sub-canvas, and some first initialise their sub-menu component or move the camera. Update
 * handles Escape and Return, and while enabled the language and canvas-refresh events rewrite the
 * button labels and the Race button highlight.
 */
using UnityEngine;
using UnityEngine.UI;

using Managers;
using Modules;
using UIGlobals;

public class UIMenuMain : MonoBehaviour
{
    // Main menu
    [SerializeField]
    private UICanvasSwitcher canvasMain;
    [SerializeField]
    private UICanvasSwitcher canvasRace;
    [SerializeField]
    private UICanvasSwitcher canvasTeam;
    [SerializeField]
    private UICanvasSwitcher canvasGarage;
    [SerializeField]
    private UICanvasSwitcher canvasLeaderboard;
    [SerializeField]
    private UICanvasSwitcher canvasOptions;
    [SerializeField]
    private UICanvasSwitcher canvasAbout;

    [SerializeField]
    private UICameraSwitcher cameraSwitcher;

    [SerializeField]
    private Button buttonMainRace;
    [SerializeField]
    private Button buttonMainTeam;
    [SerializeField]
    private Button buttonMainGarage;
    [SerializeField]
    private Button buttonMainLeaderboard;
    [SerializeField]
    private Button buttonMainOptions;
    [SerializeField]
    private Button buttonMainAbout;
    [SerializeField]
    private Button buttonMainExit;
    [SerializeField]
    private Button buttonMainFacebook;
    [SerializeField]
    private Button buttonMainShare;

    [SerializeField]
    private Button buttonMainBetaGroup;
    [SerializeField]
    private Text textMainBetaGroup;

    /// <summary>
    /// Set only in builds that are not Published; in Published builds it stays null while the label
    /// it feeds is disabled.
    /// </summary>
    private string betaCommunityMessage;

    private InternationalCodes ic;
    /// <summary>
    /// Returns the component added in Start, and null before Start has run.
    /// </summary>
    public InternationalCodes IC { get { return ic; } }

    //--------------------------------------------------

    void OnEnable()
    {
        // Both subscriptions are removed in OnDisable. They are made before Start, so they are
        // already in place when Start refreshes language and canvas.
        LanguageManager.OnLanguageChanged += OnLanguageChanged;
        CanvasManager.OnCanvasRefresh += OnCanvasRefresh;
    }

    void OnDisable()
    {
        LanguageManager.OnLanguageChanged -= OnLanguageChanged;
        CanvasManager.OnCanvasRefresh -= OnCanvasRefresh;
    }

    //--------------------------------------------------

    void Start()
    {
        if (Manager.Preference.Release != ReleaseSetting.Published)
        {
            // The message combines the software name and version from the preferences with a fixed
            // English prompt, and OnLanguageChanged later copies it into the beta label.
            betaCommunityMessage = Manager.Preference.Data.SoftwareName + " " + Manager.Preference.Data.SoftwareVersion + " - Please post feedback or bugs >>";
        }
        else
        {
            // In Published builds the beta button is made non-interactable and its image and label
            // are hidden.
            buttonMainBetaGroup.interactable = false;
            buttonMainBetaGroup.gameObject.GetComponent<Image>().enabled = false;
            textMainBetaGroup.enabled = false;
        }

        // Sets Time.timeScale back to 1, whatever value it had before this scene started.
        Time.timeScale = 1.0f;

        Manager.Language.Refresh();
        Manager.Canvas.Refresh();

        Manager.Audio.PlayMenuMusic();

        // Start adds a new InternationalCodes component to this GameObject each time it runs.
        ic = gameObject.AddComponent<InternationalCodes>();

        ShowParent();
        Module.ParseWrapper.ShowAnnouncement();
    }

    void Update()
    {
        // Escape closes an open popup first; otherwise it returns to the main canvas and resets
        // the camera. On the main canvas itself (interactable only while shown and uncovered),
        // Escape or Return offers to quit.
        if (Input.GetKeyDown(KeyCode.Escape) && !canvasMain.Interactable)
        {
            // If dialog canvas is currently active pressing escape will close it and just return to the parent menu.
            if (Manager.Canvas.IsShowing)
            {
                Manager.Canvas.HidePopup();
            }
            // If a sub-menu canvas is currently active [eg Race, Team, Garage] and escape is pressed return to parent.
            else
            {
                ShowParent();
            }
        }
        else if (canvasMain.Interactable && (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return)))
        {
            // ReturnCallback reaches the end scene only when the popup is submitted.
            Manager.Audio.PlayMenuChange();
            Manager.Canvas.ShowPopup(Manager.Language.GetString("messagePopupHeader"), Manager.Language.GetString("messagePopupQuit"), Manager.Language.GetString("buttonOkay"), ReturnCallback);
        }
    }

    //--------------------------------------------------
    // Public Methods
    //--------------------------------------------------

    public void OnClick(Button button)
    {
        Manager.Audio.PlayMenuChange();

        // The clicked button is matched by reference against the serialized buttons; a button that
        // matches none of them only plays the menu sound.
        if (button == buttonMainRace)
        {
            ShowRace();
        }
        else if (button == buttonMainTeam)
        {
            ShowTeam();
        }
        else if (button == buttonMainGarage)
        {
            ShowGarage();
        }
        else if (button == buttonMainLeaderboard)
        {
            ShowLeaderboard();
        }
        else if (button == buttonMainOptions)
        {
            ShowOptions();
        }
        else if (button == buttonMainAbout)
        {
            ShowAbout();
        }
        else if (button == buttonMainExit)
        {
            // Exit loads the MenuEnd scene directly, without the confirmation popup that the
            // keyboard path shows; UIMenuEnd then quits as soon as it starts.
            Manager.Scene.SetScene(SceneNames.MenuEnd);
        }
        else if (button == buttonMainFacebook)
        {
            Module.Social.OpenRalleriaFansPage();
        }
        else if (button == buttonMainShare)
        {
            Module.Social.OpenShareBrowser();
        }
        else if (button == buttonMainBetaGroup)
        {
            Module.Social.OpenBetaGroup();
        }
    }

    //--------------------------------------------------
    // Show Canvas
    //--------------------------------------------------

    public void ShowParent()
    {
        // Moving the camera back to Zero undoes the Garage or TeamRoom positions set by the
        // sub-menus.
        cameraSwitcher.SetPosition(UICameraSwitcher.Setting.Zero);

        Manager.Canvas.Show(canvasMain);
    }

    public void ShowAbout()
    {
        // About, Options and Leaderboard leave the camera where it is.
        Manager.Canvas.Show(canvasAbout);
    }

    public void ShowOptions()
    {
        // The sub-menu component is fetched from this GameObject and initialised before its canvas
        // is shown; if no such component is attached, GetComponent returns null and the call
        // throws.
        gameObject.GetComponent<UISubMenuOptions>().Init();
        Manager.Canvas.Show(canvasOptions);
    }

    public void ShowRace()
    {
        cameraSwitcher.SetPosition(UICameraSwitcher.Setting.Zero);
        Manager.Canvas.Show(canvasRace);
    }

    public void ShowGarage()
    {
        gameObject.GetComponent<UISubMenuGarage>().Init();
        cameraSwitcher.SetPosition(UICameraSwitcher.Setting.Garage);
        Manager.Canvas.Show(canvasGarage);
    }

    public void ShowTeam()
    {
        gameObject.GetComponent<UISubMenuTeam>().Init();
        cameraSwitcher.SetPosition(UICameraSwitcher.Setting.TeamRoom);
        Manager.Canvas.Show(canvasTeam);
    }

    public void ShowLeaderboard()
    {
        // Starts a leaderboard lookup on the sub-menu component before its canvas is shown.
        gameObject.GetComponent<UISubMenuLeaderboard>().Lookup();
        Manager.Canvas.Show(canvasLeaderboard);
    }

    //--------------------------------------------------
    // Callback
    //--------------------------------------------------

    private void ReturnCallback(bool submit)
    {
        // A declined quit popup does nothing more here.
        if (submit)
        {
            Manager.Scene.SetScene(SceneNames.MenuEnd);
        }
    }

    //--------------------------------------------------
    // Events
    //--------------------------------------------------

    private void OnCanvasRefresh()
    {
        // Only the Race button takes the current highlight colour.
        buttonMainRace.gameObject.GetComponent<Image>().color = Manager.Canvas.CurrentHilight;
    }

    private void OnLanguageChanged()
    {
        // The button labels come from the language manager, while the beta label gets the fixed,
        // unlocalised message built in Start.
        buttonMainRace.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonRace");
        buttonMainTeam.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonTeam");
        buttonMainGarage.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonGarage");
        buttonMainLeaderboard.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonLeaderboard");
        textMainBetaGroup.text = betaCommunityMessage;
    }
}
