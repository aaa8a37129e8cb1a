using UnityEngine;
using System;
using UnityEngine.UI;

using Ralleria.Race;

namespace Managers {
	/// <summary>Handles all managment of those UI things we all know and love :)</summary>
	public class CanvasManager : MonoBehaviour {

		public delegate void CanvasEvent ();
		public static event CanvasEvent OnCanvasRefresh;

		/// <summary>Canvas for the popup window in case we need it :)</summary>
		[SerializeField] private UICanvasSwitcher canvasPopup;

		/// <summary>Popup text fields, header and message</summary>
		[SerializeField] private Text popupHeader;
		[SerializeField] private Text popupMessage;

		/// <summary>Popup buttons, close and okay</summary>
		[SerializeField] private Button buttonClose;		
		[SerializeField] private Button buttonOkay;		

		/// <summary>When we are about to show the popup, keep track of who to bring back up, etc</summary>
		private UICanvasSwitcher overCanvasGroup;
		private UICanvasSwitcher lastCanvasGroup;

		/// <summary>Check if we're already showing a popup</summary>
		private bool isShowing = false;

		/// <summary>Callback</summary>
		private Action<bool> callbackWhenDone;

		/// <summary>Let ppl know what current theme is</summary>
		private Color32 currentHilight = UIGlobals.UIColor32.Lagenda; 

		public Color32 CurrentHilight { get { return currentHilight; } }
		public bool IsShowing { get { return isShowing; } }


		void Start()
		{
			transform.position = new Vector3(0f, 0f, -10f);
			SetCurrentHilight();
		}


		/// <summary>
		/// The popup is hidden before either callback runs, so a callback may open a new popup
		/// without it being dropped by the isShowing guard.
		/// </summary>
		public void OnClick(Button button)
		{
			HidePopup();

			if (button == buttonClose)
			{
				Manager.Audio.PlayMenuBack();
				if (callbackWhenDone != null) callbackWhenDone(false);	
			}

			else if (button == buttonOkay)
			{
				Manager.Audio.PlayMenuClick();
				if (callbackWhenDone != null) callbackWhenDone(true);						
			}

			callbackWhenDone = null;
		}


		/// <summary>Get the current games bike class color scheme</summary>
		public void SetCurrentHilight()
		{
			// Only the three listed classes change the colour; any other value keeps the previous
			// highlight, which is still published.
			switch (Manager.Preference.Data.CurrentBikeClass)
			{
				case  UIGlobals.BikeClass.Lagenda: 
					currentHilight = UIGlobals.UIColor32.Lagenda; 
				break;
				case UIGlobals.BikeClass.Petronas: 
					currentHilight = UIGlobals.UIColor32.Obrinor; 
				break;
				case UIGlobals.BikeClass.LC135: 
					currentHilight = UIGlobals.UIColor32.LC135; 
				break;
			}
			PublishEvent();
		}


		/// <summary>If they've already shown up individual color scheme, just use that instead</summary>
		public void SetCurrentHilight(Color32 color)
		{
			currentHilight = color;			
			PublishEvent();
		}


		/// <summary>Show the Canvas Switcher</summary>
		public void Show(UICanvasSwitcher canvas)
		{
			if (lastCanvasGroup != null)
			{
				// Only one screen is tracked at a time: showing a new one hides the previous one
				// first.
				Hide(lastCanvasGroup);
			}

			lastCanvasGroup = canvas; 
			canvas.Show();
		}


		/// <summary>Hide the Canvas Switcher</summary>
		public void Hide(UICanvasSwitcher canvas)
		{
			// Clears tracking even when the hidden canvas is not the tracked one, so a later Show
			// will not hide the still-visible tracked screen.
			lastCanvasGroup = null;
			canvas.Hide();
		}


		/// <summary>Show the Canvas Switcher with a fade</summary>
		public void FadeIn(UICanvasSwitcher canvas, float speed)
		{
			if (lastCanvasGroup != null)
			{
				Hide(lastCanvasGroup);
			}

			lastCanvasGroup = canvas;
			canvas.FadeIn(speed);
		}


		/// <summary>Setup the Popup</summary>
		public void ShowPopup( Type t, string message )
		{
			// The plain overload always hides the Okay button, so the button-label overload sets it
			// active only after calling this one.
			buttonOkay.gameObject.SetActive(false);

			// While a popup is up, later calls are ignored, but overloads that set
			// callbackWhenDone first still replace the pending callback.
			if (isShowing == false)
			{
				isShowing = true;

				Color popupColor;
				switch (t)
				{
					case Type.Warning: popupColor = UIGlobals.UIColor32.Carrot; break;
					case Type.Error: popupColor = UIGlobals.UIColor32.Alizarin; break;
					case Type.Message: default: popupColor = UIGlobals.UIColor32.Emerald; break;
				}
				// The header is the enum name upper-cased, e.g. Type.Warning gives "WARNING".
				SetPopup(t.ToString().ToUpper(), message, popupColor);
			}
		}


		/// <summary>Setup the Popup</summary>
		public void ShowPopup( Type t, string message, Action<bool> callback )
		{
			callbackWhenDone = callback;
			buttonOkay.gameObject.SetActive(false);
			ShowPopup(t, message);		
		}


		/// <summary>Setup the Popup</summary>
		public void ShowPopup( Type t, string message, string buttonLabel, Action<bool> callback )
		{
			callbackWhenDone = callback;
			ShowPopup(t, message);
			buttonOkay.gameObject.SetActive(true);
			buttonOkay.GetComponentInChildren<Text>().text = buttonLabel;
			buttonOkay.GetComponent<Image>().color = currentHilight;
		}


		/// <summary>Setup the Popup</summary>
		public void ShowPopup( string header, string message, Action<bool> callback )
		{
			callbackWhenDone = callback;
			buttonOkay.gameObject.SetActive(false);
			if (isShowing == false)
			{
				isShowing = true;
				SetPopup( header, message, UIGlobals.UIColor32.Emerald );
			}
		}
		
		
		/// <summary>Setup the Popup</summary>
		public void ShowPopup( string header, string message, string buttonLabel, Action<bool> callback )
		{
			callbackWhenDone = callback;			
			buttonOkay.gameObject.SetActive(true);
			buttonOkay.GetComponentInChildren<Text>().text = buttonLabel;
			buttonOkay.GetComponent<Image>().color = currentHilight;
			if (isShowing == false)
			{
				isShowing = true;
				SetPopup( header, message, UIGlobals.UIColor32.Emerald );
			}
		}
		
		
		/// <summary>Hide the Popup</summary>
		public void HidePopup()
		{
			if (isShowing == true) 
			{
				if (overCanvasGroup != null)
				{
					// overCanvasGroup is never cleared, so a screen covered earlier is re-enabled
					// again on every later HidePopup.
					overCanvasGroup.Interactable = true;
				}				
				canvasPopup.Hide();
				isShowing = false;
			}
		}


		/// <summary>Let everyone know we need to refresh the UI</summary>
		public void Refresh()
		{
			PublishEvent();
		}


		/// <summary>In case we are performing a process and don't allow button interaction on another panel</summary>
		public void LastInteractable(bool b)
		{
			// Throws if no screen is currently tracked, for example after Hide or before any Show.
			lastCanvasGroup.Interactable = b;
		}


		/// <summary>Helper method to quickly set the popup</summary>
		private void SetPopup(string header, string message, Color color)
		{
			popupHeader.text = header;
			popupMessage.text = message;

			SetCloseButton(color);

			if (lastCanvasGroup != null)
			{
				// Remember the covered screen so HidePopup can make it interactable again; it
				// stays disabled while the popup is up.
				overCanvasGroup = lastCanvasGroup; 
				overCanvasGroup.Interactable = false;
			}
			isShowing = true;
			canvasPopup.Show();
		}


		/// <summary>Colors the Close Button to the appropriate color</summary>
		private void SetCloseButton(Color color)
		{
			ColorBlock cb = buttonClose.colors;
			cb.normalColor = color;
			cb.highlightedColor = color;
			cb.disabledColor = color;
			cb.pressedColor = Color.white;
			buttonClose.colors = cb;
		}


		private void PublishEvent()
		{
			if (OnCanvasRefresh != null) OnCanvasRefresh();		
		}


		public enum Type
		{
			Message,
			Warning,
			Error
		}
	}
}
