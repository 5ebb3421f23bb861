/*
 * An Effect subclass that adds nothing, so it behaves exactly like the base Effect.
 */
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public class AcidPoolManager : Effect
{
	public AcidPoolManager()
	{
	}
}
