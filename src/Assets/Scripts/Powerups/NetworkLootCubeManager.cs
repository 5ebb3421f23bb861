/*
 * A networked loot cube that gives its item to one picker at a time. The owner holds the item and
 * a lock, and other clients receive the item as a serialized string through setItemRPC; a client
 * that starts without it asks the owner through SetupRequest. On touch, a client saves the
 * inventory and asks the owner for the lock, which the owner grants to only one sender. The
 * grantee then either picks up the item and asks the owner to destroy the cube, or releases the
 * lock. On the master client, a lock held by a player who disconnects is cleared.
 */
using UnityEngine;

[System.Serializable]
public class NetworkLootCubeManager : LootCubeManager {
  private bool _lock;
  private PhotonPlayer _lockingPlayer;
  private InventoryControl _savedInventory;

  public override void Start () {
    if (_item == null) photonView.RPC ("SetupRequest", photonView.owner);
    _name = "Loot Cube";
  }

  public override void setItem (Item itemParam) {
    // Pushes the next dispense 15 seconds out, so a cube set at Time.time 40 waits until 55.
    _nextDispenseTime = Time.time + 15; //Dont auto-dispense this Cube until it has been around for 15 seconds
    _item = itemParam;
    string itemString = SaveToFile.SerializeObject (_item);
    photonView.RPC ("setItemRPC", PhotonTargets.Others, itemString);

    Colorize ();
    SetTexture ();
  }

  [RPC]
  public void setItemRPC (string itemString) {
    _item = (Item)(SaveToFile.DeserializeObject (itemString));
    Colorize ();
    SetTexture ();
  }

  protected override void ConvertToCredits () {

  }

  [RPC]
  protected void SetupRequest (PhotonMessageInfo info) {
    if (photonView.isMine) {
      string itemString = SaveToFile.SerializeObject (_item);
      photonView.RPC ("setItemRPC", info.sender, itemString);
    }
  }

  protected override void DispensePowerup (Transform Player, InventoryControl inventory) {
	if (_item == null) return;

    _savedInventory = inventory;

    photonView.RPC ("GetLock", photonView.owner);
    SnoozeDispense (); //In the Networked version, we don't target any particular inventory while we request the lock, so make sure we return faster than average
  }

  [RPC]
  protected void GetLock (PhotonMessageInfo info) {
    if (photonView.isMine && !_lock) {
      _lock = true;
      _lockingPlayer = info.sender;
      photonView.RPC ("LockGranted", info.sender);
    }
  }

  void OnPhotonPlayerDisconnected (PhotonPlayer otherPlayer) {
    if (PhotonNetwork.isMasterClient && _lock && _lockingPlayer == otherPlayer) _lock = false;
  }

  [RPC]
  protected void Unlock () {
    if (photonView.isMine) _lock = false;
  }

  [RPC]
  protected void LockGranted () {
    // If the saved inventory is gone or PickupItem fails, the lock is released so another player
    // can try.
    if (_item != null && _savedInventory && _savedInventory.PickupItem (_item)) {
      SoundManager.PlayClipAtPoint (PrefabContainer.instance.getCoinSound (), transform.position);
      photonView.RPC ("NetworkDestroy", photonView.owner);
    } else {
      _savedInventory = null;
      photonView.RPC ("Unlock", photonView.owner);
    }
  }

  [RPC]
  protected void NetworkDestroy () {
    if (photonView.isMine) PhotonNetwork.Destroy (gameObject);
  }
}
