/*
 * Drives the whole menu through a World, which starts the game, runs scripted commands (wait,
 * click, key, drag, slide) and returns a text transcript. The transcript records what appeared,
 * went, sounded or opened; the tests check it alongside the managers' state. Data a test needs at
 * startup is seeded before World.Start: Win raises stage progress, and Entry writes another
 * player's leaderboard row to the backend. Menu runs the intro and the start click, and is reused
 * on a restarted World to check what persisted. Txt, Shown and Tex read UI objects back by name
 * through Host.Find.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Managers;
using Modules;
using Parse;
using Play;
using UIGlobals;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play.Build;

namespace Ralleria.Tests
{
	/// <summary>The main menu and its sub-menus, run as the player runs them.</summary>
	public class MenuTests
	{
		/// <summary>
		/// Takes a restarted World or makes a new one, waits out the intro, clicks start and gives
		/// the menu two seconds to open.
		/// </summary>
		static World Menu(World w = null)
		{
			w ??= new World();
			w.Run("wait " + Scenes.IntroLength, "click ButtonStart", "wait 2");
			return w;
		}

		static string Txt(string name) { return Host.Find(name).GetComponent<Text>().text; }
		/// <summary>
		/// Reads an Image's enabled flag, so a lock icon counts as shown only while its Image
		/// renders.
		/// </summary>
		static bool Shown(string name) { return Host.Find(name).GetComponent<Image>().enabled; }
		/// <summary>
		/// Returns the main texture name of the object's renderer material; bike and rider colours
		/// are checked this way.
		/// </summary>
		static string Tex(string name) { return Host.Find(name).GetComponent<Renderer>().material.mainTexture.name; }
		/// <summary>
		/// Looks a key up in the current language, so expected texts follow a language switch.
		/// </summary>
		static string Tr(string key) { return Manager.Language.GetString(key); }

		/// <summary>Wins the given tracks in turn with the current bike (the stage progress the race saves).</summary>
		static void Win(params TrackLocation[] tracks)
		{
			foreach (TrackLocation t in tracks)
			{
				// UpgradeStage acts on whichever track is current, so CurrentTrack is set first
				// for each track.
				Module.Stages.Data.CurrentTrack = t;
				Module.Stages.UpgradeStage(1, 100f);
			}
		}

		/// <summary>A leaderboard entry of another player, as ParseModule writes one.</summary>
		static void Entry(TrackLocation track, string name, BikeClass bike, string country, float secs)
		{
			// The row's class is named after the track. parentId differs from the player's, so a
			// reset leaves this row in place.
			ParseObject o = new ParseObject(track.ToString());
			o["parentId"] = "someone"; o["racingName"] = name; o["bikeClass"] = bike.ToString(); o["countryCode"] = country; o["timeSecs"] = secs;
			World.Answer(o.SaveAsync());
		}

		/// <summary>
		/// Reads every stored row for a track directly from the backend, not from the board.
		/// </summary>
		static List<ParseObject> Entries(TrackLocation track) { return World.Answer(ParseObject.GetQuery(track.ToString()).FindAsync()).ToList(); }

		[Fact]
		public void MainMenuOpensEachMenuEscapeReturnsAndTheOuterButtonsAct()
		{
			using World w = Menu();
			// Each menu is paired with the camera rig x it moves to; Escape must bring the rig
			// back to 0.
			var menus = new[] { ("Race", 0f), ("Team", -10.2f), ("Garage", 7.2f), ("Leaderboard", 0f), ("Options", 0f), ("About", 0f) };
			foreach (var (menu, x) in menus)
			{
				string screen = w.Run("click ButtonMain" + menu);
				Assert.Contains("[Canvas" + menu + "]", screen);
				Assert.Contains("gone [CanvasMain]", screen);
				Assert.Equal(x, Host.Find("CameraRig").transform.position.x, 3);
				// Return inside a sub-menu must not open a popup.
				Assert.DoesNotContain("[CanvasPopup]", w.Run("key Return"));
				Assert.Contains("gone [Canvas" + menu + "]", w.Run("key Escape"));
				Assert.Equal(0f, Host.Find("CameraRig").transform.position.x, 3);
			}
			// The outer buttons only open links, which appear as OpenURL lines.
			Assert.Contains("OpenURL: https://example.com/fans", w.Run("click ButtonMainFacebook"));
			Assert.Contains("OpenURL: https://example.com/share", w.Run("click ButtonMainShare"));
			Assert.Contains("OpenURL: https://example.com/beta", w.Run("click ButtonMainBetaGroup"));
			// On the main menu, Escape and Return each open the quit popup, and Escape closes it
			// again.
			Assert.Contains("PopupMessage: " + Tr("messagePopupQuit"), w.Run("key Escape"));
			Assert.Contains("gone [CanvasPopup]", w.Run("key Escape"));
			Assert.Contains("PopupMessage: " + Tr("messagePopupQuit"), w.Run("key Return"));
			Assert.Contains("gone [CanvasPopup]", w.Run("key Escape"));
			Assert.Equal("MenuMain", Application.loadedLevelName);
			// Exit loads the end scene and asks the host to quit.
			w.Run("click ButtonMainExit");
			Assert.Equal("MenuEnd", Application.loadedLevelName);
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void APopupShowsItsConfirmButtonAndAClosedPopupsCallbackIsNotCalledAgain()
		{
			using World w = Menu();
			var answers = new List<bool>();
			// The callback adds its answer to answers. A Warning popup with a button label shows
			// that label on the confirm button.
			EngineHost.Execute(() => Manager.Canvas.ShowPopup(CanvasManager.Type.Warning, "Retry?", "Retry", answers.Add));
			Assert.Contains("(ButtonPopupOkay) \"Retry\"", w.Show());
			w.Run("click ButtonPopupClose");
			// Closing a second popup must not call the first popup's callback again, so answers
			// keeps only the single false from the first close.
			EngineHost.Execute(() => Manager.Canvas.ShowPopup(CanvasManager.Type.Message, "Saved"));
			w.Run("click ButtonPopupClose");
			Assert.Equal(new[] { false }, answers);
		}

		[Theory]
		[InlineData(0, false)]
		[InlineData(16, true)]
		public void TheBackendsAnnouncementShowsOnTheMainMenuOnce15SecondsHavePassed(int wait, bool shown)
		{
			using World w = new World();
			// The backend config is written before Start so it is read at startup; only the
			// English header and the link are checked.
			File.WriteAllText(Path.Combine(w.Backend, "config.json"), "{\"announceHeaderEnglish\":\"News\",\"announceMessageEnglish\":\"A new track\","
				+ "\"announceHeaderBahasa\":\"Berita\",\"announceMessageBahasa\":\"Trek baru\",\"announceLink\":\"https://example.com/news\"}");
			w.Start();
			// A 0 s wait keeps the announcement hidden; a 16 s wait passes the 15 s mark, so it
			// shows on reaching the menu.
			w.Run("wait " + wait);
			Menu(w);
			Assert.Equal(shown, w.Show().Contains("PopupHeader: News"));
			// The confirm button opens the announcement's link.
			if (shown) Assert.Contains("OpenURL: https://example.com/news", w.Run("click ButtonPopupOkay"));
		}

		[Fact]
		public void RaceMenuStartsAnOpenTrackAndSharesAWin()
		{
			using World w = new World();
			// Winning the first track before Start unlocks the second track, and only the won
			// track's share button is enabled.
			Win(TrackLocation.Malaysia);
			w.Start();
			Menu(w);
			string screen = w.Run("click ButtonMainRace");
			Assert.Equal("lagenda115Z_orange", Host.Find("ImageRaceBikeLogo").GetComponent<Image>().sprite.name);
			// The track details give the distance in km and the corner count, each label taken
			// from the language table.
			Assert.Contains("TextDetailsIndonesia: " + Tr("labelDistance") + ": 3.023 " + Tr("labelDistanceKm") + "\n" + Tr("labelDistanceCorners") + ": 13", screen);
			Assert.False(Shown("ImageTrackLockedIndonesia"));
			Assert.True(Shown("ImageTrackLockedJapan"));
			Assert.Contains("(ButtonWinnerMalaysia) \"Share win\"\n", screen);
			Assert.Contains("(ButtonWinnerIndonesia) \"Share win\" [off]", screen);

			// The share link's text is escaped with Uri.EscapeDataString and names both the track
			// and the current bike.
			string share = w.Run("click ButtonWinnerMalaysia");
			Assert.Contains("OpenURL: https://example.com/share?text=" + System.Uri.EscapeDataString(Tr("messagePopupShareWinner1") + " Malaysia, "), share);
			Assert.Contains(System.Uri.EscapeDataString("Ralleria Lagenda 115Z"), share);

			// An open track shows the loading canvas, becomes the current track and loads
			// MenuLoading.
			Assert.Contains("[CanvasLoading]", w.Run("click ButtonTrackIndonesia"));
			Assert.Equal(TrackLocation.Indonesia, Module.Stages.Data.CurrentTrack);
			Assert.Equal("MenuLoading", Application.loadedLevelName);
		}

		[Fact]
		public void ALockedTrackOnlyPlaysTheLockedSound()
		{
			using World w = Menu();
			w.Run("click ButtonMainRace");
			Assert.True(Shown("ImageTrackLockedIndonesia"));
			// The transcript holds only the locked sound; the canvas, track and scene stay
			// unchanged.
			string click = w.Run("click ButtonTrackIndonesia", "wait 1");
			Assert.Equal("sound MenuLocked\n", click);
			Assert.Equal(TrackLocation.Malaysia, Module.Stages.Data.CurrentTrack);
			Assert.Equal("MenuMain", Application.loadedLevelName);
		}

		[Fact]
		public void GaragePicksAnOpenBikeAndColourAndSavesThemOnLeaving()
		{
			using World w = new World();
			// Three wins before Start open the second bike in the garage.
			Win(TrackLocation.Malaysia, TrackLocation.Indonesia, TrackLocation.Japan);
			w.Start();
			Menu(w);
			BikesParent bikes = Host.Find("GarageBikes").GetComponent<BikesParent>();
			w.Run("click ButtonMainGarage", "click ButtonBikeSelect");
			Assert.Equal("MenuSelect_open", Host.Find("PanelBikeSelect").GetComponent<Animator>().CurrentState);

			// Picking a bike names it, makes it current and shows only its model (index 1). It
			// also marks its button, sets the highlight colour and writes CurrentBikeClass to
			// PlayerPrefs at once.
			string pick = w.Run("click ButtonBikeLC135");
			Assert.Contains("TextBikeName: " + Tr("labelBikeNameLC135"), pick);
			Assert.Equal(BikeClass.LC135, Module.Stages.Data.CurrentBike);
			Assert.True(bikes.bikes[1].bikeParent.activeSelf);
			Assert.False(bikes.bikes[0].bikeParent.activeSelf);
			Assert.True(Shown("ButtonBikeLC135Selected"));
			Assert.Equal(UIColor32.LC135, Manager.Canvas.CurrentHilight);
			Assert.Equal((int)BikeClass.LC135, PlayerPrefs.GetInt("CurrentBikeClass"));

			// The second colour retextures both body and tank and becomes the current colour.
			w.Run("click ButtonLC135Colors", "click ButtonLC135Color2");
			Assert.Equal("135LC_blue", Tex("BikeLC135Body"));
			Assert.Equal("135LC_blue", Tex("BikeLC135Tank"));
			Assert.Equal(BikeColors.LC135_Blue, Module.Stages.Data.CurrentBikeColor);

			// Closing the garage saves the colour; a restart and a fresh Menu show it kept.
			w.Run("click ButtonGarageClose");
			w.Start();
			Menu(w);
			Assert.Equal(BikeColors.LC135_Blue, Module.Stages.Data.CurrentBikeColor);
			Assert.Equal("135LC_blue", Tex("BikeLC135Body"));
		}

		[Fact]
		public void ALockedBikeOnlyPlaysTheLockedSoundAndTheZRColourShowsItsOwnSpecs()
		{
			using World w = Menu();
			w.Run("click ButtonMainGarage", "click ButtonBikeSelect");
			// With no wins the bike's lock icon shows, and clicking the bike only plays the locked
			// sound.
			Assert.True(Shown("ButtonBikePetronasLocked"));
			Assert.Equal("sound MenuLocked\n", w.Run("click ButtonBikePetronas"));
			Assert.Equal(BikeClass.Lagenda, Module.Stages.Data.CurrentBike);
			Assert.Equal("LagendaZ_orange", Tex("BikeLagendaBody"));

			// The fourth colour swaps the texture, the bike name and the type text to the
			// variant's own; the second colour switches them back.
			string zr = w.Run("click ButtonLagendaColors", "click ButtonLagendaColor4");
			Assert.Equal("LagendaZR_blue", Tex("BikeLagendaBody"));
			Assert.Contains("TextBikeName: " + Tr("labelBikeNameLagendaZR"), zr);
			Assert.Contains("TextBikeTypeDetail: " + Tr("labelBikeLagendaZR_Type"), w.Show());
			string red = w.Run("click ButtonLagendaColor2");
			Assert.Equal("LagendaZ_red", Tex("BikeLagendaBody"));
			Assert.Contains("TextBikeName: " + Tr("labelBikeNameLagendaZ"), red);
		}

		[Fact]
		public void DraggingOrbitsTheGarageCameraWithinItsLimitsAndClosesTheDrawers()
		{
			using World w = Menu();
			// The colour drawer is opened first so the drag can be seen closing it, both in its
			// animator and in the tab drawer's isOpen.
			w.Run("click ButtonMainGarage", "click ButtonLagendaColors");
			CameraDrag drag = Host.Find("CameraRig").GetComponent<CameraDrag>();
			Transform cam = drag.dragCam.transform;
			float start = Yaw(cam);
			w.Run("drag 100 0");
			Assert.Equal("MenuLagendaColors_close", Host.Find("PanelLagendaColors").GetComponent<Animator>().CurrentState);
			Assert.False(Get<UIButtonTabDrawer>(Host.Find("UIMenuMain").GetComponent<UISubMenuGarage>(), "buttonLagendaColors").isOpen);
			// 100 px turn it 12 degrees however long the pointer is then held still, eased back a little since release
			Assert.InRange(Yaw(cam), start + 5f, start + 12f);
			// After five seconds the camera eases back to its start yaw, compared to the nearest
			// degree.
			w.Run("wait 5");
			Assert.Equal(start, Yaw(cam), 0);
		}

		/// <summary>
		/// Maps localEulerAngles.y from 0..360 to -180..180 so turns in either direction compare;
		/// 350 becomes -10.
		/// </summary>
		static float Yaw(Transform t) { float y = t.localEulerAngles.y; return y > 180f ? y - 360f : y; }

		[Fact]
		public void TeamRoomEditsTheProfileWithTheKeyboardAndSavesItToTheBackend()
		{
			using World w = Menu();
			// A result sent before the edit lets the test check that the backend row takes the new
			// name.
			EngineHost.Execute(() => Module.ParseWrapper.SendRaceResult(TrackLocation.Malaysia, BikeClass.Lagenda, 120f));
			// Shift is pressed before and after one letter, giving a capital first letter and
			// lower case after it.
			w.Run("click ButtonMainTeam", "click ButtonTeamProfile", "click InputProfileEditName", "click KeyShift", "click KeyA", "click KeyShift",
				"click KeyL", "click KeyI", "click KeyDone");
			// The number field keeps only digits and stops at two: A and space are dropped, and 0,
			// 7, 9 leave 07.
			w.Run("click InputProfileEditNumber", "click KeyA", "click KeySpace", "click Key0", "click Key7", "click Key9");
			Assert.Equal("07<color=red>|</color>", Txt("TextKeyboardEntry"));
			// Country letters filter the country list, and the KeyShow label counts the matches.
			// Done takes the single match and its code.
			w.Run("click KeyDone", "click InputProfileEditCountry", "click KeyM", "click KeyA", "click KeyL");
			Assert.Contains("(KeyShow) \"2 Matches\"", w.Run("click KeyA"));
			Assert.Contains("(KeyShow) \"1 Matches\"", w.Run("click KeyY"));
			string edit = w.Run("click KeyDone");
			Assert.Contains("(InputProfileEditCountry) \"Malaysia\"", edit);
			Assert.Contains("InputProfileEditCode: MY", edit);

			// Okay fills the profile card and sets a flag sprite named by the country code in
			// lower case.
			string card = w.Run("click ButtonProfileEditOkay");
			Assert.Contains("TextProfileName: Ali\n", card);
			Assert.Contains("TextProfileNumber: 07\n", card);
			Assert.Contains("TextProfileCountry: Malaysia\n", card);
			Assert.Contains("TextProfileCode: MY\n", card);
			Assert.Equal("my", Host.Find("ImageProfileFlag").GetComponent<Image>().sprite.name);
			// After a second the edited name, number and country are read back from the user and
			// from the earlier leaderboard row.
			w.Run("wait 1");
			ParseServer.Reset();
			Assert.Equal("Ali", ParseUser.CurrentUser["playerName"]);
			Assert.Equal("07", ParseUser.CurrentUser["playerNumber"]);
			Assert.Equal("MY", ParseUser.CurrentUser["playerCountry"]);
			Assert.Equal("Ali", Entries(TrackLocation.Malaysia).Single()["racingName"]);
		}

		[Fact]
		public void SeveralCountryMatchesOpenThePickerWithFlagsAndTheKeyboardKeepsItsLimits()
		{
			using World w = Menu();
			w.Run("click ButtonMainTeam", "click ButtonTeamProfile", "click InputProfileEditName");
			// 25 letter keys, A to Y, without shift; the name keeps only the first 24, in lower
			// case.
			for (int i = 0; i < 25; i++) w.Run("click Key" + (char)('A' + i % 26));
			Assert.Equal("abcdefghijklmnopqrstuvwx<color=red>|</color>", Txt("TextKeyboardEntry"));
			// Cancel discards the entry and leaves the field empty.
			w.Run("click KeyCancel");
			Assert.Equal("", Txt("InputProfileEditName"));

			// Space and then backspace leave only the letters typed after them.
			w.Run("click InputProfileEditCountry", "click KeySpace", "click KeyBackspace", "click KeyN", "click KeyE", "click KeyW");
			// With more than one match, KeyShow opens the country picker with one flagged tile per
			// match.
			string picker = w.Run("click KeyShow");
			Assert.Contains("[CanvasSelectCountry]", picker);
			string[] tiles = { "Country New Caledonia", "Country New Zealand" };
			foreach (string t in tiles) Assert.Contains("(" + t + ")", picker);
			Assert.Equal("nc", Host.Find(tiles[0]).GetComponent<Image>().sprite.name);
			Assert.Equal(2, Host.Find("GridCountries").transform.childCount);

			// Picking a tile fills the country and code and closes the picker; Okay then saves the
			// code to the profile.
			string edit = w.Run("click Country New Zealand");
			Assert.Contains("(InputProfileEditCountry) \"New Zealand\"", edit);
			Assert.Contains("InputProfileEditCode: NZ", edit);
			Assert.Contains("gone [CanvasSelectCountry]", edit);
			w.Run("click ButtonProfileEditOkay");
			Assert.Equal("NZ", Module.Profile.Data.PlayerCountryCode);
		}

		[Fact]
		public void GearChangesTheRidersLeathersOnlyWhenItsBikeIsOpen()
		{
			using World w = new World();
			Win(TrackLocation.Malaysia, TrackLocation.Indonesia, TrackLocation.Japan);
			w.Start();
			Menu(w);
			w.Run("click ButtonMainTeam", "click ButtonGearSelect");
			// Gear whose bike is still locked only clicks: the rider keeps the default colour and
			// texture.
			Assert.Equal("sound MenuClick\n", w.Run("click ButtonGearObrinor"));
			Assert.Equal(RiderColors.Lagenda_Orange, Module.Stages.Data.CurrentRiderColor);
			Assert.Equal("RiderOrangeBlack", Tex("RiderBody"));

			// Gear for an open bike retextures the body and helmet and is marked selected.
			w.Run("click ButtonGearLC135");
			Assert.Equal(RiderColors.LC135, Module.Stages.Data.CurrentRiderColor);
			Assert.Equal("RiderRalleria", Tex("RiderBody"));
			Assert.Equal("HelmetRalleria", Tex("RiderHelmet"));
			Assert.True(Shown("ButtonGearLC135Selected"));
		}

		[Fact]
		public void LeaderboardListsTheBestTimesForTheChosenTrackAndBike()
		{
			using World w = Menu();
			// The player's profile and a 125.5 s result go through the game's modules, next to
			// four rows from other players.
			EngineHost.Execute(() =>
			{
				Module.Profile.Data.PlayerName = "Ali";
				Module.Profile.Data.PlayerCountryCode = "MY";
				Module.Profile.ParseSave();
				Module.ParseWrapper.SendRaceResult(TrackLocation.Malaysia, BikeClass.Lagenda, 125.5f);
			});
			Entry(TrackLocation.Malaysia, "Budi", BikeClass.Lagenda, "ID", 118.25f);
			Entry(TrackLocation.Malaysia, "Chen", BikeClass.LC135, "SG", 110f);
			Entry(TrackLocation.Malaysia, "Dewi", BikeClass.Lagenda, "TH", 130.75f);
			Entry(TrackLocation.Japan, "Eko", BikeClass.Petronas, "ID", 140f);

			// The board first shows Requesting and no rows; a second later the answer arrives.
			string pending = w.Run("click ButtonMainLeaderboard");
			Assert.Contains("TextLoadingInformation: Requesting", pending);
			Assert.Empty(Rows());
			w.Run("wait 1");
			Assert.DoesNotContain("TextLoadingInformation", w.Show());
			// Rows are filtered to the current track and bike and ranked by time, shown as
			// minutes:seconds.hundredths: 118.25 s becomes 01:58.25.
			Assert.Equal(new[] { "1 Budi Lagenda 115Z  ID 01:58.25 id", "2 Ali Lagenda 115Z  MY 02:05.50 my", "3 Dewi Lagenda 115Z  TH 02:10.75 th" }, Rows());
			// The three rows' background red channels are 0.9, 0.8 and 0.9.
			Assert.Equal(new[] { 0.9f, 0.8f, 0.9f }, Items().Select(i => i.Background.color.r).ToArray());
			Assert.Equal(5 * 40f, Host.Find("PanelLeaderboardItems").GetComponent<RectTransform>().sizeDelta.y);

			w.Run("click ButtonBoardBikeSelect", "click ButtonBoardAny", "wait 1");
			// Choosing any bike adds the other bike's row; the names follow time order 110,
			// 118.25, 125.5, 130.75.
			Assert.Equal(new[] { "Chen", "Budi", "Ali", "Dewi" }, Rows().Select(r => r.Split(' ')[1]));
			// Switching track relabels the track button and lists only that track's row.
			string japan = w.Run("click ButtonTrackSelect", "click ButtonBoardJapan", "wait 1");
			Assert.Contains("(ButtonTrackSelect) \"Japan\"", japan);
			Assert.Equal(new[] { "1 Eko Petronas Ralleria-CKJ ID 02:20.00 id" }, Rows());
			w.Run("click ButtonBoardBikeSelect", "click ButtonBoardLC135", "wait 1");
			// A track and bike pair with no rows leaves the board empty.
			Assert.Empty(Rows());
			Assert.Equal(2, Host.Find("PanelLeaderboardItems").transform.childCount);
		}

		[Fact]
		public void ALookupReplacedByALaterOneDoesNotAnswerIt()
		{
			using World w = Menu();
			Entry(TrackLocation.Malaysia, "Budi", BikeClass.Lagenda, "ID", 118.25f);
			w.Run("click ButtonMainLeaderboard", "wait 1", "click ButtonLeaderboardRefresh", "wait 0.05", "click ButtonLeaderboardRefresh", "wait 0.07");
			// The first refresh has been answered, the second not yet: the board still waits, its drawers shut.
			Assert.Contains("TextLoadingInformation: Requesting", w.Show());
			Assert.Contains("(ButtonTrackSelect) \"Malaysia\" [off]", w.Show());
			// Once the later lookup answers, the board shows just its single row.
			w.Run("wait 1");
			Assert.Equal(new[] { "1 Budi Lagenda 115Z  ID 01:58.25 id" }, Rows());
		}

		static UILeaderboardItem[] Items()
		{
			// Only items whose textRank is set count as rows.
			return Host.Find("PanelLeaderboardItems").GetComponentsInChildren<UILeaderboardItem>().Where(i => Get<Text>(i, "textRank") != null).ToArray();
		}

		static string[] Rows()
		{
			// Each row is rank, name, bike, country and time joined by spaces, followed by the
			// flag sprite's name.
			return Items().Select(i => string.Join(" ", new[] { "textRank", "textName", "textBike", "textCountry", "textTime" }.Select(f => Get<Text>(i, f).text))
				+ " " + i.Flag.sprite.name).ToArray();
		}

		[Fact]
		public void ABackendFailureShowsTheLeaderboardError()
		{
			using World w = Menu();
			Entry(TrackLocation.Malaysia, "Budi", BikeClass.Lagenda, "ID", 118.25f);
			w.Run("click ButtonMainLeaderboard", "wait 1");
			Assert.Single(Rows());
			// Overwriting the backend's data file with text that is not JSON makes the next lookup
			// fail.
			File.WriteAllText(Path.Combine(w.Backend, "data.json"), "not json");
			w.Run("click ButtonLeaderboardRefresh", "wait 1");
			// The error clears the rows, and the track select button becomes usable again.
			Assert.Contains("TextLoadingInformation: *** ERROR ***", w.Show());
			Assert.Empty(Rows());
			Assert.True(Host.Find("ButtonTrackSelect").GetComponent<Button>().interactable);
		}

		[Fact]
		public void OptionsCloseRevertsEveryChangeAndSaveKeepsThemAfterARestart()
		{
			using World w = Menu();
			// One click steps each option to its next value; the sliders set sensitivity to 0.5
			// and music to 0.3.
			string[] cycle = { "click ButtonMainOptions", "click ButtonLanguage", "click ButtonUnits", "click ButtonGraphics", "click ButtonOptionSteering",
				"click ButtonSteering", "click ButtonHorizon", "click ButtonHand", "slide SliderSensitivity 0.5", "click ButtonOptionVolumes", "slide SliderMusic 0.3" };
			string changed = w.Run(cycle);
			Assert.Equal(Vernacular.BahasaMalaysia, Manager.Language.CurrentLanguage);
			Assert.Equal(0.3f, Manager.Audio.MusicVolume);
			Assert.Contains("TextMusicValue: 30", changed);
			// Closing reverts every change, including the language, each preference, the music
			// volume and its AudioSource volume.
			w.Run("click ButtonOptionsClose", "wait 1.5");
			PreferenceData p = Manager.Preference.Data;
			Assert.Equal(Vernacular.English, Manager.Language.CurrentLanguage);
			Assert.Equal((UnitSetting.Metric, GraphicSetting.Good, SteeringControl.Tilt, HorizonControl.None, SteeringHand.Right), (p.Units, p.Graphics, p.Steering, p.Horizon, p.Hand));
			Assert.Equal(1f, Manager.Audio.MusicVolume);
			Assert.Equal(1f, Manager.Audio.MusicSource.volume, 2);
			Assert.Equal(0f, p.TiltSensitivity);

			w.Run(cycle);
			w.Run("click ButtonOptionsSave");
			// After saving US units, the race menu's distances use miles.
			Assert.Contains(" " + Tr("labelDistanceMiles"), w.Run("click ButtonMainRace"));
			w.Start();
			Menu(w);
			// The preference data is read again after the restart.
			p = Manager.Preference.Data;
			Assert.Equal(Vernacular.BahasaMalaysia, Manager.Language.CurrentLanguage);
			Assert.Equal((UnitSetting.US, GraphicSetting.Advanced, SteeringControl.Joystick, HorizonControl.KeepLevel, SteeringHand.Left), (p.Units, p.Graphics, p.Steering, p.Horizon, p.Hand));
			// After the restart, the slider's 0.5 appears as JoystickSensitivity.
			Assert.Equal(0.5f, p.JoystickSensitivity);
			Assert.Equal(0.3f, Manager.Audio.MusicVolume, 3);
			string screen = w.Run("click ButtonMainOptions");
			Assert.Contains("(ButtonUnits) \"" + Tr("listUnitsUS") + "\"", screen);
			Assert.Contains("(ButtonGraphics) \"" + Tr("listGraphicsAdvanced") + "\"", screen);
		}

		[Theory]
		[InlineData("ButtonPopupOkay", true)]
		[InlineData("ButtonPopupClose", false)]
		public void ResetOnConfirmRestoresDefaultStagesAndDeletesThePlayersEntries(string answer, bool reset)
		{
			using World w = new World();
			// The confirm answer resets progress; the close answer keeps it all.
			Win(TrackLocation.Malaysia);
			w.Start();
			Menu(w);
			// The player sends results on two tracks, and another player holds one row.
			EngineHost.Execute(() => Module.ParseWrapper.SendRaceResult(TrackLocation.Malaysia, BikeClass.Lagenda, 120f));
			EngineHost.Execute(() => Module.ParseWrapper.SendRaceResult(TrackLocation.Japan, BikeClass.Lagenda, 130f));
			Entry(TrackLocation.Malaysia, "Budi", BikeClass.Lagenda, "ID", 118.25f);
			Assert.Contains("PopupMessage: Reset your game progress?", w.Run("click ButtonMainOptions", "click ButtonOptionReset", "click ButtonReset"));
			w.Run("click " + answer, "wait 1");
			// A reset locks the second track again and clears the first track's pass.
			Assert.Equal(reset, Module.Stages.Data.Lagenda.Indonesia.Locked);
			w.Run("click ButtonOptionsClose", "click ButtonMainRace");
			Assert.Equal(reset, Shown("ImageTrackLockedIndonesia"));
			Assert.Equal(!reset, Module.Stages.Data.Lagenda.Malaysia.Passed);
			// Only the player's rows are deleted: the first track keeps the other player's row (1
			// instead of 2), and the other track drops to 0.
			Assert.Equal(reset ? 1 : 2, Entries(TrackLocation.Malaysia).Count);
			Assert.Equal(reset ? 0 : 1, Entries(TrackLocation.Japan).Count);
			// The chosen outcome survives a restart.
			w.Start();
			Assert.Equal(reset, Module.Stages.Data.Lagenda.Indonesia.Locked);
		}

		[Fact]
		public void AboutShowsItsTextInTheCurrentLanguage()
		{
			using World w = Menu();
			string english = w.Run("click ButtonMainAbout");
			// The about text opens with a newline and joins two language strings with a blank
			// line.
			Assert.Contains("TextAboutInformation: \n" + Tr("labelAboutInformation1") + "\n\n" + Tr("labelAboutInformation2"), english);
			Assert.Contains("TextAboutHeader: " + Tr("labelAboutHeader"), english);
			// After switching language and saving, Tr returns the new language's strings, so the
			// same assertion checks the translated text.
			w.Run("click ButtonAboutClose", "click ButtonMainOptions", "click ButtonLanguage", "click ButtonOptionsSave");
			string bahasa = w.Run("click ButtonMainAbout");
			Assert.Equal(Vernacular.BahasaMalaysia, Manager.Language.CurrentLanguage);
			Assert.Contains("TextAboutInformation: \n" + Tr("labelAboutInformation1") + "\n\n" + Tr("labelAboutInformation2"), bahasa);
			Assert.NotEqual(english, bahasa);
		}
	}
}
