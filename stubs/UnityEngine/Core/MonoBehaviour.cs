// Stand-in for UnityEngine.MonoBehaviour (Unity engine, not shipped here): scripts; coroutines, Invoke by name; messages are sent by the Engine's frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enableSent;
		internal List<Coroutine> routines = new List<Coroutine>();
		internal List<Engine.Invocation> invokes = new List<Engine.Invocation>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine(this, routine);
			routines.Add(c);
			Engine.Resume(c);
			return c;
		}
		public void StopAllCoroutines() { foreach (var c in routines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { invokes.Add(new Engine.Invocation { name = methodName, due = Time.time + time, rate = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add(new Engine.Invocation { name = methodName, due = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke() { invokes.Clear(); }
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.name == methodName); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested); resumes on scaled time.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wakeAt;           // scaled time for WaitForSeconds
		internal int wakeFrame;          // frame for `yield return null`
		internal bool endOfFrame;        // WaitForEndOfFrame
		internal Coroutine waitFor;      // yielded Coroutine
		internal bool done;
		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
		internal void Stop() { done = true; owner.routines.Remove(this); }
	}
}
