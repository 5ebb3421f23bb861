/*
 * Each frame, shows on the sibling Text the name of the item the current inventory holds in one
 * chosen equipment slot. Until the game state machine and its inventory exist, the text is left as
 * it is.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

[Serializable]
public class SetTextByInventorySlot : MonoBehaviour
{
    public EquipmentSlot EquipmentSlot;
    private UnityEngine.UI.Text _text;
    public SetTextByInventorySlot()
    {
        this.EquipmentSlot = EquipmentSlot.LeftClick;
    }

    public virtual void Start()
    {
        _text = GetComponent(typeof(UnityEngine.UI.Text)) as UnityEngine.UI.Text;
    }

    public virtual void Update()
    {
        if (!GameStateMachine.instance)
            return;

        var inventory = GameStateMachine.instance.GetInventory();
        if (!inventory) 
            return;

        _text.text = inventory.GetEquipmentSlotName(EquipmentSlot);
    }
}
