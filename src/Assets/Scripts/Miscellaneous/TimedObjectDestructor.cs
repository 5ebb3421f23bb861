/*
 * Calls DestroyNow timeOut seconds after the object wakes or is enabled, and disabling it cancels
 * the pending call. DestroyNow can detach the children so they outlive the object, then either
 * returns it to ObjectPool or destroys it, depending on pool.
 */
using UnityEngine;

public class TimedObjectDestructor : MonoBehaviour
{
    public float timeOut = 1f;
    public bool detachChildren = false;
    public bool pool = false;
    
    public TimedObjectDestructor()
    {
    
    }
    
    public virtual void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }
    
    public virtual void OnEnable()
    {
        Invoke("DestroyNow", timeOut);
    }
    
    public virtual void OnDisable()
    {
        // Cancels every pending Invoke on this component.
        CancelInvoke();
    }
    
    public virtual void DestroyNow()
    {
        if(detachChildren)
        {
            transform.DetachChildren();
        }
        
        if(pool)
            ObjectPool.Recycle(transform);
        else
            DestroyObject(gameObject);
    }
    
}
