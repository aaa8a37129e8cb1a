/*
 * Tracks which letters of a logo have been collected and highlights them. Start dims every Text to
 * half-transparent white with a hidden outline and clears the flags. SetLogo lights one letter in
 * opaque red with a visible outline and flags it, and IsComplete and Collected read the flags
 * back. Start must run before SetLogo, since the flag array is created there.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceLogo : MonoBehaviour {

    [SerializeField]
    private Text[] logo;

    private bool[] letters;

    private Color32 outlineOff = new Color32(255, 255, 255, 0);
    private Color32 outlineOn = new Color32(255, 255, 255, 255);
    
    private Color32 textOff = new Color32 (255, 255, 255, 128);
    private Color32 textOn = new Color32 (255, 0, 0, 255);

    // Use this for initialization
    void Start () {

        letters = new bool[6];

        for (int i = 0; i < logo.Length; i++)
        {
            logo[i].GetComponent<Text>().color = textOff;
            logo[i].GetComponent<Outline>().effectColor = outlineOff;
            letters[i] = false;
        }
    }

    public void SetLogo (int index)
    {
        logo[index].GetComponent<Text>().color = textOn;
        logo[index].GetComponent<Outline>().effectColor = outlineOn;
        letters[index] = true;
    }

    /// <summary>
    /// Returns false at the first unset flag, so an empty logo array counts as complete.
    /// </summary>
    public bool IsComplete ()
    {
        for (int i = 0; i < logo.Length; i++)
        {
            if (!letters[i])
            {
                return false;
            }
        }
        return true;
    }

    public int Collected ()
    {
        int count = 0;
        for (int i = 0; i < logo.Length; i++)
        {
            if (letters[i])
            {
                count++;
            }
        }
        return count;
    }
}
