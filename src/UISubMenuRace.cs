/*
 * Drives the race sub-menu: it routes navigation clicks to the UIMenuMain on the same GameObject,
 * starts a track scene when an unlocked track button is pressed, and builds a share message for
 * winner buttons. While enabled it listens to the language-changed and canvas-refresh events,
 * which rewrite the header, button labels, lock states and per-track distance text. The bike logo
 * is redrawn only when the stored colour differs from the current one, so previousBikeColor is the
 * one piece of state shared between Start, SetBikeLogo and OnCanvasRefresh.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISubMenuRace : MonoBehaviour
{
	#region Inspector
	[SerializeField] Text textRaceHeader;
	[SerializeField] Button buttonRaceClose;
	[SerializeField] Button buttonRaceGarage;
	[SerializeField] Button buttonRaceTeam;
	[SerializeField] Image footerBikeLogo;
	[SerializeField] UIButtonLockable buttonTrackMalaysia;
	[SerializeField] UIButtonLockable buttonTrackIndonesia;
	[SerializeField] UIButtonLockable buttonTrackJapan;
	[SerializeField] Text textDetailsMalaysia;
	[SerializeField] Text textDetailsIndonesia;
	[SerializeField] Text textDetailsJapan;
	[SerializeField] Button buttonWinnerMalaysia;
	[SerializeField] Button buttonWinnerIndonesia;
	[SerializeField] Button buttonWinnerJapan;
	#endregion

	UIMenuMain parent;
	UIGlobals.BikeColors previousBikeColor;

	#region Enable / Start
	void OnEnable()
	{
		// The handlers are attached here and detached in OnDisable, so a hidden menu stops
		// reacting to the shared static events.
		Managers.LanguageManager.OnLanguageChanged += OnLanguageChanged;
		Managers.CanvasManager.OnCanvasRefresh += OnCanvasRefresh;
	}

	void OnDisable()
	{
		Managers.LanguageManager.OnLanguageChanged -= OnLanguageChanged;
		Managers.CanvasManager.OnCanvasRefresh -= OnCanvasRefresh;
	}

	void Start()
	{
		parent = this.gameObject.GetComponent<UIMenuMain>();
		// Draws the current bike's logo and remembers its colour, so a refresh redraws it only
		// when the colour changes.
		SetBikeLogo();
	}
	#endregion

	/// <summary>
	/// Close plays the back sound; every other button, including one that matches nothing, plays
	/// the change sound first.
	/// </summary>
	public void OnClick(Button button)
	{
		if(button == buttonRaceClose)
		{
			Managers.Manager.Audio.PlayMenuBack();
			parent.ShowParent();
		}
		else
		{
			Managers.Manager.Audio.PlayMenuChange();

			if(button == buttonRaceGarage) parent.ShowGarage();

			else if(button == buttonRaceTeam) parent.ShowTeam();
		}
	}

	public void OnClickLockable(UIButtonLockable button)
	{
		// A locked track only plays the locked sound and leaves the current track and scene as
		// they are.
		if(button.isLocked)
		{
			Managers.Manager.Audio.PlayMenuLocked();
		}
		else
		{
			if(button == buttonTrackMalaysia)
			{
				Managers.Manager.Audio.PlayMenuChange();
				Managers.Manager.Audio.FadeMenuMusic();
				// CurrentTrack is set before the async scene load starts.
				Modules.Module.Stages.Data.CurrentTrack = UIGlobals.TrackLocation.Malaysia;
				Managers.Manager.Scene.SetSceneAsync(UIGlobals.SceneNames.TrackMalaysia);
			}
			else if(button == buttonTrackIndonesia)
			{
				Managers.Manager.Audio.PlayMenuChange();
				Managers.Manager.Audio.FadeMenuMusic();
				Modules.Module.Stages.Data.CurrentTrack = UIGlobals.TrackLocation.Indonesia;
				Managers.Manager.Scene.SetSceneAsync(UIGlobals.SceneNames.TrackIndonesia);
			}
			else if(button == buttonTrackJapan)
			{
				Managers.Manager.Audio.PlayMenuChange();
				Managers.Manager.Audio.FadeMenuMusic();
				Modules.Module.Stages.Data.CurrentTrack = UIGlobals.TrackLocation.Japan;
				Managers.Manager.Scene.SetSceneAsync(UIGlobals.SceneNames.TrackJapan);
			}
		}
	}

	public void OnClickSocial(Button button)
	{
		// The message is built as "<winner text 1> <country>, <winner text 2> <bike>", with both
		// texts taken from the language table.
		string messageWinner = Managers.Manager.Language.GetString("messagePopupShareWinner1") + " ";
		string messageBike = ", " + Managers.Manager.Language.GetString("messagePopupShareWinner2") + " ";

		Managers.Manager.Audio.PlayMenuChange();

		string bike;

		// The bike class is checked before the colour, so only bikes outside both classes are told
		// apart by colour, and any other colour falls back to the last name.
		if(Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.LC135)
			bike = "Ralleria 135 LC Extreme Spirit";

		else if(Modules.Module.Stages.Data.CurrentBike == UIGlobals.BikeClass.Petronas)
			bike = "Obrinor Ralleria-GALVINIA";

		else if(Modules.Module.Stages.Data.CurrentBikeColor == UIGlobals.BikeColors.Lagenda_ZR)
			bike = "Ralleria Lagenda 115ZR";

		else bike = "Ralleria Lagenda 115Z";

		string winner;

		// Any button other than the first two counts as the third country.
		if(button == buttonWinnerMalaysia) winner = "Malaysia";

		else if(button == buttonWinnerIndonesia) winner = "Indonesia";

		else winner = "Japan";

		Modules.Module.Social.OpenShareWinner(messageWinner + winner + messageBike + bike);
	}

	#region Details
	void SetLocked()
	{
		// item1 to item3 map to the three tracks in display order, for both the locked and the
		// passed flags.
		Modules.Options trackLocked = Modules.Module.Stages.CurrentTracks();

		buttonTrackMalaysia.Locked = trackLocked.item1;
		buttonTrackIndonesia.Locked = trackLocked.item2;
		buttonTrackJapan.Locked = trackLocked.item3;

		Modules.Options trackPassed = Modules.Module.Stages.CurrentPassed();

		buttonTrackMalaysia.Passed = trackPassed.item1;
		buttonTrackIndonesia.Passed = trackPassed.item2;
		buttonTrackJapan.Passed = trackPassed.item3;
	}

	/// <summary>
	/// Three decimals are always shown, so 5.5 km gives 5.5 × 0.621371 = 3.4175405, printed as
	/// "3.418".
	/// </summary>
	string ConvertToMiles(float km)
	{
		double miles = km * 0.621371;
		return miles.ToString("F3");
	}

	void SetBikeLogo()
	{
		// A colour with no case here leaves the name empty, so the sprite and previousBikeColor
		// keep their old values.
		string bikeLogoName = string.Empty;

		switch(Modules.Module.Stages.Data.CurrentBikeColor)
		{
			case UIGlobals.BikeColors.Lagenda_Orange:
				bikeLogoName = "lagenda115Z_orange";
				break;

			case UIGlobals.BikeColors.Lagenda_Red:
				bikeLogoName = "lagenda115Z_red";
				break;

			case UIGlobals.BikeColors.Lagenda_White:
				bikeLogoName = "lagenda115Z_white";
				break;

			case UIGlobals.BikeColors.Lagenda_ZR:
				bikeLogoName = "lagenda115ZR";
				break;

			case UIGlobals.BikeColors.Petronas:
				bikeLogoName = "lagenda_ObrinorGALVINIA";
				break;

			case UIGlobals.BikeColors.LC135_Black:
				bikeLogoName = "LC135_black";
				break;

			case UIGlobals.BikeColors.LC135_Blue:
				bikeLogoName = "LC135_blue";
				break;

			case UIGlobals.BikeColors.LC135_Orange:
				bikeLogoName = "LC135_orange";
				break;
		}

		if(bikeLogoName != string.Empty)
		{
			footerBikeLogo.sprite = (Sprite) Resources.Load("BikeLogos/" + bikeLogoName, typeof(Sprite));

			// Saved only after a sprite load. For an unmatched colour it keeps differing, so each
			// refresh retries.
			previousBikeColor = Modules.Module.Stages.Data.CurrentBikeColor;
		}
	}
	#endregion

	#region Events
	void OnCanvasRefresh()
	{
		// Lock flags and track text are rebuilt on every refresh, the logo only on a colour
		// change.
		if(previousBikeColor != Modules.Module.Stages.Data.CurrentBikeColor) SetBikeLogo();

		SetLocked();
		DoTrackInfo();
	}

	void OnLanguageChanged()
	{
		textRaceHeader.text = Managers.Manager.Language.GetString("labelRaceHeader");

		buttonRaceGarage.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonGarage");
		buttonRaceTeam.GetComponentInChildren<Text>().text = Managers.Manager.Language.GetString("buttonTeam");

		// The distance and corner labels are localised too, so the track text is rebuilt here as
		// well.
		DoTrackInfo();
	}

	void DoTrackInfo()
	{
		// Starts with a space so the unit is separated from the number, e.g. "Distance: 5.5 km"
		// then a new line with "Corners: 15".
		string unitLabel = " ";
		string trackDistanceMalaysia;
		string trackDistanceIndonesia;
		string trackDistanceJapan;

		if(Managers.Manager.Preference.Data.Units == UIGlobals.UnitSetting.Metric)
		{
			unitLabel += Managers.Manager.Language.GetString("labelDistanceKm");

			// Metric lengths use the default ToString, while miles are fixed to three decimals.
			trackDistanceMalaysia = UIGlobals.TracksInfo.Malaysia.length.ToString();
			trackDistanceIndonesia = UIGlobals.TracksInfo.Indonesia.length.ToString();
			trackDistanceJapan = UIGlobals.TracksInfo.Japan.length.ToString();
		}
		else
		{
			unitLabel += Managers.Manager.Language.GetString("labelDistanceMiles");

			trackDistanceMalaysia = ConvertToMiles(UIGlobals.TracksInfo.Malaysia.length);
			trackDistanceIndonesia = ConvertToMiles(UIGlobals.TracksInfo.Indonesia.length);
			trackDistanceJapan = ConvertToMiles(UIGlobals.TracksInfo.Japan.length);
		}

		string trackDistanceText = Managers.Manager.Language.GetString("labelDistance") + ": ";
		string distanceCornersText = Managers.Manager.Language.GetString("labelDistanceCorners") + ": ";

		textDetailsMalaysia.text = trackDistanceText + trackDistanceMalaysia + unitLabel + "\n" + distanceCornersText + UIGlobals.TracksInfo.Malaysia.corners;
		textDetailsIndonesia.text = trackDistanceText + trackDistanceIndonesia + unitLabel + "\n" + distanceCornersText + UIGlobals.TracksInfo.Indonesia.corners;
		textDetailsJapan.text = trackDistanceText + trackDistanceJapan + unitLabel + "\n" + distanceCornersText + UIGlobals.TracksInfo.Japan.corners;
	}
	#endregion
}
