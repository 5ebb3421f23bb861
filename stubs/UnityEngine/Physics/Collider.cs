// Stand-in for UnityEngine.Collider and its kinds Box/Sphere/Capsule/MeshCollider (Unity engine, not shipped here): world-space bounds for the stand-in's geometric physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		// Every collider made (AddComponent and Instantiate construct components); Physics drops the destroyed ones.
		internal static readonly List<Collider> all = new List<Collider>();
		public Collider() { all.Add(this); }

		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		public Bounds bounds => ComputeBounds();

		internal virtual Bounds ComputeBounds() => new Bounds(transform.position, Vector3.zero);

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody rb = t.GetComponent(typeof(Rigidbody)) as Rigidbody;
					if (rb) return rb;
				}
				return null;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) => bounds.ClosestPoint(position);

		// World AABB of a local box (center, size) under the transform's position, rotation and scale.
		internal static Bounds BoxBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 s = t.lossyScale, p = t.position;
			Quaternion q = t.rotation;
			float cx = center.x * s.x, cy = center.y * s.y, cz = center.z * s.z;
			float ex = Math.Abs(size.x * s.x) * 0.5f, ey = Math.Abs(size.y * s.y) * 0.5f, ez = Math.Abs(size.z * s.z) * 0.5f;
			if (q.x == 0f && q.y == 0f && q.z == 0f) return new Bounds(new Vector3(p.x + cx, p.y + cy, p.z + cz), new Vector3(ex * 2f, ey * 2f, ez * 2f));
			// rotation matrix rows
			float xx = q.x * q.x, yy = q.y * q.y, zz = q.z * q.z, xy = q.x * q.y, xz = q.x * q.z, yz = q.y * q.z, wx = q.w * q.x, wy = q.w * q.y, wz = q.w * q.z;
			float m00 = 1f - 2f * (yy + zz), m01 = 2f * (xy - wz), m02 = 2f * (xz + wy);
			float m10 = 2f * (xy + wz), m11 = 1f - 2f * (xx + zz), m12 = 2f * (yz - wx);
			float m20 = 2f * (xz - wy), m21 = 2f * (yz + wx), m22 = 1f - 2f * (xx + yy);
			Vector3 c = new Vector3(p.x + m00 * cx + m01 * cy + m02 * cz, p.y + m10 * cx + m11 * cy + m12 * cz, p.z + m20 * cx + m21 * cy + m22 * cz);
			Vector3 e = new Vector3(Math.Abs(m00) * ex + Math.Abs(m01) * ey + Math.Abs(m02) * ez, Math.Abs(m10) * ex + Math.Abs(m11) * ey + Math.Abs(m12) * ez, Math.Abs(m20) * ex + Math.Abs(m21) * ey + Math.Abs(m22) * ez);
			return new Bounds(c, e * 2f);
		}
	}

	public class BoxCollider : Collider
	{
		// the bounds are kept until the box or a transform in its chain changes
		Vector3 c, sz = Vector3.one;
		Bounds cached;
		int boundsStamp = -1;
		public Vector3 center { get { return c; } set { c = value; boundsStamp = -1; } }
		public Vector3 size { get { return sz; } set { sz = value; boundsStamp = -1; } }
		internal override Bounds ComputeBounds()
		{
			int s = transform.ChainStamp();
			if (s != boundsStamp) { cached = BoxBounds(transform, center, size); boundsStamp = s; }
			return cached;
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		internal override Bounds ComputeBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			return new Bounds(transform.position + transform.rotation * Vector3.Scale(center, s), Vector3.one * (2f * r));
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public int direction { get; set; } = 1;
		internal override Bounds ComputeBounds()
		{
			Vector3 size = Vector3.one * (2f * radius);
			size[direction] = Math.Max(height, 2f * radius);
			return BoxBounds(transform, center, size);
		}
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh { get; set; }
		public bool convex { get; set; }
		// The box around the mesh's vertices; without mesh data, the object's unit cube (Unity's default cube mesh).
		internal override Bounds ComputeBounds()
		{
			Vector3[] v = sharedMesh ? sharedMesh.vertices : null;
			if (v == null || v.Length == 0) return BoxBounds(transform, Vector3.zero, Vector3.one);
			Bounds b = new Bounds(v[0], Vector3.zero);
			foreach (Vector3 p in v) b.Encapsulate(p);
			return BoxBounds(transform, b.center, b.size);
		}
	}
}
