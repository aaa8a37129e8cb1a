// The host's part: the main menu's camera rig, garage bikes and Garage canvas.
using UnityEngine;
using UnityEngine.UI;
using static Play.Build;

namespace Play
{
	public static partial class Scenes
	{
		/// <summary>The rig the camera switcher moves; the drag camera orbits its target inside it.</summary>
		static UICameraSwitcher MenuCameraRig(Transform scene)
		{
			GameObject rig = Obj("CameraRig", scene);
			CameraDrag drag = rig.AddComponent<CameraDrag>();
			// The camera, target and height are children of the rig, so moving the rig carries
			// them all.
			drag.dragCam = MainCamera(rig.transform);
			drag.target = Obj("CameraTarget", rig.transform).transform;
			drag.height = Obj("CameraHeight", rig.transform).transform;
			UICameraSwitcher switcher = rig.AddComponent<UICameraSwitcher>();
			switcher.dragger = drag;
			return switcher;
		}

		/// <summary>The three garage bikes (Lagenda shown, in its default orange), painted parts and the Petronas plates.</summary>
		static BikesParent MenuBikes(Transform scene)
		{
			GameObject garage = Obj("GarageBikes", scene);
			garage.transform.position = new Vector3(7.2f, 0f, -30.35f);
			BikesParent bikes = garage.AddComponent<BikesParent>();
			// The order matters, because the plates below are given to index 2, the Petronas.
			bikes.bikes = new[]
			{
				MenuBike(garage.transform, "Lagenda", "BikeTextures/Lagenda/LagendaZ_orange", true),
				MenuBike(garage.transform, "LC135", "BikeTextures/135LC/135LC_black", false),
				MenuBike(garage.transform, "Petronas", null, false)
			};
			// Only the Petronas has plates; the other bikes keep the empty array from MenuBike,
			// never null.
			bikes.bikes[2].numberPlate = new[] { MenuPart("BikePetronasPlateFront", bikes.bikes[2].bikeParent.transform, null), MenuPart("BikePetronasPlateSide", bikes.bikes[2].bikeParent.transform, null) };
			return bikes;
		}

		static Bike MenuBike(Transform parent, string name, string texture, bool shown)
		{
			GameObject root = Obj("Bike" + name, parent);
			// Only the shown bike starts active; the others wait for the garage to switch them on.
			root.SetActive(shown);
			return new Bike
			{
				bikeParent = root,
				bikeParts = new[] { MenuPart("Bike" + name + "Body", root.transform, texture), MenuPart("Bike" + name + "Tank", root.transform, texture) },
				numberPlate = new GameObject[0]
			};
		}

		static UICanvasSwitcher MenuGarage(Transform scene, UISubMenuGarage g, BikesParent bikes)
		{
			UICanvasSwitcher canvas = Canvas("CanvasGarage", scene);
			Transform t = canvas.transform;
			Animator select = MenuAnimator("PanelBikeSelect", t), lagenda = MenuAnimator("PanelLagendaColors", t),
				lc135 = MenuAnimator("PanelLC135Colors", t), specs = MenuAnimator("PanelBikeSpecs", t);
			// The announce button is made first because its label and the button are both passed
			// to Set.
			Button announce = Button("ButtonBikeSpecsAnnounce", specs.transform, g.OnClick);
			Set(g, "textGarageHeader", Text("TextGarageHeader", t), "buttonGarageClose", Button("ButtonGarageClose", t, g.OnClick, "X"),
				"buttonGarageRace", Button("ButtonGarageRace", t, g.OnClick), "buttonGarageTeam", Button("ButtonGarageTeam", t, g.OnClick),
				"bikeTabDrawer", select, "buttonBikeSelect", MenuTabDrawer("ButtonBikeSelect", t, g.OnClickTabDrawer),
				"buttonBikeLagenda", MenuDrawerItem("ButtonBikeLagenda", select.transform, g.OnBikeSelect),
				"buttonBikeLC135", MenuDrawerItem("ButtonBikeLC135", select.transform, g.OnBikeSelect),
				"buttonBikePetronas", MenuDrawerItem("ButtonBikePetronas", select.transform, g.OnBikeSelect),
				"colorLagendaTabDrawer", lagenda, "buttonLagendaColors", MenuTabDrawer("ButtonLagendaColors", t, g.OnClickTabDrawer),
				"colorLC135TabDrawer", lc135, "buttonLC135Colors", MenuTabDrawer("ButtonLC135Colors", t, g.OnClickTabDrawer),
				"bikesParent", bikes, "bikeSpecsTable", specs, "textBikeSpecsAnnounce", MenuLabel(announce), "buttonBikeSpecsAnnounce", announce,
				"textBikeName", Text("TextBikeName", specs.transform), "textBikeDisclaimer", Text("TextBikeDisclaimer", specs.transform));
			string[] colors = { "Orange", "Red", "White", "ZR Blue" };
			// Button i takes colour i-1, so ButtonLagendaColor1 reads "Orange" and
			// ButtonLagendaColor4 reads "ZR Blue".
			for (int i = 1; i <= 4; i++) MenuColorButton(g, "Lagenda", i, colors[i - 1], lagenda.transform);
			colors = new[] { "Black", "Blue", "Orange" };
			for (int i = 1; i <= 3; i++) MenuColorButton(g, "LC135", i, colors[i - 1], lc135.transform);
			// Each spec gives a label and a detail field, for example textBikeTorque and
			// textBikeTorqueDetail.
			foreach (string s in new[] { "Type", "Disp", "Carb", "Torque", "Trans" })
				Set(g, "textBike" + s, Text("TextBike" + s, specs.transform), "textBike" + s + "Detail", Text("TextBike" + s + "Detail", specs.transform));
			return canvas;
		}

		/// <summary>A colour button with its swatch image.</summary>
		static void MenuColorButton(UISubMenuGarage g, string bike, int i, string label, Transform drawer)
		{
			Button b = Button("Button" + bike + "Color" + i, drawer, g.OnColorSelect, label);
			Set(g, "button" + bike + "Color" + i, b, "image" + bike + "Color" + i, Image("Image" + bike + "Color" + i, b.transform));
		}
	}
}
