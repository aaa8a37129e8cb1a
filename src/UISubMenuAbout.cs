/*
 * Runs the About panel. It looks up the UIMenuMain on the same GameObject and returns to it when
 * the close button is clicked. On each canvas refresh it tints the scroll handle with the current
 * highlight, and on each language change it rebuilds the localized header and body text. The
 * static event handlers are added on enable and removed on disable.
 */
using Managers;
using UnityEngine;
using UnityEngine.UI;

public class UISubMenuAbout : MonoBehaviour
{
    [SerializeField] Button buttonAboutClose;
    [SerializeField] Text textAboutHeader;
    [SerializeField] Text textAboutInformation;
    [SerializeField] Image scrollAboutHandle;

    UIMenuMain parent;

    void OnEnable()
    {
        LanguageManager.OnLanguageChanged += OnLanguageChanged;
        CanvasManager.OnCanvasRefresh += OnCanvasRefresh;
    }

    void OnDisable()
    {
        LanguageManager.OnLanguageChanged -= OnLanguageChanged;
        CanvasManager.OnCanvasRefresh -= OnCanvasRefresh;
    }

    /// <summary>
    /// Looked up in Start, so OnClick relies on Start having run before any click arrives.
    /// </summary>
    void Start()
    { parent = gameObject.GetComponent<UIMenuMain>(); }

    /// <summary>
    /// All button responses amongst the About User Interface.
    /// </summary>
    /// <param name="button">Unity3D Button object sending signal</param>
    public void OnClick(Button button)
    {
        // The back sound plays for every button routed here, not only the close button.
        Manager.Audio.PlayMenuBack();
        if (button == buttonAboutClose) // close about info
        { parent.ShowParent(); }
    }

    /// <summary>
    /// Refresh canvas components.
    /// </summary>
    void OnCanvasRefresh()
    { scrollAboutHandle.gameObject.GetComponent<Image>().color = Manager.Canvas.CurrentHilight; }

    /// <summary>
    /// Refresh language.
    /// </summary>
    void OnLanguageChanged()
    {
        textAboutHeader.text = Manager.Language.GetString("labelAboutHeader");

        // Plain assignment clears the previous text first, and the following lines append to it,
        // so a second language change replaces the body instead of doubling it.
        textAboutInformation.text = "\n" + Manager.Language.GetString("labelAboutInformation1");
        textAboutInformation.text += "\n\n" + Manager.Language.GetString("labelAboutInformation2");
        textAboutInformation.text += "\n\n" + Manager.Language.GetString("labelAboutInformation3");
        textAboutInformation.text += "\n\n" + Manager.Language.GetString("labelAboutInformation4");
        textAboutInformation.text += "\n\n" + Manager.Language.GetString("labelAboutCopyright");
        textAboutInformation.text += "\n\n" + Manager.Language.GetString("labelAboutDisclaimer1");
        textAboutInformation.text += "\n" + Manager.Language.GetString("labelAboutDisclaimer2");
        textAboutInformation.text += "\n\n" + Manager.Language.GetString("labelAboutWebsite1");
        textAboutInformation.text += "\n" + Manager.Language.GetString("labelAboutWebsite2");
        textAboutInformation.text += "\n" + Manager.Language.GetString("labelAboutWebsite3");
        textAboutInformation.text += "\n\n" + "\n" + Manager.Language.GetString("labelAboutAgency1");
        textAboutInformation.text += "\n\n" + Manager.Language.GetString("labelAboutDeveloper1");
        textAboutInformation.text += "\n" + Manager.Language.GetString("labelAboutDeveloper2");
        // Trailing blank lines pad the end of the scrolling text.
        textAboutInformation.text += "\n\n\n\n";
    }
}
