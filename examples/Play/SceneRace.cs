// The host's part: the track scenes, the race HUD scene and the riders' prefabs, as the scene files would hold them.
using Ralleria;
using Ralleria.Common;
using Ralleria.Common.MSK;
using Ralleria.Control;
using Ralleria.Race;
using UnityEngine;
using UnityEngine.UI;
using static Play.Build;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>Length of the track intro clip; its end event hides the intro.</summary>
		public const float RaceIntroLength = 5f;

		/// <summary>Riders' speeds (m/s) while racing.</summary>
		public const float PlayerSpeed = 30f, DroidSpeed = 28f;

		/// <summary>
		/// Called from Register. It registers the three track scenes and the HUD scene, then six
		/// rider prefabs (three bikes, each as player and droid) and the race marker. The marker
		/// must be registered before GameHUD builds, because GameHUD loads it back by path.
		/// </summary>
		static void RegisterRace()
		{
			// All three track names share one builder, so the tracks differ here only by name;
			// each builder is given null as its parent.
			foreach (string track in new[] { "TrackMalaysia", "TrackIndonesia", "TrackJapan" })
				EngineHost.RegisterScene(track, () => Track(null));
			EngineHost.RegisterScene("GameHUD", () => GameHUD(null));
			// Each bike yields two prefabs, e.g. "Lagenda_Race" tagged Player at 30 m/s and
			// "Lagenda_Race_Droid" tagged Droid at 28 m/s.
			foreach (string bike in new[] { "Lagenda", "135LC", "Yamah-CKJ" })
			{
				Rider(bike + "_Race", "Player", PlayerSpeed);
				Rider(bike + "_Race_Droid", "Droid", DroidSpeed);
			}
			// Registered under "Race/RaceMarker", the path GameHUD passes to Resources.Load for
			// the map's raceMarker.
			GameObject marker = Obj("RaceMarker", null, true);
			marker.AddComponent<Image>();
			EngineHost.RegisterResource("Race/RaceMarker", marker);
		}

		/// <summary>A rider prefab: tagged Player or Droid, with its bike control (off until the race starts),
		/// waypoint tracker, race id, telemetry, number plates and the host's track ring.</summary>
		static void Rider(string name, string tag, float speed)
		{
			// The prefab stays inactive while its components are added and set, so Unity defers
			// their Awake and OnEnable until the SetActive(true) at the end.
			GameObject go = Obj(name);
			go.SetActive(false);
			go.tag = tag;
			go.AddComponent<BoxCollider>();
			// Every rider starts in fourth gear at 6000 rpm and at its tag's speed; RiderView is a
			// child object's transform.
			BikeControl bike = Add<BikeControl>(go, "CurrentSpeed", speed, "CurrentGear", 4, "motorRPM", 6000f,
				"RiderView", Obj("RiderView", go.transform).transform);
			bike.enabled = false;
			go.AddComponent<WaypointProgressTracker>();
			go.AddComponent<RaceId>();
			go.AddComponent<RaceTelemetry>();
			// Only the player gets input control and MSK telemetry; droids get the AI control
			// instead.
			if (tag == "Player")
			{
				go.AddComponent<BikePlayerControl>();
				go.AddComponent<MSK_Telemetry>();
			}
			else go.AddComponent<BikeAIControl>();
			// Plates are named after the rider, e.g. "135LC_Race_PlateFront",
			// "135LC_Race_PlateLeft" and "135LC_Race_PlateRight".
			Add<RaceNumber>(go, "frontPlate", Plate(name + "_PlateFront", go), "rearPlateLeft", Plate(name + "_PlateLeft", go),
				"rearPlateRight", Plate(name + "_PlateRight", go));
			// RaceTrackRing reads the WaypointProgressTracker added above in its Start, so that
			// tracker must stay on the prefab.
			go.AddComponent<RaceTrackRing>();
			// The resource path is "BikeRacing/" plus the rider name, e.g.
			// "BikeRacing/Yamah-CKJ_Race_Droid".
			EngineHost.RegisterResource("BikeRacing/" + name, go);
			go.SetActive(true);
		}

		/// <summary>
		/// A plate is an empty child of the bike that carries only a MeshRenderer.
		/// </summary>
		static GameObject Plate(string name, GameObject bike)
		{
			GameObject p = Obj(name, bike.transform);
			p.AddComponent<MeshRenderer>();
			return p;
		}

		/// <summary>A track: race camera, grid, intro, checkpoints 0-2, collectables and the race controller.</summary>
		static void Track(Transform scene)
		{
			// The camera named "RaceCamera" gets the follow camera that is later handed to
			// RaceController as bikeCamera.
			RalleriaCamera follow = MainCamera(scene, "RaceCamera").gameObject.AddComponent<RalleriaCamera>();
			GameObject ground = Obj("Track", scene);
			ground.tag = "Track";
			ground.AddComponent<BoxCollider>();

			GameObject grid = Obj("RaceGrid", scene);
			GameObject[] spots = new GameObject[3];
			for (int i = 0; i < spots.Length; i++)
			{
				spots[i] = Obj("SpawnPoint" + i, grid.transform);
				// The spawn spots alternate between two columns and step 6 units back: i=0 at
				// (0,0,0), i=1 at (3,0,-6), i=2 at (0,0,-12).
				spots[i].transform.localPosition = new Vector3(i % 2 * 3f, 0f, -6f * i);
			}
			Add<RaceGrid>(grid, "spawnPoint", spots);

			GameObject intro = Obj("RaceIntroduction", scene);
			Obj("IntroCamera", intro.transform).AddComponent<Camera>();
			RaceIntroduction raceIntro = intro.AddComponent<RaceIntroduction>();
			// Every track plays the "MalaysiaIntroduction" clip, whose "Hide" event fires after
			// RaceIntroLength (5 s), because all three tracks use this builder.
			Add<ClipEvents>(intro).Add("MalaysiaIntroduction", RaceIntroLength, "Hide");

			// Checkpoint ids 0, 1 and 2 are the values RaceTrackRing matches against crossed % 3.
			for (int i = 0; i < 3; i++)
			{
				GameObject cp = Obj("Checkpoint" + i, scene);
				cp.tag = "Checkpoint";
				// The checkpoints are triggers, so riders pass through them and raise
				// OnTriggerEnter instead of colliding.
				cp.AddComponent<BoxCollider>().isTrigger = true;
				Add<RaceCheckpoint>(cp, "checkPointId", i);
			}

			GameObject items = Obj("Collectables", scene);
			items.AddComponent<CollectableParent>();
			// Three time bonuses and one boost respawn; the six logos do not, and they carry
			// sequence numbers 0 to 5 (Logo1 gets 0, Logo6 gets 5), matching the HUD's six logo
			// letters.
			for (int i = 1; i <= 3; i++) Item(items, "TimeBonus" + i, CollectableType.Time, 0, true);
			for (int i = 1; i <= 6; i++) Item(items, "Logo" + i, CollectableType.Logo, i - 1, false);
			Item(items, "Boost1", CollectableType.Boost, 0, true);

			GameObject rc = Obj("RaceController", scene);
			rc.AddComponent<QualityMode>();
			Add<RaceCountdown>(rc, "pip", Clip("Pip", 0.2f));
			// The controller ties the track together: the follow camera from the start of this
			// method, the intro component and the collect sounds.
			Add<RaceController>(rc, "useDroids", true, "bikeCamera", follow, "playOpeningAnimation", true, "raceIntroduction", raceIntro,
				"playMusic", true, "raceMusicTrack", Clip("RaceMusic", 120f), "collectableTime", Clip("CollectTime"),
				"collectableBoost", Clip("CollectBoost"), "collectableLogo", Clip("CollectLogo"));
		}

		static void Item(GameObject parent, string name, CollectableType type, int sequence, bool respawn)
		{
			GameObject go = Obj(name, parent.transform);
			go.AddComponent<BoxCollider>().isTrigger = true;
			Add<Collectable>(go, "type", type, "rotate", Collectable.ROTATE.CW, "sequenceNumber", sequence, "respawn", respawn);
		}

		/// <summary>The race HUD (added to the track): HUD canvas with map and logo letters, lights, start prompt, results board.</summary>
		static void GameHUD(Transform scene)
		{
			// UIMenuGame and UIMenuResults share one object; their OnClick methods are wired to
			// the start and results buttons further down.
			GameObject hud = Obj("UIMenuGame", scene);
			UIMenuGame game = hud.AddComponent<UIMenuGame>();
			UIMenuResults results = hud.AddComponent<UIMenuResults>();

			UICanvasSwitcher canvas = Canvas("CanvasGame", scene);
			Transform t = canvas.transform;
			// The HUD texts and sliders are children of CanvasGame; the boost and damage sliders
			// span 0 to 100.
			Set(game, "canvasGame", canvas, "textRaceLap", Text("TextRaceLap", t), "textRaceLapValue", Text("TextRaceLapValue", t),
				"textRacePlacing", Text("TextRacePlacing", t), "textRacePlacingValue", Text("TextRacePlacingValue", t),
				"textRaceBonusValue", Text("TextRaceBonusValue", t), "textSpeedValue", Text("TextSpeedValue", t),
				"textSpeedUnits", Text("TextSpeedUnits", t), "textGearValue", Text("TextGearValue", t),
				"textRpmUnits", Text("TextRpmUnits", t), "sliderRpm", Slider("SliderRpm", t),
				"textTimerBestLap", Text("TextTimerBestLap", t), "textTimerBestLapValue", Text("TextTimerBestLapValue", t),
				"textTimerCurrent", Text("TextTimerCurrent", t), "textTimerCurrentValue", Text("TextTimerCurrentValue", t),
				"sliderBoost", Slider("SliderBoost", t, 0f, 100f), "sliderDamage", Slider("SliderDamage", t, 0f, 100f));
			// There are six letters, "TextLogo1" to "TextLogo6", each starting as "*", one for
			// each Logo collectable placed by Track.
			Text[] logo = new Text[6];
			for (int i = 0; i < logo.Length; i++)
			{
				logo[i] = Text("TextLogo" + (i + 1), t, "*");
				logo[i].gameObject.AddComponent<Outline>();
			}
			Add<RaceLogo>(hud, "logo", logo);

			// These casts to RectTransform throw unless Obj with true creates a RectTransform, so
			// the map objects depend on that flag.
			RectTransform map = (RectTransform)Obj("PanelMap", t, true).transform;
			Image track = Image("PanelTrack", map);
			RectTransform zero = (RectTransform)Obj("MapZero", map, true).transform, scale = (RectTransform)Obj("MapScaleDistance", map, true).transform;
			TrackDetails[] details = new TrackDetails[3];
			string[] sprites = { "mapMalaysia", "mapIndonesia", "mapJapan" };
			// There is one TrackDetails per track, in the same order as the track names in
			// RegisterRace. Each gives a map origin of zero and pairs a map scale vector of (100,
			// 0) with a world distance of 1000.
			for (int i = 0; i < details.Length; i++)
				details[i] = new TrackDetails { spriteName = sprites[i], mapZero = Vector2.zero, mapScaleDistance = new Vector2(100f, 0f), worldScaleDistance = 1000f };
			Add<RaceMap>(Obj("RaceMap", scene), "trackDetails", details, "mapZero", zero, "mapScaleDistance", scale,
				"panelMap", map, "panelTrack", (RectTransform)track.transform, "raceMarker", Resources.Load<GameObject>("Race/RaceMarker"));

			UICanvasSwitcher lights = Canvas("CanvasLights", scene);
			// RaceLights sits on the HUD object, while its lit image lives on the separate
			// CanvasLights.
			Add<RaceLights>(hud, "lightsOn", Image("ImageLightsOn", lights.transform));

			UICanvasSwitcher start = Canvas("CanvasStartRace", scene);
			t = start.transform;
			// This second Set on the game menu adds the lights and start-race canvases; both the
			// Yes and No buttons call game.OnClick.
			Set(game, "canvasLights", lights, "canvasStartRace", start, "textStartRaceHeader", Text("TextStartRaceHeader", t),
				"textStartRaceInfo", Text("TextStartRaceInfo", t), "buttonStartYes", Button("ButtonStartYes", t, game.OnClick),
				"buttonStartNo", Button("ButtonStartNo", t, game.OnClick));

			// The results board starts fully transparent; ResultsReveal raises its alpha only
			// while the Animator is in the reveal state.
			GameObject board = Obj("CanvasResults", scene, true);
			board.AddComponent<CanvasGroup>().alpha = 0f;
			Animator boardClips = board.AddComponent<Animator>();
			board.AddComponent<ResultsReveal>();
			t = board.transform;
			UIImageSwitch total = Add<UIImageSwitch>(Obj("ImageTotal", t, true), "false_image", Image("ImageTotalPlain", t), "true_image", Image("ImageTotalHilight", t));
			// All three navigation buttons (menu, replay, continue) call results.OnClick, and the
			// board's Animator is passed in as panelResults.
			Set(results, "panelResults", boardClips, "totalBackground", total,
				"textResultsHeader", Text("TextResultsHeader", t), "textResultsPosition", Text("TextResultsPosition", t),
				"textResultsPositionValue", Text("TextResultsPositionValue", t), "textResultsPositionTime", Text("TextResultsPositionTime", t),
				"textResultsRalleriaBonus", Text("TextResultsRalleriaBonus", t), "textResultsRalleriaBonusValue", Text("TextResultsRalleriaBonusValue", t),
				"textResultsRalleriaBonusTime", Text("TextResultsRalleriaBonusTime", t), "textResultsTimeBonus", Text("TextResultsTimeBonus", t),
				"textResultsTimeBonusValue", Text("TextResultsTimeBonusValue", t), "textResultsTimeBonusTime", Text("TextResultsTimeBonusTime", t),
				"textResultsTotal", Text("TextResultsTotal", t), "textResultsTotalTime", Text("TextResultsTotalTime", t),
				"textProgressInfo", Text("TextProgressInfo", t), "buttonNavigationMenuMain", Button("ButtonResultsMenu", t, results.OnClick),
				"buttonNavigationReplay", Button("ButtonResultsReplay", t, results.OnClick),
				"buttonNavigationContinue", Button("ButtonResultsContinue", t, results.OnClick));
		}
	}

	/// <summary>The host's part: the results board's clips. In the reveal state the board is shown, in any other it is transparent.</summary>
	public class ResultsReveal : MonoBehaviour
	{
		void Update()
		{
			// This needs a CanvasGroup and an Animator on the same object, which GameHUD adds.
			// Only layer 0 is checked, and the alpha is rewritten every frame, so any other writer
			// is overridden.
			GetComponent<CanvasGroup>().alpha = GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Results_reveal") ? 1f : 0f;
		}
	}

	/// <summary>The host's part: the track under a rider, a ring of three equal stretches between checkpoints 0, 1 and 2.
	/// Crossing the next checkpoint brings the rider's progress up to that point (the physics puts it there); the rider
	/// sits on the ring where its progress says.</summary>
	public class RaceTrackRing : MonoBehaviour
	{
		/// <summary>
		/// One lap spans 3000 progress units, so each of the three stretches is 1000.
		/// </summary>
		public const float Lap = 3000f;
		WaypointProgressTracker tracker;
		Vector3 start;
		/// <summary>
		/// This counts checkpoints crossed in order; the next expected id is crossed % 3.
		/// </summary>
		int crossed;

		void Start()
		{
			tracker = GetComponent<WaypointProgressTracker>();
			// The ring passes through the starting position at progress 0, since angle 0 gives a
			// zero offset.
			start = transform.position;
		}

		void OnTriggerEnter(Collider other)
		{
			RaceCheckpoint cp = other.GetComponent<RaceCheckpoint>();
			// Triggers that are not checkpoints, or that come out of order, are ignored; e.g. with
			// crossed = 2 only checkpoint 2 counts.
			if (cp == null || cp.CheckPointId != crossed % 3) return;
			// Progress rises to the old count times 1000, never falls, and then the count
			// increments. Crossing checkpoints 0, 1, 2 and 0 again raises progress to at least 0,
			// 1000, 2000 and then 3000, one full lap.
			tracker.progressDistance = Mathf.Max(tracker.progressDistance, crossed++ * Lap / 3f);
		}

		void LateUpdate()
		{
			// Progress becomes an angle, with 3000 mapping to 2π. The radius r = 3000 / 2π ≈ 477.5
			// makes the ring's circumference equal Lap; e.g. progress 750 gives a = π/2.
			float a = tracker.progressDistance / Lap * 2f * Mathf.PI, r = Lap / (2f * Mathf.PI);
			// At a = π/2 the offset is about (-477.5, 0, 477.5). Setting the position in
			// LateUpdate overrides positions written in any Update during the same frame.
			transform.position = start + new Vector3(r * (Mathf.Cos(a) - 1f), 0f, r * Mathf.Sin(a));
		}
	}
}
