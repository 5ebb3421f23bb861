/*
 * Serializable set of a payload's tuning values: names, damage, variation, speed and RAM figures,
 * enum choices, special properties and affixes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] 
public class PayloadValues
{	
	public string[] names = new string[5]{"Debug","Debug","Debug","Debug","Debug"};
	public float baseDamage = 1f;
	public float damageScale = 1f;
	public float variation = 1f;
	public float speedRatio = 1f;
	public float ramConsumed = 1f;	
	public PayloadIndex projectileType = PayloadIndex.Laser;	
	public LaserSoundIndex soundIndex = LaserSoundIndex.Laser;
	public IconIndex icon = IconIndex.Laser;
	public string specialProperties = "";	
	/// <summary>
	/// Untyped table whose keys and values are not constrained here.
	/// </summary>
	public Hashtable affixes = new Hashtable();
}
