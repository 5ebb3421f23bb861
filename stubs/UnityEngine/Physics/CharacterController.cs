// Stand-in for UnityEngine.CharacterController and CollisionFlags (Unity engine, not shipped here): an upright capsule moved by Move, stopped by solid colliders' bounds and the y=0 ground.
using System;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class CharacterController : Collider
	{
		public Vector3 center { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public Vector3 velocity { get; private set; }
		public CollisionFlags collisionFlags { get; private set; }
		bool _moved;

		// Grounded after a Move that ended on something; before any Move, when something is just below.
		public bool isGrounded
		{
			get
			{
				if (_moved) return (collisionFlags & CollisionFlags.Below) != 0;
				CollisionFlags f;
				Physics.Sweep(this, transform, bounds, new Vector3(0f, -0.01f, 0f), out f);
				return (f & CollisionFlags.Below) != 0;
			}
		}

		internal override Bounds ComputeBounds()
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.z));
			float h = Math.Max(height * Math.Abs(s.y), 2f * r);
			return new Bounds(transform.position + Vector3.Scale(center, s), new Vector3(2f * r, h, 2f * r));
		}

		public CollisionFlags Move(Vector3 motion)
		{
			CollisionFlags f;
			Vector3 done = Physics.Sweep(this, transform, bounds, motion, out f);
			transform.position = transform.position + done;
			float dt = Time.deltaTime;
			velocity = dt > 0f ? done / dt : Vector3.zero;
			collisionFlags = f;
			_moved = true;
			return f;
		}
	}
}
