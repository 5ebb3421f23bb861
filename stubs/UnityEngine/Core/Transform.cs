// Stand-in for UnityEngine.Transform and RectTransform (Unity engine, not shipped here): the hierarchy with local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTr;
		internal List<Transform> children = new List<Transform>();
		Vector3 lPos;
		Quaternion lRot = Quaternion.identity;
		Vector3 lScale = Vector3.one;

		// stamp: the count of transform changes when this one last moved (colliders keep their bounds while their chain hasn't)
		internal static int changes;
		internal int stamp;
		internal int ChainStamp() { int s = 0; for (var t = this; t != null; t = t.parentTr) if (t.stamp > s) s = t.stamp; return s; }

		public Vector3 localPosition { get { return lPos; } set { lPos = value; stamp = ++changes; } }
		public Quaternion localRotation { get { return lRot; } set { lRot = value; stamp = ++changes; } }
		public Vector3 localScale { get { return lScale; } set { lScale = value; stamp = ++changes; } }

		public Vector3 position
		{
			get { return parentTr == null ? lPos : parentTr.TransformPoint(lPos); }
			set { localPosition = parentTr == null ? value : parentTr.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTr == null ? lRot : parentTr.rotation * lRot; }
			set { localRotation = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		/// <summary>
		/// This stub multiplies the scales axis by axis and ignores rotation. Unity's lossyScale
		/// folds a rotated parent's scale into the child's, which is why Unity calls it
		/// approximate.
		/// </summary>
		public Vector3 lossyScale { get { return parentTr == null ? lScale : Vector3.Scale(parentTr.lossyScale, lScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = lPos + lRot * Vector3.Scale(lScale, p);
			return parentTr == null ? v : parentTr.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTr != null) p = parentTr.InverseTransformPoint(p);
			var v = Quaternion.Inverse(lRot) * (p - lPos);
			return new Vector3(Div(v.x, lScale.x), Div(v.y, lScale.y), Div(v.z, lScale.z));
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

		public void Rotate(Vector3 eulerAngles) { localRotation = lRot * Quaternion.Euler(eulerAngles); }
		public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle)); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			var d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}

		public Transform parent { get { return parentTr; } set { SetParent(value, true); } }
		public Transform root { get { var t = this; while (t.parentTr != null) t = t.parentTr; return t; } }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentTr) return;
			for (var a = p; a != null; a = a.parentTr) if (a == this) return;
			var before = Engine.ActiveStates(go);
			Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
			parentTr?.children.Remove(this);
			parentTr = p;
			stamp = ++changes;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = wp; rotation = wr;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
			}
			Engine.ActiveChanged(before);
		}
		public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null, true); }
		public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentTr) if (t == p) return true; return false; }

		public int childCount { get { return children.Count; } }
		/// <summary>
		/// A root transform gives 0 here, and SetSiblingIndex does nothing for it. In Unity, root
		/// objects keep their own order among the scene's roots.
		/// </summary>
		public int GetSiblingIndex() { return parentTr == null ? 0 : parentTr.children.IndexOf(this); }
		public void SetSiblingIndex(int i) { if (parentTr == null) return; parentTr.children.Remove(this); parentTr.children.Insert(System.Math.Clamp(i, 0, parentTr.children.Count), this); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// Find by name among the children (inactive ones too); "a/b" goes down a path.
		public Transform Find(string name)
		{
			var t = this;
			foreach (var part in name.Split('/'))
			{
				if (part.Length == 0) continue;
				Transform next = null;
				foreach (var c in t.children) if (c.go.name == part && !c.destroyed) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		internal IEnumerable<Transform> SelfAndDescendants()
		{
			yield return this;
			foreach (var c in children.ToArray())
				foreach (var d in c.SelfAndDescendants()) yield return d;
		}
	}

	public class RectTransform : Transform
	{
		/// <summary>
		/// A new RectTransform here stretches over its whole parent, with anchors at 0 and 1 and
		/// zero offsets. One made by Unity starts with both anchors at the centre and a size of 100
		/// by 100.
		/// </summary>
		public Vector2 anchorMin, anchorMax = new Vector2(1, 1), pivot = new Vector2(0.5f, 0.5f);
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }

		// The rectangle in local space: the parent's rect between the anchors, widened by the offsets (the screen at the top).
		public Rect rect
		{
			get
			{
				var pr = parentTr is RectTransform p ? p.rect : new Rect(0, 0, Screen.width, Screen.height);
				float x0 = pr.x + pr.width * anchorMin.x + offsetMin.x, x1 = pr.x + pr.width * anchorMax.x + offsetMax.x;
				float y0 = pr.y + pr.height * anchorMin.y + offsetMin.y, y1 = pr.y + pr.height * anchorMax.y + offsetMax.y;
				return new Rect(-(x1 - x0) * pivot.x, -(y1 - y0) * pivot.y, x1 - x0, y1 - y0);
			}
		}
	}
}
