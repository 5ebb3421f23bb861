using Photon;
using UnityEngine;

[System.Serializable]
public class PlayerListManager : Photon.MonoBehaviour {
  [System.NonSerialized]
  public static PlayerListManager instance;

  //This is a master object that we can call functions on when we dont know who is talking to us
  //This is mostly to help consistency and avoid errors when scripts can't immediately be matched together
  public void Awake () {
    instance = this;

    if (instance == null) Debug.Log ("Could not locate a PlayerListManager object. \n" + "You must have exactly one PlayerListManager in the scene.");
  }

  public void OnApplicationQuit () {
    instance = null;
  }

  public Transform GetOtherPlayer (string name) {
    foreach (Transform old in transform) {
      if (old == GameStateMachine.instance.GetPlayer ()) continue;
      if (old.name == name) return old; //Search in our children for players other than our local player with the same name
    }
    return null;
  }
}
