/*
 * For each prefab in the list, Awake creates one at the origin only if no object with that
 * prefab's name exists yet. The clone is renamed to the prefab's name, dropping Unity's "(Clone)"
 * suffix, so that this same check finds it on later scene loads and it is not created twice.
 */
using UnityEngine;

public class SpawnSceneObjects : MonoBehaviour
{
    public GameObject[] MainMenuObjectsToInstantiate;
    
    
    public virtual void Awake()
    {
        for(int i=0; i < MainMenuObjectsToInstantiate.Length; i++)
        {
            if(!GameObject.Find(MainMenuObjectsToInstantiate[i].name))
            {
                GameObject go = (GameObject)Instantiate(MainMenuObjectsToInstantiate[i],
                                                      Vector3.zero,
                                                      Quaternion.identity);
                                                      
                go.name = MainMenuObjectsToInstantiate[i].name;
            }
        }
    }
    
    
}
