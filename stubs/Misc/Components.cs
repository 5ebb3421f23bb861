// Stand-ins for small third-party components the scripts use: the Unity Pro Vignetting image effect and "MeshMerger" (Human Powered Games).
using UnityEngine;

// Image effect on the camera; the stand-in renders nothing, so it only keeps its settings.
public class Vignetting : MonoBehaviour
{
	public float chromaticAberration = 0.2f;
}

public class MeshMerger : MonoBehaviour
{
	// Combines the children's meshes into one to save draw calls. The stand-in renderer draws nothing,
	// so the children's meshes stay as they are and there is nothing to combine.
	public void MergeMeshes() { }
}
