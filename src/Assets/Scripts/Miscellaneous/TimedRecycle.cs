/*
 * Destroys its object timeOut seconds after Awake, first detaching the children when asked so they
 * outlive it.
 */
using UnityEngine;

public class TimedRecycle : MonoBehaviour
{
    public float timeOut = 1f;
    public bool detachChildren = false;
    
    public TimedRecycle()
    {
        
    }
    
    public virtual void Awake()
    {
        Invoke("DestroyNow", timeOut);
    }
    
    public virtual void DestroyNow()
    {
        if(detachChildren)
        {
            transform.DetachChildren();
        }
        
        DestroyObject(gameObject);
    }
}
