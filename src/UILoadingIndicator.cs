/*
 * A spinning loading overlay, shown by moving its RectTransform to the local origin and hidden by
 * moving it to the serialized offscreen position. Show and Hide also switch the icon rotation in
 * Update on or off, and Information replaces the status line that Start clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILoadingIndicator : MonoBehaviour
{
    [SerializeField]
    private float speed = 55.0f;

    [SerializeField]
    private Image cloud;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text textInformation;

    [SerializeField]
    private Vector3 offscreen;

    private float rotate;

    private bool animating;

    //--------------------------------------------------

    // Use this for initialization
    void Start()
    {
        textInformation.text = string.Empty;
    }

    // Update is called once per frame
    void Update()
    {
        if (animating)
        {
            // At the default speed of 55 the icon turns 550 degrees per second toward negative z;
            // rotate keeps accumulating and is never wrapped back to 0–360.
            rotate -= Time.deltaTime * speed * 10.0f;
            icon.rectTransform.localEulerAngles = new Vector3(0.0f, 0.0f, rotate);
        }
    }

    //--------------------------------------------------

    public void Show()
    {
        animating = true;
        // Show and Hide only move the overlay; they never enable or disable the GameObject, so
        // Update keeps running while the overlay is hidden.
        gameObject.GetComponent<RectTransform>().localPosition = Vector3.zero;
    }

    public void Hide()
    {
        animating = false;
        gameObject.GetComponent<RectTransform>().localPosition = offscreen;
    }

    public void Information(string str)
    {
        textInformation.text = str;
    }
}
