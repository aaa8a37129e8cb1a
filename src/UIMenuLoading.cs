using UnityEngine;
using UnityEngine.UI;

using Managers;

/// <summary>
/// Loading scene: starts the next scene load on entry and mirrors its progress into the slider.
/// </summary>
public class UIMenuLoading : MonoBehaviour
{
    [SerializeField]
    private Slider progress;
    [SerializeField]
    private Image progressFill;

    // Use this for initialization
    void Start()
    {
        progressFill.color = Manager.Canvas.CurrentHilight;
        Manager.Scene.LoadNextScene();
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Polled on the physics tick rather than each frame, which is fine for a progress bar.
        progress.value = Manager.Scene.LoadingProgress;
    }
}
