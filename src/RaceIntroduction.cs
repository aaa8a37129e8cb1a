/*
 * Plays the race introduction animation and brings its child camera in front at depth 5. Hide, or
 * the race controller reaching Standby, ends it: the animator is stopped, the camera goes to depth
 * -5, the object is deactivated, and OnIntroductionComplete is raised.
 */
using UnityEngine;
using Ralleria.Race;

[RequireComponent(typeof(Animator))]
public class RaceIntroduction : MonoBehaviour 
{
	public delegate void IntroductionEvent();
	public static event IntroductionEvent OnIntroductionComplete;
	
	#region Events
	private void OnEnable()
	{
		RaceController.OnRaceController += OnRaceController;
	}
	
	private void OnDisable()
	{
		RaceController.OnRaceController -= OnRaceController;
	}
	#endregion
	
	public void Show()
	{
		gameObject.GetComponent<Animator>().Play("MalaysiaIntroduction");
		gameObject.GetComponentInChildren<Camera>().depth = 5f;
	}
	
	public void Hide()
	{
		Complete();
	}
	
	private void Complete()
	{
		gameObject.GetComponent<Animator>().StopPlayback();
		// Deactivating the object runs OnDisable and drops the race listener, but PublishEvent
		// still runs afterwards in this call.
		HideCamera();
		PublishEvent();
	}
	
	#region Race Event Listener
	private void OnRaceController(RaceControllerActivity activity)
	{
		// Other race controller activities are ignored.
		if (activity == RaceControllerActivity.Standby) {
			Complete();
		}
	}
	#endregion
	
	private void HideCamera()
	{
		gameObject.GetComponentInChildren<Camera>().depth = -5f;
		gameObject.SetActive(false);
	}
	
	#region PublishEvent
	private void PublishEvent()
	{
		if (OnIntroductionComplete != null) {
			OnIntroductionComplete();
		}
	}
	#endregion
}
