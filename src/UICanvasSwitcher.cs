/*
 * Shows, hides and fades a UI panel through its CanvasGroup. Hiding moves the panel to the
 * offscreen position and turns off interaction and raycasts without touching alpha. Showing
 * returns it to the local origin at full alpha. Fades are stepped in Update from a shared alpha
 * value, and a finished fade-out ends in Hide.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CanvasGroup))]
public class UICanvasSwitcher : MonoBehaviour 
{
	[SerializeField] private bool startHidden;
	[SerializeField] private Vector3 offscreen;

	private CanvasGroup canvasGroup;
	private RectTransform thisPanel;

	/// <summary>
	/// Fade-in and fade-out share alpha; a fade-in stops a running fade-out.
	/// </summary>
	private bool isFadingOut;
	private bool isFadingIn;
	
	private float alpha;
	/// <summary>
	/// Alpha units per second; a speed of 2 completes a fade in half a second.
	/// </summary>
	private float fadeSpeed;

	public bool Interactable
	{
		get { return canvasGroup.interactable; }
		set { canvasGroup.interactable = value; }
	}

	void Awake()
	{
		// Both components are looked up before the optional Hide, which needs them.
		canvasGroup = gameObject.GetComponent<CanvasGroup>();
		thisPanel = gameObject.GetComponent<RectTransform>();

		if (startHidden) {
			Hide();
		}
	}

	void Update()
	{
		if (isFadingOut) {
			alpha -= (fadeSpeed * Time.deltaTime);
			if (alpha <= 0) {
				alpha = 0;
				isFadingOut = false;
				Hide();
			}
			canvasGroup.alpha = alpha;
		}

		if (isFadingIn) {
			alpha += (fadeSpeed * Time.deltaTime);
			if (alpha >= 1f) {
				alpha = 1f;
				isFadingIn = false;
			}
			canvasGroup.alpha = alpha;
		}
	}

	public void Show()
	{
		canvasGroup.alpha = 1;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
		thisPanel.localPosition = Vector3.zero;
	}

	public void Hide()
	{
		thisPanel.localPosition = offscreen;
		canvasGroup.interactable = false;
		canvasGroup.blocksRaycasts = false;
	}
	
	public void Hide(float delay)
	{
		StartCoroutine(Delay(delay));
	}

	public void FadeOut(float speed)
	{
		// Starts from full alpha whatever the current value, so a fade-out first jumps to opaque.
		alpha = 1;
		isFadingOut = true;
		fadeSpeed = speed;
	}

	public void FadeIn(float speed)
	{
		canvasGroup.alpha = 0;
		canvasGroup.interactable = true;
		canvasGroup.blocksRaycasts = true;
		thisPanel.localPosition = Vector3.zero;
		
		alpha = 0;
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
