/*
 * Polls each frame until the game state machine offers a UI camera, hands that camera to the
 * sibling Canvas, then removes this component so the polling stops.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class SetupCamera : MonoBehaviour
{
    public SetupCamera()
    {
    }

    public virtual void Update()
    {
        if (GameStateMachine.instance && GameStateMachine.instance.GetUICamera())
        {
            var uiCamera = GameStateMachine.instance.GetUICamera();
            var canvas = GetComponent(typeof (Canvas)) as Canvas;
            // ReSharper disable once PossibleNullReferenceException
            canvas.worldCamera = uiCamera;
            Destroy(this);
        }
    }
}
