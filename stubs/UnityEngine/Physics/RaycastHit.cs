// Stand-in for UnityEngine.RaycastHit (Unity engine, not shipped here): what a physics query hit.
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get; internal set; }
		// As in Unity: the rigidbody's transform when the collider has one, else the collider's.
		public Transform transform
		{
			get
			{
				if (!collider) return null;
				Rigidbody rb = collider.attachedRigidbody;
				return rb ? rb.transform : collider.transform;
			}
		}
	}
}
