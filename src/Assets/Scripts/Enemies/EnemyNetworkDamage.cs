/*
 * RPC targets that find an enemy from its PhotonView id and pass the report to its EnemyAI. A
 * report for an enemy that can't be found is dropped. Awake publishes this object as the static
 * instance, and quitting clears it.
 */
using UnityEngine;

// Damage and kills reported to an enemy's owner by the clients that see them
[System.Serializable]
public class EnemyNetworkDamage : Photon.MonoBehaviour
{
	[System.NonSerialized]
	public static EnemyNetworkDamage instance;

	public virtual void Awake()
	{
		instance = this;
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	[RPC]
	public virtual void TakeDamage(int enemyViewID, float damage, int originator, int ownerPlayer, BuildingID ownerBuilding, bool crit, Vector3 location, int level, DamageType type)
	{
		Transform enemyTransform = PhotonViewHelper.GetTransform(enemyViewID);
		EnemyAI enemy = enemyTransform ? enemyTransform.GetComponent(typeof(EnemyAI)) as EnemyAI : null;
		if (!enemy)
			return;
		// The packet is rebuilt here from the separate RPC arguments.
		DamagePacket packet = new DamagePacket(damage, originator, ownerBuilding, level);
		packet.OwnerPlayer = ownerPlayer;
		packet.Crit = crit;
		packet.Location = location;
		packet.Type = type;
		enemy.TakeDamageActual(packet);
	}

	[RPC]
	public virtual void KilledPlayer(int enemyViewID, int playerViewID)
	{
		Transform enemyTransform = PhotonViewHelper.GetTransform(enemyViewID);
		EnemyAI enemy = enemyTransform ? enemyTransform.GetComponent(typeof(EnemyAI)) as EnemyAI : null;
		if (enemy)
			enemy.KilledPlayerActual(playerViewID);
	}
}
