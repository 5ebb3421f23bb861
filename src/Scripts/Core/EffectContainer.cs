/*
 * Holds three inspector-filled arrays of effect name strings in a scene-wide instance, which
 * callers read through index-based getters.
 */
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class EffectContainer : MonoBehaviour
{
	[System.NonSerialized]
	public static EffectContainer instance;
	public string[] EffectProjectiles;
	public string[] EffectParticles;
	public string[] EffectHelpers;
	public EffectContainer()
	{
	}
	public virtual void Awake()
	{
		// Stores the first EffectContainer found in the scene, which may not be this component if
		// several exist.
		instance = (EffectContainer)UnityEngine.Object.FindObjectOfType(typeof(EffectContainer));
		if (instance == null)
		{
			UnityEngine.Debug.Log("Could not locate a EffectContainer object.\n" + "You must have exactly one EffectContainer in the scene.");
		}
	}
	public virtual void OnApplicationQuit()
	{
		instance = null;
	}
	public virtual string getEffectProjectile(int index)
	{
		// An index at or past the end logs a message and returns the first entry instead, so index
		// 5 on a three-entry array returns element 0.
		if (EffectProjectiles.Length <= index)
		{
			UnityEngine.Debug.Log("EffectProjectiles index " + index + " out of range!");
			return EffectProjectiles[0];
		}
		return EffectProjectiles[index];
	}
	public virtual string getEffectParticle(int index)
	{
		// Uses the same fallback to the first entry as getEffectProjectile.
		if (EffectParticles.Length <= index)
		{
			UnityEngine.Debug.Log("EffectParticles index " + index + " out of range!");
			return EffectParticles[0];
		}
		return EffectParticles[index];
	}
	public virtual string getEffectHelper(int index)
	{
		// Uses the same fallback to the first entry as getEffectProjectile.
		if (EffectHelpers.Length <= index)
		{
			UnityEngine.Debug.Log("EffectHelpers index " + index + " out of range!");
			return EffectHelpers[0];
		}
		return EffectHelpers[index];
	}
}
