// Stand-in for UnityEngine.GameObject (Unity engine, not shipped here): components, tags, layers, active flags, Find, SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform tr;
		internal bool selfActive = true;
		internal bool template;     // registered prefab root: never in the scene
		internal bool keepOnLoad;   // DontDestroyOnLoad
		string goTag = "Untagged";

		public GameObject(string name) : this(name, typeof(Transform)) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Type tt = Array.Find(components ?? new Type[0], t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			tr = (Transform)Engine.Construct(tt, this);
			this.components.Add(tr);
			Engine.Register(this);
			foreach (var t in components ?? new Type[0]) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tr; } }
		public int layer { get; set; }
		public bool isStatic { get; set; }
		/// <summary>
		/// Any string is accepted as a tag, with null turned into Untagged, and CompareTag only
		/// compares strings. Unity throws when a tag not defined in the Tag Manager is set, and
		/// logs an error when one is compared.
		/// </summary>
		public string tag { get { return goTag; } set { goTag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return goTag == tag; }
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get
			{
				for (var t = tr; t != null; t = t.parentTr)
					if (!t.go.selfActive || t.go.template || t.go.destroyed) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			var before = Engine.ActiveStates(this);
			selfActive = value;
			Engine.ActiveChanged(before);
		}

		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponent<T>()
		{
			foreach (var c in components) if (c is T t && !c.destroyed) return t;
			return default;
		}
		public Component GetComponent(string type)
		{
			foreach (var c in components)
				if (!c.destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
			return null;
		}
		public Component[] GetComponents(Type type)
		{
			var list = components.FindAll(c => type.IsInstanceOfType(c) && !c.destroyed);
			var arr = (Component[])Array.CreateInstance(type, list.Count);
			list.CopyTo(arr);
			return arr;
		}

		internal void Collect<T>(Type type, bool includeInactive, List<T> into, bool first)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (var c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) { into.Add((T)(object)c); if (first) return; }
			foreach (var ch in tr.children.ToArray())
			{
				if (first && into.Count > 0) return;
				ch.go.Collect(type, includeInactive, into, first);
			}
		}
		public Component GetComponentInChildren(Type t)
		{
			var l = new List<Component>(); Collect(t, false, l, true);
			return l.Count > 0 ? l[0] : null;
		}
		public Component[] GetComponentsInChildren(Type t) { return GetComponentsInChildren(t, false); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive)
		{
			var l = new List<Component>(); Collect(t, includeInactive, l, false);
			var arr = (Component[])Array.CreateInstance(t, l.Count);
			l.CopyTo(arr);
			return arr;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (var t in tr.SelfAndDescendants()) if (t.go.activeInHierarchy) any |= Engine.Send(t.go, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// Find: only active scene objects; "a/b" goes down the hierarchy from an object named "a" ("/a/b" from a root).
		public static GameObject Find(string name)
		{
			if (name == null) return null;
			if (name.Contains("/"))
			{
				bool rooted = name.StartsWith("/");
				var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (var g in Engine.objects.ToArray())
				{
					if (g.name != parts[0] || !g.activeInHierarchy || (rooted && g.tr.parentTr != null)) continue;
					var t = parts.Length > 1 ? g.tr.Find(parts[1]) : g.tr;
					if (t != null && t.go.activeInHierarchy) return t.go;
				}
				return null;
			}
			foreach (var g in Engine.objects) if (g.name == name && g.activeInHierarchy) return g;
			return null;
		}
	}
}
