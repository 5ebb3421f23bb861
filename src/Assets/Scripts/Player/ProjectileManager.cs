/*
 * Keeps a table of live projectiles keyed by an integer index so each client can find the same
 * projectile again when later network messages arrive. The master calls spawn the projectile
 * locally, send the same arguments and index to the other clients, and then advance the counter.
 * Later calls for destroying, disc setup and missile explosion carry only that index, and each
 * client looks it up in its own table. Indices come from this component's own counter, so they
 * only match across clients for projectiles spawned through this same manager.
 */
using Photon;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class ProjectileManager : Photon.MonoBehaviour {
  /// <summary>
  /// Maps projectile index to the spawned GameObject; an entry is removed only by
  /// DestroyProjectile.
  /// </summary>
  private Hashtable _projectiles;
  private int _currentProjectileCount; //Clone of "GetProjectileCount()" under most circumstances, except when one of the projectiles to be instantiated has been instantiated but not set up

  public ProjectileManager () {
	  _projectiles = new Hashtable ();
  }

  /// <summary>
  /// The index is read before the increment, so the local spawn and the RPC share it. Example: with
  /// a counter of 4, both use index 4, the counter becomes 5, and GetLastIndex then returns 4.
  /// </summary>
  public GameObject SpawnProjectileMaster (int originator, int projectileType, Vector3 position, Quaternion rotation, float speed, AffixPacket affixes) {
    GameObject returnVal = SpawnProjectile (originator, projectileType, position, rotation, speed, _currentProjectileCount, affixes.ChanceToColorize, affixes.ChanceToPierce, affixes.ChanceToRicochet, affixes.Drunk, affixes.Homing, null);
    // The master already spawned its own copy, so it targets only the other clients.
    photonView.RPC ("SpawnProjectile", PhotonTargets.Others, originator, projectileType, position, rotation, speed, _currentProjectileCount, affixes.ChanceToColorize, affixes.ChanceToPierce, affixes.ChanceToRicochet, affixes.Drunk, affixes.Homing); //Let everyone else know about the projectile
	  _currentProjectileCount++;
    return returnVal;
  }

  [RPC]
  public GameObject SpawnProjectile (int originator, int projectileType, Vector3 position, Quaternion rotation, float speed, int index, float colorize, float pierce, float ricochet, float drunk, float homing, PhotonMessageInfo info) {
    GameObject projectileClone = SpawnManager.LocalSpawn (GetPrefab (projectileType), position, rotation);

	  LaserManager LaserManager = (projectileClone.GetComponent (typeof(LaserManager)) as LaserManager);

	  LaserManager.setSpeed (speed);
	  LaserManager.setChanceToColorize (colorize);
	  LaserManager.setChanceToPierce (pierce);
	  LaserManager.setChanceToRicochet (ricochet);
	  LaserManager.setDrunk (drunk);
    LaserManager.setHoming (homing);
	  LaserManager.setProjectileIndex (index);
	  LaserManager.setOriginator (originator);

	  // Writing by index overwrites any earlier entry with the same index without destroying it.
	  _projectiles [index] = projectileClone; //(Photon Disabled) Dont fire RPC, since some subclasses of ProjectileManager will add fields to the RPC call IE networkduration
    return projectileClone;
  }

  private string GetPrefab(int projectileType) {
    return PrefabContainer.instance.getPayload((PayloadIndex)projectileType);
  }

  /// <summary>
  /// Targets all clients, the master included, so the master's own copy is also removed through the
  /// same path.
  /// </summary>
  public void DestroyProjectileMaster (int index) {
    photonView.RPC ("DestroyProjectile", PhotonTargets.All, index);
  }

  [RPC]
  public void DestroyProjectile (int index) {
    // An unknown index does nothing, so a repeated destroy for the same index is harmless.
    object projectile = null;
    if (_projectiles.ContainsKey (index)) {
      projectile = _projectiles [index];
      Object.Destroy (projectile as Object);
      _projectiles.Remove (index);
    }
  }

  /// <summary>
  /// Returns the index of the most recent master spawn, or -1 before any spawn.
  /// </summary>
  public int GetLastIndex () {
    return _currentProjectileCount - 1;
  }

  public void SetupDiscMaster (int index, Vector3 targetPoint, int originator, Vector3 upVector) {
    photonView.RPC ("SetupDisc", PhotonTargets.All, index, targetPoint, originator, upVector);
  }

  /// <summary>
  /// Quietly skips projectiles without a DiscManager and originators whose view cannot be resolved.
  /// The disc's origin is the originator's weapon slot found under its camera.
  /// </summary>
  [RPC]
  public void SetupDisc (int index, Vector3 targetPoint, int originator, Vector3 upVector) {
    if (!_projectiles.ContainsKey (index)) Debug.Log ("Couldn't find disc to set up!");
    else {
      GameObject projectileClone = _projectiles [index] as GameObject;
      DiscManager discManager = projectileClone.GetComponent (typeof(DiscManager)) as DiscManager;
      if (!discManager) return;

      Transform originatingTransform = PhotonViewHelper.GetTransform (originator);
      if (!originatingTransform) return;

      Transform weaponSlot = (originatingTransform.Find ("Head/Main Camera/WeaponSlot")).transform;

      discManager.setTarget (targetPoint);
      discManager.setOriginator (weaponSlot);
      discManager.setUp (upVector);
    }
  }

  public void ExplodeMissileMaster (int index) {
    photonView.RPC ("ExplodeMissile", PhotonTargets.Others, index); //Tell the missiles on our client to explode too
  }

  [RPC]
  public void ExplodeMissile (int index) {
    // Unknown indices and projectiles without a MissileManager are ignored.
    if (!_projectiles.ContainsKey (index)) return;
    GameObject projectile = _projectiles [index] as GameObject;
    MissileManager missileManager = projectile.GetComponent (typeof(MissileManager)) as MissileManager;
    if (!missileManager) return;
    missileManager.Explode ();
  }

}
