// Stand-in for the game engine's scripting API: GameObject (components, activation, tags, Find, SendMessage).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool activeSelf_ = true, prefab, persistent;
		Transform _transform;

		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is accepted here, unlike Unity, which logs an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public Transform transform => _transform;
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			_transform = new Transform { gameObject = this };
			comps.Add(_transform);
			EngineHost.objects.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public bool activeSelf => activeSelf_;
		/// <summary>Active itself and all parents (prefabs included).</summary>
		internal bool ActiveChain { get { for (Transform t = _transform; t != null; t = t.parent) if (!t.gameObject.activeSelf_) return false; return true; } }
		public bool activeInHierarchy => !dying && !destroyed && ActiveChain && !transform.root.gameObject.prefab;

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			activeSelf_ = value;
			EngineHost.SyncTree(this);
		}

		internal List<GameObject> Tree()
		{
			var list = new List<GameObject> { this };
			for (int i = 0; i < list.Count; i++) foreach (Transform c in list[i].transform.kids) list.Add(c.gameObject);
			return list;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(RectTransform))
			{
				if (_transform is RectTransform r) return r;
				var rt = new RectTransform { gameObject = this };
				rt.Replace(_transform);
				comps[comps.IndexOf(_transform)] = rt;
				_transform.destroyed = true;
				return _transform = rt;
			}
			if (type == typeof(Transform)) return _transform;
			foreach (Attribute a in type.GetCustomAttributes(true))
				if (a.GetType().Name == "RequireComponent")
					foreach (FieldInfo f in a.GetType().GetFields().Where(f => f.FieldType == typeof(Type)))
						if (f.GetValue(a) is Type req && GetComponent(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			comps.Add(c);
			EngineHost.Sync(c);
			return c;
		}

		public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component[] GetComponents(Type type) { return comps.Where(type.IsInstanceOfType).ToArray(); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Tree().Where(g => includeInactive || g.ActiveChain).SelectMany(g => g.comps.OfType<T>()).ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t.parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default;
		}

		/// <summary>
		/// Comparing against a tag that is not defined raises no error here, unlike Unity, which
		/// logs one.
		/// </summary>
		public bool CompareTag(string t) { return tag == t; }

		public static GameObject Find(string name)
		{
			// Only an exact name matches here, unlike Unity's GameObject.Find, which also takes a
			// path of names split by '/'.
			return EngineHost.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
		}
		/// <summary>
		/// A tag that is not defined gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return EngineHost.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray(); }
		public static GameObject FindWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		/// <summary>Calls the named method (any visibility, none or one parameter) on every component here.</summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy) return;
			bool any = false;
			foreach (Component c in comps.ToArray())
				any |= EngineHost.Call(c, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public Renderer renderer => GetComponent<Renderer>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Collider collider => GetComponent<Collider>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public Animation animation => GetComponent<Animation>();
	}
}
