// Stand-in for UnityEngine.Bounds (Unity engine, not shipped here): an axis-aligned box (center, extents).
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
		public Vector3 min { get { return center - extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return center + extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max) { extents = (max - min) * 0.5f; center = min + extents; }
		public void Encapsulate(Vector3 p) => SetMinMax(Vector3.Min(min, p), Vector3.Max(max, p));
		public void Encapsulate(Bounds b) { Encapsulate(b.min); Encapsulate(b.max); }
		public void Expand(float amount) => extents += new Vector3(amount, amount, amount) * 0.5f;

		public bool Contains(Vector3 p)
		{
			Vector3 lo = min, hi = max;
			return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
		}

		public bool Intersects(Bounds b)
		{
			Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
			return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
		}

		public Vector3 ClosestPoint(Vector3 p) => Vector3.Min(Vector3.Max(p, min), max);
		public float SqrDistance(Vector3 p)
		{
			float dx = Math.Max(Math.Abs(p.x - center.x) - extents.x, 0f), dy = Math.Max(Math.Abs(p.y - center.y) - extents.y, 0f), dz = Math.Max(Math.Abs(p.z - center.z) - extents.z, 0f);
			return dx * dx + dy * dy + dz * dz;
		}

		// Slab test: distance along the ray (0 when it starts inside) and the normal of the face entered.
		internal bool IntersectRay(Vector3 o, Vector3 d, out float distance, out Vector3 normal)
		{
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = -1;
			normal = Vector3.zero;
			distance = 0f;
			if (!Slab(o.x, d.x, center.x, extents.x, 0, ref tmin, ref tmax, ref axis)
				|| !Slab(o.y, d.y, center.y, extents.y, 1, ref tmin, ref tmax, ref axis)
				|| !Slab(o.z, d.z, center.z, extents.z, 2, ref tmin, ref tmax, ref axis) || tmax < 0f) return false;
			distance = Math.Max(tmin, 0f);
			if (axis >= 0 && tmin >= 0f) normal[axis] = d[axis] > 0f ? -1f : 1f;
			else normal = -d.normalized;
			return true;
		}

		static bool Slab(float o, float d, float c, float e, int i, ref float tmin, ref float tmax, ref int axis)
		{
			float lo = c - e, hi = c + e;
			if (Math.Abs(d) < 1e-12f) return o >= lo && o <= hi;
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
			if (t1 > tmin) { tmin = t1; axis = i; }
			if (t2 < tmax) tmax = t2;
			return tmin <= tmax;
		}

		public override string ToString() => string.Format(CultureInfo.InvariantCulture, "Center: {0}, Extents: {1}", center, extents);
	}
}
