/*
 * An empty component with no fields or behaviour, so attaching it adds nothing at runtime.
 */
using System;
using UnityEngine;

[Serializable]
public class ChangeMaterialBasedOnReflections : MonoBehaviour
{
}
