using System;
using UnityEngine;
using UnityEngine.UI;

// The popup that asks before a perk point is spent on the perk picked in the talents screen; either way it returns there.
[Serializable]
public class PerkConfirmationUGUI : MonoBehaviour
{
	public Text NameText;
	public Text DescriptionText;
	private Affix _perk = Affix.NULL_AFFIX;

	public virtual void Setup(Affix perk)
	{
		_perk = perk;
		if (NameText)
			NameText.text = ItemGenerator.GetPerkName(perk);
		if (DescriptionText)
			DescriptionText.text = ItemGenerator.GetAffixTooltip(perk, -1);
	}

	public virtual void Update()
	{
		if (ControlManager.instance && ControlManager.instance.actions.Back.WasPressed)
			Cancel();
	}

	public virtual void Confirm()
	{
		InventoryControl inventory = GameStateMachine.instance ? GameStateMachine.instance.GetInventory() : null;
		if (inventory && inventory.GetPerkPoints() >= 1 && !inventory.HasPerk(_perk))
		{
			inventory.AddPerk(_perk, 1); // a perk is a flag; its strength is ItemGenerator.GetPerkValue
			inventory.SetPerkPoints(inventory.GetPerkPoints() - 1);
			PlayerSaveManager.instance.SaveGameNoReset();
		}
		Cancel();
	}

	public virtual void Cancel()
	{
		GUISelector.instance.OpenPanel(GUISelector.instance.TalentsGUI);
	}
}
