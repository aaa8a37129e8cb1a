// Stand-in for the game engine's scripting API: Object (identity, null-on-destroy, Instantiate, Destroy, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string _name = "";
		/// <summary>dying: destruction under way (callbacks running); destroyed: gone, compares equal to null.</summary>
		internal bool dying, destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		static bool Dead(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) ? Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static void Destroy(Object obj, float t = 0f) { if (!Dead(obj)) EngineHost.destroys.Add((obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			// Unity applies DontDestroyOnLoad only to root objects and only warns for a child.
			// This stub instead marks the child's root as persistent.
			if (go != null) go.transform.root.gameObject.persistent = true;
		}

		internal static void DestroyNow(Object obj)
		{
			if (Dead(obj) || obj.dying) return;
			if (obj is GameObject go)
			{
				List<GameObject> tree = go.Tree();
				foreach (GameObject g in tree) g.dying = true;
				foreach (GameObject g in tree) foreach (Component c in g.comps.ToArray()) EngineHost.Sync(c);
				foreach (GameObject g in tree)
					foreach (Component c in g.comps.ToArray()) { if (c.awoken) EngineHost.Call(c, "OnDestroy"); c.destroyed = true; }
				go.transform.SetParent(null, false);
				foreach (GameObject g in tree) { g.destroyed = true; EngineHost.objects.Remove(g); }
			}
			else if (obj is Component c)
			{
				if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
				c.dying = true;
				EngineHost.Sync(c);
				if (c.awoken) EngineHost.Call(c, "OnDestroy");
				c.gameObject.comps.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, (position, rotation)); }

		static Object Clone(Object original, (Vector3 p, Quaternion r)? pose)
		{
			if (Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object copy = (Object)original.MemberwiseClone();
				copy.id = ++nextId; copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> tree = src.Tree();
			foreach (GameObject g in tree)
			{
				var n = new GameObject(g.name, g.transform.GetType() == typeof(Transform) ? Type.EmptyTypes : new[] { g.transform.GetType() })
				{ tag = g.tag, layer = g.layer };
				n.activeSelf_ = g.activeSelf_;
				map[g] = n; map[g.transform] = n.transform;
				if (g != src) n.transform.SetParent((Transform)map[g.transform.parent], false);
				n.transform.localPosition = g.transform.localPosition; n.transform.localRotation = g.transform.localRotation; n.transform.localScale = g.transform.localScale;
				foreach (Component c in g.comps)
					if (!(c is Transform))
					{
						Component k = (Component)Activator.CreateInstance(c.GetType(), true);
						k.gameObject = n; n.comps.Add(k); map[c] = k;
					}
			}
			foreach (GameObject g in tree)
				foreach (Component c in g.comps) CopyFields(c, map[c], c is Transform ? typeof(Transform) : typeof(Component), map);
			GameObject root = (GameObject)map[src];
			root.name = src.name + "(Clone)";
			if (pose.HasValue) { root.transform.position = pose.Value.p; root.transform.rotation = pose.Value.r; }
			foreach (GameObject g in tree) foreach (Component c in ((GameObject)map[g]).comps.ToArray()) EngineHost.Sync(c);
			return (Object)map[original];
		}

		static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != stop && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		/// <summary>A field value for the clone: references into the cloned hierarchy point at the clone; arrays,
		/// lists and serializable data objects are copied; other references stay shared.</summary>
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				Array n = (Array)a.Clone();
				if (!t.GetElementType().IsPrimitive) for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return map[v] = n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t);
				map[v] = n;
				foreach (object e in (IList)v) n.Add(Remap(e, map));
				return n;
			}
			if (v is Delegate d)
				return Delegate.Combine(d.GetInvocationList().Select(x => x.Target != null && map.TryGetValue(x.Target, out object nt)
					? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray());
			if (t.IsClass && t.Assembly != typeof(object).Assembly && (t.IsSerializable || t.Assembly == typeof(Object).Assembly))
			{
				object n = memberwise.Invoke(v, null);
				map[v] = n;
				CopyFields(v, n, null, map);
				return n;
			}
			return v;
		}

		static IEnumerable<Component> Live()
		{
			foreach (GameObject g in EngineHost.objects.ToArray())
				if (g.activeInHierarchy) foreach (Component c in g.comps) yield return c;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			if (type == typeof(GameObject)) return EngineHost.objects.Where(g => g.activeInHierarchy).ToArray();
			return Live().Where(type.IsInstanceOfType).ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}
}
