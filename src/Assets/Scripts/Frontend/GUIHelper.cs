/*
 * Draws item tooltips and the held item's icon beside the mouse with Unity's immediate-mode GUI,
 * and builds a text summary of the player's stats. The drawing routines use GUILayout, so they
 * only work when called from an OnGUI pass. Each one tints its box through TintByRarity, which
 * maps an item, a tooltip string or a rarity to a color and uses a colorblind palette when a
 * stored preference is set. Each one also converts the mouse position to GUI coordinates and
 * passes its box rectangle through ClampToScreen. GetStatsText reads the save handle from
 * PlayerPrefs and queries the inventory for the rest.
 */
using UnityEngine;
using InControl;
using UnityScript.Lang;
using System.Linq;

public static class GUIHelper
{
	/// <summary>
	/// Moves the rect without resizing it so it stays on screen; for example, a 200-wide rect at x
	/// 1200 on a 1280-wide screen ends up at x 1080.
	/// </summary>
	public static Rect ClampToScreen(Rect r) {
		r.x = Mathf.Clamp(r.x, 0, Screen.width - r.width);
		r.y = Mathf.Clamp(r.y, 0, Screen.height - r.height);
		return r;
	}
	
	/// <summary>
	/// A null item gives default(Color), which is transparent black, not the cyan fallback the
	/// other overloads use.
	/// </summary>
	public static Color TintByRarity(Item item) {
		if (item != null)
			return TintByRarity(item.getRarity());
		else
			return default(Color);
	}

	/// <summary>
	/// Searches the tooltip text for rarity names in this fixed order, and the first name found
	/// wins. The match is case-sensitive, so "Uncommon" does not match "Common". A null tooltip
	/// throws at the first Contains call.
	/// </summary>
	public static Color TintByRarity(string tooltip)
	{		
		if (tooltip.Contains(RarityType.Common.ToString()))
			return TintByRarity(RarityType.Common);
		if (tooltip.Contains(RarityType.Uncommon.ToString()))
			return TintByRarity(RarityType.Uncommon);
		if (tooltip.Contains(RarityType.Rare.ToString()))
			return TintByRarity(RarityType.Rare);
		if (tooltip.Contains(RarityType.Epic.ToString()))
			return TintByRarity(RarityType.Epic);
        if (tooltip.Contains(RarityType.Unique.ToString()))
            return TintByRarity(RarityType.Unique);
        // The text names no rarity.
        return Color.cyan;
	}
    public static Color TintByRarity(RarityType rarity)
    {
        // The preference is read on every call, so switching colorblind mode takes effect on the
        // next drawn frame.
        bool colorblind = PlayerPrefsX.GetBool("Colorblind Mode", false);
        switch (rarity)
        {
            case RarityType.Common:
                return colorblind ? new Color(1f, 1f, 1f) : Color.green;
            case RarityType.Uncommon:
                return colorblind ? new Color(0.05f, 1f, 0f) : new Color(0.05f, 0.29f, 1f);
            case RarityType.Rare:
                return colorblind ? new Color(0f, 0f, 1f) : Color.yellow;
            // Epic and Unique use the same color in both modes.
            case RarityType.Epic:
                return new Color(0.9f, 0.34f, 0f);
            case RarityType.Unique:
                return new Color(0.95f, 0f, 1f);
        }
        return Color.cyan;
    }
	
	/// <summary>
	/// Passes an empty compare string, so only the last branch of DisplayToolTips draws.
	/// </summary>
	public static void DisplayToolTip(string tooltip) {
		DisplayToolTips(tooltip, string.Empty);
	}
	/// <summary>
	/// Draws up to two 200x325 boxes: the grabbed item's tooltip labelled "Grabbed:", and the
	/// hovered one. Nothing is drawn when both strings are empty.
	/// </summary>
	public static void DisplayToolTips(string _toolTip, string _compareToolTip) {
        // if both tooltips are valid
        if (_toolTip != string.Empty && _compareToolTip != string.Empty) {
            GUI.depth = 0;

            GUI.backgroundColor = GUIHelper.TintByRarity(_compareToolTip);
            // Subtracting from Screen.height converts Input's bottom-left origin to the GUI's
            // top-left origin. This box sits 10 px right of the cursor and the hovered box sits at
            // 210, just past this box's 200 px width.
            Rect drawRect0 = new Rect(Input.mousePosition.x + 10, Screen.height - Input.mousePosition.y, 200, 325);
            // The two boxes are clamped separately. With a 1000-wide screen and the mouse at x
            // 900, both boxes clamp to x 800 and overlap.
            drawRect0 = GUIHelper.ClampToScreen(drawRect0);
            GUILayout.BeginArea(drawRect0);
            GUILayout.Box("Grabbed:\n" + _compareToolTip);
            GUILayout.EndArea();

            GUI.depth = 0;

            GUI.backgroundColor = GUIHelper.TintByRarity(_toolTip);
            Rect drawRect1 = new Rect(Input.mousePosition.x + 210, Screen.height - Input.mousePosition.y, 200, 325);
            drawRect1 = GUIHelper.ClampToScreen(drawRect1);
            GUILayout.BeginArea(drawRect1);
            GUILayout.Box(_toolTip);
            GUILayout.EndArea();
        } 
        // if the compare tooltip isn't empty, draw it
        else if (_toolTip == string.Empty && _compareToolTip != string.Empty) {
            GUI.depth = 0;
            GUI.backgroundColor = GUIHelper.TintByRarity(_compareToolTip);
            Rect drawRect1 = new Rect(Input.mousePosition.x + 10, Screen.height - Input.mousePosition.y, 200, 325);
            drawRect1 = GUIHelper.ClampToScreen(drawRect1);
            GUILayout.BeginArea(drawRect1);
            GUILayout.Box("Grabbed:\n" + _compareToolTip);
            GUILayout.EndArea();
        } 
        // if the base tooltip isn't empty, draw it
        else if (_toolTip != string.Empty && _compareToolTip == string.Empty) {
            GUI.depth = 0;
            GUI.backgroundColor = GUIHelper.TintByRarity(_toolTip);
            Rect drawRect0 = new Rect(Input.mousePosition.x + 10, Screen.height - Input.mousePosition.y, 200, 325);
            drawRect0 = GUIHelper.ClampToScreen(drawRect0);
            GUILayout.BeginArea(drawRect0);
            GUILayout.Box(_toolTip);
            GUILayout.EndArea();
        }
	}
	/// <summary>
	/// Centers a 45 px square on the cursor by subtracting half the width from each coordinate, and
	/// draws the item's icon in it.
	/// </summary>
	public static void DisplayPickedUpItem(Item item) {
		if (item == null)
				return;
			int width = 45;
			GUI.depth = 0; 
			GUI.backgroundColor = GUIHelper.TintByRarity(item);
			Rect drawRect = new Rect(Input.mousePosition.x - width * 0.5f, Screen.height - Input.mousePosition.y - width * 0.5f, width, width);
			drawRect = GUIHelper.ClampToScreen(drawRect);
			GUILayout.BeginArea(drawRect);
			GUILayout.Box((item.getIcon()));
			GUILayout.EndArea();
	}
	public static string GetStatsText(InventoryControl inventory) {
		// The handle is stored under a key made of the current save name followed by "SaveName".
		string curSave = PlayerPrefs.GetString("CurrentSave", string.Empty);
		string handle = PlayerPrefs.GetString(curSave + "SaveName", string.Empty);
		string displayedStats = "Handle: " + handle + "\n";
		if(inventory.IsCheater())
			displayedStats += "<color=red>[Cheater]</color>\n";
		displayedStats += "Level: " + inventory.GetLevel() + "\n";
		displayedStats += "Highest Server Hacked: " + inventory.GetHighestServerHacked() + "\n";
		// The first equipment slot chooses the stats shown: that item's affix totals if it is set,
		// or otherwise the item-less GetAffixTotal overload.
		Item itemToDrawStatsFor = inventory.Equipment[0];
		if (itemToDrawStatsFor != null) {
			float dp = itemToDrawStatsFor.getDPSFinal();
			if (dp > 0){
				displayedStats += "Left Click DPS: " + dp + "\n";
				// Building this text has a side effect. Every call with DPS above 9000 calls
				// Achieve again.
				if (dp > 9000)
					AchievementManager.instance.Achieve(AchievementIndex.Impossible);
			}
		} else
			displayedStats += "Equip an Item to Left Click to see stats here!" + "\n";
		
		displayedStats += "Max RAM: " + inventory.GetMaxRAM() + "\n";
		displayedStats += "RAM Regenerated Per Second: " + inventory.GetRAMPerSecond() + "\n";
		displayedStats += "Servers remaining: " + BuildingStatistics.instance.GetBuildingsRemaining() + "\n";
		displayedStats += "\n";
		if (itemToDrawStatsFor != null)
			displayedStats += "Left Click Item Stats:" + "\n";
		else
			displayedStats += "Total Stats from Items & Talents:" + "\n";
		// Walks every Affix enum value and lists only the non-zero totals.
		foreach (Affix affix in global::System.Enum.GetValues(typeof(Affix))) {
			float val = 0f;
			if (itemToDrawStatsFor != null)
				val = inventory.GetAffixTotal(affix, itemToDrawStatsFor);
			else
				val = inventory.GetAffixTotal(affix);
			if (val != 0)
				displayedStats += ItemGenerator.GetAffixTooltip(affix, val) + "\n";
		}
		return displayedStats;
	}
}
