/*
 * Each frame, shows the player inventory's perk point count in lime on this object's Text, or
 * blanks it when the count is zero or below. It does nothing until both the game state machine and
 * an inventory exist.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TempPerkPointsController : MonoBehaviour
{
    private Text _text;
    private InventoryControl _inventory;

    public virtual void OnEnable()
    {
        _text = (Text)GetComponent(typeof(Text));
    }

    public virtual void Update()
    {
        if (!GameStateMachine.instance)
            return;

        _inventory = GameStateMachine.instance.GetInventory();

        if (!_inventory)
            return;

        var points = _inventory.GetPerkPoints();
        string s;

        if (points <= 0)
            s = string.Empty;
        else
            s = "Perk Points:\n<color=lime>" + points + "</color>";

        _text.text = s;
    }
}
