// Stand-in for UnityEngine.Events (Unity engine, not shipped here): UnityEvent with listeners added in code, invoked in order,
// and persistent calls (the inspector's wiring: a target object and a method name) that Instantiate points at the copy.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		List<KeyValuePair<Object, string>> _persistent = new List<KeyValuePair<Object, string>>();

		/// Stand-in only: a call wired in the inspector, to METHOD of TARGET, with the event's argument if it takes one.
		public void AddPersistentListener(Object target, string method) { _persistent.Add(new KeyValuePair<Object, string>(target, method)); }

		protected void InvokePersistent(object[] args)
		{
			foreach (var p in _persistent.ToArray())
			{
				if (!p.Key) continue;
				foreach (var m in Engine.Methods(p.Key.GetType(), p.Value))
					if (m.GetParameters().Length == args.Length) { Engine.Invoke(p.Key, m, args); break; }
			}
		}

		internal UnityEventBase HostCopy(Func<object, object> map)
		{
			var copy = (UnityEventBase)MemberwiseClone();
			copy._persistent = _persistent.ConvertAll(p => new KeyValuePair<Object, string>((Object)map(p.Key), p.Value));
			copy.CopyListeners();
			return copy;
		}
		protected abstract void CopyListeners();
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> _listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { _listeners.Add(call); }
		public void Invoke() { foreach (var l in _listeners.ToArray()) l(); InvokePersistent(new object[0]); }
		protected override void CopyListeners() { _listeners = new List<UnityAction>(_listeners); }
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { _listeners.Add(call); }
		public void Invoke(T0 arg0) { foreach (var l in _listeners.ToArray()) l(arg0); InvokePersistent(new object[] { arg0 }); }
		protected override void CopyListeners() { _listeners = new List<UnityAction<T0>>(_listeners); }
	}
}
