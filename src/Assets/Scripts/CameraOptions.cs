[System.Serializable]
public partial class CameraOptions : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// The field-of-view offset the camera eases toward is the sum of this value and the sprint
	/// target below.
	/// </summary>
	private float _normalFOVTarget;

	private float _sprintFOVTarget;

	private float _fovOffset;

	private float _fovLerp;

	private Vignetting _vignetting;

	[System.NonSerialized]
	public static CameraOptions instance;

	public CameraOptions()
	{
	}

	public virtual void Awake()
	{
		PhotonView view = (PhotonView)transform.parent.GetComponent(typeof(PhotonView));
		if (!view && transform.parent.parent)
		{
			view = (PhotonView)transform.parent.parent.GetComponent(typeof(PhotonView));
		}
		// Keeps this component as the instance only for a locally owned view on the parent or
		// grandparent, or in the main menu; otherwise Destroy removes it at the end of the frame,
		// so the rest of Awake still runs.
		if ((view && view.isMine) || UnityEngine.GameObject.Find("MainMenuGameState"))
		{
			instance = this;
		}
		else
		{
			UnityEngine.Object.Destroy(this);
		}
		PlayerPrefsX.SetBool("Windowed Mode", !UnityEngine.Screen.fullScreen);
		SetDefaultQuality();
		// AddComponent runs the SetResolution component's Awake straight away, and the component
		// is then removed.
		SetResolution setResolution = (SetResolution)gameObject.AddComponent(typeof(SetResolution));
		UnityEngine.Object.Destroy(setResolution);
		_vignetting = (Vignetting)transform.GetComponent(typeof(Vignetting));
		if (!transform.parent.parent)
		{
			instance = this;
		}
	}

	public virtual void Start()
	{
		ApplyCameraOptions();
	}

	public virtual void Update()
	{
		float target = _normalFOVTarget + _sprintFOVTarget;
		if (UnityEngine.Camera.main && _fovOffset != target)
		{
			ApplyFOVOffset();
		}
	}

	private void ApplyFOVOffset()
	{
		float target = _normalFOVTarget + _sprintFOVTarget;
		// Eases a tenth of the way each frame and snaps once within 0.1: an offset of 0 moving
		// toward 10 gives 1, 1.9, 2.71, and after the snap Update stops calling this.
		_fovOffset = UnityEngine.Mathf.Lerp(_fovOffset, target, 0.1f);
		if (UnityEngine.Mathf.Abs(_fovOffset - target) < 0.1f)
		{
			_fovOffset = target;
		}
		float fov = UnityEngine.PlayerPrefs.GetFloat("Camera Field Of View", 80) + _fovOffset;
		UnityEngine.Camera.main.fieldOfView = fov;
		if (_vignetting)
		{
			// The aberration follows only the sprint part of the eased offset.
			_vignetting.chromaticAberration = _fovOffset - _normalFOVTarget;
		}
	}

	public virtual void SetNormalFOVTarget(float target)
	{
		_normalFOVTarget = target;
	}

	public virtual void SetSprintFOVTarget(float target)
	{
		_sprintFOVTarget = target;
	}

	public virtual void SetDefaultQuality()
	{
		int quality = UnityEngine.PlayerPrefs.GetInt("Quality Setting", 5);
		UnityEngine.QualitySettings.SetQualityLevel(quality);
	}

	public virtual void Main()
	{
	}
}
