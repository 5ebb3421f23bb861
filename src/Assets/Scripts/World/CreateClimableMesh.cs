/*
 * At start, copies this object's MeshCollider mesh into a convex, Hackable trigger child on the
 * EnemySensors layer, sized from the collider bounds, adds a ClimableTrigger to it, then removes
 * this script; the collider here must be a MeshCollider.
 */
using UnityEngine;

[System.Serializable]
public class CreateClimableMesh : MonoBehaviour
{

    public virtual void Start()
    {
        Collider thisCollider = (GetComponent(typeof(Collider)) as Collider);
        Vector3 venterpos = thisCollider.bounds.center;
        venterpos.y -= 0.25f;
        Vector3 scalefactor = thisCollider.bounds.size;
        scalefactor.y *= 0.5f;
        scalefactor += new Vector3(0.75f, -0.25f, 0.75f);
        Vector3 meshSize = (thisCollider as MeshCollider).sharedMesh.bounds.size;
        // Divides the wanted world size by the mesh's own size, because the trigger reuses that
        // mesh; e.g. bounds (4,10,4) and mesh (2,5,2) give (4.75,4.75,4.75) wanted and scale
        // (2.375,0.95,2.375).
        scalefactor = new Vector3(scalefactor.x / meshSize.x, scalefactor.y / meshSize.y, scalefactor.z / meshSize.z);

        GameObject gStair = new GameObject("ClimableTrigger");
        gStair.transform.position = venterpos;
        gStair.transform.localScale = scalefactor;
        gStair.tag = "Hackable";
        gStair.layer = LayerMask.NameToLayer("EnemySensors");
        gStair.isStatic = true;
        MeshCollider stairCollider = (gStair.AddComponent(typeof(MeshCollider)) as MeshCollider);
        stairCollider.convex = true;
        stairCollider.isTrigger = true;
        stairCollider.sharedMesh = (thisCollider as MeshCollider).sharedMesh;
        gStair.transform.parent = transform;
        gStair.AddComponent(typeof(ClimableTrigger));
        Destroy(this);
    }
}
