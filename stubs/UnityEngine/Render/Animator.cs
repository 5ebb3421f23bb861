// Stand-in for UnityEngine.Animator (Unity engine, not shipped here): parameters and the state asked for are kept as values; no animation is played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> _params = new Dictionary<int, object>();

		public float speed { get; set; } = 1f;
		// The state last asked for with Play (stand-in only).
		public string currentState { get; private set; }

		public static int StringToHash(string name) { return name == null ? 0 : System.StringComparer.Ordinal.GetHashCode(name); }

		T Get<T>(int id) { object v; return _params.TryGetValue(id, out v) && v is T ? (T)v : default(T); }
		void Set(int id, object v) { _params[id] = v; }
		static int Id(string name) { return StringToHash(name); }

		public bool GetBool(string name) { return Get<bool>(Id(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetBool(string name, bool value) { Set(Id(name), value); }
		public void SetBool(int id, bool value) { Set(id, value); }
		public float GetFloat(string name) { return Get<float>(Id(name)); }
		public void SetFloat(string name, float value) { Set(Id(name), value); }
		public int GetInteger(string name) { return Get<int>(Id(name)); }
		public void SetInteger(string name, int value) { Set(Id(name), value); }
		public void SetTrigger(string name) { Set(Id(name), true); }
		public void SetTrigger(int id) { Set(id, true); }
		public void ResetTrigger(string name) { Set(Id(name), false); }
		public void ResetTrigger(int id) { Set(id, false); }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = stateName; }
	}
}
