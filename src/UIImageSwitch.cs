/*
 * Shows exactly one of two serialized images: Set(true) enables true_image and disables
 * false_image, and Set(false) does the reverse, so the pair never shows both images at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageSwitch : MonoBehaviour
{
    [SerializeField]
    private Image false_image;

    [SerializeField]
    private Image true_image;

    //--------------------------------------------------

    public void Set(bool val)
    {
        if (val) {
            false_image.enabled = false;
            true_image.enabled = true;
        }
        else {
            false_image.enabled = true;
            true_image.enabled = false;
        }
    }
}
