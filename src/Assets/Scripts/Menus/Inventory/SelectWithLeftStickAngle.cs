/*
 * Picks one of a ring of equipment frames by the angle of the menu-movement stick and tells
 * ControllerInventoryGUI which equipment slot that frame holds. Each frame, unless paused, a stick
 * pushed past 0.5 on either axis maps to a frame index and recolors the frames. ConfirmSelection
 * pauses this and fixes the highlight, and DefaultColors resumes it.
 */
using System;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UnityScript.Lang;

[Serializable]
public class SelectWithLeftStickAngle : MonoBehaviour
{
    public GameObject[] ObjectsToSelect;
    public ControllerInventoryGUI ControllerInventoryGUI;
    public UnityEngine.UI.Text SelectThing;
    private bool _pauseInput;
    private int _currentIndex;

    public SelectWithLeftStickAngle()
    {
        _currentIndex = 4;
    }

    public virtual void Update()
    {
        if (!_pauseInput)
            UpdateSelected();
    }

    public virtual void UpdateSelected()
    {
        if(ObjectsToSelect.Length == 0)
        {
            Debug.Log("No selectable objects");
            return;
        }

        float x = ControlManager.instance.actions.MenuMovement.X;
        float y = ControlManager.instance.actions.MenuMovement.Y;
        // Inside the dead zone the previous selection stays, so releasing the stick does not reset
        // it.
        if (Mathf.Abs(x) <= 0.5f && Mathf.Abs(y) <= 0.5f )
            return;

        float leftStickAngle = GetLeftStickAngle();
        // The circle is split into equal sectors. With four frames and the stick straight up, the
        // angle is 100 degrees after the offset, and floor(100 * 4 / 360) = 1. The angle never
        // reaches 360, so the index stays below the array length.
        _currentIndex = (int)Mathf.Floor(leftStickAngle * ObjectsToSelect.Length / 360);
        EquipmentSlot slot = ((EquipmentFrameController)ObjectsToSelect[_currentIndex].GetComponent(typeof(EquipmentFrameController))).GetSelectedSlot();
        this.ControllerInventoryGUI.UpdateSelectedEquipmentSlot((int)slot);

        DefaultColors();
    }

    public virtual void DefaultColors()
    {
        // Besides setting the colors, this clears the pause, so calling it from outside resumes
        // stick selection.
        _pauseInput = false;
        for (var i = 0; i < ObjectsToSelect.Length; i++)
        {
            if (i == _currentIndex)
                ((Image)ObjectsToSelect[i].GetComponent(typeof(Image))).color = new Color(0.91f, 0.21f, 1f, 0.32f);
            else
                ((Image)ObjectsToSelect[i].GetComponent(typeof(Image))).color = new Color(0f, 0.73f, 0.85f, 0.65f);
        }

        SelectThing.enabled = true;
    }

    public virtual void ConfirmSelection()
    {
        _pauseInput = true;
        for (var i = 0; i < ObjectsToSelect.Length; i++)
        {
            if (i == _currentIndex)
                ((Image)ObjectsToSelect[i].GetComponent(typeof(Image))).color = new Color(1f, 0.3f, 1, 0.65f);
            else
                ((Image)ObjectsToSelect[i].GetComponent(typeof(Image))).color = new Color(0f, 0.73f, .85f, 0.45f);
        }

        SelectThing.enabled = false;
    }

    private float GetLeftStickAngle()
    {
        if (InputManager.ActiveDevice == null)
            return 0;

        float x =ControlManager.instance.actions.MenuMovement.X;
        float y      = ControlManager.instance.actions.MenuMovement.Y;
        float result = Mathf.Atan2(y, x) * Mathf.Rad2Deg;

        result += 10; // We want to start in the middle of the left side box.


        // Atan2 gives (-180, 180], so after the offset negative angles wrap into 0..360. The clamp
        // then keeps the result at most 359.
        if (result < 0)
            result += 360;
        result = Mathf.Clamp(result, 0, 359);

        return result;
    }

    public virtual void UpdateAllSlots()
    {
        for (var i = 0; i < ObjectsToSelect.Length; i++)
        {
            ((EquipmentFrameController) ObjectsToSelect[i].GetComponent(typeof (EquipmentFrameController))).LoadContent();
        }
    }
}
