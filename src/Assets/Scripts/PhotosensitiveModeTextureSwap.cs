/// <summary>
/// Sets this object's line-width material properties from the saved Photosensitive Mode preference.
/// Update keeps looking for the Renderer and applies the setting once, on the first frame one is
/// found. SetMaterial can also be called directly to reapply it, and it then has any
/// BuildingManager on the object reapply its color.
/// </summary>
[System.Serializable]
public class PhotosensitiveModeTextureSwap : UnityEngine.MonoBehaviour
{
	private bool _stopUpdate;

	private UnityEngine.Renderer _renderer;

	public PhotosensitiveModeTextureSwap()
	{
	}

	public virtual void Update()
	{
		if (!_renderer)
		{
			_renderer = (UnityEngine.Renderer)GetComponent(typeof(UnityEngine.Renderer));
		}
		if (!_stopUpdate && _renderer)
		{
			SetMaterial();
			_stopUpdate = true;
		}
	}

	public virtual void SetMaterial()
	{
		if (!_renderer)
		{
			_renderer = (UnityEngine.Renderer)GetComponent(typeof(UnityEngine.Renderer));
		}
		if (_renderer)
		{
			if (PlayerPrefsX.GetBool("Photosensitive Mode", false))
			{
				_renderer.material.SetFloat("_LineWidth", 1);
				_renderer.material.SetFloat("_LineWidthFar", 1);
			}
			else
			{
				_renderer.material.SetFloat("_LineWidth", 0.025f);
				_renderer.material.SetFloat("_LineWidthFar", 0.026f);
			}
			BuildingManager bMan = (BuildingManager)transform.GetComponent(typeof(BuildingManager));
			if (bMan)
			{
				bMan.ApplyBuildingColor();
			}
		}
	}

	public virtual void OnDestroy()
	{
		if (_renderer)
		{
			// Reading .material gives the renderer its own material copy, which is destroyed here.
			UnityEngine.Object.Destroy(_renderer.material);
		}
	}

	public virtual void Main()
	{
	}
}
