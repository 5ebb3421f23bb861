/*
 * A laser projectile whose child Body spins about its X axis each physics step, while the base
 * class handles everything else.
 */
using UnityEngine;

[System.Serializable]
public class HammerManager : LaserManager {
	Transform _body;
	int _rotateX;
	
	public HammerManager () {
		_rotateX = 500;
	}
	
	// Use this for initialization
	public override void Start () {
		base.Start();
		_body = transform.FindChild("Body");
		EnableRenderers();
	}
	
	public override void FixedUpdate () {
		base.FixedUpdate();
		// Turns 500 degrees per second scaled by the step time, so Start must have found Body
		// first.
		_body.Rotate(_rotateX * Time.deltaTime, 0, 0);
	}
}
