// Stand-in for the game engine's scripting API: coroutines and what they yield (WaitForSeconds, WaitForEndOfFrame,
// AsyncOperation), stepped by EngineHost.Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal static readonly List<Coroutine> all = new List<Coroutine>();
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal bool done;
		object wait;
		int frame;
		double until;

		Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine(owner, routine);
			all.Add(c);
			c.Advance();
			return c;
		}

		internal static void StopAll(MonoBehaviour owner) { foreach (Coroutine c in all) if (c.owner == (object)owner) c.done = true; }

		void Advance()
		{
			try { if (!routine.MoveNext()) { done = true; return; } }
			catch (Exception e) { Debug.LogException(e); done = true; return; }
			wait = routine.Current;
			frame = Time.frameCount;
			if (wait is WaitForSeconds w) until = Time.now + w.seconds;
			else if (wait is IEnumerator nested) wait = Start(owner, nested);
		}

		bool Ready(bool endOfFrame)
		{
			if (endOfFrame != wait is WaitForEndOfFrame) return false;
			switch (wait)
			{
				case WaitForEndOfFrame _: return true;
				case Coroutine c: return c.done;
				case AsyncOperation op: return op.isDone;
				case WaitForSeconds _: return frame < Time.frameCount && Time.now + 1e-4 >= until;
				default: return frame < Time.frameCount;
			}
		}

		/// <summary>Resumes every coroutine whose wait is over (the end-of-frame pass takes only WaitForEndOfFrame).</summary>
		internal static void Step(bool endOfFrame)
		{
			foreach (Coroutine c in all.ToArray())
			{
				if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
				if (!c.done && c.Ready(endOfFrame)) c.Advance();
			}
			all.RemoveAll(c => c.done);
		}
	}
}
