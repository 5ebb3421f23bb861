using System;
using UnityEngine;

// On the temporary-objects root: in Low Particle Mode the particle effects spawned under it are switched off.
[Serializable]
public class ParticleOff : MonoBehaviour
{
	public virtual void Start()
	{
		InvokeRepeating("TurnOffParticles", 0, 0.5f);
	}

	public virtual void TurnOffParticles()
	{
		if (!PlayerPrefsX.GetBool("Low Particle Mode", false))
			return;
		foreach (Component particles in GetComponentsInChildren(typeof(ParticleSystem)))
			particles.gameObject.SetActive(false);
	}
}
