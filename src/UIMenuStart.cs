/*
 * Drives the start screen. On Start it resets the time scale, fills in the version text, and then
 * branches: for any release setting other than Published it hides the start canvas and runs the
 * logo introduction; otherwise it shows the canvas straight away. Either way it starts the menu
 * music. The start canvas fades in when the introduction raises its completion event. The
 * language, canvas-refresh and introduction events are static, so handlers are added in OnEnable
 * and removed in OnDisable. Escape or Return opens a quit popup whose confirmation loads the end
 * scene, and the start button saves preferences before loading the main menu asynchronously.
 */
using Managers;
using UnityEngine;
using UnityEngine.UI;

public class UIMenuStart : MonoBehaviour
{
    [Header("BRIDENIX Logo Introduction")]
    [SerializeField] bool playIntroduction;
    [SerializeField] BRIDENIXIntroduction bridenixIntroduction;

    [Header("Start Menu")]
    [SerializeField] UICanvasSwitcher canvasStart;
    [SerializeField] Button buttonStart;
    [SerializeField] Button buttonLanguage;
    [SerializeField] Button buttonStartInfo;
    [SerializeField] Text textStartInfo;
    [SerializeField] Text textSoftwareVersion;

    void OnEnable()
    {
        LanguageManager.OnLanguageChanged += OnLanguageChanged;
        CanvasManager.OnCanvasRefresh += OnCanvasRefresh;
        BRIDENIXIntroduction.OnIntroductionComplete += OnIntroductionComplete;
    }

    void OnDisable()
    {
        LanguageManager.OnLanguageChanged -= OnLanguageChanged;
        CanvasManager.OnCanvasRefresh -= OnCanvasRefresh;
        BRIDENIXIntroduction.OnIntroductionComplete -= OnIntroductionComplete;
    }

    void Start()
    {
        // reset game
        Time.timeScale = 1f;

        // update static information
        textSoftwareVersion.text = Manager.Preference.Version();
        // Overrides the serialized value, so the introduction plays only when the release setting
        // is not Published.
        playIntroduction = (Manager.Preference.Release == UIGlobals.ReleaseSetting.Published) ? false : true;

        Manager.Language.Refresh();
        Manager.Canvas.Refresh();
        if (playIntroduction == true)
        {
            Manager.Canvas.Hide(canvasStart);
            bridenixIntroduction.StartAnimation();
            Camera.main.GetComponent<Animator>().Play("IntroductionBackground");
        }
        else
        { Manager.Canvas.Show(canvasStart); }
        Manager.Audio.PlayMenuMusic(2f);
    }

    void Update()
    {
        // GetKeyDown is true only on the frame the key goes down, so holding a key opens the popup
        // once per press.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return))
        {
            Manager.Audio.PlayMenuChange();
            Manager.Canvas.ShowPopup(Manager.Language.GetString("messagePopupHeader"), Manager.Language.GetString("messagePopupQuit"), Manager.Language.GetString("buttonOkay"), ReturnCallback);
        }
    }

    /// <summary>
    /// Send to new scene.
    /// </summary>
    /// <param name="button">Unity3D Button object sending signal</param>
    public void OnClick(Button button)
    {
        if (button == buttonStart)
        {
            Manager.Preference.SavePlayerPrefs();
            Manager.Audio.PlayMenuChange();
            Manager.Scene.SetSceneAsync(UIGlobals.SceneNames.MenuMain);
        }
    }

    /// <summary>
    /// Alter or toggle radom option.
    /// </summary>
    /// <param name="button">Unity3D Button object sending signal</param>
    public void OnSettingChange(Button button)
    {
        Manager.Audio.PlayMenuClick();

        if (button == buttonLanguage) // toggle language
        {
            // Toggles between the two languages: English becomes BahasaMalaysia and any other
            // current language becomes English, so this starting value is always overwritten.
            UIGlobals.Vernacular v = UIGlobals.Vernacular.English;
            if (Manager.Language.CurrentLanguage == UIGlobals.Vernacular.English)
            { v = UIGlobals.Vernacular.BahasaMalaysia; }
            else
            { v = UIGlobals.Vernacular.English; }

            Manager.Language.Change(v);
            // Sets the label directly after the change so the button shows the name for the newly
            // selected language.
            buttonLanguage.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonLanguage");
        }
    }

    /// <summary>
    /// Returns action taking into account popup response.
    /// </summary>
    /// <param name="submit">Return to end scene</param>
    void ReturnCallback(bool submit)
    {
        // When submit is false nothing happens and the player stays on the start screen.
        if (submit) // Submit input pressed
        { Manager.Scene.SetScene(UIGlobals.SceneNames.MenuEnd); }
    }

    /// <summary>
    /// Introduction animation complete, show menu.
    /// </summary>
    void OnIntroductionComplete()
    { Manager.Canvas.FadeIn(canvasStart, 15); }

    /// <summary>
    /// Refresh canvas components.
    /// </summary>
    void OnCanvasRefresh()
    {
        buttonStart.gameObject.GetComponent<Image>().color = Manager.Canvas.CurrentHilight;

        buttonLanguage.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonLanguage");

        buttonStartInfo.gameObject.GetComponent<Image>().color = UIGlobals.UIColor32.RalleriaRed;
    }

    /// <summary>
    /// Refresh language.
    /// </summary>
    void OnLanguageChanged()
    {
        buttonStart.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonStart");
        buttonLanguage.GetComponentInChildren<Text>().text = Manager.Language.GetString("buttonLanguage");
        // GetComponentInChildren also searches the object itself, so this finds the Text on
        // textStartInfo or one beneath it.
        textStartInfo.GetComponentInChildren<Text>().text = Manager.Language.GetString("labelSelectLangauge");
    }
}
