/*
 * Component with two private fields and an empty Main; it has no behavior.
 */
using UnityEngine;
using System;
using Vectrosity;
using ExitGames.Client.Photon;

[Serializable]
public class AcidProjectile : MonoBehaviour 
{
	private Transform	Originator;
	private bool		_haventSetColor = true;
	
	public virtual void Main() 
	{
	}
}
