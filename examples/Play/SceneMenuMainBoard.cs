// The host's part: the main menu's Leaderboard canvas (with its row prefabs) and Options canvas.
using UnityEngine;
using UnityEngine.UI;
using static Play.Build;

namespace Play
{
	public static partial class Scenes
	{
		static UICanvasSwitcher MenuLeaderboard(Transform scene, UISubMenuLeaderboard board, Transform prefabs)
		{
			UICanvasSwitcher canvas = Canvas("CanvasLeaderboard", scene);
			Transform t = canvas.transform;
			// The drawers are children of the canvas, and their choice buttons go under the
			// drawers, so the choices hide and show with their drawer.
			Animator tracks = MenuAnimator("PanelTrackSelect", t), bikes = MenuAnimator("PanelBoardBikeSelect", t);
			GameObject loading = Obj("LoadingIndicator", t, true);
			// The indicator starts away from the screen, which the screen listing reads as hidden.
			// The same away point is handed to the indicator as "offscreen".
			loading.transform.localPosition = Offscreen;
			Set(board, "textLeaderboardHeader", Text("TextLeaderboardHeader", t),
				"buttonLeaderboardRefresh", Button("ButtonLeaderboardRefresh", t, board.OnClick, "Refresh"),
				"buttonLeaderboardClose", Button("ButtonLeaderboardClose", t, board.OnClick, "X"),
				"panelItems", Obj("PanelLeaderboardItems", t, true), "leaderboardItem", MenuRow(prefabs, "LeaderboardItem", true),
				"leaderboardItemBlank", MenuRow(prefabs, "LeaderboardItemBlank", false),
				"scrollbar", Obj("ScrollbarLeaderboard", t, true).AddComponent<Scrollbar>(), "scrollLeaderboardHandle", Image("ImageLeaderboardScrollHandle", t),
				"loading", Add<UILoadingIndicator>(loading, "cloud", Image("ImageLoadingCloud", loading.transform), "icon", Image("ImageLoadingIcon", loading.transform),
					"textInformation", Text("TextLoadingInformation", loading.transform), "offscreen", Offscreen),
				"trackTabDrawer", tracks, "buttonTrackSelect", MenuTabDrawer("ButtonTrackSelect", t, board.OnClickTabDrawer),
				"buttonTrack1", MenuSelectable("ButtonBoardMalaysia", tracks.transform, board.OnTrackSelect),
				"buttonTrack2", MenuSelectable("ButtonBoardIndonesia", tracks.transform, board.OnTrackSelect),
				"buttonTrack3", MenuSelectable("ButtonBoardJapan", tracks.transform, board.OnTrackSelect),
				"bikeTabDrawer", bikes, "buttonBikeSelect", MenuTabDrawer("ButtonBoardBikeSelect", t, board.OnClickTabDrawer),
				"buttonBike1", MenuSelectable("ButtonBoardLagenda", bikes.transform, board.OnBikeSelect),
				"buttonBike2", MenuSelectable("ButtonBoardPetronas", bikes.transform, board.OnBikeSelect),
				"buttonBike3", MenuSelectable("ButtonBoardLC135", bikes.transform, board.OnBikeSelect),
				"buttonBike4", MenuSelectable("ButtonBoardAny", bikes.transform, board.OnBikeSelect));
			return canvas;
		}

		/// <summary>A leaderboard row prefab: background, and (unless blank) rank, name, bike, flag, country and time.</summary>
		static UILeaderboardItem MenuRow(Transform prefabs, string name, bool filled)
		{
			GameObject row = Obj(name, prefabs, true);
			// The row's background is the Image on the row object itself, not a child.
			UILeaderboardItem item = Add<UILeaderboardItem>(row, "imageBackground", row.AddComponent<Image>());
			if (filled)
				Set(item, "textRank", Text("TextRowRank", row.transform), "textName", Text("TextRowName", row.transform), "textBike", Text("TextRowBike", row.transform),
					"imageFlag", Image("ImageRowFlag", row.transform), "textCountry", Text("TextRowCountry", row.transform), "textTime", Text("TextRowTime", row.transform));
			return item;
		}

		static UICanvasSwitcher MenuOptions(Transform scene, UISubMenuOptions o)
		{
			UICanvasSwitcher canvas = Canvas("CanvasOptions", scene);
			Transform t = canvas.transform;
			// Panels are moved away and back by the menu (canvas groups, so the screen reads the away ones as hidden).
			Transform main = Canvas("PanelOptionsMain", t, false).transform, steering = Canvas("PanelOptionsSteering", t, false).transform,
				volumes = Canvas("PanelOptionsVolumes", t, false).transform, reset = Canvas("PanelOptionsReset", t, false).transform;
			// Sensitivity runs from -1 to 1, while the volume sliders below run from 0 to 1.
			Slider sensitivity = Slider("SliderSensitivity", steering, -1f, 1f, o.OnValueChanged);
			Set(o, "textOptionsHeader", Text("TextOptionsHeader", t), "buttonOptionsClose", Button("ButtonOptionsClose", t, o.OnClick, "X"),
				"buttonOptionsSave", Button("ButtonOptionsSave", t, o.OnClick),
				"buttonOptionMain", Button("ButtonOptionMain", t, o.OnClick), "buttonOptionSteering", Button("ButtonOptionSteering", t, o.OnClick),
				"buttonOptionVolumes", Button("ButtonOptionVolumes", t, o.OnClick), "buttonOptionReset", Button("ButtonOptionReset", t, o.OnClick),
				"panelMain", main, "panelSteering", steering, "panelVolumes", volumes, "panelReset", reset,
				"textLanguage", Text("TextLanguage", main), "buttonLanguage", Button("ButtonLanguage", main, o.OnSettingChange),
				"textUnits", Text("TextUnits", main), "buttonUnits", Button("ButtonUnits", main, o.OnSettingChange),
				"textGraphics", Text("TextGraphics", main), "buttonGraphics", Button("ButtonGraphics", main, o.OnSettingChange),
				"textGraphicsInfo", Text("TextGraphicsInfo", main),
				"textSteering", Text("TextSteering", steering), "buttonSteering", Button("ButtonSteering", steering, o.OnSettingChange),
				"textHorizon", Text("TextHorizon", steering), "buttonHorizon", Button("ButtonHorizon", steering, o.OnSettingChange),
				"textHand", Text("TextHand", steering), "buttonHand", Button("ButtonHand", steering, o.OnSettingChange),
				"textSensitivity", Text("TextSensitivity", steering), "sliderSensitivity", sensitivity,
				"sliderSensitivityFill", Image("SliderSensitivityFill", sensitivity.transform), "textSensitivityValue", Text("TextSensitivityValue", steering),
				"buttonSensitivityReset", Button("ButtonSensitivityReset", steering, o.OnSettingChange),
				"textResetInfo", Text("TextResetInfo", reset), "buttonReset", Button("ButtonReset", reset, o.OnClickReset));
			// Each name forms four fields, for example textMusic, sliderMusic, sliderMusicFill and
			// textMusicValue.
			foreach (string v in new[] { "Music", "RaceFx", "SoundFx" })
			{
				Slider s = Slider("Slider" + v, volumes, 0f, 1f, o.OnValueChanged);
				Set(o, "text" + v, Text("Text" + v, volumes), "slider" + v, s, "slider" + v + "Fill", Image("Slider" + v + "Fill", s.transform),
					"text" + v + "Value", Text("Text" + v + "Value", volumes));
			}
			return canvas;
		}
	}
}
