// The host's part: one builder a scene, holding what the engine's scene files would.
using System;
using Managers;
using Modules;
using UnityEngine;
using UnityEngine.UI;
using static Play.Build;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>Length of the start screen's logo clips; their end event fires after it.</summary>
		public const float IntroLength = 3f;

		/// <summary>
		/// This registers the four menu scenes and then the race scenes; each builder receives null
		/// as its scene parent.
		/// </summary>
		public static void Register()
		{
			EngineHost.RegisterScene("MenuStart", () => MenuStart(null));
			EngineHost.RegisterScene("MenuLoading", () => MenuLoading(null));
			EngineHost.RegisterScene("MenuMain", () => MenuMain(null));
			EngineHost.RegisterScene("MenuEnd", () => MenuEnd(null));
			RegisterRace();
		}

		/// <summary>
		/// The MainCamera tag lets Camera.main find this camera. The name defaults to "Main
		/// Camera", and Track passes "RaceCamera".
		/// </summary>
		static Camera MainCamera(Transform scene, string name = "Main Camera")
		{
			GameObject go = Obj(name, scene);
			go.tag = "MainCamera";
			go.AddComponent<Animator>();
			return go.AddComponent<Camera>();
		}

		/// <summary>The start scene: the Manager and Module objects (kept across scenes), the logo intro and the start canvas.</summary>
		static void MenuStart(Transform scene)
		{
			// Only the start scene builds the Manager and Module objects, so the other scenes rely
			// on these objects surviving scene loads.
			Managers(scene);
			Modules(scene);
			MainCamera(scene);

			GameObject intro = Obj("BRIDENIXIntroduction", scene);
			BRIDENIXIntroduction bridenix = Add<BRIDENIXIntroduction>(intro, "thunder", Clip("Thunder", 2f));
			// Both language intro clips fire "PublishEvent" after IntroLength (3 s); Add returns
			// the ClipEvents, so the calls can be chained.
			Add<ClipEvents>(intro).Add("IntroductionEnglish", IntroLength, "PublishEvent").Add("IntroductionBahasa", IntroLength, "PublishEvent");

			GameObject menu = Obj("UIMenuStart", scene);
			UIMenuStart start = menu.AddComponent<UIMenuStart>();
			UICanvasSwitcher canvas = Canvas("CanvasStart", scene);
			// The start button goes to OnClick, and the language and info buttons go to
			// OnSettingChange.
			Set(start, "playIntroduction", true, "bridenixIntroduction", bridenix, "canvasStart", canvas,
				"buttonStart", Button("ButtonStart", canvas.transform, start.OnClick),
				"buttonLanguage", Button("ButtonLanguage", canvas.transform, start.OnSettingChange),
				"buttonStartInfo", Button("ButtonStartInfo", canvas.transform, start.OnSettingChange),
				"textStartInfo", Text("TextStartInfo", canvas.transform),
				"textSoftwareVersion", Text("TextSoftwareVersion", canvas.transform));
		}

		/// <summary>The Manager object and its children, with the popup canvas.</summary>
		static void Managers(Transform scene)
		{
			GameObject manager = Obj("Manager", scene);
			manager.AddComponent<Manager>();
			Obj("DebugManager", manager.transform).AddComponent<DebugManager>();
			// This overrides PreferenceManager's serialized defaults (Published, debug off) with
			// Beta and debug on.
			Add<PreferenceManager>(Obj("PreferenceManager", manager.transform), "release", UIGlobals.ReleaseSetting.Beta, "debugEnabled", true);
			Obj("SceneManager", manager.transform).AddComponent<SceneManager>();
			Obj("LanguageManager", manager.transform).AddComponent<LanguageManager>();
			// These clips fill the fields behind AudioManager's PlayMenu methods; the music clip
			// loops on its music source.
			Add<AudioManager>(Obj("AudioManager", manager.transform), "menuMusic", Clip("MenuMusic", 60f), "menuBack", Clip("MenuBack"),
				"menuClick", Clip("MenuClick"), "menuOther", Clip("MenuOther"), "menuChange", Clip("MenuChange"),
				"menuLocked", Clip("MenuLocked"), "menuTabDrawer", Clip("MenuTabDrawer"));
			Obj("GameManager", manager.transform).AddComponent<GameManager>();
			Obj("PoolManager", manager.transform).AddComponent<PoolManager>();
			Obj("NetworkManager", manager.transform).AddComponent<NetworkManager>();

			GameObject canvasManager = Obj("CanvasManager", manager.transform);
			CanvasManager cm = canvasManager.AddComponent<CanvasManager>();
			UICanvasSwitcher popup = Canvas("CanvasPopup", canvasManager.transform);
			// The popup canvas sits under CanvasManager; the close button (labelled "X") and the
			// okay button both call cm.OnClick.
			Set(cm, "canvasPopup", popup,
				"popupHeader", Text("PopupHeader", popup.transform),
				"popupMessage", Text("PopupMessage", popup.transform),
				"buttonClose", Button("ButtonPopupClose", popup.transform, cm.OnClick, "X"),
				"buttonOkay", Button("ButtonPopupOkay", popup.transform, cm.OnClick));
		}

		/// <summary>The Module object and its children.</summary>
		static void Modules(Transform scene)
		{
			GameObject module = Obj("Module", scene);
			module.AddComponent<Module>();
			Obj("StageModule", module.transform).AddComponent<StageModule>();
			Obj("ProfileModule", module.transform).AddComponent<ProfileModule>();
			Obj("ParseModule", module.transform).AddComponent<ParseModule>();
			Obj("SocialModule", module.transform).AddComponent<SocialModule>();
		}

		static void MenuLoading(Transform scene)
		{
			MainCamera(scene);
			UICanvasSwitcher canvas = Canvas("CanvasLoading", scene, false);
			Slider progress = Slider("SliderLoading", canvas.transform);
			// The loading fill image is a child of the slider, and both go to UIMenuLoading.
			Add<UIMenuLoading>(Obj("UIMenuLoading", scene), "progress", progress, "progressFill", Image("LoadingFill", progress.transform));
		}

		static void MenuEnd(Transform scene)
		{
			MainCamera(scene);
			// The end scene holds only a camera and the UIMenuEnd component.
			Obj("UIMenuEnd", scene).AddComponent<UIMenuEnd>();
		}
	}
}
