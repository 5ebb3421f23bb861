/*
 * Steps the inventory list selection up or down from the vertical menu-movement axis, at most once
 * per quarter second and only while unpaused. It starts paused, so UnpauseInput must be called
 * before the stick has any effect.
 */
using System;
using InControl;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[Serializable]
public class ScrollWithLeftStick : MonoBehaviour
{
    public InventoryListGUIController InventoryList;
    private bool _pauseInput;
    private float _nextSelectTime;
    public ScrollWithLeftStick()
    {
        _pauseInput = true;
    }

    public virtual void Update()
    {
        if(!_pauseInput)
            SelectFromInput();
    }

    private void SelectFromInput()
    {
        // don't retrigger too quickly
        if (Time.realtimeSinceStartup < _nextSelectTime)
            return;

        float y = ControlManager.instance.actions.MenuMovement.Y;

        if (y > 0.1f)
        {
            InventoryList.TrySelectUp();
            _nextSelectTime = Time.realtimeSinceStartup + 0.25f;
            return;
        }
        if (y < -0.1f)
        {
            InventoryList.TrySelectDown();
            _nextSelectTime = Time.realtimeSinceStartup + 0.25f;
            return;
        }
    }

    public virtual void PauseInput()
    {
        _pauseInput = true;
    }

    public virtual void UnpauseInput()
    {
        _pauseInput = false;
    }
}
