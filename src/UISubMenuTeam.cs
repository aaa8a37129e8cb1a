/*
 * Drives the team-room sub-menu: profile display and editing, a rider-gear tab drawer, a custom
 * on-screen keyboard and a country picker grid. Start fetches the UIMenuMain on the same
 * GameObject, which provides navigation and the IC country lookups used for names, codes and
 * flags. Only one overlay is meant to be up at a time: each Show call turns the last interactable
 * canvas off and each Hide turns it back on, and the keyboard and picker callbacks always hide
 * their own overlay before returning to the profile editor. While enabled the menu reacts to
 * language changes, canvas refreshes and camera drags, where a drag closes an open drawer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UISubMenuTeam : MonoBehaviour
{
	#region Inspector
	[SerializeField] Text textTeamHeader;
	[SerializeField] Button buttonTeamClose;
	[SerializeField] Button buttonTeamRace;
	[SerializeField] Button buttonTeamGarage;
	[SerializeField] Button buttonTeamProfile;
	[SerializeField] Animator gearTabDrawer;
	[SerializeField] UIButtonTabDrawer buttonGearSelect;
	[SerializeField] UIButtonTabDrawerItem buttonGearLagenda;
	[SerializeField] UIButtonTabDrawerItem buttonGearLC135;
	[SerializeField] UIButtonTabDrawerItem buttonGearObrinor;
	[SerializeField] CharacterParent characterParent;
	[SerializeField] Text labelProfileDetails;
	[SerializeField] Text textProfileName;
	[SerializeField] Text textProfileNumber;
	[SerializeField] Text textProfileCountry;
	[SerializeField] Text textProfileCode;
	[SerializeField] Image imageFlag;
	[SerializeField] UICanvasSwitcher canvasProfileEdit;
	[SerializeField] Button buttonProfileEditOkay;
	[SerializeField] Button buttonProfileEditCancel;
	[SerializeField] Text textProfileEditHeader;
	[SerializeField] Text textProfileEditName;
	[SerializeField] Text textProfileEditNumber;
	[SerializeField] Text textProfileEditCountry;
	[SerializeField] Text textProfileEditCode;
	[SerializeField] Text inputProfileEditName;
	[SerializeField] Text inputProfileEditNumber;
	[SerializeField] Text inputProfileEditCountry;
	[SerializeField] Text inputProfileEditCode;
	[SerializeField] UICanvasSwitcher canvasCustomKeyboard;
	[SerializeField] UICanvasSwitcher canvasSelectCountry;
	[SerializeField] Text textSelectCountryHeader;
	[SerializeField] GameObject countryItem;
	[SerializeField] BikesParent bikesParent;
	#endregion

	UIMenuMain parent;

	#region Enable / Start
	void OnEnable()
	{
		Managers.LanguageManager.OnLanguageChanged += OnLanguageChanged;
		Managers.CanvasManager.OnCanvasRefresh += OnCanvasRefresh;
		CameraDrag.OnCameraDrag += OnCameraDrag;
	}

	void OnDisable()
	{
		Managers.LanguageManager.OnLanguageChanged -= OnLanguageChanged;
		Managers.CanvasManager.OnCanvasRefresh -= OnCanvasRefresh;
		CameraDrag.OnCameraDrag -= OnCameraDrag;
	}

	void Start()
	{
		parent = this.gameObject.GetComponent<UIMenuMain>();
	}

	public void Init()
	{
		// Name and number are copied as they are, while the country is shown only for a known
		// code.
		textProfileName.text = Modules.Module.Profile.Data.PlayerName;
		textProfileNumber.text = Modules.Module.Profile.Data.PlayerNumber;

		if(parent.IC.IsCountryCode(Modules.Module.Profile.Data.PlayerCountryCode))
		{
			textProfileCountry.text = parent.IC.GetCountryName(Modules.Module.Profile.Data.PlayerCountryCode);
			textProfileCode.text = Modules.Module.Profile.Data.PlayerCountryCode;
			imageFlag.sprite = parent.IC.GetFlag(Modules.Module.Profile.Data.PlayerCountryCode);
		}
		else
		{
			// For an unknown code only the name becomes "--", so the code text and flag keep
			// whatever they showed before.
			textProfileCountry.text = "--";
		}
	}
	#endregion

	#region Actions
	public void OnClick(Button button)
	{
		if(button == buttonTeamClose)
		{
			Managers.Manager.Audio.PlayMenuBack();

			parent.ShowParent();
			// Each way out of the menu resets the drawer and saves stage data, so a rider colour
			// picked here persists.
			HideTabDrawers();
			
			Modules.Module.Stages.Save();
		}
		else if(button == buttonProfileEditCancel)
		{
			Managers.Manager.Audio.PlayMenuBack();

			HideProfileEdit();
		}
		else
		{
			if(button == buttonTeamRace)
			{
				Managers.Manager.Audio.PlayMenuChange();

				parent.ShowRace();
				HideTabDrawers();
				
				Modules.Module.Stages.Save();
			}
			else if(button == buttonTeamGarage)
			{
				Managers.Manager.Audio.PlayMenuChange();

				parent.ShowGarage();
				HideTabDrawers();
				
				Modules.Module.Stages.Save();
			}
			else if(button == buttonTeamProfile)
			{
				Managers.Manager.Audio.PlayMenuClick();

				// The inputs are filled from the stored profile, and the country is shown by name
				// with its code next to it.
				inputProfileEditName.text = Modules.Module.Profile.Data.PlayerName;
				inputProfileEditNumber.text = Modules.Module.Profile.Data.PlayerNumber;
				inputProfileEditCountry.text = parent.IC.GetCountryName(Modules.Module.Profile.Data.PlayerCountryCode);
				inputProfileEditCode.text = Modules.Module.Profile.Data.PlayerCountryCode;

				// An open drawer is closed first so it is not left animating behind the edit
				// panel.
				CloseAnyTabDrawers();
				ShowProfileEdit();
			}
			else if(button == buttonProfileEditOkay)
			{
				Managers.Manager.Audio.PlayMenuClick();

				Modules.Module.Profile.Data.PlayerName = inputProfileEditName.text;
				Modules.Module.Profile.Data.PlayerNumber = inputProfileEditNumber.text;
				// The code is looked up from the country name text, not from the code text, so
				// both must agree with the lookup table.
				Modules.Module.Profile.Data.PlayerCountryCode = parent.IC.GetCountryCode(inputProfileEditCountry.text);
				Modules.Module.Profile.ParseSave();
				Modules.Module.ParseWrapper.SendNewRacingName();

				// Init redraws the profile labels from the data just saved, then the bikes pick up
				// the new number.
				Init();

				bikesParent.ChangeBikeNumber();

				HideProfileEdit();
			}
		}
	}

	public void OnClickTabDrawer(UIButtonTabDrawer button)
	{
		Managers.Manager.Audio.PlayMenuTabDrawer();

		if(button == buttonGearSelect)
		{
			if(buttonGearSelect.isOpen)
			{
				gearTabDrawer.Play("MenuSelect_close");
				buttonGearSelect.Close();
			}
			else
			{
				gearTabDrawer.Play("MenuSelect_open");
				buttonGearSelect.Open();
			}
		}
	}

	public void OnGearSelect(UIButtonTabDrawerItem button)
	{
		// The click sound plays even for a locked item, which otherwise does nothing.
		Managers.Manager.Audio.PlayMenuClick();

		if(!button.isLocked)
		{
			if(button == buttonGearLagenda)
			{
				Modules.Module.Stages.ChangeRiderColor(UIGlobals.RiderColors.Lagenda_Orange);
				// The colour is stored first, because the leathers are redrawn from the stored
				// value.
				characterParent.ChangeLeathers();
			}
			else if(button == buttonGearLC135)
			{
				Modules.Module.Stages.ChangeRiderColor(UIGlobals.RiderColors.LC135);
				characterParent.ChangeLeathers();
			}
			else if(button == buttonGearObrinor)
			{
				Modules.Module.Stages.ChangeRiderColor(UIGlobals.RiderColors.Obrinor);
				characterParent.ChangeLeathers();
			}

			SetSelectedGear();
		}
	}
	#endregion

	#region Text Input
	public void OnInputCustom(Selectable select)
	{
		Managers.Manager.Audio.PlayMenuChange();

		// Each field opens the keyboard with its own input kind and its own callback; only the
		// country field adds OnValidateInput.
		if(select == inputProfileEditName.GetComponent<Selectable>())
			canvasCustomKeyboard.GetComponentInChildren<Keyboard>().Init(inputProfileEditName.text,
				KeyboardInput.AlphaNumeric, 24, OnKeyboardName, null);

		else if(select == inputProfileEditNumber.GetComponent<Selectable>())
		{
			canvasCustomKeyboard.GetComponentInChildren<Keyboard>().Init(inputProfileEditNumber.text,
				KeyboardInput.Numeric, 2, OnKeyboardNumber, null);
		}
		else if(select == inputProfileEditCountry.GetComponent<Selectable>())
			canvasCustomKeyboard.GetComponentInChildren<Keyboard>().Init(inputProfileEditCountry.text,
				KeyboardInput.AlphaNumeric, 80, OnKeyboardCountry, OnValidateInput);

		// Runs for any selectable, so one that matches no field still swaps the edit panel for the
		// keyboard.
		HideProfileEdit();
		ShowCustomKeyboard();
	}

	public void OnSelectable(Selectable select)
	{
		Managers.Manager.Audio.PlayMenuChange();

		// A picker entry's label holds the country name, and the code is derived from that name.
		inputProfileEditCountry.text = select.GetComponentInChildren<Text>().text;
		inputProfileEditCode.text = parent.IC.GetCountryCode(inputProfileEditCountry.text);

		HideSelectCountry();
		ShowProfileEdit();
	}
	#endregion

    void SetLocked()
    {
        Modules.Options bikesLocked = Modules.Module.Stages.CurrentBikes();

        // item1 to item3 map to Lagenda, LC135 and Obrinor gear, in that order.
        buttonGearLagenda.Locked = bikesLocked.item1;
        buttonGearLC135.Locked = bikesLocked.item2;
        buttonGearObrinor.Locked = bikesLocked.item3;
    }

    void SetSelectedGear()
    {
        // All three are cleared first so exactly one is highlighted, or none if the stored colour
        // matches no case.
        buttonGearLagenda.Unselected();
        buttonGearLC135.Unselected();
        buttonGearObrinor.Unselected();

        switch(Modules.Module.Stages.Data.CurrentRiderColor)
        {
            case UIGlobals.RiderColors.Lagenda_Orange:
				buttonGearLagenda.Selected();
                break;

            case UIGlobals.RiderColors.LC135:
				buttonGearLC135.Selected();
                break;

            case UIGlobals.RiderColors.Obrinor:
				buttonGearObrinor.Selected();
                break;
        }
    }

	#region Text Profile
	void OnKeyboardName(bool submit, string name)
	{
		if(submit)
		{
			Managers.Manager.Audio.PlayMenuClick();

			// The keyboard result goes into the profile data at once; Okay later rereads the input
			// text and saves it.
			Modules.Module.Profile.Data.PlayerName = name;
			inputProfileEditName.text = name;
		}
		else
		{
			Managers.Manager.Audio.PlayMenuBack();
		}

		HideCustomKeyboard();
		ShowProfileEdit();
	}

	void OnKeyboardNumber(bool submit, string number)
	{
		if(submit)
		{
			Managers.Manager.Audio.PlayMenuClick();

			Modules.Module.Profile.Data.PlayerNumber = number;
			inputProfileEditNumber.text = number;
		}
		else
		{
			Managers.Manager.Audio.PlayMenuBack();
		}

		HideCustomKeyboard();
		ShowProfileEdit();
	}

	void OnKeyboardCountry(bool submit, string country)
	{
		if(submit)
		{
			Managers.Manager.Audio.PlayMenuClick();

			// An entry that prefixes exactly one country name is filled in at once; zero or
			// several matches open the picker.
			int countryFound = parent.IC.FindStartsWithMatch(country);

			if(countryFound == 1)
			{
				string name = parent.IC.StringStartsWithMatch(country);

				Modules.Module.Profile.Data.PlayerCountryCode = parent.IC.GetCountryCode(name);

				inputProfileEditCountry.text = name;
				inputProfileEditCode.text = Modules.Module.Profile.Data.PlayerCountryCode;
			}
			else
			{
				BuildSelectCountry(country);

				HideCustomKeyboard();
				ShowSelectCountry();

				// The early return keeps the edit panel hidden while the picker is shown, and the
				// picker then reopens it through OnSelectable.
				return;
			}
		}
		else
		{
			Managers.Manager.Audio.PlayMenuBack();
		}

		HideCustomKeyboard();
		ShowProfileEdit();
	}

	int OnValidateInput(string search)
	{
		// The count of countries whose names start with the search text is shown on the debug
		// display and returned to the keyboard.
		int countryFound = parent.IC.FindStartsWithMatch(search);

		if(countryFound == 0) Managers.Manager.Debug.Display("Match: None");

		else if(countryFound == 1) Managers.Manager.Debug.Display("Match: " + countryFound);

		else Managers.Manager.Debug.Display("Matches: " + countryFound);

		return countryFound;
	}

	void BuildSelectCountry(string search)
	{
		List<string> matches = parent.IC.ListStartsWithMatch(search);

		GridLayoutGroup grid = canvasSelectCountry.GetComponentInChildren<GridLayoutGroup>();

		// Old entries are removed first. Unity destroys objects at the end of the frame, so they
		// stay under the grid until then.
		foreach(RectTransform child in grid.gameObject.transform)
		{
			Destroy(child.gameObject);
		}

		// More matches give more columns, e.g. 10 matches give 5 columns and 31 give 9.
		int columns = 4;

		if(matches.Count > 30) columns = 9;

		else if(matches.Count > 23) columns = 8;

		else if(matches.Count > 15) columns = 6;

		else if(matches.Count > 8) columns = 5;

		// The division is between ints, so it rounds down before CeilToInt, and the +1 covers the
		// remainder: 10 matches in 5 columns give 3 rows, 7 in 4 give 2.
		int rows = Mathf.CeilToInt(matches.Count / columns) + 1;

		RectTransform overall = canvasSelectCountry.gameObject.GetComponent<RectTransform>();
		// Each cell gets 100 by 110 units, and the panel adds 100 on each axis around the grid.
		overall.sizeDelta = new Vector2(columns * 100 + 100, rows * 110 + 100);

		grid.constraintCount = columns;

		RectTransform objGrid = grid.gameObject.GetComponent<RectTransform>();
		objGrid.sizeDelta = new Vector2(columns * 100, rows * 110);

		for(int i = 0; i < matches.Count; i++)
		{
			GameObject cItem = (GameObject) Instantiate(countryItem, Vector3.zero, Quaternion.identity);

			cItem.transform.SetParent(grid.gameObject.transform, false);
			cItem.GetComponentInChildren<Text>().text = matches[i];
			// Each entry gets its flag by going from name to code to sprite.
			cItem.GetComponentInChildren<Image>().sprite = parent.IC.GetFlag(parent.IC.GetCountryCode(matches[i]));
		}
	}
	#endregion

	#region States
	void ShowProfileEdit()
	{
		// Each Show has a matching Hide, so the last canvas is toggled back on when the overlay
		// closes.
		Managers.Manager.Canvas.LastInteractable(false);

		canvasProfileEdit.Show();
	}

	void HideProfileEdit()
	{
		Managers.Manager.Canvas.LastInteractable(true);

		canvasProfileEdit.Hide();
	}

	void ShowCustomKeyboard()
	{
		Managers.Manager.Canvas.LastInteractable(false);

		canvasCustomKeyboard.Show();
	}

	void HideCustomKeyboard()
	{
		Managers.Manager.Canvas.LastInteractable(true);

		canvasCustomKeyboard.Hide();
	}

	void ShowSelectCountry()
	{
		Managers.Manager.Canvas.LastInteractable(false);

		canvasSelectCountry.Show();
	}

	void HideSelectCountry()
	{
		Managers.Manager.Canvas.LastInteractable(true);

		canvasSelectCountry.Hide();
	}
	#endregion

    void HideTabDrawers()
    {
		// Unlike CloseAnyTabDrawers, this plays the standby state with no sound whether or not the
		// drawer is open.
		gearTabDrawer.Play("MenuSelect_standby");

		buttonGearSelect.Close();
    }

    void CloseAnyTabDrawers()
    {
        if(buttonGearSelect.isOpen)
        {
			Managers.Manager.Audio.PlayMenuTabDrawer();

			gearTabDrawer.Play("MenuSelect_close");
			buttonGearSelect.Close();
        }
    }

    void OnCameraDrag()
    {
		CloseAnyTabDrawers();
    }

	#region Events
	void OnCanvasRefresh()
	{
		// Lock flags are set before the colours below, which read isLocked.
		SetLocked();
        SetSelectedGear();

		// The highlight colour comes from the canvas manager on each refresh.
		buttonTeamRace.gameObject.GetComponent<Image>().color = Managers.Manager.Canvas.CurrentHilight;
		buttonProfileEditOkay.gameObject.GetComponent<Image>().color = Managers.Manager.Canvas.CurrentHilight;

		buttonGearLagenda.GetComponent<Image>().color = buttonGearLagenda.isLocked ? UIGlobals.UIColor32.MenuDisabled : UIGlobals.UIColor32.Lagenda;
		buttonGearLC135.GetComponent<Image>().color = buttonGearLC135.isLocked ? UIGlobals.UIColor32.MenuDisabled : UIGlobals.UIColor32.LC135;
		buttonGearObrinor.GetComponent<Image>().color = buttonGearObrinor.isLocked ? UIGlobals.UIColor32.MenuDisabled : UIGlobals.UIColor32.Obrinor;
	}

	void OnLanguageChanged()
    {
		textTeamHeader.text = Managers.Manager.Language.GetString("labelTeamRoomHeader");

		buttonTeamRace.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonRace");
		buttonTeamGarage.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonGarage");
		buttonTeamProfile.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonEditProfile");

		buttonGearSelect.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonGearSelect");
		// The gear names are fixed strings and are not localised.
		buttonGearLagenda.GetComponentInChildren<Text>().text = "Lagenda";
		buttonGearLC135.GetComponentInChildren<Text>().text = "Ralleria";
		buttonGearObrinor.GetComponentInChildren<Text>().text = "Obrinor Ralleria-GALVINIA";

		// The hint reads as the details label followed by the four field labels in brackets,
		// separated by commas.
		labelProfileDetails.text = Managers.Manager.Language.GetString("labelProfileDetails") + " (" 
			+ Managers.Manager.Language.GetString("labelProfileName") + ", "
			+ Managers.Manager.Language.GetString("labelProfileNumber") + ", "
			+ Managers.Manager.Language.GetString("labelProfileCountry") + ", "
			+ Managers.Manager.Language.GetString("labelProfileCode") + ")";

		textProfileEditHeader.text = Managers.Manager.Language.GetString("labelProfileEdit");
		textProfileEditName.text = Managers.Manager.Language.GetString("labelProfileName") + ":";
		textProfileEditNumber.text = Managers.Manager.Language.GetString("labelProfileNumber") + ":";
		textProfileEditCountry.text = Managers.Manager.Language.GetString("labelProfileCountry") + ":";
		textProfileEditCode.text = Managers.Manager.Language.GetString("labelProfileCode") + ":";

		textProfileEditCode.text = Managers.Manager.Language.GetString("labelProfileCode") + ":";

		buttonProfileEditOkay.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonOkay");
		buttonProfileEditCancel.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonCancel");

		textSelectCountryHeader.text = Managers.Manager.Language.GetString("labelSelectCountry");
    }
	#endregion
}
