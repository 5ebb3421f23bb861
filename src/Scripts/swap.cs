/*
 * When this object is exactly one unit from slot, the two trade x and z positions, and each keeps
 * its own height.
 */
using UnityEngine;


[System.Serializable]
public class swap : MonoBehaviour {

	public Transform slot;


	private float xtemp;
	private float ztemp;


	public void TrySwap() {
		if (Vector3.Distance (transform.position, slot.position) == 1) 
		{
			xtemp = transform.position.x;
			ztemp = transform.position.z;

			transform.position = new Vector3(slot.position.x, transform.position.y, slot.position.z);
			slot.position = new Vector3(xtemp, slot.position.y, ztemp);
		}
	}
}
