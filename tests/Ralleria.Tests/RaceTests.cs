/*
 * Tests drive the game through a World, whose Run feeds text commands ("wait", "click", "cross",
 * "collect", "key") to the host and returns everything it printed. Assertions match that printed
 * screen text or read game state directly through Manager, Module and scene objects. ToTrack and
 * Racing build the shared starting points: ToTrack passes the intro, start screen, race menu and
 * Malaysia track button, and Racing then confirms the start and waits out the countdown. Lap
 * crosses the checkpoints in the order 1, 2, 0. Each test owns its World through `using`, so
 * Dispose resets the engine and deletes its folders afterwards.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Managers;
using Modules;
using Parse;
using Play;
using Ralleria.Common.MSK;
using Ralleria.Race;
using UIGlobals;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Ralleria.Tests
{
	/// <summary>Race start, race and results on a track reached through the race menu.</summary>
	public class RaceTests
	{
		/// <summary>
		/// Names of the spawned player bike and one droid bike; "cross" commands and Host.Find look
		/// riders up by these names.
		/// </summary>
		const string P = "Lagenda_Race(Clone)", D = "Lagenda_Race_Droid(Clone)";

		/// <summary>
		/// The joined output is returned so a caller can check the start prompt; each "wait 2"
		/// after a scene-changing click gives the new scene time before the next command.
		/// </summary>
		static string ToTrack(World w)
		{
			return w.Run("wait " + Scenes.IntroLength, "click ButtonStart", "wait 2", "click ButtonMainRace", "click ButtonTrackMalaysia", "wait 2");
		}

		/// <summary>A world whose race has counted down and started.</summary>
		static World Racing()
		{
			World w = new World();
			ToTrack(w);
			// The first test sees three pips and "Started" within "wait 3", so the extra 0.1 s
			// leaves the race running with the timer just past zero.
			w.Run("click ButtonStartYes", "wait 3.1");
			return w;
		}

		/// <summary>Checkpoints 1, 2 then the line for a rider.</summary>
		static string Lap(World w, string rider)
		{
			// Checkpoint0 is the line, and it is crossed last: the laps test shows that a line
			// crossing counts only after Checkpoint2.
			return w.Run("cross " + rider + " Checkpoint1", "cross " + rider + " Checkpoint2", "cross " + rider + " Checkpoint0");
		}

		/// <summary>
		/// Reads the controller on each access, so after a restart or track change it follows the
		/// current scene's controller.
		/// </summary>
		static RaceController Race => Manager.Game.RaceController;
		/// <summary>
		/// The RaceId carries the per-rider lap, best lap, distance and final time that the tests
		/// read.
		/// </summary>
		static RaceId Id(string name) => Host.Find(name).GetComponent<RaceId>();

		[Fact]
		public void RaceStartSpawnsTheRidersAsksYesThenLightsCountdownAndStartsTheTimer()
		{
			using World w = new World();
			string s = ToTrack(w);
			Assert.Equal("TrackMalaysia", Application.loadedLevelName);
			Assert.Contains("TextStartRaceHeader: Race Malaysia", s);
			Assert.Contains("(ButtonStartYes) \"Yes\"", s);
			// Two droids plus the player make the three riders behind every "x / 3" placing.
			Assert.Equal(2, GameObject.FindGameObjectsWithTag("Droid").Length);
			GameObject player = GameObject.FindWithTag("Player");
			Assert.Equal(P, player.name);
			Assert.Same(player.transform, Object.FindObjectOfType<RalleriaCamera>().Target);

			// Saying Yes starts the countdown: the lights image is fully opaque and the bike
			// cannot be ridden until the start.
			s = w.Run("click ButtonStartYes");
			Assert.Contains("RC Activity: Countdown", s);
			Assert.Equal(1f, Host.Find("ImageLightsOn").GetComponent<Image>().color.a);
			Assert.False(player.GetComponent<BikeControl>().enabled);
			// Output is appended rather than replaced, so the count below sees all three pips
			// across both runs.
			s += w.Run("wait 3");
			Assert.Equal(3, Regex.Matches(s, "sound Pip").Count);
			Assert.Contains("RC Activity: Started", s);
			Assert.True(player.GetComponent<BikeControl>().enabled);
			Assert.Equal(0f, Host.Find("ImageLightsOn").GetComponent<Image>().color.a);
			// The timer started at some point during the last wait, so it has only run a fraction
			// of a second.
			Assert.InRange(Race.CurrentTimer.CurrentTime(), 0.01f, 0.2f);
		}

		[Fact]
		public void IntroEndsInStandbyAndMenuLeavesTheTrack()
		{
			using World w = new World();
			ToTrack(w);
			// After the race intro has played, its object is gone and the controller waits in
			// Standby until Yes or No.
			Assert.Contains("RC Activity: Standby", w.Run("wait " + Scenes.RaceIntroLength));
			Assert.Null(GameObject.Find("RaceIntroduction"));
			w.Run("click ButtonStartNo", "wait 2");
			Assert.Equal("MenuMain", Application.loadedLevelName);
		}

		[Fact]
		public void PetronasRidersGetNumberPlates()
		{
			using World w = new World();
			w.Run("wait " + Scenes.IntroLength);
			// The bike class is set and the track loaded inside the engine, skipping the menus.
			EngineHost.Execute(() =>
			{
				Module.Stages.Data.CurrentBike = BikeClass.Petronas;
				Manager.Scene.SetSceneAsync(SceneNames.TrackMalaysia);
			});
			w.Run("wait 2");
			foreach (string plate in new[] { "Yamah-CKJ_Race_PlateFront", "Yamah-CKJ_Race_Droid_PlateLeft" })
			{
				Texture number = Host.Find(plate).GetComponent<Renderer>().sharedMaterial.mainTexture;
				Assert.Equal(170, number.width);
			}
		}

		[Fact]
		public void RaceCountsLapsShowsTheHudCollectsBonusesAndPauses()
		{
			using World w = Racing();
			// Crossing the line from the grid opens lap 1; the wait lets the HUD catch up before
			// it is read.
			string s = w.Run("cross " + P + " Checkpoint0", "wait 1");
			Assert.Contains("TextRaceLapValue: 1 / 3", s);
			s = w.Show();
			Assert.Contains("TextRacePlacingValue: 1 / 3", s);
			Assert.Contains("TextSpeedValue: 72", s);
			Assert.Contains("TextSpeedUnits: km/h", s);
			Assert.Contains("TextGearValue: 4", s);

			// One time bonus shows as 0001 on the HUD, and a collected logo turns its text red.
			s = w.Run("collect TimeBonus1", "collect Logo2", "wait 0.3");
			Assert.Contains("sound CollectTime", s);
			Assert.Contains("TextRaceBonusValue: 0001", s);
			Assert.Equal(new Color(1f, 0f, 0f, 1f), Host.Find("TextLogo2").GetComponent<Text>().color);

			s = Lap(w, P) + w.Run("wait 0.3");
			Assert.Contains("TextRaceLapValue: 2 / 3", s);
			// The best lap has single-digit seconds because these laps are ridden back to back
			// within a few seconds.
			Assert.Matches("TextTimerBestLapValue: 00:0\\d\\.\\d\\d", s);
			Assert.Contains("TextTimerCurrentValue: 00:00.", s);
			// After the third lap starts, the counter reads "Final" instead of "3 / 3".
			Assert.Contains("TextRaceLapValue: Final", Lap(w, P) + w.Run("wait 0.3"));

			// The map holds a marker per rider, the player's last; it moves as the player rides.
			Transform map = Host.Find("PanelMap").transform;
			// The player's marker is the map's last child; the other two markers belong to the
			// droids.
			Image mine = map.GetChild(map.childCount - 1).GetComponent<Image>();
			Assert.Equal(3, map.Cast<Transform>().Count(c => c.name == "RaceMarker(Clone)"));
			Assert.Equal("markerPlayer", mine.sprite.name);
			Vector3 at = mine.transform.localPosition;
			w.Run("wait 0.5");
			Assert.NotEqual(at, mine.transform.localPosition);

			// Units follow the setting: mph once the labels refresh.
			EngineHost.Execute(() => { Manager.Preference.Data.Units = UnitSetting.US; Manager.Language.Refresh(); });
			s = w.Run("wait 0.3");
			Assert.Contains("TextSpeedUnits: mph", s);
			// Worked check: 72 km/h is about 44.7 mph, shown as 45 once the units setting is US
			// and the labels have refreshed.
			Assert.Contains("TextSpeedValue: 45", s);

			// Escape opens the leave popup with time stopped, so the race timer must not move
			// during the next wait.
			s = w.Run("key Escape");
			Assert.Contains("PopupMessage: Leave the race and return to the menu?", s);
			Assert.Equal(0f, Time.timeScale);
			float t = Race.CurrentTimer.CurrentTime();
			w.Run("wait 1");
			Assert.Equal(t, Race.CurrentTimer.CurrentTime());
			Assert.Contains("RC Activity: Continue", w.Run("click ButtonPopupClose"));
			Assert.Equal(1f, Time.timeScale);
			// Confirming the popup instead of closing it leaves the race for the main menu.
			w.Run("key Escape", "click ButtonPopupOkay", "wait 2");
			Assert.Equal("MenuMain", Application.loadedLevelName);
		}

		[Fact]
		public void LapsCountOnTheLineOnlyAfterCheckpointTwoAndTheBestLapIsTheShortestFromLapTwo()
		{
			using World w = Racing();
			// Only the first line crossing opens lap 1. The second one has no checkpoints behind
			// it, and the last one has Checkpoint1 but not Checkpoint2, so neither counts. No best
			// lap exists yet.
			w.Run("cross " + P + " Checkpoint0", "cross " + P + " Checkpoint0", "cross " + P + " Checkpoint1", "cross " + P + " Checkpoint0");
			Assert.Equal(1, Race.CurrentLaps);
			Assert.Equal(1, Id(P).CurrentLap);
			Assert.Equal(0f, Id(P).CurrentBestLapTime);

			w.Run("wait 2");
			Lap(w, P);
			float second = Id(P).CurrentBestLapTime;
			Assert.Equal(2, Race.CurrentLaps);
			// The first completed lap becomes the best lap; it includes the two-second wait.
			Assert.InRange(second, 2.5f, 3f);
			w.Run("wait 0.5");
			Lap(w, P);
			float third = Id(P).CurrentBestLapTime;
			// A quicker lap, with only half a second waited, replaces the best.
			Assert.InRange(third, 0.7f, 1f);
			w.Run("wait 2");
			// A slower lap keeps the best. This crossing matches the finishing crossing of the
			// winning test, so the count stays at 3.
			Lap(w, P);
			Assert.Equal(third, Id(P).CurrentBestLapTime);
			Assert.Equal(3, Race.CurrentLaps);
		}

		[Fact]
		public void PlacingsSortByDistanceSoPassingChangesThePlaceAlsoAfterAPause()
		{
			using World w = Racing();
			Assert.Contains("TextRacePlacingValue: 1 / 3", w.Run("wait 1.1"));
			// Pausing and resuming before the pass makes the check also cover placings after a
			// pause.
			w.Run("key Escape", "click ButtonPopupClose");
			// The droid's three crossings put it ahead on distance, so the player drops to second.
			string s = w.Run("cross " + D + " Checkpoint0", "cross " + D + " Checkpoint1", "cross " + D + " Checkpoint2", "wait 1.1");
			Assert.Contains("TextRacePlacingValue: 2 / 3", s);
			Assert.Same(Id(D), Race.CurrentPlacings[0]);
			float[] distances = Race.CurrentPlacings.Select(r => r.CurrentDistance).ToArray();
			// Placings are ordered by distance covered, largest first.
			Assert.Equal(distances.OrderByDescending(d => d), distances);

			// The player's line crossing plus a full lap puts it back in front.
			w.Run("cross " + P + " Checkpoint0");
			Lap(w, P);
			Assert.Contains("TextRacePlacingValue: 1 / 3", w.Run("wait 1.1"));
		}

		[Fact]
		public void WinningShowsTheResultsSavesProgressSendsTheBestTimeAndContinueLoadsTheNextTrack()
		{
			using World w = Racing();
			// One logo and one time bonus are collected, giving the results bonuses of 1.00 s and
			// 0.15 s checked below.
			w.Run("cross " + P + " Checkpoint0", "collect Logo1", "collect TimeBonus1", "wait 1");
			Lap(w, P);
			Lap(w, P);
			string s = Lap(w, P);
			Assert.Contains("RC Activity: Finished", s);
			Assert.False(Host.Find(P).GetComponent<BikeControl>().enabled);
			// Results are not on screen at the finish; they appear after the two-second wait.
			Assert.DoesNotContain("[CanvasResults]", s);
			s = w.Run("wait 2");
			Assert.Contains("TextResultsPositionValue: 1st", s);
			Assert.Contains("TextResultsRalleriaBonusTime: -00:01.00", s);
			Assert.Contains("TextResultsTimeBonusTime: -00:00.15", s);
			Assert.Contains("TextProgressInfo: New track unlocked!", s);
			Assert.Contains("(ButtonResultsContinue) \"Continue\"\n", s);

			// Worked total: final time minus 1.00 for the logo and 0.15 for the time bonus. That
			// total is both the saved best and the value sent to the backend.
			float total = Id(P).FinalTime - 1.15f;
			Assert.Equal(total, Module.Stages.Data.Lagenda.Malaysia.BestTime, 3);
			Assert.Equal(TrackLocation.Indonesia, Module.Stages.Data.ProgressTrack);
			w.Run("wait 1");
			ParseObject sent = Assert.Single(World.Answer(ParseObject.GetQuery("Malaysia").FindAsync()));
			Assert.Equal(total, sent.Get<float>("timeSecs"), 3);
			Assert.Equal("Lagenda", sent.Get<string>("bikeClass"));

			w.Run("click ButtonResultsContinue", "wait 2");
			Assert.Equal("TrackIndonesia", Application.loadedLevelName);
			Assert.Contains("TextStartRaceHeader: Race Indonesia", w.Show());

			// A restart on the same folders shows that the pass, the unlock and the best time were
			// saved.
			w.Start();
			Assert.True(Module.Stages.Data.Lagenda.Malaysia.Passed);
			Assert.False(Module.Stages.Data.Lagenda.Indonesia.Locked);
			Assert.Equal(total, Module.Stages.Data.Lagenda.Malaysia.BestTime, 3);
		}

		[Fact]
		public void ADroidFinishingFirstStopsAtItsNextLineAndTheRaceWaitsForThePlayer()
		{
			using World w = Racing();
			// The player opens lap 1 and the droid opens its own; the droid then completes two
			// laps and crosses 1 and 2 again.
			w.Run("cross " + P + " Checkpoint0", "cross " + D + " Checkpoint0");
			Lap(w, D);
			Lap(w, D);
			w.Run("cross " + D + " Checkpoint1", "cross " + D + " Checkpoint2", "wait 1.1");
			// The droid's finishing crossing puts the race in FinishedWaitForPlayer, but the droid
			// keeps riding until the line after that.
			Assert.Contains("RC Activity: FinishedWaitForPlayer", w.Run("cross " + D + " Checkpoint0"));
			Assert.True(Host.Find(D).GetComponent<BikeControl>().enabled);
			Lap(w, D);
			Assert.False(Host.Find(D).GetComponent<BikeControl>().enabled);

			// The player has not completed a lap. Crossing Checkpoint1 alone does not finish the
			// race, but its next line crossing does, in second place.
			Assert.DoesNotContain("Finished", w.Run("cross " + P + " Checkpoint1", "wait 3"));
			string s = w.Run("cross " + P + " Checkpoint0", "wait 2.1");
			Assert.Contains("RC Activity: Finished", s);
			Assert.Contains("TextResultsPositionValue: 2nd", s);
			Assert.Contains("TextProgressInfo: Win the race to unlock the next stage.", s);
			Assert.Contains("(ButtonResultsContinue) \"Continue\" [off]", s);
			// A second place saves no best time and sends nothing to the backend.
			Assert.Equal(0f, Module.Stages.Data.Lagenda.Malaysia.BestTime);
			w.Run("wait 1");
			Assert.Empty(World.Answer(ParseObject.GetQuery("Malaysia").FindAsync()));

			w.Run("click ButtonResultsReplay", "wait 0.5");
			Assert.Equal("TrackMalaysia", Application.loadedLevelName);
			Assert.Contains("(ButtonStartYes)", w.Show());
		}

		[Fact]
		public void ResultsTakeTheBonusesOffAndOnlyAFirstPlaceWithANewBestIsSent()
		{
			using World w = new World();
			ToTrack(w);
			UIMenuResults results = Object.FindObjectOfType<UIMenuResults>();
			// Calls the results screen directly with place, race time, logo count and time-bonus
			// count, then returns what one second of play printed.
			Func<int, float, int, int, string> show = (place, time, logos, times) =>
			{
				EngineHost.Execute(() => results.Show(place, time, logos, times));
				return w.Run("wait 1");
			};
			float Sent() => World.Answer(ParseObject.GetQuery("Malaysia").FindAsync()).Single().Get<float>("timeSecs");

			// Worked: 95 s minus 3 × 1.00 s for logos minus 4 × 0.15 s for time bonuses is 91.40
			// s, shown as 01:31.40.
			string s = show(3, 95f, 3, 4);
			Assert.Contains("TextResultsPositionValue: 3rd", s);
			Assert.Contains("TextResultsRalleriaBonusTime: -00:03.00", s);
			Assert.Contains("TextResultsTimeBonusTime: -00:00.60", s);
			Assert.Contains("TextResultsTotalTime: 01:31.40", s);
			Assert.Contains("TextResultsPositionValue: 5th", show(5, 95f, 0, 0));
			Assert.Empty(World.Answer(ParseObject.GetQuery("Malaysia").FindAsync()));

			// Sent uses Single, so the backend must hold exactly one entry. A first place at 100 s
			// is sent, a slower 120 s is not, and 90 s minus 2 s of logos replaces it with 88 s.
			show(1, 100f, 0, 0);
			Assert.Equal(100f, Sent());
			show(1, 120f, 0, 0);
			Assert.Equal(100f, Sent());
			show(1, 90f, 2, 0);
			Assert.Equal(88f, Sent());
			Assert.Equal(88f, Module.Stages.Data.Lagenda.Malaysia.BestTime);
			w.Run("click ButtonResultsMenu", "wait 2");
			Assert.Equal("MenuMain", Application.loadedLevelName);
		}

		[Theory]
		[InlineData(BikeClass.Lagenda, TrackLocation.Malaysia, 1, false, UpgradedStage.NewTrack, BikeClass.Lagenda, TrackLocation.Indonesia)]
		[InlineData(BikeClass.Lagenda, TrackLocation.Malaysia, 2, false, UpgradedStage.None, BikeClass.Lagenda, TrackLocation.Malaysia)]
		[InlineData(BikeClass.Lagenda, TrackLocation.Japan, 1, false, UpgradedStage.NewBike, BikeClass.LC135, TrackLocation.Malaysia)]
		[InlineData(BikeClass.Petronas, TrackLocation.Japan, 1, false, UpgradedStage.Completed_All, BikeClass.Any, TrackLocation.Any)]
		[InlineData(BikeClass.Lagenda, TrackLocation.Indonesia, 1, true, UpgradedStage.Completed_Stage, BikeClass.LC135, TrackLocation.Japan)]
		[InlineData(BikeClass.Any, TrackLocation.Any, 1, false, UpgradedStage.Completed_All, BikeClass.Any, TrackLocation.Any)]
		public void StageUpgradeMovesProgressToTheNextTrackBikeOrTheEnd(BikeClass bike, TrackLocation track, int placing, bool passed,
			UpgradedStage expected, BikeClass nextBike, TrackLocation nextTrack)
		{
			using World w = new World();
			StageData d = Module.Stages.Data;
			d.CurrentBike = d.ProgressBike = bike;
			d.CurrentTrack = d.ProgressTrack = track;
			if (passed)
			{
				// Replaying a won stage while progress is elsewhere.
				d.Lagenda.Indonesia.Passed = true;
				d.ProgressBike = BikeClass.LC135;
				d.ProgressTrack = TrackLocation.Japan;
			}
			// Each row sets the current and progress stage to the same bike and track. A win on
			// Malaysia opens Indonesia, second place changes nothing, a win on Japan opens the
			// next bike, and Petronas Japan or Any/Any ends all progress.
			Assert.Equal(expected, Module.Stages.UpgradeStage(placing, 60f));
			Assert.Equal(nextBike, d.ProgressBike);
			Assert.Equal(nextTrack, d.ProgressTrack);
			// A new track or bike must leave both the bike and that track unlocked.
			if (expected == UpgradedStage.NewTrack || expected == UpgradedStage.NewBike)
				Assert.False(d.Bikes[(int)nextBike].Locked || d.Bikes[(int)nextBike].Tracks[(int)nextTrack].Locked);
		}
	}
}
