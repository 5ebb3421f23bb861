// Stand-in for the Unity player's inner loop (Unity engine, not shipped here): object registry, life-cycle messages by reflection, destroy, scene loads, the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static GameObject constructingFor;
		static int buildDepth;
		static readonly List<MonoBehaviour> pendingWake = new List<MonoBehaviour>();
		static readonly List<(Object obj, float due)> pendingDestroy = new List<(Object, float)>();
		static readonly List<(string name, bool additive)> pendingLoads = new List<(string, bool)>();
		internal static bool inFrame, quitPending, quitDone;
		static float fixedAccum;

		internal class Invocation { public string name; public float due, rate; }

		// ---- messages by reflection (cached per type; most-derived first, public or not) ----
		const BindingFlags Decl = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var found)) return found;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
				foreach (var m in t.GetMethods(Decl))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
						&& !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() && x.GetParameters().Length == m.GetParameters().Length))
						list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}
		static MethodInfo Message(MonoBehaviour mb, string name)
		{
			foreach (var m in Methods(mb.GetType(), name)) if (m.GetParameters().Length == 0) return m;
			return null;
		}
		internal static bool Call(MonoBehaviour mb, string name)
		{
			var m = Message(mb, name);
			if (m == null) return false;
			// The method's return value is dropped. A Start, Awake or other message written as an
			// IEnumerator therefore only builds an iterator whose body never runs, whereas Unity
			// runs an IEnumerator Start as a coroutine.
			Invoke(mb, m, null);
			return true;
		}
		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException ?? e, target); }
			catch (Exception e) { LogException(e, target); }
			return null;
		}
		internal static void LogException(Exception e, object context)
		{
			var lines = (e.StackTrace ?? "").Split('\n');
			var text = e.GetType().Name + ": " + e.Message + (context != null ? " (in " + context + ")" : "");
			int shown = 0;
			// At most five stack lines are kept, skipping those inside System.Reflection, whereas
			// Unity's log shows the whole trace.
			foreach (var l in lines) if (shown < 5 && !l.Contains(" System.Reflection.")) { text += "\n" + l.TrimEnd(); shown++; }
			Debug.LogError(text);
		}

		// SendMessage: every script on the object with a method of that name taking the value or nothing.
		internal static bool Send(GameObject go, string name, object value)
		{
			if (!go || !go.activeInHierarchy) return false;
			bool found = false;
			foreach (var c in go.components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
				MethodInfo pick = null; object[] args = null; int score = -1;
				foreach (var m in Methods(mb.GetType(), name))
				{
					var ps = m.GetParameters();
					int sc; object[] a;
					if (ps.Length == 0) { sc = value == null ? 3 : 1; a = null; }
					else
					{
						var pt = ps[0].ParameterType;
						if (value == null) { sc = 2; a = new[] { pt.IsValueType ? Activator.CreateInstance(pt) : null }; }
						else if (pt.IsInstanceOfType(value)) { sc = 3; a = new[] { value }; }
						else if (value is IConvertible && (pt.IsPrimitive || pt == typeof(string))) { try { a = new[] { Convert.ChangeType(value, pt) }; sc = 2; } catch { continue; } }
						else continue;
					}
					if (sc > score) { score = sc; pick = m; args = a; }
				}
				if (pick == null) continue;
				found = true;
				Invoke(mb, pick, args);
			}
			return found;
		}

		// ---- objects and components ----
		internal static void Register(GameObject go) { objects.Add(go); }
		internal static Component Construct(Type type, GameObject go)
		{
			var prev = constructingFor;
			constructingFor = go;
			try
			{
				var c = (Component)Activator.CreateInstance(type, true);
				c.go = go;
				return c;
			}
			catch (TargetInvocationException e) { throw e.InnerException ?? e; }
			finally { constructingFor = prev; }
		}
		internal static Component AddComponent(GameObject go, Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract) { Debug.LogError("AddComponent: " + type + " is not a component"); return null; }
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(go.tr)) return go.tr;
				var old = go.tr; var nt = (Transform)Construct(type, go);
				nt.localPosition = old.localPosition; nt.localRotation = old.localRotation; nt.localScale = old.localScale;
				nt.parentTr = old.parentTr; nt.children = old.children;
				if (old.parentTr != null) old.parentTr.children[old.parentTr.children.IndexOf(old)] = nt;
				foreach (var ch in nt.children) ch.parentTr = nt;
				go.components[go.components.IndexOf(old)] = nt; go.tr = nt; old.destroyed = true;
				return nt;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (r.m_Type0 != null && go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
			var c = Construct(type, go);
			go.components.Add(c);
			if (c is MonoBehaviour mb)
			{
				behaviours.Add(mb);
				if (go.activeInHierarchy) Wake(mb);
			}
			return c;
		}
		internal static void Wake(MonoBehaviour mb) { if (buildDepth > 0) pendingWake.Add(mb); else Activate(mb); }
		// Awake once, then OnEnable if enabled and active.
		internal static void Activate(MonoBehaviour mb)
		{
			if (mb.destroyed || !mb.go.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && !mb.enableSent && !mb.destroyed && mb.go.activeInHierarchy) { mb.enableSent = true; Call(mb, "OnEnable"); }
		}
		internal static void Deactivate(MonoBehaviour mb)
		{
			if (!mb.enableSent) return;
			mb.enableSent = false;
			Call(mb, "OnDisable");
		}
		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.awoken || mb.destroyed) return;
			if (mb.enabled) Activate(mb); else Deactivate(mb);
		}
		internal static List<(GameObject, bool)> ActiveStates(GameObject go)
		{
			var l = new List<(GameObject, bool)>();
			if (go?.tr != null) foreach (var t in go.tr.SelfAndDescendants()) l.Add((t.go, t.go.activeInHierarchy));
			return l;
		}
		internal static void ActiveChanged(List<(GameObject, bool)> before)
		{
			foreach (var (g, was) in before)
			{
				bool now = g.activeInHierarchy;
				if (now == was || g.destroyed) continue;
				foreach (var c in g.components.ToArray())
					if (c is MonoBehaviour mb)
					{
						if (now) Wake(mb);
						else { Deactivate(mb); mb.StopAllCoroutines(); }
					}
			}
		}
		// Runs build with Awake/OnEnable held back until it has finished (a scene or prefab being put together).
		internal static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			catch (Exception e) { LogException(e, null); }
			finally { buildDepth--; }
			if (buildDepth > 0) return;
			var list = pendingWake.ToArray();
			pendingWake.Clear();
			foreach (var mb in list) if (!mb.go.template) Activate(mb);
		}
		internal static void MakeTemplate(GameObject go)
		{
			var before = ActiveStates(go);
			go.template = true;
			ActiveChanged(before);
			foreach (var (g, _) in before) foreach (var c in g.components) if (c is MonoBehaviour mb) pendingWake.Remove(mb);
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (var g in objects.ToArray())
			{
				if (g.destroyed || !g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) yield return g;
				else foreach (var c in g.components.ToArray()) if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		// ---- destroy ----
		internal static void ScheduleDestroy(Object o, float t) { pendingDestroy.Add((o, Time.time + Math.Max(0, t))); }
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed || !dying.Add(o)) return;
			try { DestroyParts(o); } finally { dying.Remove(o); }
		}
		static readonly HashSet<Object> dying = new HashSet<Object>();
		static void DestroyParts(Object o)
		{
			if (o is GameObject g)
			{
				var all = new List<Transform>(g.tr.SelfAndDescendants());
				foreach (var t in all) foreach (var c in t.go.components.ToArray()) if (c is MonoBehaviour mb) Deactivate(mb);
				foreach (var t in all) foreach (var c in t.go.components.ToArray()) if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
				g.tr.parentTr?.children.Remove(g.tr);
				foreach (var t in all) Forget(t.go);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb) { Deactivate(mb); if (mb.awoken) Call(mb, "OnDestroy"); }
				c.go?.components.Remove(c);
				Forget(c);
			}
			else o.destroyed = true;
		}
		static void Forget(Object o)
		{
			o.destroyed = true;
			if (o is GameObject g) { objects.Remove(g); foreach (var c in g.components) Forget(c); }
			else if (o is MonoBehaviour mb) { behaviours.Remove(mb); mb.routines.Clear(); mb.invokes.Clear(); }
		}

		// ---- coroutines ----
		internal static void Resume(Coroutine c)
		{
			c.waitFor = null; c.endOfFrame = false;
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { LogException(e, c.owner); c.Stop(); return; }
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.Stop(); return; }
					continue;
				}
				switch (top.Current)
				{
					case WaitForSeconds w: c.wakeAt = Time.time + w.seconds; c.wakeFrame = 0; return;
					case WaitForEndOfFrame _: c.endOfFrame = true; return;
					case Coroutine other: c.waitFor = other; return;
					case IEnumerator nested: c.stack.Push(nested); continue;
					// Any yielded value not matched above waits one frame and then resumes after
					// Update, and this includes null and a WaitForFixedUpdate. Unity resumes a
					// WaitForFixedUpdate after the next physics step instead.
					default: c.wakeAt = 0; c.wakeFrame = Time.frameCount + 1; return;
				}
			}
		}
		static void RunRoutines(bool endOfFrame)
		{
			foreach (var mb in behaviours.ToArray())
			{
				if (mb.routines.Count == 0 || mb.destroyed || !mb.go.activeInHierarchy) continue;
				foreach (var c in mb.routines.ToArray())
				{
					if (c.done) continue;
					bool ready = c.waitFor != null ? c.waitFor.done : endOfFrame ? c.endOfFrame : !c.endOfFrame && c.wakeAt <= Time.time && c.wakeFrame <= Time.frameCount;
					if (ready) Resume(c);
				}
			}
		}
		static void RunInvokes()
		{
			foreach (var mb in behaviours.ToArray())
			{
				if (mb.invokes.Count == 0 || mb.destroyed || !mb.go.activeInHierarchy) continue;
				foreach (var inv in mb.invokes.ToArray())
				{
					if (inv.due > Time.time || !mb.invokes.Contains(inv)) continue;
					if (inv.rate > 0) inv.due += inv.rate; else if (inv.rate == 0) inv.due = Time.time + 1e-4f; else mb.invokes.Remove(inv);
					if (!Call(mb, inv.name)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.name + " couldn't be called.");
					if (mb.destroyed) break;
				}
			}
		}

		// ---- the frame ----
		static bool Live(MonoBehaviour mb) { return mb.awoken && !mb.destroyed && mb.enabled && mb.go.activeInHierarchy; }
		static void Each(string message, bool needStarted)
		{
			foreach (var mb in behaviours.ToArray())
				if (Live(mb) && (mb.started || !needStarted)) Call(mb, message);
		}
		static void StartPhase()
		{
			foreach (var mb in behaviours.ToArray())
				if (!mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
		}
		internal static void Step(float dt)
		{
			if (inFrame || quitDone) return;
			inFrame = true;
			try
			{
				Time.frameCount++;
				Time.unscaledDeltaTime = dt;
				Time.unscaledTime += dt;
				Time.realtimeSinceStartup += dt;
				Time.frameDelta = dt * Time.timeScale;
				Time.time += Time.frameDelta;
				Input.NewFrame();
				LoadPending();
				StartPhase();
				fixedAccum += Time.frameDelta;
				// Catch-up is capped at eight fixed steps per frame, rather than by
				// Time.maximumDeltaTime as in Unity.
				for (int n = 0; Time.fixedDeltaTime > 0 && fixedAccum >= Time.fixedDeltaTime && n < 8; n++)
				{
					fixedAccum -= Time.fixedDeltaTime;
					Time.fixedTime += Time.fixedDeltaTime;
					Time.inFixed = true;
					try { Each("FixedUpdate", true); Physics.HostStep(Time.fixedDeltaTime); }
					catch (Exception e) { LogException(e, null); }
					finally { Time.inFixed = false; }
				}
				// Whatever is still owed after the cap is thrown away. For example, with
				// fixedDeltaTime 0.02 and a 0.5 s frame, eight steps use 0.16 s and the remaining
				// 0.34 s is dropped, so Time.fixedTime falls behind Time.time.
				if (fixedAccum > Time.fixedDeltaTime) fixedAccum = 0;
				StartPhase();
				Each("Update", true);
				RunInvokes();
				RunRoutines(false);
				Each("LateUpdate", true);
				// OnGUI is sent once per frame here, whereas Unity sends it once per GUI event
				// (layout, repaint and each input event).
				GUI.HostBeginPass();
				try { Each("OnGUI", true); }
				finally { GUI.HostEndPass(); }
				RunRoutines(true);
				EndOfFrame();
			}
			finally { inFrame = false; }
		}
		internal static void EndOfFrame()
		{
			for (int i = 0; i < pendingDestroy.Count; i++)
			{
				var (o, due) = pendingDestroy[i];
				if (due > Time.time) continue;
				pendingDestroy.RemoveAt(i--);
				if (o) DestroyNow(o);
			}
			if (quitPending) DoQuit();
			LoadPending();
		}

		// ---- scenes and quitting ----
		internal static void RequestLoad(string name, bool additive)
		{
			pendingLoads.Add((name, additive));
		}
		static void LoadPending()
		{
			while (pendingLoads.Count > 0)
			{
				var (name, additive) = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				if (!scenes.TryGetValue(name, out var build)) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); continue; }
				if (!additive)
				{
					foreach (var g in objects.ToArray())
						if (!g.destroyed && !g.template && !g.keepOnLoad && g.tr.parentTr == null) DestroyNow(g);
					Application.loadedLevelName = name;
				}
				Build(build);
			}
		}
		internal static void RequestQuit()
		{
			Host.QuitRequested = true;
			if (inFrame) quitPending = true; else DoQuit();
		}
		static void DoQuit()
		{
			quitPending = false;
			if (quitDone) return;
			quitDone = true;
			foreach (var mb in behaviours.ToArray()) if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Call(mb, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		internal static void Reset()
		{
			foreach (var g in objects.ToArray()) if (!g.template) Forget(g);
			objects.RemoveAll(g => !g.template);
			behaviours.RemoveAll(mb => !mb.go.template);
			pendingWake.Clear(); pendingDestroy.Clear(); pendingLoads.Clear();
			buildDepth = 0; fixedAccum = 0; quitPending = quitDone = false; inFrame = false;
			Application.loadedLevelName = "";
		}
	}
}
