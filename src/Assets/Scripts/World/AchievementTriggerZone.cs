/*
 * Grants the chosen achievement when a Player-tagged collider whose transform is the game state's
 * player enters this trigger.
 */
using UnityEngine;

[System.Serializable]
public class AchievementTriggerZone : MonoBehaviour {
	public AchievementIndex Achievement = AchievementIndex.CorporateLadder;
	
	public virtual void  OnTriggerEnter ( Collider other  ){
		if(other.CompareTag("Player") && other.transform == GameStateMachine.instance.GetPlayer()){
			AchievementManager.instance.Achieve(Achievement);
		}
	}
}
