/*
 * Fills one list frame from an item. UpdateSelectedItem stores the item and a shop flag, sets the
 * icon, then rewrites the name and price labels, blanking them when the item is null. SetSelected
 * and UnsetSelected only toggle the highlight frame.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class ScrollableItemFrameController : MonoBehaviour
{
    public SetIconByItem IconSetter;
    public UnityEngine.UI.Text NameText;
    public UnityEngine.UI.Text PriceText;
    public GameObject SelectedFrame;
    private Item _watchedItem;
    private bool _isShopItem;
    public ScrollableItemFrameController()
    {
    }

    public virtual void UpdateSelectedItem(Item newItem, object isShopItem)
    {
        this._watchedItem = newItem;
        // The flag arrives as an object and is unboxed here. It decides whether the price label
        // shows the buy value or the plain value.
        this._isShopItem = RuntimeServices.UnboxBoolean(isShopItem);
        if (_watchedItem != null)
            IconSetter.SetIcon(_watchedItem.getIcon());
        else
            IconSetter.SetIcon((Texture2D)null);
        
        UpdateText();
    }

    private void UpdateText()
    {
        if (_watchedItem == null)
        {
            NameText.text = string.Empty;
            // PriceText is optional, so frames without it only get a name.
            if (PriceText)
                PriceText.text = string.Empty;
        }
        else
        {
            NameText.text = _watchedItem.getName();

            if (PriceText)
            {
                var value = _watchedItem.getValue();
                if (_isShopItem)
                    value = _watchedItem.getBuyValue();
                PriceText.text = "Sells for: " + value;
            }
        }
    }

    public virtual void UnsetSelected()
    {
        SelectedFrame.SetActive(false);
    }

    public virtual void SetSelected()
    {
        SelectedFrame.SetActive(true);
    }
}
