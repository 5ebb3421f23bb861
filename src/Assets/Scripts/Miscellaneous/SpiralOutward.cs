/*
 * Spins the object around Y each physics step, at a rate that decays exponentially from -700
 * degrees per second toward zero.
 */
using UnityEngine;

public class SpiralOutward : MonoBehaviour
{
	public float TurningRadius ;

	public SpiralOutward() {
		TurningRadius = -700;
	}

	public  void  FixedUpdate() {
		transform.Rotate(0, TurningRadius * Time.fixedDeltaTime, 0);
		TurningRadius = Mathf.Lerp (TurningRadius, 0, 0.25f * Time.fixedDeltaTime);
	}
}
