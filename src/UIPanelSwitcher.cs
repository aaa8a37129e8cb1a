using System.Collections;
using UnityEngine;

/// <summary>
/// Hides a panel by moving it offscreen and disabling input, and fades its alpha over time.
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class UIPanelSwitcher : MonoBehaviour
{
    [SerializeField]
    bool startHidden;

    [SerializeField]
    Vector3 offscreen;

    CanvasGroup canvasGroup;

    bool isFadingOut;
    bool isFadingIn;
    float alpha;
    float fadeSpeed;

    public bool Interactable
    {
        get { return canvasGroup.interactable; }
        set { canvasGroup.interactable = value; }
    }

    void Awake()
    {
        canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        if (startHidden == true)
        { Hide(); }
    }

    void Update()
    {
        if (isFadingOut == true)
        {
            // Speed is alpha units per second; e.g. speed 2 fades fully in 0.5s.
            alpha -= (fadeSpeed * Time.deltaTime);
            if (alpha <= 0.0f)
            {
                alpha = 0.0f;
                isFadingOut = false;
                // Hide does not reset alpha, so a faded-out panel stays transparent until Show or
                // FadeIn.
                Hide();
            }
            canvasGroup.alpha = alpha;
        }

        // A fade-in clears the fade-out flag, so a panel fading out comes back when faded in.
        if (isFadingIn == true)
        {
            alpha += (fadeSpeed * Time.deltaTime);
            if (alpha >= 1.0f)
            {
                alpha = 1.0f;
                isFadingIn = false;
            }
            canvasGroup.alpha = alpha;
        }
    }

    /// <summary>
    /// Show group.
    /// </summary>
    public void Show()
    {
        canvasGroup.alpha = 1f;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        this.gameObject.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    /// <summary>
    /// Hide group.
    /// </summary>
    public void Hide()
    {
        // Alpha is left untouched; a hidden panel is removed by position and raycast blocking
        // only.
        this.gameObject.GetComponent<RectTransform>().localPosition = offscreen;
        canvasGroup.interactable = false;
        canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// Hide group after wating for certain amount of time.
    /// </summary>
    /// <param name="delay">Time duration</param>
    public void Hide(float delay)
    { StartCoroutine(Delay(delay)); }

    /// <summary>
    /// Fade out canvas group.
    /// </summary>
    /// <param name="speed">Transition speed</param>
    public void FadeOut(float speed)
    {
        // Fade out always starts from full opacity, so a panel mid-fade-in jumps to opaque.
        alpha = 1f;
        isFadingOut = true;
        fadeSpeed = speed;
    }

    /// <summary>
    /// Fade in canvas group.
    /// </summary>
    /// <param name="speed">Transition speed</param>
    public void FadeIn(float speed)
    {
        // Panel is moved on screen and made interactive at once, before it becomes visible.
        canvasGroup.alpha = 0f;
        canvasGroup.interactable = true;
        canvasGroup.blocksRaycasts = true;
        this.gameObject.GetComponent<RectTransform>().localPosition = Vector3.zero;

        alpha = 0.0f;
        isFadingOut = false;
        isFadingIn = true;
        fadeSpeed = speed;
    }

    IEnumerator Delay(float t)
    {
        yield return new WaitForSeconds(t);
        Hide();
    }
}
