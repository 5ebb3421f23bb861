/*
 * Shows an item icon on this object's Image. The icon comes from one equipment slot, or from one
 * main-inventory slot when InventorySlotToWatch is zero or more. UpdateIcon runs on enable and
 * after either setter changes the watched slot; it reads the inventory through GameStateMachine
 * and passes the item's icon, or null, to SetIcon. SetIcon hides the Image when there is no icon
 * and otherwise shows a sprite built from the texture.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class SetIconByInventorySlot : MonoBehaviour
{
    public EquipmentSlot EquipmentSlotToWatch = EquipmentSlot.LeftClick;
    public int InventorySlotToWatch = -1;
    private bool _dontWatchASlotJustUseThisDamnedIcon;
    private Image _image;

    public virtual void Awake()
    {
        _image = (Image)GetComponent(typeof(Image));
    }

    public virtual void OnEnable()
    {
        UpdateIcon();
    }

    public virtual void UpdateIcon()
    {
        if (!(GameStateMachine.instance) || !(PrefabContainer.instance))
        {
            return;
        }

        var inventory = GameStateMachine.instance.GetInventory();

        if (!(inventory))
        {
            return;
        }

        Item newItem = null;

        // The equipment slot is read first and replaced by the inventory slot when its index is
        // not negative; -1 means "watch equipment".
        newItem = inventory.Equipment[((int)(EquipmentSlotToWatch))];

        if (InventorySlotToWatch >= 0)
        {
            newItem = inventory.MainInventory[InventorySlotToWatch];
        }

        Texture2D icon = null;

        if ((newItem != null))
        {
            icon = newItem.getIcon();
        }

        SetIcon(icon);
    }

    public virtual void SetIcon(Texture2D icon)
    {
        // The Image is looked up again in case SetIcon runs before Awake.
        if (!(_image))
        {
            _image = (Image)GetComponent(typeof(Image));
        }

        if (!(icon))
        {
            _image.enabled = false;
        }
        else
        {
            _image.enabled = true;
            // A new sprite is created only when the texture changes, so repeated updates with the
            // same item reuse the existing sprite.
            if (!_image.sprite || _image.sprite.texture != icon)
                _image.sprite = Sprite.Create(icon, new Rect(0 ,0, icon.width, icon.height), new Vector2(0.5f, 0.5f));
        }
    }

    public virtual void SetEquipmentSlotToWatch(int slot)
    {
        EquipmentSlotToWatch = ((EquipmentSlot)(slot));
        // Resetting to -1 makes UpdateIcon use the equipment slot again.
        InventorySlotToWatch = -1;
        UpdateIcon();
    }

    public virtual void SetInventorySlotToWatch(int slot)
    {

        // A negative slot only hides the icon and keeps the old index, so a later UpdateIcon shows
        // that previous slot again.
        if ((slot >= 0))
        {
            InventorySlotToWatch = slot;
            UpdateIcon();
        }
        else
        {
            SetIcon(null);
        }
    }
    
    public virtual void Main()
    {
    }
}
