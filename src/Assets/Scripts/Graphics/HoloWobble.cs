/*
 * Gives an object a slow holographic wobble by setting its x and y rotation from Perlin noise over
 * time.
 */
using UnityEngine;

[System.Serializable]
public class HoloWobble : MonoBehaviour 
{
	public float xRotation = 2;
	public float yRotation = 2;
	public float RotationSpeed = 0.25f;
	
	// Update is called once per frame
	public virtual void Update () 
	{
		// Noise in 0..1 maps to -xRotation..xRotation. For example, noise 0.75 with xRotation 2
		// gives -2+3=1 degree.
		float newXrot = -xRotation + (2 * xRotation * Mathf.PerlinNoise(0, Time.time * RotationSpeed));
		float newYrot = -yRotation + (2 * yRotation * Mathf.PerlinNoise(Time.time * RotationSpeed, 0));
		transform.eulerAngles = new Vector3() {x=newXrot,y=transform.eulerAngles.y,z=transform.eulerAngles.z};
		transform.eulerAngles = new Vector3() {x=transform.eulerAngles.x,y=newYrot,z=transform.eulerAngles.z};
	}
}
