// The host's part: the main menu scene, as its scene file would hold it. The sub-menus sit on the UIMenuMain
// object; their canvases, the garage, the team room and the leaderboard are in the SceneMenuMain*.cs files.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Play.Build;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>
		/// All the sub-menu components live on the one UIMenuMain object. Each builder below fills
		/// their fields from name/value pairs, so each name must match a field.
		/// </summary>
		static void MenuMain(Transform scene)
		{
			GameObject menu = Obj("UIMenuMain", scene);
			UIMenuMain main = menu.AddComponent<UIMenuMain>();
			UISubMenuRace race = menu.AddComponent<UISubMenuRace>();
			UISubMenuGarage garage = menu.AddComponent<UISubMenuGarage>();
			UISubMenuTeam team = menu.AddComponent<UISubMenuTeam>();
			UISubMenuLeaderboard board = menu.AddComponent<UISubMenuLeaderboard>();
			UISubMenuOptions options = menu.AddComponent<UISubMenuOptions>();
			UISubMenuAbout about = menu.AddComponent<UISubMenuAbout>();

			// Prefabs (country tile, leaderboard rows): outside the scene's life, cloned by the sub-menus.
			GameObject prefabs = Obj("MenuPrefabs", scene);
			// The prefab holder is inactive, so the templates never update or show on screen
			// themselves.
			prefabs.SetActive(false);

			// The bikes are built once, because the garage and the team room share the same
			// BikesParent.
			BikesParent bikes = MenuBikes(scene);
			UICanvasSwitcher canvas = Canvas("CanvasMain", scene);
			Transform t = canvas.transform;
			// The beta button is made first because both it and its label are passed to Set.
			Button beta = Button("ButtonMainBetaGroup", t, main.OnClick);
			Set(main, "canvasMain", canvas, "cameraSwitcher", MenuCameraRig(scene),
				"canvasRace", MenuRace(scene, race), "canvasGarage", MenuGarage(scene, garage, bikes),
				"canvasTeam", MenuTeam(scene, team, bikes, prefabs.transform), "canvasLeaderboard", MenuLeaderboard(scene, board, prefabs.transform),
				"canvasOptions", MenuOptions(scene, options), "canvasAbout", MenuAbout(scene, about),
				"buttonMainRace", Button("ButtonMainRace", t, main.OnClick), "buttonMainTeam", Button("ButtonMainTeam", t, main.OnClick),
				"buttonMainGarage", Button("ButtonMainGarage", t, main.OnClick), "buttonMainLeaderboard", Button("ButtonMainLeaderboard", t, main.OnClick),
				"buttonMainOptions", Button("ButtonMainOptions", t, main.OnClick, "Options"), "buttonMainAbout", Button("ButtonMainAbout", t, main.OnClick, "About"),
				"buttonMainExit", Button("ButtonMainExit", t, main.OnClick, "Exit"), "buttonMainFacebook", Button("ButtonMainFacebook", t, main.OnClick, "Facebook"),
				"buttonMainShare", Button("ButtonMainShare", t, main.OnClick, "Share"), "buttonMainBetaGroup", beta, "textMainBetaGroup", MenuLabel(beta));
		}

		static UICanvasSwitcher MenuRace(Transform scene, UISubMenuRace race)
		{
			UICanvasSwitcher canvas = Canvas("CanvasRace", scene);
			Transform t = canvas.transform;
			Set(race, "textRaceHeader", Text("TextRaceHeader", t), "buttonRaceClose", Button("ButtonRaceClose", t, race.OnClick, "X"),
				"buttonRaceGarage", Button("ButtonRaceGarage", t, race.OnClick), "buttonRaceTeam", Button("ButtonRaceTeam", t, race.OnClick),
				"footerBikeLogo", Image("ImageRaceBikeLogo", t));
			// Each track name also forms field names such as buttonTrackMalaysia and
			// textDetailsJapan.
			foreach (string track in new[] { "Malaysia", "Indonesia", "Japan" })
			{
				UIButtonLockable b = Button<UIButtonLockable>("ButtonTrack" + track, t, race.OnClickLockable, track);
				b.lockedGraphic = Image("ImageTrackLocked" + track, b.transform);
				Set(race, "buttonTrack" + track, b, "textDetails" + track, Text("TextDetails" + track, t),
					"buttonWinner" + track, b.socialWinner = Button("ButtonWinner" + track, t, race.OnClickSocial, "Share win"));
			}
			return canvas;
		}

		static UICanvasSwitcher MenuAbout(Transform scene, UISubMenuAbout about)
		{
			UICanvasSwitcher canvas = Canvas("CanvasAbout", scene);
			Transform t = canvas.transform;
			Set(about, "buttonAboutClose", Button("ButtonAboutClose", t, about.OnClick, "X"), "textAboutHeader", Text("TextAboutHeader", t),
				"textAboutInformation", Text("TextAboutInformation", t), "scrollAboutHandle", Image("ImageAboutScrollHandle", t));
			return canvas;
		}

		// Helpers shared by the menu's builders.

		/// <summary>A button's label (its child Text).</summary>
		static Text MenuLabel(Button b) { return b.transform.GetChild(0).GetComponent<Text>(); }

		/// <summary>A drawer or table whose open/close animations the sub-menus play.</summary>
		static Animator MenuAnimator(string name, Transform parent) { return Obj(name, parent, true).AddComponent<Animator>(); }

		static UIButtonTabDrawer MenuTabDrawer(string name, Transform parent, Action<UIButtonTabDrawer> onClick)
		{
			UIButtonTabDrawer b = Button(name, parent, onClick);
			b.openGraphic = Image(name + "Open", b.transform);
			b.closeGraphic = Image(name + "Close", b.transform);
			return b;
		}

		static UIButtonTabDrawerItem MenuDrawerItem(string name, Transform parent, Action<UIButtonTabDrawerItem> onClick)
		{
			UIButtonTabDrawerItem b = Button(name, parent, onClick);
			b.lockedGraphic = Image(name + "Locked", b.transform);
			b.selectedGraphic = Image(name + "Selected", b.transform);
			return b;
		}

		static UIButtonSelectable MenuSelectable(string name, Transform parent, Action<UIButtonSelectable> onClick)
		{
			UIButtonSelectable b = Button(name, parent, onClick);
			b.selectedGraphic = Image(name + "Selected", b.transform);
			return b;
		}

		/// <summary>A 3D part with its own material, showing the given texture from Resources (or none).</summary>
		static GameObject MenuPart(string name, Transform parent, string texture)
		{
			GameObject go = Obj(name, parent);
			// Each part gets its own material, so retexturing one part leaves the others alone. A
			// missing texture loads as null and the part shows none.
			Material m = new Material(Shader.Find("Diffuse")) { name = name };
			if (texture != null) m.mainTexture = Resources.Load<Texture2D>(texture);
			go.AddComponent<MeshRenderer>().sharedMaterial = m;
			return go;
		}
	}
}
