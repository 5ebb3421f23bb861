/*
 * Shows an item's name, tooltip and icon in three UI elements, with fallbacks for a null item.
 */
using UnityEngine;

using UnityEngine.UI;

[System.Serializable]
public class ItemFrameController : MonoBehaviour 
{
	public SetIconByItem IconSetter;
	public Text NameText;
	public Text DescriptionText;

	Item _item;

	public virtual void UpdateSelectedItem (Item newItem, bool useSalePrice)
	{
		_item = newItem;
		
		// These values stay in place for a null item: "No Item", empty text and no icon.
		string name = "No Item";
		string description = string.Empty;
		Texture2D mainTexture = null;

		if (_item != null)
		{
			name = _item.getName ();
			description = _item.ToolTip ();
			// The selling tooltip replaces the normal one.
			if (useSalePrice)
				description = _item.GetSellingTooltip();
			mainTexture = _item.getIcon ();
		}
		
		NameText.text = name;
		DescriptionText.text = description;
		IconSetter.SetIcon (mainTexture);
	}
}
