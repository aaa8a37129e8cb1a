/*
 * On-screen keyboard that builds a text entry from button taps. Init sets the starting text, the
 * input mode, the length limit, the completion callback and an optional validator. OnClick routes
 * each tap: Cancel, Show and Done hand the entry to the callback, Shift toggles case, Backspace
 * trims, and any other button appends its label. After each edit the validator's match count is
 * shown on the Show button, and the entry is redrawn with a red cursor.
 */
using UnityEngine;
using UnityEngine.UI;
using Managers;

public class Keyboard : MonoBehaviour {

	[SerializeField]
	private Text textEntry;

	[SerializeField]
	private Button buttonShift;
	[SerializeField]
	private Button buttonSpace;
	[SerializeField]
	private Button buttonBackspace;
	[SerializeField]
	private Button buttonShow;
	[SerializeField]
	private Button buttonCancel;
	[SerializeField]
	private Button buttonDone;

	/// <summary>
	/// Called with submit false for Cancel and true for Show or Done, along with the current entry.
	/// </summary>
	public delegate void Callback(bool submit, string str);
	/// <summary>
	/// Returns a count of matches for the entry. A count above zero enables the Show button.
	/// </summary>
	public delegate int ValidateInput(string str);
	private Callback callbackWhenDone;
	private ValidateInput validateInput;
		
	private KeyboardInput _mode = KeyboardInput.Username;
	private int _maxLength = 12;
	
	private string _currentEntry = string.Empty;
	private string _cursor = "|";
	private bool _shifted = false;

	#region Mono
	// Use this for initialization
	void Start () {
		SetText();

	}
	#endregion

	/// <summary>
	/// Can be called again to reuse the keyboard. The previous entry, mode, limit and callbacks are
	/// all replaced, but the shift state is kept.
	/// </summary>
	public void Init(string start, KeyboardInput mode, int maxLength, Callback callback, ValidateInput validateInput = null) {
		_currentEntry = start;
		_mode = mode;
		_maxLength = maxLength;
		callbackWhenDone = callback;
		this.validateInput = validateInput;
		
		buttonDone.GetComponent<Image>().color = Manager.Canvas.CurrentHilight;
		
		CheckCountryMatches();
		
		SetText();
	}
	
	public void OnClick(Button button) {
	
		bool toggle = true;

		// Each of the three exits requires a callback; the entry is not cleared after the callback
		// runs.
		if (button == buttonCancel && callbackWhenDone != null) {
			callbackWhenDone(false, _currentEntry);
			return;
		}

		if (button == buttonShow && callbackWhenDone != null) {
			callbackWhenDone(true, _currentEntry);
			return;
		}
		
		if (button == buttonDone && callbackWhenDone != null) {
			callbackWhenDone(true, _currentEntry);
			return;
		}
		
		if (button == buttonShift) {
			Manager.Audio.PlayMenuOther();
			// XOR with true flips the flag, then the key labels are relabelled to match.
			_shifted ^= toggle;
			SetButtonCase();
			return;
		}

		if (button == buttonBackspace) {
			Manager.Audio.PlayMenuOther();
			if (_currentEntry.Length>0) {
				
				_currentEntry = _currentEntry.Substring(0, _currentEntry.Length-1);
				
				CheckCountryMatches();
				
				SetText();
			}
			return;
		}
		
		Manager.Audio.PlayMenuClick();
		
		// At the length limit, the click sound still plays but the tap is ignored.
		if (_currentEntry.Length == _maxLength) {
			return;
		}
		
		string tapped = button.GetComponentInChildren<Text>().text;
		
		// In Numeric mode, only buttons whose label parses as an integer are accepted. In Username
		// mode, space is rejected.
		if (_mode == KeyboardInput.Numeric) { 
			
			int n;
			
			if (!int.TryParse(tapped, out n)) { return; }
			
		} else if (_mode == KeyboardInput.Username) {
			if (button == buttonSpace) { return; }
		}
		
		if (button == buttonSpace) { tapped = " "; }
		
		// Shift affects only the appended text; it stays on until Shift is tapped again.
		if (_shifted) {
			tapped = tapped.ToUpper();		
		}
		
		_currentEntry+=tapped;
		
		CheckCountryMatches();
		
		SetText();
	}
	
	private void CheckCountryMatches() {
		
		int matches = 0;
		
		// An empty entry or a missing validator clears the label and gives zero matches, which
		// disables Show.
		if (validateInput != null && _currentEntry.Length>0) {
			
			matches = validateInput(_currentEntry);
			
			// For example, a validator result of 3 shows "3 Matches" and enables Show.
			buttonShow.GetComponentInChildren<Text>().text = matches.ToString() + " Matches";
		
		} else {
			buttonShow.GetComponentInChildren<Text>().text = string.Empty;
		}
		
		if (matches > 0) {
			buttonShow.interactable = true;
		} else {
			buttonShow.interactable = false;
		}
	}

	#region Private Helper Methods
	private void SetText() {
		// Rich-text tags colour the cursor red; this relies on the Text component having rich text
		// enabled.
		textEntry.text = _currentEntry + "<color=red>" + _cursor + "</color>";
	}
	
	private void SetButtonCase() {
		
		Button[] buttons = gameObject.GetComponentsInChildren<Button>();
		
		for (int i=0;i<buttons.Length;i++){
			
			// Read before the special-button check, so each button is expected to have a Text
			// child.
			Text no = buttons[i].GetComponentInChildren<Text>();
			
			if (buttons[i] == buttonShift) {
				if (_shifted) {
					buttonShift.GetComponent<Image>().color =  Manager.Canvas.CurrentHilight;
					buttonShift.GetComponentInChildren<Text>().color = Color.white;
				} else {
					buttonShift.GetComponent<Image>().color =  Color.white;
					buttonShift.GetComponentInChildren<Text>().color = Color.black;
				}
			} else if (buttons[i] == buttonBackspace || buttons[i] == buttonDone || buttons[i] == buttonSpace || buttons[i] == buttonCancel || buttons[i] == buttonShow) {
				continue;
			} else {
				// Only single-character labels change case, so multi-letter key captions keep
				// their case.
				if (no.text.Length == 1) {
					if (_shifted) {
						no.text = no.text.ToUpper();
					} else {
						no.text = no.text.ToLower();
					}
				}
			}
		}
	}
	#endregion
}
