// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine, not shipped here): a part of a GameObject; GetComponent*, SendMessage, enabled.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		// AddComponent/Instantiate set the owner before the constructor runs, so constructors may use transform, as in Unity.
		public Component() { go = Engine.constructingFor; }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		/// <summary>
		/// A component without a GameObject keeps a name of its own here; in Unity a component's
		/// name is always its GameObject's name.
		/// </summary>
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public bool CompareTag(string tag) { return go.CompareTag(tag); }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public Component GetComponentInChildren(Type t) { return go.GetComponentInChildren(t); }
		public Component[] GetComponentsInChildren(Type t) { return go.GetComponentsInChildren(t, false); }
		public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return go.GetComponentsInChildren(t, includeInactive); }

		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.BroadcastMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set { if (on == value) return; on = value; Engine.EnabledChanged(this); }
		}
		public bool isActiveAndEnabled { get { return on && go != null && go.activeInHierarchy && !destroyed; } }
	}

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
