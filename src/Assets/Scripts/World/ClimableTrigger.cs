using UnityEngine;

[System.Serializable]
public class ClimableTrigger : MonoBehaviour {
	public Transform ClimbableTransform;

    public virtual void  Awake (){
		//Assume the thing it's attached to is climbable - true most of the time
		if(!ClimbableTransform)ClimbableTransform = transform.parent;
	}
	public virtual void  OnTriggerEnter ( Collider other  ){
		// Only colliders on the Enemies layer react; everything else is ignored.
		if(other.gameObject.layer == LayerMask.NameToLayer("Enemies")) GetEnemyAI(other).ClimbThis(ClimbableTransform);
	}
	public virtual void  OnTriggerExit ( Collider other  ){
		if(other.gameObject.layer == LayerMask.NameToLayer("Enemies")) GetEnemyAI(other).ClimbThis(ClimbableTransform);
	}
			//Gets Enemy AI from a child collider OR the object itself
	public virtual EnemyAI  GetEnemyAI ( Collider other  ){
		EnemyAI returnedAI = (other.transform.GetComponent(typeof(EnemyAI)) as EnemyAI);
		// Falls back to the parent for colliders on child objects of the enemy.
		if(!returnedAI)returnedAI = (other.transform.parent.GetComponent(typeof(EnemyAI)) as EnemyAI);
		return returnedAI;
	}
}
