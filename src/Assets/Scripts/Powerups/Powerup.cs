/*
 * Base for pickups that spin, fall, expire and dispense on contact. Awake schedules Die after 90
 * seconds unless DontExpire is set. It also moves the pickup under the game's temporary-objects
 * container when there is one, and starts a CheckFalling poll every 0.1 seconds that drives the
 * drop in FixedUpdate. OnTriggerEnter accepts only colliders with an InventoryControl that are
 * either locally owned or have no PhotonView. It then calls the overridable DispensePowerup and
 * starts the cooldown.
 */
using Photon;
using UnityEngine;

[System.Serializable]
public class Powerup : Photon.MonoBehaviour {
  public bool DontExpire;
  protected float _dispenseCooldown;
  protected float _nextDispenseTime;
  protected bool HaveTriedDispense;
  protected string _name;
  protected bool _falling;

  public Powerup () {
	  _dispenseCooldown = 3.0f;
	  _name = "Powerup";
  }

  public virtual void Awake () {
	  // DontExpire must be set before Awake, for example in the inspector; later, DontDie cancels
	  // the pending call.
	  if (!DontExpire) Invoke ("Die", 90.0f); //All powerups expire after some time so the game doesnt get too cluttered

    if (GameStateMachine.instance) {
      Transform objectsContainer = GameStateMachine.instance.GetTemporaryObjectsCategory ();
      if (objectsContainer) transform.parent = objectsContainer;
    }

    _nextDispenseTime = Time.time + 0.5f; //Dont dispense at the beginning
    InvokeRepeating ("CheckFalling", 0, 0.1f);
  }

  public void CheckFalling () { //Implement simple gravity since rigidbodies don't work well with powerup collision detection
    RaycastHit hit;
    LayerMask layerMask = ~((1 << LayerMask.NameToLayer ("Sensors")) | (1 << LayerMask.NameToLayer ("EnemySensors"))); //We want to ignore both player and enemy sensors

    // Casts down from one unit above the pivot for one unit, so the pickup is grounded only when a
    // non-sensor collider lies within that unit.
    if (!Physics.Raycast (transform.position + Vector3.up, Vector3.down, out hit, 1, layerMask)) _falling = true;
    else _falling = false;
  }

  public void FixedUpdate () {
    transform.Rotate (0, 45 * Time.fixedDeltaTime, 0);
    if (_falling) {
      // Drops 2 units per second and stops at y = 0; at 50 Hz, each step lowers y by 0.04.
      float newValue = Mathf.Max (0, transform.position.y - 2 * Time.fixedDeltaTime);
      Vector3 newPos = transform.position;
      newPos.y = newValue;
      transform.position = newPos;
    }
  }

  public void OnTriggerEnter (Collider other) {
    InventoryControl playerInventory = other.transform.GetComponent(typeof(InventoryControl)) as InventoryControl;
    if (!playerInventory) return;

    PhotonView photonView = other.transform.GetComponent(typeof(PhotonView)) as PhotonView;
    if (photonView && !photonView.isMine) return;

    // A touch during the cooldown is ignored; after a dispense, the next touch is allowed
    // _dispenseCooldown seconds later (3 by default).
    if (playerInventory && Time.time <= _nextDispenseTime) return;

    if (playerInventory) {
      DispensePowerup (other.transform, playerInventory);
      _nextDispenseTime = Time.time + _dispenseCooldown;
    }
  }

  public string GetName () {
    return _name;
  }

  public void DontDie () {
    CancelInvoke ("Die");
    DontExpire = true;
  }

  protected virtual void DispensePowerup (Transform Player, InventoryControl inventory) {
    Object.Destroy (gameObject);
  }

  protected virtual void Die () {
    Object.Destroy (gameObject);
  }

  public void SnoozeDispense () {
    _nextDispenseTime = Time.time + 5;
  }

}
