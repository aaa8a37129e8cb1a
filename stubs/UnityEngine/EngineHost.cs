// Stand-in for the game engine's player loop: scenes, resources, the frame loop (Start/FixedUpdate/physics step/
// Update/coroutines/LateUpdate/destroys/level loads), input feeding and a single-thread task scheduler for script
// continuations, with timed tasks for answers that arrive on a later frame.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
		internal static readonly List<(AsyncOperation op, int level, bool additive)> asyncLoads = new List<(AsyncOperation, int, bool)>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly Queue<(int level, bool additive)> loads = new Queue<(int, bool)>();
		static readonly List<Component> deferred = new List<Component>();
		static readonly List<(double due, TaskCompletionSource done)> timers = new List<(double, TaskCompletionSource)>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly FrameScheduler scheduler = new FrameScheduler();
		internal static bool loading;
		static int busy, deferDepth;
		static string dataPath;

		public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string DataPath
		{
			get { return dataPath ??= Environment.GetEnvironmentVariable("RALLERIA_DATA") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Ralleria"); }
			set { dataPath = value; }
		}
		public static Action<string> Output { get; set; } = Console.WriteLine;
		public static bool QuitRequested { get; internal set; }
		public static event Action Quitting;
		internal static void RaiseQuitting() { Quitting?.Invoke(); }
		/// <summary>Runs queued tasks only on the host thread, inside Frame and Execute.</summary>
		public static TaskScheduler Scheduler => scheduler;

		public static void RegisterScene(string name, Action build) { scenes.Add((name, build)); }

		/// <summary>Completes at the start of the first frame at least that many unscaled seconds from now, so what
		/// continues it on Scheduler runs after that frame's updates.</summary>
		public static Task After(float seconds)
		{
			var done = new TaskCompletionSource();
			timers.Add((Time.real + seconds - 1e-6, done));
			return done.Task;
		}

		/// <summary>An asset for Resources.Load; a GameObject becomes a prefab (outside the scene, cloned by Instantiate).</summary>
		public static void RegisterResource(string path, Object asset)
		{
			Resources.registered[path] = asset;
			if (asset is GameObject go) { go.prefab = true; foreach (GameObject g in go.Tree()) foreach (Component c in g.comps) c.onEnabled = false; }
		}

		public static void KeyDown(KeyCode k) { Input.held.Add(k); Input.down.Add(k); }
		public static void KeyUp(KeyCode k) { Input.held.Remove(k); Input.up.Add(k); }
		/// <summary>Down now; released after the next frame.</summary>
		public static void Press(KeyCode k) { KeyDown(k); Input.release.Add(k); }

		public static void Execute(Action action) { Work(() => { action?.Invoke(); EndOfWork(); }); }

		public static void Run(float seconds, float deltaTime = 0.02f)
		{
			double end = Time.real + seconds - 1e-6;
			do Frame(deltaTime); while (Time.real < end);
		}

		public static void Frame(float deltaTime = 0.02f)
		{
			Work(() =>
			{
				Time.frameCount++;
				Time.unscaledDeltaTime = deltaTime;
				Time.real += deltaTime;
				Time.deltaTime = deltaTime * Time.timeScale;
				Time.now += Time.deltaTime;
				foreach (var t in timers.Where(t => t.due <= Time.real).ToArray()) { timers.Remove(t); t.done.SetResult(); }
				Component[] live = Live();
				foreach (Component c in live)
					if (Alive(c) && !c.started)
					{
						c.started = true;
						if (Invoke(c, "Start", null) is IEnumerator e && c is MonoBehaviour mb) mb.StartCoroutine(e);
					}
				// FixedUpdate runs exactly once per frame, with fixedDeltaTime set to that frame's
				// deltaTime, unlike Unity, which runs it zero or more times per frame at a fixed
				// step.
				if (Time.deltaTime > 0)
				{
					Time.fixedDeltaTime = Time.deltaTime;
					Each(live, "FixedUpdate");
					foreach (WheelCollider w in live.OfType<WheelCollider>()) if (Alive(w)) w.Step();
				}
				Each(live, "Update");
				Coroutine.Step(false);
				Each(live, "LateUpdate");
				Coroutine.Step(true);
				foreach (var a in asyncLoads.ToArray())
				{
					// An async load ends after about half a second of frames, whatever the scene
					// holds, unlike Unity. At deltaTime 0.02, progress grows by 0.036 a frame and
					// reaches the 0.9 cap after about 25 frames. The level is then built and
					// progress set to 1.
					a.op.progress = Mathf.Min(0.9f, a.op.progress + deltaTime / 0.5f * 0.9f);
					if (a.op.progress < 0.9f) continue;
					asyncLoads.Remove(a);
					Load(a.level, a.additive);
					a.op.progress = 1f; a.op.isDone = true;
				}
				EndOfWork();
				Input.down.Clear(); Input.up.Clear();
				foreach (KeyCode k in Input.release) KeyUp(k);
				Input.release.Clear();
			});
		}

		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null) Object.DestroyNow(g);
			objects.Clear(); destroys.Clear(); asyncLoads.Clear(); scenes.Clear(); loads.Clear(); deferred.Clear(); timers.Clear(); Coroutine.all.Clear();
			Resources.registered.Clear(); Resources.cache.Clear();
			Input.held.Clear(); Input.down.Clear(); Input.up.Clear(); Input.release.Clear();
			Time.now = Time.real = 0; Time.deltaTime = Time.unscaledDeltaTime = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f; Time.frameCount = 0;
			Application.loadedLevel = 0; Application.loadedLevelName = "";
			QuitRequested = false; loading = false; deferDepth = 0;
			PlayerPrefs.Forget();
		}

		static void Work(Action body)
		{
			scheduler.thread = Thread.CurrentThread;
			busy++;
			Task t;
			try
			{
				t = new Task(body);
				t.Start(scheduler);
				scheduler.Drain();
			}
			finally { busy--; }
			t.GetAwaiter().GetResult();
		}

		/// <summary>Due destroys, then requested level loads.</summary>
		static void EndOfWork()
		{
			for (var due = Due(); due.Length > 0; due = Due())
				foreach (var d in due) { destroys.Remove(d); Object.DestroyNow(d.obj); }
			while (loads.Count > 0) { var l = loads.Dequeue(); Load(l.level, l.additive); }
		}
		static (Object obj, float due)[] Due() { return destroys.Where(d => d.due <= Time.time + 1e-4f).ToArray(); }

		static int Level(string name, int index)
		{
			if (name != null) index = scenes.FindIndex(s => s.name == name);
			if (index >= 0 && index < scenes.Count) return index;
			Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been registered.");
			return -1;
		}

		internal static void RequestLoad(string name, int index, bool additive)
		{
			int level = Level(name, index);
			if (level < 0) return;
			loads.Enqueue((level, additive));
			if (busy == 0) Execute(null);
		}

		internal static AsyncOperation LoadAsync(string name, int index, bool additive)
		{
			int level = Level(name, index);
			if (level < 0) return null;
			var op = new AsyncOperation();
			asyncLoads.Add((op, level, additive));
			return op;
		}

		/// <summary>Destroys the scene (unless additive), builds the level with Awake/OnEnable held until it is
		/// complete, then sends OnLevelWasLoaded.</summary>
		static void Load(int level, bool additive)
		{
			if (!additive)
				foreach (GameObject g in objects.ToArray())
					if (g.transform.parent == null && !g.persistent && !g.prefab) Object.DestroyNow(g);
			loading = true;
			deferDepth++;
			try
			{
				if (!additive) { Application.loadedLevel = level; Application.loadedLevelName = scenes[level].name; }
				scenes[level].build();
			}
			finally { deferDepth--; loading = false; }
			Component[] wake = deferred.ToArray();
			deferred.Clear();
			foreach (Component c in wake) Sync(c);
			if (!additive) foreach (Component c in Live()) Invoke(c, "OnLevelWasLoaded", level);
		}

		static Component[] Live() { return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.comps).ToArray(); }
		static bool Alive(Component c) { return !c.destroyed && c.onEnabled && c.gameObject.activeInHierarchy; }
		static void Each(Component[] live, string method) { foreach (Component c in live) if (Alive(c) && c.started) Invoke(c, method, null); }

		internal static void SyncTree(GameObject go) { foreach (GameObject g in go.Tree()) foreach (Component c in g.comps.ToArray()) Sync(c); }

		/// <summary>Brings a component's Awake/OnEnable/OnDisable state in line with its object's activity and enabled flag.</summary>
		internal static void Sync(Component c)
		{
			bool act = !c.dying && !c.destroyed && c.gameObject.activeInHierarchy;
			if (act && !c.awoken)
			{
				if (deferDepth > 0) { if (!deferred.Contains(c)) deferred.Add(c); return; }
				c.awoken = true;
				Invoke(c, "Awake", null);
				act = !c.dying && !c.destroyed && c.gameObject.activeInHierarchy;
			}
			bool want = act && c.awoken && (!(c is Behaviour b) || b.enabled);
			if (want && !c.onEnabled) { c.onEnabled = true; Invoke(c, "OnEnable", null); }
			else if (!want && c.onEnabled) { c.onEnabled = false; Invoke(c, "OnDisable", null); }
			if (!act && c is MonoBehaviour mb) Coroutine.StopAll(mb);
		}

		/// <summary>Calls a method by name (any visibility, none or one parameter); false when there is none.</summary>
		internal static bool Call(Component c, string name, object arg = null)
		{
			if (Find(c.GetType(), name) == null) return false;
			Invoke(c, name, arg);
			return true;
		}

		static object Invoke(Component c, string name, object arg)
		{
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return null;
			try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(Object); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		sealed class FrameScheduler : TaskScheduler
		{
			readonly ConcurrentQueue<Task> queue = new ConcurrentQueue<Task>();
			internal Thread thread;
			protected override void QueueTask(Task task) { queue.Enqueue(task); }
			protected override bool TryExecuteTaskInline(Task task, bool queued) { return Thread.CurrentThread == thread && TryExecuteTask(task); }
			protected override IEnumerable<Task> GetScheduledTasks() { return queue.ToArray(); }
			internal void Drain() { while (queue.TryDequeue(out Task t)) TryExecuteTask(t); }
		}
	}
}
