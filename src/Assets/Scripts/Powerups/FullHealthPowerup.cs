/*
 * A health powerup that heals each target by its full maximum health instead of a fixed amount.
 */
using UnityEngine;

[System.Serializable]
public class FullHealthPowerup : HealthPowerup {
  public override void Start () {
	  base.Start ();
	  _name = "Full Heal Powerup";
  }

  /// <summary>
  /// Tries the player inventory first, then falls back to EnemyAI; a target with neither gets no
  /// heal. Negative damage heals, so a max health of 100 sends -100.
  /// </summary>
  protected override void SendHeal (Transform player) {
    InventoryControl playerInventory = player.GetComponent (typeof (InventoryControl)) as InventoryControl;
    if (playerInventory) {
      playerInventory.TakeDamage (new DamagePacket (-1 * playerInventory.GetMaxHealth (), -1));
    } else {
      var playerAI = (player.GetComponent (typeof (EnemyAI)) as EnemyAI);
      if (playerAI) playerAI.TakeDamage (new DamagePacket (-1 * playerAI.GetMaxHealth (), -1));
    }
  }
}
