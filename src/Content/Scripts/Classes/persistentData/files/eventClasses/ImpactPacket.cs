/*
 * Bundles an impact's direction, force, originator id and shake flag into a serializable packet.
 */
using System;
using UnityEngine;

[Serializable]
public class ImpactPacket 
{
	[Serializable]
	public enum ImpactLevel {
		Tiny=0,
		Small=1,
		Medium=2,
		Large=3,
	}
	public Vector3 direction;
	public float force;
	public int originator;
	public bool shake;
	

	/// <summary>
	/// Shake always starts true here; the public field can be cleared afterward.
	/// </summary>
	public ImpactPacket (Vector3 dir, float f, int who) {
		shake = true;
		direction = dir;
		force = f;
		originator = who;
	}

}
