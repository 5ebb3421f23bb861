/*
 * At start, spawns an invisible Hackable trigger box on the EnemySensors layer covering this
 * object's collider bounds, one unit wider in x and z and a quarter unit lower, parents it here,
 * then destroys this script.
 */
using UnityEngine;

[System.Serializable]
public class CreateClimableBox : MonoBehaviour {

    public virtual void Start()
    {
        Collider thisCollider = (GetComponent(typeof(Collider)) as Collider);
        Vector3 venterpos = thisCollider.bounds.center;
        venterpos.y -= 0.25f;
        Vector3 vscalefactor = thisCollider.bounds.size;
        vscalefactor += new Vector3(1, 0, 1);

        //create the invisible box
        GameObject gStair = new GameObject("ClimableTrigger");
        gStair.tag = "Hackable";
        gStair.transform.position = venterpos;
        gStair.transform.localScale = vscalefactor;
        gStair.layer = LayerMask.NameToLayer("EnemySensors");
        gStair.isStatic = true;
        //add the collider
        BoxCollider stairCollider = (gStair.AddComponent(typeof(BoxCollider)) as BoxCollider);
        stairCollider.isTrigger = true;
        //make it a child
        gStair.transform.parent = transform;
        // Added after parenting, so ClimableTrigger's Awake, which runs on AddComponent, takes
        // this object as the thing to climb.
        gStair.AddComponent(typeof(ClimableTrigger));
        Destroy(this);
    }
}
