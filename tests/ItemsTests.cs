// Items from the tables, the inventory, the store, driven through the example.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ItemsTests
{
	// In the seeded city past the tutorial, with checks of the world (Action steps) between the commands.
	static string[] Drive(string machine, params object[] steps) { Printed = Play.Seeded(machine, Play.City.Concat(steps).ToArray()); return Play.Shows(Printed); }

	static string Printed;

	[Fact]
	public void ItemsOfEveryFamilyAndRarityFollowTheTablesAndAModdedRow()
	{
		var machine = Play.NewMachine();
		Directory.CreateDirectory(Path.Combine(machine, "Mods"));
		var table = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "weapons.csv"));
		// Renames the common Lasgun in the Mods copy only; the checks below see it only because
		// prefs.txt switches to that copy.
		File.WriteAllText(Path.Combine(machine, "Mods", "weapons.csv"), table.Replace("Lasgun,Lasgun,Cyber Lasgun", "Lasgun,Beam Pistol,Cyber Lasgun"));
		var affixes = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "affixes.csv"));
		File.WriteAllText(Path.Combine(machine, "Mods", "affixes.csv"), affixes.Replace("\nWeaponDamagePercentage,", "\nNoSuchAffix,1,1,1,0,1\nWeaponDamagePercentage,")); // a row the game doesn't know
		File.WriteAllText(Path.Combine(machine, "prefs.txt"), "i\tUse Custom Weapons\t1\ni\tUse Custom Affixes\t1\n"); // the player's switch to the Mods folder's table
		var items = new List<Item>();
		List<string> tips = null;
		int known = 0;
		List<float> dps = null;
		Item cat = null;
		Drive(machine, (Action)(() =>
		{
			// 150 items of each of the five rarities, 750 in all, from which every family and
			// rarity checked below must turn up.
			foreach (RarityType r in new[] { RarityType.Common, RarityType.Uncommon, RarityType.Rare, RarityType.Epic, RarityType.Unique })
				for (int i = 0; i < 150; i++) items.Add(ItemGenerator.CreateItem(r, 0, 10));
			tips = items.ConvertAll(i => i.ToolTip()); // while in the world (some tooltips read the player's perks)
			known = ItemValuesManager.instance.CustomAffixes.Count;
			dps = items.OfType<Minion>().Select(m => m.getDPSFinal()).ToList(); // not in an inventory
			cat = new CatMinion(RarityType.Unique, 10);
		}));
		// Counted on the unmodded text: its comma lines less the header row are the known affixes,
		// so the inserted unknown row is dropped and none after it is lost.
		Assert.Equal(affixes.Split('\n').Count(l => l.Contains(',')) - 1, known); // the rows after the unknown one are kept
		Assert.All(dps, d => Assert.True(d > 0));
		Assert.Equal("Puss-Puss", cat.getName());
		foreach (var family in new[] { typeof(Weapon), typeof(Icebreaker), typeof(Minion), typeof(Item) })
			foreach (RarityType r in new[] { RarityType.Common, RarityType.Uncommon, RarityType.Rare, RarityType.Epic, RarityType.Unique })
				if (r != RarityType.Unique || family != typeof(Icebreaker)) // unique icebreakers only at Halloween
					Assert.Contains(items, i => family.IsInstanceOfType(i) && i.getRarity() == r);
		Assert.Contains(items, i => i is Kokinator); // a unique shotgun with a missile or fireball payload
		Assert.All(items.OfType<Lasgun>().Where(i => i.getRarity() == RarityType.Common), i => Assert.Equal("Beam Pistol", i.getName()));
		// Without at least one common Lasgun the Assert.All above would pass on nothing.
		Assert.Contains(items, i => i is Lasgun && i.getRarity() == RarityType.Common);
		// tips was built with ConvertAll in the items' order, so index i pairs each tooltip with
		// its item.
		for (int i = 0; i < items.Count; i++) Assert.StartsWith(items[i].getName() + "\n", tips[i]);
		Assert.Contains(tips, t => t.Contains("<color=magenta>Weapon</color> Damage + "));
	}

	[Fact]
	public void TheInventoryEquipsSwapsSortsDeletesDropsAndOutlivesASave()
	{
		var machine = Play.NewMachine();
		object cube = null;
		// Shows in order: unequipped, equipped, swapped and sorted, grabbed, after delete and
		// drop, the controller inventory, after B, after the Inventory action.
		var shows = Drive(machine, "key I", "frames 3",
			"click n00b Cannon", "key Mouse1", "show", // unequip: the stats lose their left click
			"click n00b Cannon", "hold Mouse0", "click 1:empty", "release Mouse0", "show", // equip by dragging to L-Click
			"click Basic Sprint", "hold Mouse0", "click n00b Cannon", "release Mouse0", // swap
			"click Basic Jump", "key Mouse1", "click Basic Icebreaker", "key Mouse1", "click Sort Inventory", "show",
			"click Basic Jump", "hold LeftShift", "show", "release LeftShift", // the screen's "Hold shift to grab a tooltip"
			"click Delete Items", "click Basic Jump", "click Deleting! Click to return",
			"click Basic Icebreaker", "hold Mouse0", "click Drag item here to drop it", "release Mouse0", "show",
			(Action)(() => cube = typeof(LootCubeManager).GetField("_item", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.GetValue(UnityEngine.Object.FindObjectOfType(typeof(NetworkLootCubeManager)))),
			"key I", "frames 15", "pad DPadLeft", "frames 15", "show", "pad Action2", "frames 15", "show", // the controller's inventory: B leaves it
			"pad DPadLeft", "frames 15", "pad DPadLeft", "frames 15", "show", // and so does the Inventory action
			"key Escape", "click Main Menu", "click Return to Main Menu", "frames 5");
		// deck is the text before the credits line and bag the inventory between its drop zone and
		// the equipped window, so a name is looked for in one window only; either throws if its
		// marker is missing.
		Func<string, string> deck = s => s.Substring(0, s.IndexOf("Bitcreds"));
		Func<string, string> bag = s => s.Substring(s.IndexOf("Drag item here"), s.IndexOf("[window] Equipped") - s.IndexOf("Drag item here"));
		Assert.Contains("Equip an Item to Left Click to see stats here!", shows[0]);
		Assert.Contains("n00b Cannon", bag(shows[0]));
		Assert.Contains("[icon button] n00b Cannon\nL-Click", deck(shows[1]));
		Assert.Contains("Left Click DPS: ", shows[1]);
		Assert.Contains("[icon button] Basic Sprint\nL-Click", deck(shows[2]));
		Assert.Contains("[icon button] n00b Cannon\nShift", deck(shows[2]));
		Assert.Matches("Basic Jump\n(.*empty\n)*.*Basic Icebreaker", bag(shows[2])); // sorted
		Assert.Contains("[box] Grabbed:\nBasic Jump\n", shows[3]);
		Assert.DoesNotContain("Basic Jump", shows[4]);
		Assert.DoesNotContain("Basic Icebreaker", bag(shows[4]));
		// The private _item of the cube found right after the drop is the icebreaker that was
		// dropped.
		Assert.Equal("Basic Icebreaker", ((Item)cube).getName());
		Assert.Contains("[panel] GUIMain/ControllerInventory", shows[5]);
		foreach (var s in new[] { shows[6], shows[7] })
		{
			Assert.Contains("[world] Running: ", s);
			Assert.DoesNotContain("[panel]", s);
		}

		// The character's name comes from the saved prefs so the second run can pick the same
		// character from the list.
		var name = Regex.Match(File.ReadAllText(Path.Combine(machine, "prefs.txt")), "\"Name\":\"([^\"]*)\"").Groups[1].Value;
		var again = Play.Shows(Play.Seeded(machine, "key Space", "click Single Player", "click " + name, "frames 30", "key I", "frames 3", "show"));
		Assert.Contains("[icon button] Basic Sprint\nL-Click", deck(again[0]));
		Assert.Contains("[icon button] n00b Cannon\nShift", deck(again[0]));
	}

	[Fact]
	public void TheStoreBuysSellsAndBuysBackWithMouseAndController()
	{
		var machine = Play.NewMachine();
		int price = 0, before = 0;
		string first = null, bought = null;
		int down = 0;
		var shows = Drive(machine, (Action)(() =>
			{
				// stand against the store's south wall, facing it
				var store = (StoreBuilding)UnityEngine.Object.FindObjectOfType(typeof(StoreBuilding));
				// Only solid colliders tagged Hackable count as walls; their bounds merge into one
				// box, and walls[0] needs at least one.
				var walls = store.GetComponentsInChildren(typeof(Collider)).Cast<Collider>().Where(c => !c.isTrigger && c.CompareTag("Hackable")).Select(c => c.bounds).ToList();
				var box = walls[0];
				walls.ForEach(b => box.Encapsulate(b));
				// The player is placed 0.55 south of the box's southern face, at its x centre and
				// a height of 1.
				var player = GameStateMachine.instance.GetPlayer();
				((NetworkSyncPosition)player.GetComponent(typeof(NetworkSyncPosition))).TeleportImmediately(new Vector3(box.center.x, 1, box.min.z - 0.55f));
			}), "frames 5", "key Mouse0", "frames 3", "show",
			"click Basic Sprint", "hold LeftShift", "show", "release LeftShift", // the tooltips of the deck's eighth slot, its own and the grabbed one
			"click n00b Cannon", "key Mouse1", "click n00b Cannon", "key Mouse1", "show", // unequip, sell
			"click Click here to buy back", "click n00b Cannon", "key Mouse1", "show", "click Click here to buy from store",
			"click Basic Sprint", "key Mouse1", "click Basic Jump", "key Mouse1", "click Basic Icebreaker", "key Mouse1",
			"click Sell All Inventory Items", "show",
			(Action)(() => { var onSale = StoreBuilding.CurrentShop.getInventory().Where(x => x != null).ToList(); first = onSale[0].getName();
				before = GameStateMachine.instance.GetInventory().GetCredits(); // what the sales made buys the first item it affords
				// First throws if nothing on sale is affordable; down is that item's row, the
				// number of stick-downs from the first row.
				var i = onSale.First(x => x.getBuyValue() <= before); price = i.getBuyValue(); bought = i.getName(); down = onSale.IndexOf(i); }),
			"pad Action1", "show", // the first control switches to the controller's shop
			(Action)(() => { for (int k = 0; k < down; k++) { Shell.Run("pad LeftStickDown"); Shell.Run("frames 20"); } }), "pad Action1", "show", // Confirm buys it
			"pad Action2", "frames 15", "show"); // B leaves the controller's shop
		// Reads the first "N credits" in a show; a show without one fails the parse.
		Func<string, int> credits = s => int.Parse(Regex.Match(s, @"(\d+) credits").Groups[1].Value);
		Assert.Contains("[world] Shopping: ", shows[0]);
		Assert.Contains("[window] Hiro's Hardware Exchange", shows[0]);
		Assert.Equal(5, credits(shows[0]));
		Assert.Contains("[box] Grabbed:\nBasic Sprint\n", shows[1]);
		Assert.Contains("[box] Basic Sprint\n", shows[1]);
		Assert.True(credits(shows[2]) > 5, shows[2]);
		Assert.Equal(5, credits(shows[3])); // bought back at the price it sold for
		Assert.Contains("n00b Cannon", shows[3]);
		int all = credits(shows[4]);
		Assert.True(all > 200, shows[4]);
		Assert.Contains("[panel] GUIMain/Shop", shows[5]);
		// The controller's cursor starts on the first item on sale.
		Assert.Contains("Shop Inventory (Buying)\n  >\n  " + first, shows[5]);
		// Exactly the item's price comes off the credits.
		Assert.Equal(before - price, credits(shows[6]));
		Assert.Contains("[world] Running: ", shows[7]);
		Assert.DoesNotContain("[panel]", shows[7]);
		// Checked on the whole output, so an exception logged while stepping the cursor fails the
		// test too.
		Assert.DoesNotContain("IndexOutOfRangeException", Printed);
	}
}
