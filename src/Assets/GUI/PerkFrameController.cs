/*
 * Shows one perk on the perk screen: its name, tooltip and icon are filled in on enable, and a
 * highlight frame is switched on or off every frame from the player's inventory. TryBuyPerk opens
 * the shared confirmation panel for this perk only when the player has a perk point and does not
 * own the perk yet.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class PerkFrameController : MonoBehaviour
{
    public Affix ThisPerk;
    public Text NameText;
    public Text DescriptionText;
    public Image PerkIcon;
    public GameObject ActiveFrame;
    private InventoryControl _inventory;

    public virtual void Awake()
    {
        // Runs the enable-time setup so the texts and icon are filled in before the first display.
        OnEnable();
    }

    public virtual void OnEnable()
    {
        if (GameStateMachine.instance)
            _inventory = GameStateMachine.instance.GetInventory();

        UpdateNameAndDescription();
    }

    public virtual void Update()
    {
        UpdateActiveFrame();
    }

    public virtual void UpdateNameAndDescription()
    {
        NameText.text = ItemGenerator.GetPerkName(ThisPerk);
        DescriptionText.text = ItemGenerator.GetAffixTooltip(ThisPerk, -1);
        SetIcon();
    }

    public virtual void UpdateActiveFrame()
    {
        if (!_inventory)
            return;

        if (_inventory.GetPerk(ThisPerk) > 0)
            ActiveFrame.SetActive(true);
        else
            ActiveFrame.SetActive(false);
    }

    public virtual void TryBuyPerk()
    {
        if (!_inventory)
            return;

        if (_inventory.GetPerkPoints() < 1)
            return;

        // Owned perks cannot be bought again. No points are spent here; the confirmation panel
        // only receives the perk.
        if (_inventory.GetPerk(ThisPerk) > 0)
            return;

        ((PerkConfirmationUGUI)GUISelector.instance.PerkConfirmationGUI.gameObject.GetComponent(typeof(PerkConfirmationUGUI))).Setup(ThisPerk);
        GUISelector.instance.OpenPerkConfirmation();
    }

    public virtual void SetIcon()
    {
        if (!PerkIcon)
            PerkIcon = (Image) GetComponent(typeof(Image));

        if (ThisPerk == Affix.NULL_AFFIX)
            PerkIcon.enabled = false;
        else
        {
            var icon = ItemGenerator.GetPerkIcon(ThisPerk);
            // Builds a new Sprite only when the texture has changed, so repeated calls don't
            // allocate one each time.
            if (!PerkIcon.sprite || PerkIcon.sprite.texture != icon)
                PerkIcon.sprite = Sprite.Create(icon, new Rect(0, 0, icon.width, icon.height), new Vector2(0.5f, 0.5f));
            PerkIcon.enabled = true;
        }
    }
}
