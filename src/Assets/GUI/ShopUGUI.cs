/*
 * On each enable, clears the UI selection, returns to item selection and refreshes the list.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[Serializable]
public class ShopUGUI : ControllerInventoryGUI
{
    public override void OnEnable()
    {
        EventSystem.current.SetSelectedGameObject(null);
        SetState(ControllerInventoryGUIState.ItemSelect);
        UpdateInventoryList();
    }
}
