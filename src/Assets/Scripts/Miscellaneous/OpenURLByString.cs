using System;
using UnityEngine;

// Opens the URL set in the inspector (a link button, or a controller's Y through PressYToActivate).
[Serializable]
public class OpenURLByString : MonoBehaviour
{
	public string URL = string.Empty;

	public virtual void Open()
	{
		OpenURL.open(URL);
	}
}
