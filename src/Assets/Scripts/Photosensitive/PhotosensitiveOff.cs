/// <summary>
/// Deactivates its own game object at Awake when the saved photosensitive-mode preference is on; a
/// missing preference counts as off.
/// </summary>
[System.Serializable]
public class PhotosensitiveOff : UnityEngine.MonoBehaviour
{
	public PhotosensitiveOff()
	{
	}

	public virtual void Awake()
	{
		if (PlayerPrefsX.GetBool("Photosensitive Mode", false))
		{
			gameObject.SetActive(false);
		}
	}

	public virtual void Main()
	{
	}
}
