// Stand-in for UnityEngine.Camera, Light, Canvas and CanvasGroup (Unity engine, not shipped here): values kept; camera rays are plain perspective math.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;

		// Every camera made; main is the first enabled one, in an active object, tagged "MainCamera" (first in the objects' order).
		static readonly List<Camera> all = new List<Camera>();
		public Camera() { all.Add(this); }
		public static Camera main
		{
			get
			{
				all.RemoveAll(c => c.destroyed);
				var found = all.Where(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")).ToList();
				return found.Count < 2 ? found.FirstOrDefault() : found.OrderBy(c => Engine.objects.IndexOf(c.gameObject)).ThenBy(c => c.gameObject.components.IndexOf(c)).First();
			}
		}

		public float aspect => Screen.height > 0 ? (float)Screen.width / Screen.height : 1f;

		// Viewport (0..1, 0..1) to a ray from the near plane, looking down the camera's local +z.
		public Ray ViewportPointToRay(Vector3 position)
		{
			float tan = (float)Math.Tan(fieldOfView * Math.PI / 360.0);
			var local = new Vector3((2 * position.x - 1) * tan * aspect, (2 * position.y - 1) * tan, 1);
			Vector3 dir = transform.rotation * local;
			return new Ray(transform.position + dir * nearClipPlane, dir.normalized);
		}
	}

	public class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
		public float intensity { get; set; } = 1f;
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Component
	{
		public bool interactable { get; set; } = true;
	}
}
