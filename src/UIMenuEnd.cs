/*
 * Ends the application as soon as this object starts, right after asking the audio manager to fade
 * the menu music.
 */
using System.Collections;
using UnityEngine;

using Managers;

public class UIMenuEnd : MonoBehaviour
{
    void Start()
    {
        Manager.Audio.FadeMenuMusic();
        Application.Quit();
    }

    private IEnumerator DelayForExit(float t)
    {
        yield return new WaitForSeconds(t);
        Application.Quit();
    }
}
