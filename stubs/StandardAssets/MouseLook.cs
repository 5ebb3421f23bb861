// Stand-in for Unity Standard Assets' legacy MouseLook as the game modified it (PauseInput, Sway): turns the body (MouseX) or tilts the head (MouseY) by the mouse axes.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }

	public RotationAxes axes = RotationAxes.MouseXAndY;
	public float sensitivityX = 15f;
	public float sensitivityY = 15f;
	public float minimumY = -60f;
	public float maximumY = 60f;
	public bool PauseInput;

	float rotationX;
	float rotationY;

	public void Update()
	{
		float x = PauseInput ? 0 : Input.GetAxis("Mouse X") * sensitivityX;
		float y = PauseInput ? 0 : Input.GetAxis("Mouse Y") * sensitivityY;
		Turn(x, y);
	}

	// A weapon's kick: the view drifts upward by the amount.
	public void Sway(float amount)
	{
		Turn(0, axes == RotationAxes.MouseX ? 0 : amount);
	}

	void Turn(float x, float y)
	{
		rotationY = Mathf.Clamp(rotationY + y, minimumY, maximumY);
		if (axes == RotationAxes.MouseX)
			transform.Rotate(0, x, 0);
		else
		{
			if (axes == RotationAxes.MouseXAndY) rotationX += x;
			transform.localRotation = Quaternion.Euler(-rotationY, rotationX, 0);
		}
	}
}
