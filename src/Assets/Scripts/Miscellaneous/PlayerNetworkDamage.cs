using Photon;
using UnityEngine;

[System.Serializable]
public class PlayerNetworkDamage : Photon.MonoBehaviour {
  [System.NonSerialized]
  public static PlayerNetworkDamage instance;

  //This is a master object that we can call functions on when we dont know who is talking to us
  //This is mostly to help consistency and avoid errors when scripts can't immediately be matched together
  public void Awake () {
    instance = this;

    if (instance == null) Debug.Log ("Could not locate a PlayerNetworkDamage object. \n" + "You must have exactly one PlayerNetworkDamage in the scene.");
  }

  public void OnApplicationQuit () {
    instance = null;
  }

  [RPC] //RAM comes back to the local player of the client it was sent to
  public void AddRAMNetwork (float add_RAM) { GameStateMachine.instance.GetInventory ().AddRAMNetwork (add_RAM); }

  [RPC]
  public void TakeDamage (int playerViewID, float packetDamage, int packetOriginator, int packetOwnerPlayer, BuildingID packetOwnerBuilding, int packetLevel, bool packetReturnable) {
    var playerTransform = PhotonViewHelper.GetTransform (playerViewID);
    if (playerTransform) (playerTransform.GetComponent (typeof(InventoryControl)) as InventoryControl).TakeDamageNetwork (packetDamage, packetOriginator, packetOwnerPlayer, packetOwnerBuilding, packetLevel, packetReturnable);
  }
}
