/*
 * Provides static helpers that create GameObjects locally, from a pool, from a Resources path or
 * across the Photon network, plus an instance method that places a building prefab over a
 * rectangle. Awake fills the static instance field by searching the scene, and OnApplicationQuit
 * clears it. The spawn helpers are static and never read it.
 */
using UnityEngine;
public class SpawnManager : Photon.MonoBehaviour
{
    //*******************************************************************
    // FIELDS
    //*******************************************************************

    public static SpawnManager instance;

    //*******************************************************************
    // IMPLEMENTATION (Monobehavior Functions)
    //*******************************************************************

    public virtual void OnApplicationQuit()
    {
        instance = null;
    }
    //---------------------------------
    public virtual void Awake()
	{
        // Stores whatever SpawnManager the scene search returns; when none is found, instance
        // stays null and only a log message is written.
        instance = (SpawnManager)FindObjectOfType(typeof(SpawnManager));
        if(instance == null)
            Debug.Log("Could not locate a SpawnManager object. \n" + "You must have exactly" + " one SpawnManager in the scene.");
    }

    //*******************************************************************
    // IMPLEMENTATION (Other Functions)
    //*******************************************************************

    //SPAWN A POOLED OBJECT
    public static GameObject LocalSpawnPool(GameObject ToSpawn, Vector3 pos, Quaternion rot)
    {
	    ObjectPool.CreatePool(ToSpawn.transform);

        // The pool for this prefab's transform is created before every spawn, and the spawned
        // transform is turned back into its GameObject.
        return ObjectPool.Spawn(ToSpawn.transform, pos, rot).gameObject;	
    }

    //SPAWN AN OBJECT
    public static GameObject LocalSpawn(GameObject ToSpawn, Vector3 pos, Quaternion rot)
    {
        return (GameObject)Instantiate(ToSpawn, pos, rot);
    }

    //SPAWN AN OBJECT
    public static GameObject LocalSpawn(string ToSpawn, Vector3 pos, Quaternion rot)
    {
        // The string is a Resources path; the loaded asset is cast to GameObject and passed to the
        // prefab overload above.
        return LocalSpawn((GameObject)Resources.Load(ToSpawn, typeof(GameObject)), pos, rot);
    }

    public static GameObject NetworkSpawn(string ToSpawn, Vector3 pos, Quaternion rot)
    {
        // Photon creates the object on every client in interest group 0, owned by the calling
        // player.
        return PhotonNetwork.Instantiate(ToSpawn, pos, rot, 0);
    }

    public static GameObject NetworkSpawnScene(string ToSpawn, Vector3 pos, Quaternion rot)
    {
        // Uses group 0 and no instantiation data; a Photon scene object belongs to the room, not
        // to one player.
        return PhotonNetwork.InstantiateSceneObject(ToSpawn, pos, rot, 0, null);
    }

    public virtual BuildingManager SpawnBuilding(string ToSpawn, Rect rect, CustomRandom rng, BuildingID id)
    {
        // The rectangle's 2D centre maps to world X and Z, lifted 0.01 on Y; a rect at (0,0) sized
        // 10 by 20 gives (5, 0.01, 10).
        Vector3 pos = new Vector3(rect.center.x, 0.01f, rect.center.y);

        GameObject building = LocalSpawn(ToSpawn, pos, Quaternion.identity);
        BuildingManager managed = (BuildingManager)building.GetComponent(typeof(BuildingManager));
        managed.setID(id);

        managed.CreateRectBuildingGeometry(rect, rng);

        return managed;
    }
}
