/*
 * Shows or hides the lights image by switching its white colour's alpha between 1 and 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceLights : MonoBehaviour {

    [SerializeField]
    private Image lightsOn;

    public void SetOn()
    {
        lightsOn.color = new Color(1f, 1f, 1f, 1f);
    }

    public void SetOff()
    {
        lightsOn.color = new Color(1f, 1f, 1f, 0f);
    }
}
