// The host's part: the program's start. Runs the engine stand-in's frame loop and reads a player's
// commands from standard input, printing what changed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Play
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			Host host = new Host();
			Console.Write(host.Boot());
			string line;
			// The quit flag is checked before each read, so the loop ends as soon as a command
			// raised it; end of input also ends it.
			while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
			{
				// Blank lines are skipped because Run would index an empty split and answer with
				// an error.
				if (line.Trim().Length == 0) continue;
				Console.Write(host.Run(line));
			}
			return 0;
		}
	}

	public class Host
	{
		/// <summary>Seconds of frames that follow each command, so what it started shows.</summary>
		public const float Settle = 0.1f;

		readonly StringBuilder log = new StringBuilder();
		List<string> last = new List<string>();

		/// <summary>Sounds are told once, through whichever host prints now.</summary>
		static Host()
		{
			// This is a static constructor, so it subscribes once per process however many hosts
			// are made. It prints through whatever EngineHost.Output holds at the time, which is
			// the newest host's log.
			AudioSource.Played += c => { if (c != null) EngineHost.Output("sound " + c.name); };
		}

		public Host()
		{
			// Each new host takes over the output, and earlier hosts stop collecting it.
			EngineHost.Output = s => log.AppendLine(s);
		}

		/// <summary>Registers the scenes and loads the first one.</summary>
		public string Boot()
		{
			Scenes.Register();
			EngineHost.Execute(() => Application.LoadLevel("MenuStart"));
			// Frames run after the load so that what the first scene's start-up did shows in the
			// first answer.
			EngineHost.Run(Settle);
			return Changes();
		}

		/// <summary>Runs one command line; answers what it printed and what changed on screen.</summary>
		public string Run(string line)
		{
			// The arguments after the command are joined back with single spaces, so names with
			// spaces survive, as in "click Country Malaysia".
			string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			string arg = a.Length > 1 ? string.Join(" ", a.Skip(1)) : "";
			try
			{
				switch (a[0])
				{
					// Show answers the full screen and makes it the new baseline for the next
					// change report.
					case "show": EngineHost.Execute(() => { }); return string.Join("\n", last = Screen()) + "\n" + Flush();
					case "inspect": return Inspect(arg) + Flush();
					case "click": Click(arg); break;
					// The name and value are taken from single words, so the object name must not
					// contain spaces. The value is read in the invariant culture, so "0.5" works
					// under any locale.
					case "slide": EngineHost.Execute(() => Find(a[1]).GetComponent<Slider>().value = float.Parse(a[2], System.Globalization.CultureInfo.InvariantCulture)); break;
					// Key names are matched case-insensitively, so "key escape" works.
					case "key": EngineHost.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
					case "drag": Drag(float.Parse(a[1]), float.Parse(a[2])); break;
					// Wait runs exactly the given seconds and skips the extra settle that other
					// commands get.
					case "wait": EngineHost.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); return Changes();
					// The first object receives the trigger message with the second object's
					// collider as the one entering it.
					case "cross": EngineHost.Execute(() => Find(a[1]).SendMessage("OnTriggerEnter", Find(a[2]).GetComponent<Collider>())); break;
					// The named object is sent the player-tagged object's collider. With no such
					// object the lookup gives null, and the command answers with an error.
					case "collect": EngineHost.Execute(() => Find(arg).SendMessage("OnTriggerEnter", GameObject.FindWithTag("Player").GetComponent<Collider>())); break;
					// Quit answers at once, without running any frames.
					case "quit": EngineHost.Execute(Application.Quit); return "quit\n";
					default: return "unknown command: " + a[0] + "\n";
				}
			}
			catch (Exception e) when (!(e is OutOfMemoryException))
			{
				// When there is an inner exception its message is shown, since that is the wrapped
				// cause.
				return "error: " + (e.InnerException ?? e).Message + "\n" + Flush();
			}
			// Commands that break out of the switch run Settle seconds of frames, so that what
			// they started shows.
			EngineHost.Run(Settle);
			return Changes();
		}

		/// <summary>The object of that name, on screen or not; NAME#2 is the second of that name.</summary>
		public static GameObject Find(string name)
		{
			string[] n = name.Split('#');
			// The count after # starts at 1. "#0" works like the first match, because Skip ignores
			// negative counts, and a count that isn't a number throws.
			int nth = n.Length > 1 ? int.Parse(n[1]) : 1;
			// The count follows the order FindObjectsOfType returns, which only lists active
			// objects.
			GameObject go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == n[0]).Skip(nth - 1).FirstOrDefault();
			if (go == null) throw new ArgumentException("no object named " + name);
			return go;
		}

		void Click(string name)
		{
			Button b = Find(name).GetComponent<Button>();
			// Clicks are refused when a player could not make them: the object is inactive, not
			// interactable, or off screen by OnScreen's rule.
			if (b == null || !b.gameObject.activeInHierarchy || !b.IsInteractable() || !OnScreen(b.transform)) throw new InvalidOperationException(name + " is not a button on screen");
			EngineHost.Execute(() => b.onClick.Invoke());
		}

		void Drag(float dx, float dy)
		{
			// The handler used is the first active and enabled one found, so only one handler
			// takes the drag when several exist.
			IDragHandler h = UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().OfType<IDragHandler>().FirstOrDefault(m => ((MonoBehaviour)m).isActiveAndEnabled);
			if (h == null) throw new InvalidOperationException("nothing here takes a drag");
			// The position is fixed; only the delta carries the command's numbers.
			PointerEventData e = new PointerEventData(null) { position = new Vector2(640f, 360f), delta = new Vector2(dx, dy) };
			// Press and first drag happen in one frame, frames run, and then the release comes, so
			// the handler sees a drag that lasts across frames.
			EngineHost.Execute(() => { (h as IPointerDownHandler)?.OnPointerDown(e); h.OnDrag(e); });
			EngineHost.Run(Settle);
			EngineHost.Execute(() => (h as IPointerUpHandler)?.OnPointerUp(e));
		}

		/// <summary>On screen: no canvas group above it is transparent, and its place (the UI offsets from the screen's
		/// centre) lies within the screen.</summary>
		static bool OnScreen(Transform t)
		{
			// The offsets of every RectTransform up the chain are summed. For example, a panel at
			// x 2000 under a canvas at 0 is off a 1920-wide screen, because 2000 > 960.
			Vector3 at = Vector3.zero;
			for (; t != null; t = t.parent)
			{
				CanvasGroup g = t.GetComponent<CanvasGroup>();
				if (g != null && g.alpha <= 0.01f) return false;
				if (t is RectTransform) at += t.localPosition;
			}
			return Mathf.Abs(at.x) <= UnityEngine.Screen.width / 2f && Mathf.Abs(at.y) <= UnityEngine.Screen.height / 2f;
		}

		/// <summary>Texts, buttons and sliders of the canvases on screen.</summary>
		public static List<string> Screen()
		{
			List<string> lines = new List<string>();
			// Sorting by name keeps the listing in a stable order from one look to the next.
			foreach (CanvasGroup g in UnityEngine.Object.FindObjectsOfType<CanvasGroup>().OrderBy(c => c.name))
			{
				if (!g.gameObject.activeInHierarchy || !OnScreen(g.transform)) continue;
				// Nested groups are skipped here because Describe already lists them under their
				// outermost group.
				if (g.transform.parent != null && g.transform.parent.GetComponentInParent<CanvasGroup>() != null) continue;
				lines.Add("[" + g.name + "]");
				Describe(g.transform, lines, "  ");
			}
			return lines;
		}

		static void Describe(Transform t, List<string> lines, string indent)
		{
			foreach (Transform c in t)
			{
				if (!c.gameObject.activeInHierarchy || !OnScreen(c)) continue;
				Button b = c.GetComponent<Button>();
				Slider s = c.GetComponent<Slider>();
				Text x = c.GetComponent<Text>();
				// A button is listed with its label and not descended into, so the label is not
				// listed a second time as a text.
				if (b != null)
				{
					Text label = c.GetComponentInChildren<Text>();
					// A disabled label reads as empty, and "[off]" marks a button that can't be
					// pressed.
					lines.Add(indent + "(" + c.name + ") \"" + (label != null && label.enabled ? label.text : "") + "\"" + (b.IsInteractable() ? "" : " [off]"));
					continue;
				}
				if (s != null) lines.Add(indent + "<" + c.name + "> " + s.value.ToString("0.##"));
				else if (x != null && x.enabled && !string.IsNullOrEmpty(x.text)) lines.Add(indent + c.name + ": " + x.text);
				Describe(c, lines, indent);
			}
		}

		/// <summary>One object's state.</summary>
		public static string Inspect(string name)
		{
			GameObject go = Find(name);
			Transform t = go.transform;
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(go.name + (go.activeInHierarchy ? " active" : " inactive") + " tag=" + go.tag);
			sb.AppendLine("  position " + t.position + " euler " + t.eulerAngles + " scale " + t.localScale);
			foreach (Component c in go.GetComponents<Component>())
			{
				switch (c)
				{
					case Renderer r:
						foreach (Material m in r.sharedMaterials.Where(m => m != null))
							sb.AppendLine("  material " + m.name + " texture=" + (m.mainTexture != null ? m.mainTexture.name : "none") + " color=" + m.color);
						break;
					case Text x: sb.AppendLine("  text \"" + x.text + "\" color=" + x.color); break;
					case Image i: sb.AppendLine("  image sprite=" + (i.sprite != null ? i.sprite.name : "none") + " color=" + i.color + (i.enabled ? "" : " disabled")); break;
					case RawImage ri: sb.AppendLine("  rawimage texture=" + (ri.texture != null ? ri.texture.name + " " + ri.texture.width + "x" + ri.texture.height : "none")); break;
					case TextMesh tm: sb.AppendLine("  textmesh \"" + tm.text + "\""); break;
					case Light l: sb.AppendLine("  light " + (l.enabled ? "on" : "off") + " color=" + l.color); break;
					case AudioSource s: sb.AppendLine("  audio " + (s.clip != null ? s.clip.name : "none") + (s.isPlaying ? " playing" : "") + " volume=" + s.volume.ToString("0.##")); break;
					case Animator an: sb.AppendLine("  animator " + an.CurrentState); break;
					// The transform is skipped here because its position, rotation and scale are
					// already printed above.
					case Transform _: break;
					default: sb.AppendLine("  " + c.GetType().Name + (c is Behaviour bh && !bh.enabled ? " (disabled)" : "")); break;
				}
			}
			return sb.ToString();
		}

		/// <summary>What was printed, and the screen lines that are new since the last look.</summary>
		string Changes()
		{
			List<string> now = Screen();
			HashSet<string> before = new HashSet<string>(last);
			// Printed output comes before the screen lines.
			StringBuilder sb = new StringBuilder(Flush());
			string canvas = null;
			foreach (string l in now)
			{
				// A canvas header is remembered and printed only before the first new line under
				// it; a header that is itself new prints once.
				if (l.StartsWith("[")) canvas = l;
				if (before.Contains(l)) continue;
				if (canvas != null && !l.StartsWith("[")) { sb.AppendLine(canvas); }
				canvas = null;
				sb.AppendLine(l);
			}
			// Canvases that were listed last time and are missing now are reported as gone.
			foreach (string l in last.Where(l => l.StartsWith("[") && !now.Contains(l))) sb.AppendLine("gone " + l);
			last = now;
			return sb.ToString();
		}

		string Flush()
		{
			string s = log.ToString();
			log.Clear();
			return s;
		}
	}
}
