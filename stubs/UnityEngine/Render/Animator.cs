// Stand-in for UnityEngine.Animator (Unity engine, not shipped here): parameters and the state asked for are kept as values; no animation is played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		readonly Dictionary<int, object> _params = new Dictionary<int, object>();

		// The state last asked for with Play (stand-in only).
		public string currentState { get; private set; }

		public static int StringToHash(string name) { return name == null ? 0 : System.StringComparer.Ordinal.GetHashCode(name); }

		T Get<T>(int id) { object v; return _params.TryGetValue(id, out v) && v is T ? (T)v : default(T); }
		void Set(int id, object v) { _params[id] = v; }
		static int Id(string name) { return StringToHash(name); }

		public bool GetBool(string name) { return Get<bool>(Id(name)); }
		public void SetBool(string name, bool value) { Set(Id(name), value); }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { currentState = stateName; }
	}
}
