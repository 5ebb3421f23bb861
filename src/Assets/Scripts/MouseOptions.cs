using System;
using UnityEngine;

// On the player: applies the mouse options (sensitivity and inversion per axis) to its two MouseLook scripts,
// the body's for the horizontal axis and the head's for the vertical one.
[Serializable]
public class MouseOptions : MonoBehaviour
{
	public virtual void Start()
	{
		ApplyMouseOptions();
	}

	public virtual void ApplyMouseOptions()
	{
		float x = PlayerPrefs.GetFloat("Mouse Sensitivity X", 10.0f);
		float y = PlayerPrefs.GetFloat("Mouse Sensitivity Y", 10.0f);
		if (PlayerPrefsX.GetBool("Invert Mouse Horizontal", false))
			x = -x;
		if (PlayerPrefsX.GetBool("Invert Mouse Vertical", false))
			y = -y;
		MouseLook mouseX = (MouseLook)GetComponent(typeof(MouseLook));
		if (mouseX)
			mouseX.sensitivityX = x;
		Transform head = transform.Find("Head");
		MouseLook mouseY = head ? (MouseLook)head.GetComponent(typeof(MouseLook)) : null;
		if (mouseY)
			mouseY.sensitivityY = y;
	}
}
