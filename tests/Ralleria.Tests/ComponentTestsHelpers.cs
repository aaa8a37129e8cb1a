/*
 * Tests the smaller pieces in the second part of ComponentTests: the object pool, curve tangent
 * modes, a vertex gradient, a shadow that follows a target, panel switchers, the loading indicator
 * and country-code lookups. Each test builds its objects, advances time with the shared Step and
 * checks the result. Call and Key are local helpers that invoke methods by reflection and build
 * keyframes with packed tangent modes.
 */
using System;
using System.Collections.Generic;
using CurveExtended;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play.Build;

namespace Ralleria.Tests
{
	public sealed partial class ComponentTests
	{
		// ---- Helpers

		/// <summary>Spawn makes or reuses an instance, Despawn puts it back (a loose object is destroyed),
		/// timed despawns wait, a scene load clears the pools.</summary>
		[Fact]
		public void Pool_SpawnsReusesAndDespawns()
		{
			PoolManager pools = Obj("PoolManager").AddComponent<PoolManager>();
			GameObject prefab = Obj("Spark");
			Add<PoolObject>(prefab, "prefabName", "Spark");
			// The prefab is also registered as the resource Effects/Spark before its pool is
			// added.
			EngineHost.RegisterResource("Effects/Spark", prefab);
			pools.AddPrefabPool(prefab);
			GameObject holder = Obj("Smokes");
			GameObject smoke = Obj("Smoke");
			// The Smoke pool is given a holder, and its spawns are later expected under the
			// holder's transform.
			pools.AddPrefabPool(new PrefabPool { prefab = Add<PoolObject>(smoke, "prefabName", "Smoke") }, holder);
			Step();
			// A pool can be found both by prefab name and by prefab object.
			Assert.True(PoolManager.PoolExists("Spark") && PoolManager.PoolExists(prefab));

			GameObject a = pools.Spawn("Spark");
			// A spawn is an active copy, never the prefab itself, and its PoolObject carries the
			// pool name.
			Assert.True(a.activeInHierarchy && a != prefab && a.GetComponent<PoolObject>().PrefabName == "Spark");
			pools.Despawn(a);
			Step();
			// Despawn keeps the object alive, since a stays truthy, but makes it inactive.
			Assert.True(a && !a.activeSelf);
			// The inactive a is handed out again rather than a new copy.
			Assert.Same(a, pools.Spawn(prefab));
			Assert.True(a.activeSelf);
			GameObject b = pools.Spawn("Spark");
			// While a is out, a second spawn needs a new instance.
			Assert.NotSame(a, b);

			// With a 0.5 s delay, b is still active at 0.3 s and inactive at 0.6 s.
			pools.Despawn(b, 0.5f);
			Step(0.3f);
			Assert.True(b.activeSelf);
			Step(0.3f);
			Assert.False(b.activeSelf);
			// The spawn reuses b, and its 0.2 argument despawns it again, since b is inactive 0.3
			// s later.
			Assert.Same(b, pools.Spawn("Spark", 0.2f));
			Step(0.3f);
			Assert.False(b.activeSelf);

			Assert.Same(holder.transform, pools.Spawn("Smoke").transform.parent);
			Assert.Null(pools.Spawn("Unknown"));
			// An object with no pool is cloned, giving the (Clone) name, and despawning such a
			// loose object destroys it.
			GameObject loose = pools.Spawn(Obj("Loose"));
			Assert.Equal("Loose(Clone)", loose.name);
			pools.Despawn(loose);
			Step();
			// Uses == because a destroyed engine object equals null under the engine's Object
			// equality while the C# reference itself is not null.
			Assert.True(loose == null);

			// A scene load is imitated by sending OnLevelWasLoaded, after which no Spark pool
			// exists.
			pools.SendMessage("OnLevelWasLoaded", 1);
			Assert.False(PoolManager.PoolExists("Spark"));
		}

		static Keyframe Key(float time, float value, TangentMode left, TangentMode right)
		{
			// Both tangents start at 9, so any side the curve code leaves alone still reads 9; the
			// left mode is packed from bit 1 and the right from bit 3.
			return new Keyframe(time, value, 9f, 9f) { tangentMode = (int)left << 1 | (int)right << 3 };
		}

		/// <summary>Linear sides point at the neighbour (none at the ends), smooth keys take the mean slope, editable ones stay.</summary>
		[Fact]
		public void CurveTangents_FollowEachKeysMode()
		{
			var curve = new AnimationCurve(Key(0f, 0f, TangentMode.Linear, TangentMode.Linear), Key(1f, 2f, TangentMode.Linear, TangentMode.Linear),
				Key(3f, 2f, TangentMode.Smooth, TangentMode.Linear), Key(4f, 0f, TangentMode.Editable, TangentMode.Editable));
			// Side 0 reads back the left mode and side 1 the right, from the packed bits.
			Assert.Equal((TangentMode.Smooth, TangentMode.Linear), (KeyframeUtil.GetKeyTangentMode(curve[2], 0), KeyframeUtil.GetKeyTangentMode(curve[2], 1)));

			curve.UpdateAllLinearTangents();
			CurveExtension.UpdateTangentsFromMode(curve, 7);
			// Keys are (0,0), (1,2), (3,2), (4,0): key 0 has no left neighbour, so its in stays 9
			// and its out is (2−0)/(1−0) = 2; key 1 gets 2 in and (2−2)/(3−1) = 0 out; the slopes
			// beside key 2 are 0 and −2, whose mean −1 it takes on both sides; the Editable key 3
			// keeps 9 and 9.
			Assert.Equal(new[] { (9f, 2f), (2f, 0f), (-1f, -1f), (9f, 9f) }, Array.ConvertAll(curve.keys, k => (k.inTangent, k.outTangent)));
			// With slope 2 at both ends of the segment from 0 to 2, the curve is the line y = 2t,
			// so at 0.5 it gives 1, checked to four places.
			Assert.Equal(1f, curve.Evaluate(0.5f), 4);
		}

		[Fact]
		public void Gradient_ColoursTheVerticesBottomToTop()
		{
			Image title = Image("Title", null);
			// With the default 0.5 pivot, the 100 by 40 rect runs from y −20 to 20, so the two top
			// vertices sit above 0 and the two bottom ones below.
			title.rectTransform.sizeDelta = new Vector2(100f, 40f);
			Add<Gradient>(title.gameObject, "topColor", new Color32(255, 0, 0, 255), "bottomColor", new Color32(0, 0, 255, 255));
			Step();
			// Reading Vertices rebuilds the quad and reruns the object's vertex effects before the
			// colours are checked.
			foreach (UIVertex v in title.Vertices)
				Assert.Equal(v.position.y > 0 ? new Color32(255, 0, 0, 255) : new Color32(0, 0, 255, 255), v.color);
		}

		[Fact]
		public void ShadowFollow_KeepsItsHeightOverTheTarget()
		{
			GameObject car = Obj("Car");
			car.transform.position = new Vector3(3f, 1f, 4f);
			GameObject shadow = Obj("ShadowLight");
			shadow.transform.position = new Vector3(0f, 10f, 0f);
			Add<ShadowFollow>(shadow, "target", car.transform);
			Step();
			// The shadow takes the car's x and z but keeps its own height of 10.
			Assert.Equal(new Vector3(3f, 10f, 4f), shadow.transform.position);
			car.transform.position = new Vector3(-7f, 2f, 5f);
			Step();
			Assert.Equal(new Vector3(-7f, 10f, 5f), shadow.transform.position);
		}

		static void Call(object target, string method, params object[] args)
		{
			// Looks up a public method by the runtime types of the arguments, so a boxed 2f
			// selects a float parameter; a name or signature that doesn't exist makes the call
			// fail.
			target.GetType().GetMethod(method, Array.ConvertAll(args, a => a.GetType())).Invoke(target, args);
		}

		/// <summary>Starts hidden; fades in (on screen and usable at once), fades out then hides, hides after a delay.</summary>
		[Theory]
		[InlineData(typeof(UIPanelSwitcher))]
		[InlineData(typeof(UICanvasSwitcher))]
		public void Switcher_FadesShowsAndHides(Type type)
		{
			GameObject panel = Obj("Panel", null, true);
			// The panel is inactive while the switcher is added and its fields set, so those
			// fields are in place when SetActive(true) wakes it.
			panel.SetActive(false);
			CanvasGroup group = panel.AddComponent<CanvasGroup>();
			Component s = panel.AddComponent(type);
			Set(s, "startHidden", true, "offscreen", Offscreen);
			panel.SetActive(true);
			// Starting hidden means offscreen, neither interactable nor blocking raycasts.
			Assert.Equal((Offscreen, false, false), (panel.transform.localPosition, group.interactable, group.blocksRaycasts));

			// The same calls run for both switcher types, which is why they go by name through
			// Call; FadeIn(2f) puts the panel on screen and makes it usable at once, with alpha
			// starting from 0.
			Call(s, "FadeIn", 2f);
			Assert.Equal((Vector3.zero, 0f, true), (panel.transform.localPosition, group.alpha, group.interactable));
			Step(0.24f);
			// At 2 per second, 0.24 s gives 0.48; 0.4 s more would give 1.28, and the fade stops
			// at 1.
			Assert.Equal(0.48f, group.alpha, 3);
			Step(0.4f);
			Assert.Equal(1f, group.alpha);

			Call(s, "FadeOut", 4f);
			Step(0.1f);
			// FadeOut(4f) removes 0.4 in 0.1 s, leaving 0.6 with the panel still on screen.
			Assert.Equal(0.6f, group.alpha, 3);
			Assert.Equal(Vector3.zero, panel.transform.localPosition);
			Step(0.2f);
			// 0.2 s more would reach −0.2; the fade stops at 0 and moves the panel offscreen, no
			// longer interactable.
			Assert.Equal((Offscreen, 0f, false), (panel.transform.localPosition, group.alpha, group.interactable));

			Call(s, "Show");
			Assert.Equal((Vector3.zero, 1f, true), (panel.transform.localPosition, group.alpha, group.blocksRaycasts));
			// Hide(0.5f) waits: the panel is still on screen at 0.3 s and offscreen at 0.6 s.
			Call(s, "Hide", 0.5f);
			Step(0.3f);
			Assert.Equal(Vector3.zero, panel.transform.localPosition);
			Step(0.3f);
			Assert.Equal(Offscreen, panel.transform.localPosition);

			// A fade-in stops a fade-out that is still running.
			Call(s, "FadeOut", 4f);
			Step(0.1f);
			Call(s, "FadeIn", 2f);
			// From 0.6 at 2 per second the fade-in needs 0.2 s, so a full 1 after 0.6 s shows the
			// fade-out no longer pulls alpha down.
			Step(0.6f);
			Assert.Equal((Vector3.zero, 1f, true), (panel.transform.localPosition, group.alpha, group.interactable));
		}

		[Fact]
		public void LoadingIndicator_SpinsWhileShown()
		{
			GameObject go = Obj("LoadingIndicator", null, true);
			Image icon = Image("LoadingIcon", go.transform);
			Text info = Text("LoadingText", go.transform, "stale");
			UILoadingIndicator loading = Add<UILoadingIndicator>(go, "cloud", Image("LoadingCloud", go.transform), "icon", icon, "textInformation", info, "offscreen", Offscreen);
			Step();
			// The first frame replaces the stale text with an empty string.
			Assert.Equal("", info.text);

			loading.Hide();
			Step(0.2f);
			// While hidden, the indicator sits offscreen and its icon stays at 0 degrees.
			Assert.Equal((Offscreen, 0f), (go.transform.localPosition, icon.rectTransform.localEulerAngles.z));
			loading.Show();
			loading.Information("Looking up times");
			Step(0.2f);
			Assert.Equal((Vector3.zero, "Looking up times"), (go.transform.localPosition, info.text));
			// Shown for 0.2 s at 550 degrees per second, the icon turns −110 degrees, which reads
			// back as 360 − 110 = 250 on localEulerAngles, checked to one decimal.
			Assert.Equal(360f - 0.2f * 550f, icon.rectTransform.localEulerAngles.z, 1);
		}

		[Fact]
		public void TestInternational_LooksUpOnF1()
		{
			Obj("International").AddComponent<TestInternational>();
			Step();
			// Nothing about countries is written before F1 is pressed.
			Assert.DoesNotContain("Country", log.ToString());
			EngineHost.Press(KeyCode.F1);
			Step();
			// After one press the log holds the lookup of Malaysia and a count of 2 matches, in
			// the component's own wording.
			Assert.Contains("Country Name: Malaysia", log.ToString());
			Assert.Contains("Mulitple matches found 2", log.ToString());
		}

		[Fact]
		public void InternationalCodes_LookUpCodesNamesAndFlags()
		{
			InternationalCodes ic = Obj("Codes").AddComponent<InternationalCodes>();
			Step();
			// Codes match case-sensitively: MY is found, while my and ZZ are not.
			Assert.Equal((true, false, false), (ic.IsCountryCode("MY"), ic.IsCountryCode("my"), ic.IsCountryCode("ZZ")));
			// Unknown codes and names give an empty string.
			Assert.Equal(("Malaysia", ""), (ic.GetCountryName("MY"), ic.GetCountryName("ZZ")));
			Assert.Equal((true, "MY", "ZW", ""), (ic.IsCountryName("Malaysia"), ic.GetCountryCode("Malaysia"), ic.GetCountryCode("Zimbabwe"), ic.GetCountryCode("Atlantis")));
			// Prefix and substring matching ignore case: mal starts five names and AUS sits inside
			// two.
			Assert.Equal((5, 2, 0), (ic.FindStartsWithMatch("mal"), ic.FindContainsMatch("AUS"), ic.FindContainsMatch("xyz")));
			// StringStartsWithMatch returns a name only for a unique prefix, so Mal, shared by
			// five names, gives an empty string.
			Assert.Equal(("Malaysia", ""), (ic.StringStartsWithMatch("malay"), ic.StringStartsWithMatch("Mal")));
			// The five Mal names come back in the component's own order.
			Assert.Equal(new List<string> { "Mali", "Malta", "Maldives", "Malawi", "Malaysia" }, ic.ListStartsWithMatch("Mal"));
			// An unknown code gives the flag named blank, and a flag can also be taken by index.
			Assert.Equal(("my", "blank", "jr"), (ic.GetFlag("MY").name, ic.GetFlag("ZZ").name, ic.GetFlag(0).name));
			Assert.False(ic.IsGenuine);
		}
	}
}
