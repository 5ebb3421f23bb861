using UnityEngine;

[System.Serializable]
public class HealthPowerup : Powerup {
  protected int _health;
  protected bool _haveDispensedPowerup;

  public HealthPowerup () {
	_health = 25;
  }

  public virtual void Start () {
	_name = "Health Powerup";
  }

  protected override void DispensePowerup (Transform Player, InventoryControl inventory) {
    if (_haveDispensedPowerup) return;

	if (inventory.IsFullHealth ()) return;

    SoundManager.PlayClipAtPoint (PrefabContainer.instance.getCoinSound (), transform.position);

    int layerMask = LayerMask.GetMask ("Players", "Enemies", "EnemySecondary");
    Collider[] colliders = Physics.OverlapSphere (transform.position, 20, layerMask);
    foreach (Collider c in colliders) {
      if (!FactionManager.instance.isFriendly (c.transform, Player)) continue; //Only if they are friendly to the guy we are "giving health to"

      SendHeal (c.transform);
    }

    Die ();
  }

  protected virtual void SendHeal (Transform player) {
    player.SendMessage ("TakeDamage", new DamagePacket (-1 * _health, -1), SendMessageOptions.DontRequireReceiver);
  }

  [RPC]
  public void SetHealth (int health) {
	  _health = Mathf.Max (25, health);

    if (photonView.isMine) photonView.RPC ("SetHealth", PhotonTargets.Others, _health); //Let the rest of the world know our new health tier value
  }

  [RPC]
  protected override void Die () {
    if (!photonView) {
      Object.Destroy (gameObject); //Delete yourself if you are in single-player
      return;
    }

    if (photonView.isMine) PhotonNetwork.Destroy (gameObject);
    else {
      photonView.RPC ("Die", photonView.owner); //Make the owner delete it
      _haveDispensedPowerup = true; //In the meantime dont spawn anything
    }
  }

}
