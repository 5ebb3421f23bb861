// Stand-in for UnityEngine.Physics (Unity engine, not shipped here): plain geometry over the bounds of active, enabled colliders; HostStep moves rigidbodies and sends trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		static readonly int[] ignoredLayers = new int[32];
		static readonly HashSet<(Collider, Collider)> ignoredPairs = new HashSet<(Collider, Collider)>(PairComparer.Instance);
		static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

		// ---- queries ----
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> First(Cast(origin, direction, 0f, maxDistance, layerMask), out hitInfo);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
		/// <summary>
		/// Hits come sorted nearest first here; Unity gives RaycastAll results in no set order.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Cast(origin, direction, 0f, maxDistance, layerMask).ToArray();
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> First(Cast(origin, direction, radius, maxDistance, layerMask), out hitInfo);
		public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> SphereCast(ray.origin, radius, ray.direction, out hitInfo, maxDistance, layerMask);
		public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Cast(ray.origin, ray.direction, radius, maxDistance, layerMask).ToArray();

		/// <summary>
		/// Each collider counts when the sphere reaches its axis-aligned bounds, not its real shape
		/// as in Unity, so a sphere near a rotated or round collider's box can report it without
		/// touching it.
		/// </summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in LiveColliders())
				if (InMask(c, layerMask) && c.bounds.SqrDistance(position) <= radius * radius) found.Add(c);
			return found.ToArray();
		}

		/// <summary>
		/// Same bounds-only test as OverlapSphere, unlike Unity's exact shapes.
		/// </summary>
		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			foreach (Collider c in LiveColliders())
				if (InMask(c, layerMask) && c.bounds.SqrDistance(position) <= radius * radius) return true;
			return false;
		}

		// The capsule is sampled as spheres along the segment start..end.
		public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask = DefaultRaycastLayers)
		{
			float len = Vector3.Distance(start, end);
			int n = Math.Min(64, (int)Math.Ceiling(len / Math.Max(radius * 0.5f, 1e-3f)) + 1);
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask)) continue;
				Bounds b = c.bounds;
				for (int i = 0; i <= n; i++)
					if (b.SqrDistance(Vector3.Lerp(start, end, (float)i / n)) <= radius * radius) return true;
			}
			return false;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) { ignoredLayers[layer1] |= 1 << layer2; ignoredLayers[layer2] |= 1 << layer1; }
			else { ignoredLayers[layer1] &= ~(1 << layer2); ignoredLayers[layer2] &= ~(1 << layer1); }
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (!collider1 || !collider2) return;
			if (ignore) ignoredPairs.Add((collider1, collider2)); else ignoredPairs.Remove((collider1, collider2));
		}

		// ---- internals ----
		static bool First(List<RaycastHit> hits, out RaycastHit hit)
		{
			hit = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		// Hits of a ray (radius 0) or swept sphere, nearest first; colliders the cast starts inside are skipped, as in Unity.
		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if (direction.sqrMagnitude < 1e-12f || maxDistance < 0f) return hits;
			Vector3 dir = direction.normalized;
			foreach (Collider c in LiveColliders())
			{
				if (!InMask(c, layerMask)) continue;
				Bounds b = c.bounds;
				if (b.SqrDistance(origin) <= radius * radius) continue;
				// A swept sphere is tested as a ray against the box grown by its radius on every
				// side, so near a box's edges and corners it hits where Unity's exact sphere sweep
				// would miss.
				if (radius > 0f) b.Expand(2f * radius);
				float t; Vector3 n;
				if (!b.IntersectRay(origin, dir, out t, out n) || t > maxDistance) continue;
				hits.Add(new RaycastHit { point = origin + dir * t - n * radius, normal = n, distance = t, collider = c });
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		static bool InMask(Collider c, int mask) { int l = c.gameObject.layer; return l >= 0 && l < 32 && (mask & (1 << l)) != 0; }

		internal static bool IsLive(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

		internal static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			List<Collider> all = Collider.all;
			int keep = 0;
			for (int i = 0; i < all.Count; i++)
			{
				Collider c = all[i];
				if (!c || c.gameObject == null) continue;
				all[keep++] = c;
				if (c.enabled && c.gameObject.activeInHierarchy) list.Add(c);
			}
			all.RemoveRange(keep, all.Count - keep);
			return list;
		}

		internal static bool Ignored(Collider a, Collider b)
		{
			int la = a.gameObject.layer, lb = b.gameObject.layer;
			if (la >= 0 && la < 32 && lb >= 0 && lb < 32 && (ignoredLayers[la] & (1 << lb)) != 0) return true;
			return ignoredPairs.Count > 0 && ignoredPairs.Contains((a, b));
		}

		static bool Overlap(Bounds a, Bounds b, float eps)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			for (int i = 0; i < 3; i++) if (amin[i] >= bmax[i] - eps || amax[i] <= bmin[i] + eps) return false;
			return true;
		}

		// Moves box b by motion axis by axis (x, z, then y), stopping at the bounds of solid colliders outside owner's hierarchy
		// that it did not already overlap, and at the ground plane y=0; returns the motion done. A round body (a rigidbody's) is
		// held up only by a collider under its centre, so one hanging over a ledge falls.
		internal static Vector3 Sweep(Collider self, Transform owner, Bounds b, Vector3 motion, out CollisionFlags flags, bool round = false)
		{
			flags = CollisionFlags.None;
			List<Bounds> solids = new List<Bounds>();
			foreach (Collider c in LiveColliders())
				if (!c.isTrigger && c != self && !c.transform.IsChildOf(owner) && !Ignored(self, c)) solids.Add(c.bounds);
			Vector3 done = Vector3.zero;
			const float eps = 1e-4f;
			foreach (int axis in new[] { 0, 2, 1 })
			{
				float d = motion[axis];
				if (d == 0f) continue;
				Bounds moved = b;
				moved.center[axis] += d;
				foreach (Bounds s in solids)
				{
					// a body whose pivot stands on a floor still rests on it when tilted into it (a climber's box)
					if (!Overlap(moved, s, eps) || (Overlap(b, s, eps) && !(axis == 1 && d < 0f && owner.position.y >= s.max.y - eps))) continue;
					if (round && axis == 1 && d < 0f && (b.center.x < s.min.x || b.center.x > s.max.x || b.center.z < s.min.z || b.center.z > s.max.z)) continue;
					float lim = d > 0f ? Math.Max(0f, s.min[axis] - b.max[axis]) : Math.Min(0f, s.max[axis] - b.min[axis]);
					if (Math.Abs(lim) < Math.Abs(d)) d = lim;
					flags |= axis != 1 ? CollisionFlags.Sides : motion.y < 0f ? CollisionFlags.Below : CollisionFlags.Above;
				}
				// Unity has no such floor: here a box falling from at or above y=0 stops at y=0
				// even with no collider under it.
				if (axis == 1 && d < 0f && b.min.y >= -eps && b.min.y + d < 0f) { d = Math.Min(0f, -b.min.y); flags |= CollisionFlags.Below; }
				b.center[axis] += d;
				done[axis] = d;
			}
			return done;
		}

		// One physics step: rigidbodies move by velocity (plus gravity), then trigger enter/exit messages.
		internal static void HostStep(float dt)
		{
			// Only trigger enter and exit messages are sent by this step; unlike Unity, no
			// OnTriggerStay and no OnCollisionEnter, Stay or Exit is ever sent.
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody rb = o as Rigidbody;
				if (!rb || rb.isKinematic || !rb.gameObject.activeInHierarchy) continue;
				Vector3 v = rb.velocity;
				if (rb.useGravity) v += gravity * dt;
				if (rb.drag > 0f) v *= 1f / (1f + rb.drag * dt);
				Vector3 motion = v * dt;
				Collider c = rb.GetComponent(typeof(Collider)) as Collider;
				if (motion != Vector3.zero && IsLive(c) && !c.isTrigger)
				{
					CollisionFlags f;
					Vector3 done = Sweep(c, rb.transform, c.bounds, motion, out f, true);
					for (int i = 0; i < 3; i++) if (Math.Abs(done[i]) < Math.Abs(motion[i]) - 1e-6f) v[i] = 0f;
					motion = done;
				}
				rb.velocity = v;
				if (motion != Vector3.zero) rb.transform.position = rb.transform.position + motion;
				Vector3 w = rb.angularVelocity;
				// Angular velocity turns the body undamped and nothing here lowers it, unlike
				// Unity, which slows it by the body's angular drag.
				if (w.sqrMagnitude > 1e-12f) rb.transform.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rb.transform.rotation;
			}

			if (ignoredPairs.Count > 0) ignoredPairs.RemoveWhere(p => !p.Item1 || !p.Item2);

			List<Collider> live = LiveColliders();
			Bounds[] bounds = new Bounds[live.Count];
			for (int i = 0; i < live.Count; i++) bounds[i] = live[i].bounds;
			List<(Collider, Collider)> now = new List<(Collider, Collider)>();
			HashSet<(Collider, Collider)> nowSet = new HashSet<(Collider, Collider)>(PairComparer.Instance);
			// the colliders each 16 m cell of the ground plan touches (a vast one is near everything), so a trigger is tested only against those near it
			var cells = new Dictionary<(int, int), List<int>>();
			var everywhere = new List<int>();
			var cellsOf = new List<(int, int)>[live.Count];
			for (int j = 0; j < live.Count; j++)
			{
				var inCells = cellsOf[j] = Cells(bounds[j]);
				if (inCells == null) everywhere.Add(j);
				else foreach (var cell in inCells)
				{
					if (!cells.TryGetValue(cell, out var list)) cells[cell] = list = new List<int>();
					list.Add(j);
				}
			}
			for (int i = 0; i < live.Count; i++)
			{
				Collider a = live[i];
				if (!a.isTrigger) continue;
				var inCells = cellsOf[i];
				var near = new SortedSet<int>(everywhere);
				if (inCells == null) near.UnionWith(Enumerable.Range(0, live.Count));
				else foreach (var cell in inCells) if (cells.TryGetValue(cell, out var list)) near.UnionWith(list);
				foreach (int j in near)
				{
					Collider b = live[j];
					if (j == i || (b.isTrigger && j < i)) continue;
					if (!bounds[i].Intersects(bounds[j]) || Ignored(a, b)) continue;
					if (a.transform.IsChildOf(b.transform) || b.transform.IsChildOf(a.transform)) continue;
					Rigidbody ra = a.attachedRigidbody;
					if (ra && ra == b.attachedRigidbody) continue;
					if (!ra && !(a is CharacterController) && !b.attachedRigidbody && !(b is CharacterController)) continue; // as in Unity: one side must be a body
					if (nowSet.Add((a, b))) now.Add((a, b));
				}
			}
			HashSet<(Collider, Collider)> before = new HashSet<(Collider, Collider)>(touching, PairComparer.Instance);
			List<(Collider, Collider)> was = touching;
			touching = now;
			foreach (var p in now)
				if (!before.Contains(p)) Send("OnTriggerEnter", p.Item1, p.Item2);
			foreach (var p in was)
				if (!nowSet.Contains(p) && IsLive(p.Item1) && IsLive(p.Item2)) Send("OnTriggerExit", p.Item1, p.Item2);
		}

		static List<(int, int)> Cells(Bounds b)
		{
			double x0 = Math.Floor(b.min.x / 16.0), x1 = Math.Floor(b.max.x / 16.0), z0 = Math.Floor(b.min.z / 16.0), z1 = Math.Floor(b.max.z / 16.0);
			if (!((x1 - x0 + 1) * (z1 - z0 + 1) <= 256)) return null;
			var list = new List<(int, int)>();
			for (int x = (int)x0; x <= x1; x++) for (int z = (int)z0; z <= z1; z++) list.Add((x, z));
			return list;
		}

		static void Send(string message, Collider a, Collider b)
		{
			if (a && b) a.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
			if (a && b) b.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
		}

		// Unordered pairs of colliders compared by reference.
		sealed class PairComparer : IEqualityComparer<(Collider, Collider)>
		{
			public static readonly PairComparer Instance = new PairComparer();
			public bool Equals((Collider, Collider) p, (Collider, Collider) q)
				=> (ReferenceEquals(p.Item1, q.Item1) && ReferenceEquals(p.Item2, q.Item2)) || (ReferenceEquals(p.Item1, q.Item2) && ReferenceEquals(p.Item2, q.Item1));
			public int GetHashCode((Collider, Collider) p) => RuntimeHelpers.GetHashCode(p.Item1) ^ RuntimeHelpers.GetHashCode(p.Item2);
		}
	}
}
