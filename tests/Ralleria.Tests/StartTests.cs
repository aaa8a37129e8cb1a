/*
 * Tests run the start screen, saved preferences and stage progress, backend login and config, and
 * language tables, each in a fresh World. Calling w.Start() restarts the game on the same data and
 * backend folders, which is how each test checks what survives a restart. Build.Set and Build.Get
 * read or change a named member of a manager or module before the game is restarted or asked
 * again.
 */
using System.IO;
using System.Linq;
using Managers;
using Modules;
using Parse;
using Play;
using UnityEngine;
using Xunit;

namespace Ralleria.Tests
{
	/// <summary>Start screen, preferences, stage progress, profile, backend reports and languages.</summary>
	public class StartTests
	{
		[Fact]
		public void StartScreenShowsAfterTheIntroTogglesLanguageAndQuitsThroughThePopup()
		{
			using World w = new World();
			// The start canvas only appears once the intro has finished.
			Assert.DoesNotContain("[CanvasStart]", w.Show());
			string screen = w.Run("wait " + Scenes.IntroLength);
			Assert.Contains("(ButtonStart) \"Start\"", screen);
			Assert.Contains("TextSoftwareVersion: Ralleria v", screen);

			// The language button switches between English ("Start") and Malay ("Mula") and back.
			Assert.Contains("(ButtonStart) \"Mula\"", w.Run("click ButtonLanguage"));
			Assert.Contains("TextStartInfo: Pilih bahasa", w.Show());
			Assert.Contains("(ButtonStart) \"Start\"", w.Run("click ButtonLanguage"));

			Assert.Contains("[CanvasPopup]", w.Run("key Escape"));
			// While the popup is open, the buttons behind it cannot be clicked.
			Assert.Contains("ButtonLanguage is not a button on screen", w.Run("click ButtonLanguage"));
			// Okay on the quit popup goes to the end scene and asks the engine to quit.
			w.Run("click ButtonPopupOkay");
			Assert.Equal("MenuEnd", Application.loadedLevelName);
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void PopupCloseKeepsTheStartScreen()
		{
			using World w = new World();
			w.Run("wait " + Scenes.IntroLength, "key Return", "click ButtonPopupClose");
			Assert.Equal("MenuStart", Application.loadedLevelName);
			// Closing the popup stays on the start screen and removes the popup canvas.
			Assert.DoesNotContain("[CanvasPopup]", w.Show());
		}

		[Fact]
		public void StartSavesPreferencesAndReachesTheMainMenuThroughLoading()
		{
			using World w = new World();
			w.Run("wait " + Scenes.IntroLength, "click ButtonLanguage", "click ButtonStart");
			Assert.Equal("MenuLoading", Application.loadedLevelName);
			// The loading scene's slider must rise over time before the main menu loads.
			float early = Object.FindObjectOfType<UnityEngine.UI.Slider>().value;
			w.Run("wait 0.2");
			Assert.True(Object.FindObjectOfType<UnityEngine.UI.Slider>().value > early);
			w.Run("wait 1");
			Assert.Equal("MenuMain", Application.loadedLevelName);

			// The language chosen before Start must still be set after a restart, so it was saved.
			w.Start();
			Assert.Equal(UIGlobals.Vernacular.BahasaMalaysia, Manager.Language.CurrentLanguage);
			Assert.Contains("(ButtonStart) \"Mula\"", w.Run("wait " + Scenes.IntroLength));
		}

		[Fact]
		public void StageProgressStartsAtLagendaMalaysiaAndSurvivesARestartEncrypted()
		{
			using World w = new World();
			string file = Path.Combine(w.Data, "stage.dat");
			Assert.True(File.Exists(file));
			// The save file exists after the first start, and the plain type name does not appear
			// in it.
			Assert.DoesNotContain("StageData", File.ReadAllText(file));
			AssertDefaults(Module.Stages.Data);

			Module.Stages.ChangeBike(UIGlobals.BikeClass.LC135);
			Module.Stages.Data.Lagenda.Indonesia.Locked = false;
			// Changes persist only after Save; the restart then reads them back.
			Module.Stages.Save();
			w.Start();
			Assert.Equal(UIGlobals.BikeClass.LC135, Module.Stages.Data.CurrentBike);
			Assert.False(Module.Stages.Data.Lagenda.Indonesia.Locked);
		}

		[Fact]
		public void CorruptOrStaleSaveFileFallsBackToDefaults()
		{
			using World w = new World();
			string file = Path.Combine(w.Data, "stage.dat");
			// An unreadable file gives default progress, and the file is written again with new
			// content.
			File.WriteAllText(file, "not a save file");
			w.Start();
			AssertDefaults(Module.Stages.Data);
			Assert.NotEqual("not a save file", File.ReadAllText(file));

			// Saved by another data version: stale.
			Module.Stages.Data.Lagenda.Japan.Locked = false;
			// Raising the data version makes the saved file stale, so the unlocked Japan track is
			// lost on the next start.
			Build.Set(Manager.Preference, "dataVersion", Manager.Preference.DataVersion + 1);
			Module.Stages.Save();
			w.Start();
			AssertDefaults(Module.Stages.Data);
		}

		[Fact]
		public void TestReleaseOpensEveryStage()
		{
			using World w = new World();
			Build.Set(Manager.Preference, "release", UIGlobals.ReleaseSetting.Test);
			// Stages' Start runs again under the Test release and unlocks every bike and track.
			EngineHost.Execute(() => Module.Stages.SendMessage("Start"));
			Assert.All(Module.Stages.Data.Bikes, b => Assert.False(b.Locked));
			Assert.All(Module.Stages.Data.Bikes.SelectMany(b => b.Tracks), t => Assert.False(t.Locked));
		}

		/// <summary>
		/// Defaults: only Lagenda and its Malaysia track are open.
		/// </summary>
		static void AssertDefaults(StageData d)
		{
			Assert.False(d.Lagenda.Locked);
			Assert.False(d.Lagenda.Malaysia.Locked);
			Assert.True(d.Lagenda.Indonesia.Locked);
			Assert.True(d.LC135.Locked);
			Assert.True(d.Petronas.Locked);
		}

		[Fact]
		public void FirstStartSignsTheDeviceUpAndLaterStartsReuseTheSession()
		{
			using World w = new World();
			var events = new System.Collections.Generic.List<ProfileActivity>();
			ProfileModule.ProfileEvent record = (a, code) => events.Add(a);
			ProfileModule.OnProfile += record;
			try { w.Run("wait 1"); } finally { ProfileModule.OnProfile -= record; }
			// On a new device, login fails first, then a user is created, logged in and stored
			// locally, in that order.
			Assert.Equal(new[] { ProfileActivity.LoginError, ProfileActivity.UserCreateSuccess, ProfileActivity.LoginSuccess, ProfileActivity.UserUpdateLocalSuccess }, events);
			ParseUser user = ParseUser.CurrentUser;
			Assert.NotNull(user);
			Assert.Equal("", Module.Profile.Data.PlayerName);

			// A name set on the backend user comes back into the profile after a restart that
			// reuses the session without creating a user.
			user["playerName"] = "Rider";
			World.Answer(user.SaveAsync());
			ParseServer.Reset();
			string output = w.Start() + w.Run("wait 1");
			Assert.Contains("LoginSessionCurrent", output);
			Assert.DoesNotContain("UserCreateSuccess", output);
			Assert.Equal("Rider", Module.Profile.Data.PlayerName);
			Assert.Single(World.Answer(ParseUser.GetQuery("_User").FindAsync()));
		}

		[Fact]
		public void LoggedOutDeviceLogsBackInWithoutSigningUpAgain()
		{
			using World w = new World();
			w.Run("wait 1");
			// After logging out, the next start logs in again rather than creating a second user.
			ParseUser.LogOut();
			ParseServer.Reset();
			string output = w.Start() + w.Run("wait 1");
			Assert.Contains("LoginSuccess", output);
			Assert.DoesNotContain("UserCreateSuccess", output);
			Assert.NotNull(ParseUser.CurrentUser);
			Assert.Single(World.Answer(ParseUser.GetQuery("_User").FindAsync()));
		}

		[Fact]
		public void AppOpenedIsRecordedAndTheConfigIsFetchedOrTakenFromTheCache()
		{
			using World w = new World();
			// With no config file on the backend, the game falls back to its cached config and
			// still records AppOpened.
			Assert.Contains("Failed to fetch. Using Cached Config.", w.Start() + w.Run("wait 1"));
			Assert.NotEmpty(World.Answer(ParseObject.GetQuery("_Analytics").WhereEqualTo("event", "AppOpened").FindAsync()));

			File.WriteAllText(Path.Combine(w.Backend, "config.json"), "{\"announceHeaderEnglish\": \"News\"}");
			Assert.Contains("Config retrieved", w.Start() + w.Run("wait 1"));
			Assert.True(Build.Get<ParseConfig>(Module.ParseWrapper, "config").TryGetValue("announceHeaderEnglish", out string header));
			Assert.Equal("News", header);

			// Once the config file is gone, the value fetched earlier is still read from the
			// cache.
			File.Delete(Path.Combine(w.Backend, "config.json"));
			ParseServer.Reset();
			Assert.Contains("Using Cached Config", w.Start() + w.Run("wait 1"));
			Assert.True(Build.Get<ParseConfig>(Module.ParseWrapper, "config").TryGetValue("announceHeaderEnglish", out header));
		}

		[Fact]
		public void AManagerMissingAmongTheChildrenIsReportedWithoutAnException()
		{
			using World w = new World();
			// A Manager on an object with no children reports the missing managers as a message
			// rather than an exception.
			EngineHost.Execute(() => new GameObject("BareManager").AddComponent<Manager>());
			string output = w.Run("show");
			Assert.Contains("Couldn't find one of the Managers", output);
			Assert.DoesNotContain("Exception", output);
		}

		[Fact]
		public void BothLanguagesLoadAndAMissingKeyIsMarked()
		{
			using World w = new World();
			Assert.Equal("Start", Manager.Language.GetString("buttonStart"));
			// An unknown key returns the marker string in both languages.
			Assert.Equal("-key-not-found-", Manager.Language.GetString("noSuchKey"));
			Manager.Language.Change(UIGlobals.Vernacular.BahasaMalaysia);
			Assert.Equal("Mula", Manager.Language.GetString("buttonStart"));
			Assert.Equal("-key-not-found-", Manager.Language.GetString("noSuchKey"));
		}
	}
}
