// The other half of CameraOptions: applies the camera options (field of view, draw distance) to the camera it sits on.
public partial class CameraOptions
{
	public virtual void ApplyCameraOptions()
	{
		// Prefers the camera on this object, then the main camera; with neither, nothing changes.
		UnityEngine.Camera cam = (UnityEngine.Camera)GetComponent(typeof(UnityEngine.Camera));
		if (!cam)
			cam = UnityEngine.Camera.main;
		if (!cam)
			return;
		// When unset, the prefs give 80 degrees and 500 units.
		cam.fieldOfView = UnityEngine.PlayerPrefs.GetFloat("Camera Field Of View", 80) + _fovOffset;
		cam.farClipPlane = UnityEngine.PlayerPrefs.GetFloat("Camera Far Clip Plane", 500);
		if (_vignetting)
			_vignetting.chromaticAberration = _fovOffset - _normalFOVTarget;
	}
}
