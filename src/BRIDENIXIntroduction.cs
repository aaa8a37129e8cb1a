/*
 * Plays a logo introduction animation chosen by the current language, along with an optional
 * thunder clip on an AudioSource that the component adds to itself at Start, and exposes a static
 * completion event.
 */
using UnityEngine;
using Managers;

[RequireComponent(typeof(Animator))]
public class BRIDENIXIntroduction : MonoBehaviour
{
	public delegate void IntroductionEvent();
	public static event IntroductionEvent OnIntroductionComplete;
	
	[SerializeField] private AudioClip thunder;
	
	private AudioSource introduction;

    private void Start()
    {
        // The source is created in Start, so StartAnimation must run after Start or introduction
        // is still null.
        introduction = gameObject.AddComponent<AudioSource>();
        introduction.volume = 0.8f;
    }

	public void StartAnimation()
	{
        Manager.Debug.Display("Starting the logo animation", Extensions.MessageType.Message);

        // English selects IntroductionEnglish; every other language selects IntroductionBahasa.
        if (Manager.Language.CurrentLanguage == UIGlobals.Vernacular.English)
        {
            gameObject.GetComponent<Animator>().Play("IntroductionEnglish");
        }
        else
        {
			gameObject.GetComponent<Animator>().Play("IntroductionBahasa");
        }

        if (thunder)
        {
            introduction.PlayOneShot(thunder);
        }
	}
	
	#region PublishEvent
	/// <summary>
	/// Raises OnIntroductionComplete for any subscribers.
	/// </summary>
	private void PublishEvent()
	{
		if (OnIntroductionComplete != null) {
			OnIntroductionComplete();
		}
	}
	#endregion
}
