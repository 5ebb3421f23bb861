/*
 * Applies camera options through CameraOptions.instance when one exists; otherwise does nothing.
 */
using UnityEngine;

public class CameraOptionsLink : MonoBehaviour
{
	public  void  SetCameraOptions (){
		if (CameraOptions.instance)
			CameraOptions.instance.ApplyCameraOptions();
	}
}
