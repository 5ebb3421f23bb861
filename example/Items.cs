// The world's parts for items: the ability container the item classes read, the store window (ShopGUI),
// the loot cube a dropped item becomes, and the controller's inventory and shop panels (item list, equipment wheel,
// item frames, stats). Blank art: icons are named textures, the wheel's slots coloured images.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Requires the scene to already have a HUD, a PrefabContainer and a GUISelector.
	/// </summary>
	static partial void WorldItems()
	{
		var abilities = Add<AbilityContainer>(Obj("AbilityContainer", null));
		// Icons and particle names are read by the same index, so both arrays keep one order of
		// six. "Mine" and "SpiderMine" name the prefabs built in WorldCombat.
		abilities.AbilityIcons = Array.ConvertAll(new[] { "Heal", "Sprint", "Mine", "SpiderMine", "InstantHeal", "EMP" }, n => new Texture2D(64, 64) { name = n });
		abilities.AbilityParticles = new[] { "HealParticles", "SprintParticles", "Mine", "SpiderMine", "InstantHeal", "EMP" };
		Add<ShopGUI>(GameObject.Find("HUD"));
		((PrefabContainer)UnityEngine.Object.FindObjectOfType(typeof(PrefabContainer))).Icons[0].name = "empty"; // the empty slot's frame
		var sel = (GUISelector)UnityEngine.Object.FindObjectOfType(typeof(GUISelector)); // not GUISelector.instance: until the new one wakes, it is the last world's
		// the controller's inventory: the item list on the left, the equipment wheel, the selected and equipped item, stats
		var inv = sel.ControllerInventory.transform;
		var gui = Add<ControllerInventoryGUI>(inv.gameObject);
		gui.InventoryList = ItemList<InventoryListGUIController>(inv, gui);
		gui.ListScroller = Add<ScrollWithLeftStick>(inv.gameObject);
		gui.ListScroller.InventoryList = gui.InventoryList;
		var wheel = Obj("Equipment", inv, typeof(RectTransform));
		var selector = Add<SelectWithLeftStickAngle>(wheel);
		selector.ControllerInventoryGUI = gui;
		selector.SelectThing = Label(wheel.transform, "Hint", "Pick a slot with the left stick");
		// One wheel frame per EquipmentSlot value, in enum order.
		var slots = (EquipmentSlot[])Enum.GetValues(typeof(EquipmentSlot));
		selector.ObjectsToSelect = Array.ConvertAll(slots, s =>
		{
			var go = Obj("Slot " + s, wheel.transform, typeof(RectTransform), typeof(Image));
			var frame = Add<EquipmentFrameController>(go);
			frame.Slot = s;
			Add<SetTextByInventorySlot>(Label(go.transform, "Key", "").gameObject).EquipmentSlot = s;
			frame.IconSetter = Add<SetIconByInventorySlot>(Obj("Icon", go.transform, typeof(RectTransform), typeof(Image)));
			frame.NameText = Label(go.transform, "Name", "");
			return go;
		});
		gui.EquipmentSelector = selector;
		gui.SelectedItemFrame = ItemFrame(inv, "Selected Item");
		gui.CompareItemFrame = ItemFrame(inv, "Equipped Item");
		Add<StatsTextController>(Label(inv, "Stats", "").gameObject);

		// the controller's shop: buy, sell and buy back tabs over one list (the triggers or X/Y switch tabs)
		var shop = sel.ShopMenuGUI.transform;
		var shopGui = Add<ShopUGUI>(shop.gameObject);
		var title = Label(shop, "Tab", "");
		// ShopUGUI is passed where a ControllerInventoryGUI is expected.
		var list = ItemList<ShopInventoryListGUIController>(shop, shopGui);
		list.TitleText = title;
		shopGui.InventoryList = list;
		shopGui.ListScroller = Add<ScrollWithLeftStick>(shop.gameObject);
		shopGui.ListScroller.InventoryList = list;
		shopGui.SelectedItemFrame = ItemFrame(shop, "Selected Item");
		shopGui.CompareItemFrame = ItemFrame(shop, "Equipped Item");
		// A second "Tab" label, this one inside the selected item frame.
		list.CompareTitleText = Label(shopGui.SelectedItemFrame.transform, "Tab", "");
		Add<ChangeShopState>(shop.gameObject).ShopInventory = list;
	}

	// A list of five rows (what the controller scrolls through), each an icon, a name, a price and a selection mark.
	static T ItemList<T>(Transform parent, ControllerInventoryGUI gui) where T : InventoryListGUIController
	{
		var go = Obj("Items", parent, typeof(RectTransform));
		var list = Add<T>(go);
		list.ControllerInventoryGUI = gui;
		// Fixed at five rows; the list scrolls items through them.
		list.Frames = new ScrollableItemFrameController[5];
		for (int i = 0; i < 5; i++)
		{
			var row = Add<ScrollableItemFrameController>(Obj("Row " + i, go.transform, typeof(RectTransform)));
			row.SelectedFrame = Label(row.transform, "Selected", ">").gameObject;
			row.IconSetter = Add<SetIconByItem>(Obj("Icon", row.transform, typeof(RectTransform), typeof(Image)));
			row.NameText = Label(row.transform, "Name", "");
			row.PriceText = Label(row.transform, "Price", "");
			list.Frames[i] = row;
		}
		return list;
	}

	/// <summary>
	/// A frame showing one item's icon, name and description.
	/// </summary>
	static ItemFrameController ItemFrame(Transform parent, string name)
	{
		var frame = Add<ItemFrameController>(Obj(name, parent, typeof(RectTransform)));
		frame.IconSetter = Add<SetIconByItem>(Obj("Icon", frame.transform, typeof(RectTransform), typeof(Image)));
		frame.NameText = Label(frame.transform, "Name", "");
		frame.DescriptionText = Label(frame.transform, "Description", "");
		return frame;
	}
}
