/*
 * Runs game components outside any scene under xUnit: each test builds its objects by hand, lets
 * the engine host run frames through Step, then checks textures, colours, animator states and
 * fired events. The constructor resets EngineHost and sends its Output to log, and Step fails the
 * test once that log holds an exception, so script errors become failures. StartGame builds a
 * World for tests that need the game's Manager and Module objects, and Dispose then disposes that
 * World instead of just resetting the engine. The class is partial, and the tests in its other
 * part share these fields and helpers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Managers;
using Modules;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play.Build;

namespace Ralleria.Tests
{
	/// <summary>Components no scene holds, built as a scene would hold them and run by the engine's frames.</summary>
	public sealed partial class ComponentTests : IDisposable
	{
		/// <summary>
		/// Every line the engine writes through EngineHost.Output is appended here; nothing clears
		/// it during a test.
		/// </summary>
		readonly StringBuilder log = new StringBuilder();
		/// <summary>
		/// Null unless StartGame ran; Dispose uses it to choose between disposing the World and a
		/// plain engine reset.
		/// </summary>
		World world;

		/// <summary>
		/// xUnit builds a new instance for each test, so every test starts from a reset engine and
		/// an empty log.
		/// </summary>
		public ComponentTests() { EngineHost.Reset(); Listen(); }

		public void Dispose() { if (world != null) world.Dispose(); else EngineHost.Reset(); }

		/// <summary>
		/// StartGame calls this again once the World exists, so the log stays hooked to
		/// EngineHost.Output after the game starts.
		/// </summary>
		void Listen() { EngineHost.Output = s => log.AppendLine(s); }

		/// <summary>The game started (Manager and Module objects) for parts that read them.</summary>
		void StartGame() { world = new World(); Listen(); }

		/// <summary>Steps the engine's frames; a script exception fails the test.</summary>
		void Step(float seconds = 0.02f, float deltaTime = 0.02f)
		{
			EngineHost.Run(seconds, deltaTime);
			// Looks for "Exception:" anywhere in the accumulated log, so one logged exception
			// fails this Step and every later one in the same test.
			Assert.DoesNotContain("Exception:", log.ToString());
		}

		static GameObject Part(string name, Transform parent = null)
		{
			GameObject go = Obj(name, parent);
			go.AddComponent<MeshFilter>();
			// The renderer gets its own material so that Tex can read a mainTexture that the
			// tested components swap.
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			return go;
		}

		static Texture Tex(GameObject go) { return go.renderer.material.mainTexture; }

		/// <summary>
		/// Goes through Resources.Load, which caches per path and type, so repeated calls for one
		/// digit give the same Texture2D.
		/// </summary>
		static Texture2D Digit(string d) { return Resources.Load<Texture2D>("Numbers/numbers_" + d); }

		// ---- Bike and race numbers

		[Fact]
		public void Numbers_GoOnThePlatesAndSurfaces()
		{
			GameObject bike = Obj("Bike");
			RaceNumber race = Add<RaceNumber>(bike, "frontPlate", Part("Front", bike.transform),
				"rearPlateLeft", Part("RearLeft", bike.transform), "rearPlateRight", Part("RearRight", bike.transform));
			GameObject test = Obj("TestBike");
			Add<TestBikeNumber>(test, "surfaceSide", Part("Side"), "surfaceFront", Part("FrontSurface"));
			Step();

			// The test bike is given no number, yet its texture must hold 2 at x 45 and 4 at x 85,
			// the two-digit layout of 24.
			Texture2D t24 = (Texture2D)Tex(test.GetComponent<TestBikeNumber>().surfaceSide);
			Assert.Same(t24, Tex(test.GetComponent<TestBikeNumber>().surfaceFront));
			// Column 20 and row 32 fall inside a 40 by 64 digit, so the digit's pixel (20, 32)
			// must appear at (45 + 20, 32) on the plate.
			Assert.Equal(Digit("2").GetPixel(20, 32), t24.GetPixel(45 + 20, 32));
			Assert.Equal(Digit("4").GetPixel(20, 32), t24.GetPixel(85 + 20, 32));

			// All three plates must share one texture; a lone 7 starts at x 65, so plate column 85
			// is column 20 of the digit.
			race.SetNumber(7);
			Texture2D t7 = (Texture2D)Tex(race.frontPlate);
			Assert.Same(t7, Tex(race.rearPlateLeft));
			Assert.Same(t7, Tex(race.rearPlateRight));
			Assert.Equal(Digit("7").GetPixel(20, 32), t7.GetPixel(85, 32));
		}

		/// <summary>One digit is centred, two sit side by side in the middle, bad input shows "x"; the rest is clear.</summary>
		[Theory]
		[InlineData("7", "7", null)]
		[InlineData("24", "2", "4")]
		[InlineData("", "x", null)]
		[InlineData("123", "x", null)]
		[InlineData("a1", "x", null)]
		[InlineData("-5", "x", null)]
		public void NumberTexture_LaysOutDigits(string input, string first, string second)
		{
			Texture2D t = Obj("Plate").AddComponent<BikeNumber>().CreateNumberTexture(input);
			// The plate is 170 by 128, while each digit is 40 by 64 and drawn from row 0 upward.
			Assert.Equal((170, 128), (t.width, t.height));
			var expect = new Dictionary<int, Texture2D>();
			// A lone digit starts at 85 − 20 = 65 and ends at 105, centred on 85, the middle of
			// 170; a pair fills 45 to 85 and 85 to 125, meeting there.
			if (second == null) expect[85 - 20] = Digit(first);
			else { expect[45] = Digit(first); expect[85] = Digit(second); }
			for (int x = 0; x < 170; x++)
				for (int y = 0; y < 128; y += 7)
				{
					// Outside every digit the pixel must be white with zero alpha.
					Color want = new Color(1f, 1f, 1f, 0f);
					foreach (var e in expect)
						if (x >= e.Key && x < e.Key + 40 && y < 64) want = e.Value.GetPixel(x - e.Key, y);
					Assert.Equal(want, t.GetPixel(x, y));
				}
		}

		// ---- Liveries

		[Fact]
		public void Liveries_FollowTheCurrentColours()
		{
			StartGame();
			// The colours are chosen before any object exists, so the first Step must already show
			// the orange bike texture, the Ralleria rider textures and the orange background.
			Module.Stages.ChangeBikeColor(UIGlobals.BikeColors.LC135_Orange);
			Module.Stages.ChangeRiderColor(UIGlobals.RiderColors.LC135);
			GameObject bike = Obj("BikeLC135");
			Add<BikeRaceColors>(bike, "bike", UIGlobals.BikeClass.LC135, "bikeParts", new[] { Part("Tank", bike.transform), Part("Fairing", bike.transform) });
			GameObject rider = Obj("Rider");
			Add<RiderLeathers>(rider, "body", Part("Body", rider.transform), "helmet", Part("Helmet", rider.transform));
			RawImage background = Obj("Background", null, true).AddComponent<RawImage>();
			Add<UIRaceBackground>(background.gameObject, "background", background);
			Step();

			Assert.Equal("135LC_orange", Tex(GameObject.Find("Tank")).name);
			Assert.Equal("135LC_orange", Tex(GameObject.Find("Fairing")).name);
			Assert.Equal("RiderRalleria", Tex(GameObject.Find("Body")).name);
			Assert.Equal("HelmetRalleria", Tex(GameObject.Find("Helmet")).name);
			Assert.Equal((Color)UIGlobals.UIColor32.LC135OrangeBg, background.color);

			// Manager.Canvas.Refresh is called after the colour change and before the check; for
			// Petronas the expected background is ObrinorBg.
			Module.Stages.ChangeBikeColor(UIGlobals.BikeColors.Petronas);
			Manager.Canvas.Refresh();
			Assert.Equal((Color)UIGlobals.UIColor32.ObrinorBg, background.color);
		}

		/// <summary>Each bike colour races in its own texture (the LC135 ones were all blue); Petronas keeps its material.</summary>
		[Theory]
		[InlineData(UIGlobals.BikeClass.LC135, UIGlobals.BikeColors.LC135_Black, "135LC_black")]
		[InlineData(UIGlobals.BikeClass.LC135, UIGlobals.BikeColors.LC135_Blue, "135LC_blue")]
		[InlineData(UIGlobals.BikeClass.LC135, UIGlobals.BikeColors.LC135_Orange, "135LC_orange")]
		[InlineData(UIGlobals.BikeClass.Lagenda, UIGlobals.BikeColors.Lagenda_Red, "LagendaZ_red")]
		[InlineData(UIGlobals.BikeClass.Lagenda, UIGlobals.BikeColors.Lagenda_ZR, "LagendaZR_blue")]
		[InlineData(UIGlobals.BikeClass.Petronas, UIGlobals.BikeColors.Petronas, null)]
		public void BikeRaceColors_PickTheColoursTexture(UIGlobals.BikeClass bike, UIGlobals.BikeColors color, string texture)
		{
			StartGame();
			Module.Stages.ChangeBikeColor(color);
			Add<BikeRaceColors>(Obj("Bike"), "bike", bike, "bikeParts", new[] { Part("Tank") });
			Step();
			// The null-conditional turns a missing main texture into null, which is what the
			// Petronas row expects.
			Assert.Equal(texture, Tex(GameObject.Find("Tank"))?.name);
		}

		// ---- Rider dance

		[Fact]
		public void RiderDance_FollowsTheMusic()
		{
			StartGame();
			Module.Stages.ChangeRiderColor(UIGlobals.RiderColors.Obrinor);
			AudioSource music = Manager.Audio.MusicSource;
			music.clip = Clip("Dance", 3f);
			music.Play();
			GameObject rider = Obj("Rider");
			Animator animator = rider.AddComponent<Animator>();
			Add<CharacterParent>(rider, "body", Part("Body", rider.transform), "helmet", Part("Helmet", rider.transform));
			// The clip is 3 s long, with cues at 0.2 s (Standby), 1 s (chorus start) and 2 s
			// (chorus end).
			Add<AudioEvents>(Obj("Dance"), "events", new[] { Cue(0.2f, AudioActivity.Standby), Cue(1f, AudioActivity.Chorus_Starts), Cue(2f, AudioActivity.Chorus_Ends) });

			// At 0.5 s only the Standby cue has passed, so the animator is Idle and the rider
			// wears the Obrinor texture.
			Step(0.5f);
			Assert.Equal("RiderObrinor", Tex(GameObject.Find("Body")).name);
			Assert.Equal("Idle", animator.CurrentState);
			// 1.5 s is past the chorus start, giving Gangnam; the next Step reaches 2.5 s, past
			// its end, giving Idle.
			Step(1f);
			Assert.Equal("Gangnam", animator.CurrentState);
			Step(1f);
			Assert.Equal("Idle", animator.CurrentState);
			// With the 3 s clip looping, 4.5 s is 1.5 s into the second pass, past the chorus
			// start again.
			Step(2f);
			Assert.Equal("Gangnam", animator.CurrentState);
		}

		/// <summary>Each trigger fires once as the time passes it, one a frame; when the music loops all re-arm.</summary>
		[Fact]
		public void AudioEvents_FireOnceAndReArmWhenTheMusicLoops()
		{
			StartGame();
			var fired = new List<(AudioActivity, float)>();
			// Records each activity together with the music time at which it fired.
			AudioEvents.AudioEvent record = a => fired.Add((a, Manager.Audio.MusicSource.time));
			// OnAudioEvent is static, so the finally block removes this handler to keep it from
			// reaching later tests.
			AudioEvents.OnAudioEvent += record;
			try
			{
				Manager.Audio.MusicSource.clip = Clip("Dance", 2f);
				Manager.Audio.MusicSource.Play();
				// Both cues share 0.5 s, so the one-per-frame rule shows up as a later music time
				// for the second.
				Trigger[] cues = { Cue(0.5f, AudioActivity.Chorus_Starts), Cue(0.5f, AudioActivity.Chorus_Ends) };
				Add<AudioEvents>(Obj("Dance"), "events", cues);
				// By 1.9 s of the 2 s clip both cues have fired and are marked done.
				Step(1.9f);
				Assert.Equal(2, fired.Count);
				Assert.True(fired[0].Item2 >= 0.5f && fired[1].Item2 > fired[0].Item2);
				Assert.True(cues[0].done && cues[1].done);
				// 2.1 s wraps to 0.1 s of the next pass, and the loop re-arms the cues.
				Step(0.2f);
				Assert.False(cues[1].done);
				// By 1.1 s into the second pass both fire again, giving the two pairs in order.
				Step(1f);
				Assert.Equal(new[] { AudioActivity.Chorus_Starts, AudioActivity.Chorus_Ends, AudioActivity.Chorus_Starts, AudioActivity.Chorus_Ends },
					fired.ConvertAll(f => f.Item1));
			}
			finally { AudioEvents.OnAudioEvent -= record; }
		}

		/// <summary>
		/// Builds a Trigger for the activity at the given music time.
		/// </summary>
		static Trigger Cue(float time, AudioActivity activity) { return new Trigger { time = time, activity = activity }; }
	}
}
