/*
 * Spins the object by Rotation degrees per second on each axis, advancing by fixedDeltaTime in
 * every physics step.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
[Serializable]
public class RotateContinuous : MonoBehaviour
{
    public Vector3 Rotation;
    public RotateContinuous()
    {
        Rotation = Vector3.zero;
    }
    public virtual void FixedUpdate()
    {
        transform.Rotate(Rotation * Time.fixedDeltaTime);
    }
}
