// The host's part: the main menu's team room: the rider, the Team canvas, the profile editor, the on-screen
// keyboard and the country picker with its tile prefab.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Play.Build;

namespace Play
{
	public static partial class Scenes
	{
		static UICanvasSwitcher MenuTeam(Transform scene, UISubMenuTeam team, BikesParent bikes, Transform prefabs)
		{
			UICanvasSwitcher canvas = Canvas("CanvasTeam", scene);
			Transform t = canvas.transform;
			Animator gear = MenuAnimator("PanelGearSelect", t);
			Set(team, "textTeamHeader", Text("TextTeamHeader", t), "buttonTeamClose", Button("ButtonTeamClose", t, team.OnClick, "X"),
				"buttonTeamRace", Button("ButtonTeamRace", t, team.OnClick), "buttonTeamGarage", Button("ButtonTeamGarage", t, team.OnClick),
				"buttonTeamProfile", Button("ButtonTeamProfile", t, team.OnClick),
				"gearTabDrawer", gear, "buttonGearSelect", MenuTabDrawer("ButtonGearSelect", t, team.OnClickTabDrawer),
				"buttonGearLagenda", MenuDrawerItem("ButtonGearLagenda", gear.transform, team.OnGearSelect),
				"buttonGearLC135", MenuDrawerItem("ButtonGearLC135", gear.transform, team.OnGearSelect),
				"buttonGearObrinor", MenuDrawerItem("ButtonGearObrinor", gear.transform, team.OnGearSelect),
				"characterParent", MenuRider(scene), "bikesParent", bikes,
				"labelProfileDetails", Text("TextProfileDetails", t), "textProfileName", Text("TextProfileName", t),
				"textProfileNumber", Text("TextProfileNumber", t), "textProfileCountry", Text("TextProfileCountry", t),
				"textProfileCode", Text("TextProfileCode", t), "imageFlag", Image("ImageProfileFlag", t));

			// The profile editor, keyboard and country picker are separate canvases at scene
			// level, but their fields sit on the team sub-menu.
			UICanvasSwitcher edit = Canvas("CanvasProfileEdit", scene);
			Transform e = edit.transform;
			Set(team, "canvasProfileEdit", edit, "textProfileEditHeader", Text("TextProfileEditHeader", e),
				"textProfileEditName", Text("TextProfileEditName", e), "inputProfileEditName", MenuInput("InputProfileEditName", e, team.OnInputCustom),
				"textProfileEditNumber", Text("TextProfileEditNumber", e), "inputProfileEditNumber", MenuInput("InputProfileEditNumber", e, team.OnInputCustom),
				"textProfileEditCountry", Text("TextProfileEditCountry", e), "inputProfileEditCountry", MenuInput("InputProfileEditCountry", e, team.OnInputCustom),
				"textProfileEditCode", Text("TextProfileEditCode", e), "inputProfileEditCode", Text("InputProfileEditCode", e),
				"buttonProfileEditOkay", Button("ButtonProfileEditOkay", e, team.OnClick), "buttonProfileEditCancel", Button("ButtonProfileEditCancel", e, team.OnClick));

			UICanvasSwitcher keys = Canvas("CanvasKeyboard", scene);
			MenuKeyboard(keys.transform);

			UICanvasSwitcher select = Canvas("CanvasSelectCountry", scene);
			Obj("GridCountries", select.transform, true).AddComponent<GridLayoutGroup>();
			// The tile template lives under the inactive prefab holder; the picker clones it into
			// the grid.
			GameObject tile = Obj("CountryItem", prefabs, true);
			tile.AddComponent<Image>();
			Text("CountryItemName", tile.transform);
			Button pick = tile.AddComponent<Button>();
			MenuItemClick click = tile.AddComponent<MenuItemClick>();
			click.handler = team.OnSelectable;
			click.prefix = "Country ";
			// The listener points at the tile's own component, so each clone reports its own
			// button.
			pick.onClick.AddListener(click.Click);
			Set(team, "canvasCustomKeyboard", keys, "canvasSelectCountry", select, "textSelectCountryHeader", Text("TextSelectCountryHeader", select.transform), "countryItem", tile);
			return canvas;
		}

		/// <summary>The team room's rider, in the default leathers, idling.</summary>
		static CharacterParent MenuRider(Transform scene)
		{
			GameObject rider = Obj("TeamRider", scene);
			rider.transform.position = new Vector3(-10.2f, 0f, -30.95f);
			rider.AddComponent<Animator>().Play("Idle");
			CharacterParent character = rider.AddComponent<CharacterParent>();
			character.body = MenuPart("RiderBody", rider.transform, "Character/RiderOrangeBlack");
			character.helmet = MenuPart("RiderHelmet", rider.transform, "Character/HelmetOrange");
			return character;
		}

		/// <summary>A profile field: its Text, clickable to open the keyboard.</summary>
		static Text MenuInput(string name, Transform parent, Action<Selectable> onClick)
		{
			Text x = Text(name, parent);
			Button b = x.gameObject.AddComponent<Button>();
			b.targetGraphic = x;
			// The closure keeps this button, which is fine here because these fields are never
			// cloned.
			b.onClick.AddListener(() => onClick(b));
			return x;
		}

		/// <summary>The on-screen keyboard: digits, letters (KeyA..KeyZ, Key0..Key9) and its function keys.</summary>
		static void MenuKeyboard(Transform canvas)
		{
			Keyboard kb = Obj("Keyboard", canvas, true).AddComponent<Keyboard>();
			Transform k = kb.transform;
			Set(kb, "textEntry", Text("TextKeyboardEntry", k), "buttonShift", Button("KeyShift", k, kb.OnClick, "Shift"),
				"buttonSpace", Button("KeySpace", k, kb.OnClick, "Space"), "buttonBackspace", Button("KeyBackspace", k, kb.OnClick, "Delete"),
				"buttonShow", Button("KeyShow", k, kb.OnClick), "buttonCancel", Button("KeyCancel", k, kb.OnClick, "Cancel"),
				"buttonDone", Button("KeyDone", k, kb.OnClick, "Done"));
			// The keys are named with upper-case letters, KeyQ through KeyM; digits stay as they
			// are, as in Key1.
			foreach (char c in "1234567890qwertyuiopasdfghjklzxcvbnm") Button("Key" + char.ToUpper(c), k, kb.OnClick, c.ToString());
		}
	}

	/// <summary>A prefab button's handler: as a component it follows Instantiate to the clone (a closure would
	/// keep the prefab's button), and it names the clone after its label so the player can click it by name.</summary>
	public class MenuItemClick : MonoBehaviour
	{
		public Action<Button> handler;
		public string prefix;

		/// <summary>
		/// The rename waits for Start, so a clone keeps the template's name until its first frame,
		/// then becomes, for example, "Country Malaysia". A tile with no Text child throws here.
		/// </summary>
		void Start() { name = prefix + GetComponentInChildren<Text>().text; }

		public void Click() { handler(GetComponent<Button>()); }
	}
}
