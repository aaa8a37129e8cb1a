// Stand-in for the game engine's scripting API: animation (Animator state keeping, AnimationCurve with Hermite
// evaluation, Keyframe). No clip is sampled.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		readonly string _name;
		internal AnimatorStateInfo(string name) { _name = name; }
		/// <summary>Whether this is the state last played/crossfaded ("Layer.State" or "State").</summary>
		public bool IsName(string name)
		{
			if (_name == null || name == null) return false;
			// Only the text after the last dot is compared, so another layer prefix still matches;
			// Unity matches a full path exactly.
			return Short(_name) == Short(name);
		}
		static string Short(string s) { int i = s.LastIndexOf('.'); return i < 0 ? s : s.Substring(i + 1); }
	}

	/// <summary>Keeps the state last played per layer and the parameters set (in lists, which Instantiate copies).</summary>
	public sealed class Animator : Behaviour
	{
		List<string> _states = new List<string>();
		List<string> _paramNames = new List<string>();
		List<object> _paramValues = new List<object>();
		public float speed = 1f;

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			// Layer -1 becomes 0; Unity plays the first layer holding that state.
			int l = Math.Max(layer, 0);
			while (_states.Count <= l) _states.Add(null);
			_states[l] = stateName;
		}
		/// <summary>
		/// Duration is ignored and the state switches at once; Unity keeps reporting the old state
		/// until the transition ends.
		/// </summary>
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(stateName, layer, normalizedTime); }
		public void StopPlayback() { }
		public void Rebind() { _states.Clear(); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(layerIndex < _states.Count ? _states[layerIndex] : null);
		}

		/// <summary>The state last played on layer 0 (null before any).</summary>
		public string CurrentState { get { return _states.Count > 0 ? _states[0] : null; } }

		/// <summary>
		/// Triggers stay set until ResetTrigger; Unity clears one when a transition consumes it.
		/// </summary>
		public void SetTrigger(string name) { Set(name, true); }
		public void ResetTrigger(string name) { Set(name, false); }
		public void SetBool(string name, bool value) { Set(name, value); }
		public bool GetBool(string name) { return Get(name) is bool b && b; }
		public void SetFloat(string name, float value) { Set(name, value); }
		public float GetFloat(string name) { return Get(name) is float f ? f : 0f; }
		public void SetInteger(string name, int value) { Set(name, value); }
		public int GetInteger(string name) { return Get(name) is int i ? i : 0; }

		void Set(string name, object value)
		{
			int i = _paramNames.IndexOf(name);
			// Unknown names become new parameters; Unity sets only parameters defined in the
			// controller and warns otherwise.
			if (i < 0) { _paramNames.Add(name); _paramValues.Add(value); } else _paramValues[i] = value;
		}
		object Get(string name) { int i = _paramNames.IndexOf(name); return i < 0 ? null : _paramValues[i]; }

	}

	/// <summary>The legacy animation component (kept for Component.animation; nothing calls into it).</summary>
	public sealed class Animation : Behaviour { }

	[Serializable]
	public struct Keyframe
	{
		public float time, value, inTangent, outTangent;
		public int tangentMode;
		public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }
		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; tangentMode = 0;
		}
	}

	/// <summary>Keys sorted by time; Evaluate is cubic Hermite between keys and clamps outside them.</summary>
	[Serializable]
	public class AnimationCurve
	{
		List<Keyframe> _keys = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		public Keyframe[] keys
		{
			get { return _keys.ToArray(); }
			set { _keys = new List<Keyframe>(value ?? new Keyframe[0]); _keys.Sort((a, b) => a.time.CompareTo(b.time)); }
		}
		public int length { get { return _keys.Count; } }
		public Keyframe this[int index] { get { return _keys[index]; } }

		public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
		public int AddKey(Keyframe key)
		{
			if (_keys.Exists(k => k.time == key.time)) return -1;
			int i = 0;
			while (i < _keys.Count && _keys[i].time < key.time) i++;
			_keys.Insert(i, key);
			return i;
		}
		public int MoveKey(int index, Keyframe key)
		{
			_keys.RemoveAt(index);
			int i = AddKey(key);
			return i >= 0 ? i : index;
		}
		public void RemoveKey(int index) { _keys.RemoveAt(index); }

		/// <summary>Sets both tangents of a key from its neighbours' slopes; weight biases towards the left (1) or right (-1) slope.</summary>
		public void SmoothTangents(int index, float weight)
		{
			int n = _keys.Count;
			if (n < 2 || index < 0 || index >= n) return;
			Keyframe k = _keys[index];
			float m;
			if (index == 0) m = Slope(_keys[0], _keys[1]);
			else if (index == n - 1) m = Slope(_keys[n - 2], _keys[n - 1]);
			else m = (1f + weight) * 0.5f * Slope(_keys[index - 1], k) + (1f - weight) * 0.5f * Slope(k, _keys[index + 1]);
			k.inTangent = k.outTangent = m;
			_keys[index] = k;
		}

		static float Slope(Keyframe a, Keyframe b) { float dt = b.time - a.time; return dt == 0f ? 0f : (b.value - a.value) / dt; }

		public float Evaluate(float time)
		{
			int n = _keys.Count;
			if (n == 0) return 0f;
			if (time <= _keys[0].time) return _keys[0].value;
			if (time >= _keys[n - 1].time) return _keys[n - 1].value;
			int i = 1;
			while (_keys[i].time < time) i++;
			Keyframe a = _keys[i - 1], b = _keys[i];
			if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
			float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * a.outTangent * dt
				+ (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * b.inTangent * dt;
		}
	}
}
