/*
 * Enemy variant that renames its GameObject on Awake and uses the Cat minion material.
 */
using UnityEngine;
using System;

[Serializable]
public class CatEnemyAI : EnemyAI 
{
	public CatEnemyAI() {}
	
	override public void Awake()
	{
		base.Awake();
		gameObject.name = "April Fools!";
	}
	
	override public void SetMinionMaterial()
	{
		ChangeMaterial(PrefabContainer.instance.getMinionMaterial(EnemyIndex.Cat));
	}
}
