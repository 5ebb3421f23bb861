// J8 items from the tables, J9 the inventory, J10 the store, driven through the example.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ItemsTests
{
	// Like Play.Run, with checks of the world (Action steps) between the commands.
	static string[] Drive(string machine, params object[] steps)
	{
		Environment.SetEnvironmentVariable("BLACKICE_PREFS", Path.Combine(machine, "prefs.txt"));
		Environment.SetEnvironmentVariable("BLACKICE_SEED", "7");
		var output = new StringWriter();
		Shell.Out = output;
		try
		{
			UnityEngine.Random.InitState(1);
			InputSwitcher.UsingController = false; // as in a new process
			Shell.Boot();
			PlayerPrefsX.SetBool("Skip Tutorial", true); // a player who has done the tutorial: the city is there
			foreach (var s in steps)
				if (s is Action a) a();
				else { output.WriteLine("> " + s); Shell.Run((string)s); }
		}
		finally { Environment.SetEnvironmentVariable("BLACKICE_SEED", null); if (!Host.QuitRequested) Host.Quit(); Printed = output.ToString(); }
		return Play.Shows(output.ToString());
	}

	static string Printed;
	static readonly string[] Enter = { "key Space", "click Quick Start", "frames 30" };

	[Fact]
	public void ItemsOfEveryFamilyAndRarityFollowTheTablesAndAModdedRow()
	{
		var machine = Play.NewMachine();
		Directory.CreateDirectory(Path.Combine(machine, "Mods"));
		var table = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", "weapons.csv"));
		File.WriteAllText(Path.Combine(machine, "Mods", "weapons.csv"), table.Replace("Lasgun,Lasgun,Cyber Lasgun", "Lasgun,Beam Pistol,Cyber Lasgun"));
		var items = new List<Item>();
		List<string> tips = null;
		Drive(machine, (Action)(() => PlayerPrefsX.SetBool("Use Custom Weapons", true)), Enter[0], Enter[1], Enter[2], (Action)(() =>
		{
			foreach (RarityType r in new[] { RarityType.Common, RarityType.Uncommon, RarityType.Rare, RarityType.Epic, RarityType.Unique })
				for (int i = 0; i < 150; i++) items.Add(ItemGenerator.CreateItem(r, 0, 10));
			tips = items.ConvertAll(i => i.ToolTip()); // while in the world (some tooltips read the player's perks)
		}));
		foreach (var family in new[] { typeof(Weapon), typeof(Icebreaker), typeof(Minion), typeof(Item) })
			foreach (RarityType r in new[] { RarityType.Common, RarityType.Uncommon, RarityType.Rare, RarityType.Epic, RarityType.Unique })
				if (r != RarityType.Unique || family != typeof(Icebreaker)) // unique icebreakers only at Halloween
					Assert.Contains(items, i => family.IsInstanceOfType(i) && i.getRarity() == r);
		Assert.Contains(items, i => i is Kokinator); // a unique shotgun with a missile or fireball payload (GAPS §4 #10)
		Assert.All(items.OfType<Lasgun>().Where(i => i.getRarity() == RarityType.Common), i => Assert.Equal("Beam Pistol", i.getName()));
		Assert.Contains(items, i => i is Lasgun && i.getRarity() == RarityType.Common);
		for (int i = 0; i < items.Count; i++) Assert.StartsWith(items[i].getName() + "\n", tips[i]);
		Assert.Contains(tips, t => t.Contains("<color=magenta>Weapon</color> Damage + "));
	}

	[Fact]
	public void TheInventoryEquipsSwapsSortsDeletesDropsAndOutlivesASave()
	{
		var machine = Play.NewMachine();
		object cube = null;
		var shows = Drive(machine, Enter[0], Enter[1], Enter[2], "key I", "frames 3",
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
		Assert.Equal("Basic Icebreaker", ((Item)cube).getName());
		Assert.Contains("[panel] GUIMain/ControllerInventory", shows[5]);
		foreach (var s in new[] { shows[6], shows[7] })
		{
			Assert.Contains("[world] Running: ", s);
			Assert.DoesNotContain("[panel]", s);
		}

		var name = Regex.Match(File.ReadAllText(Path.Combine(machine, "prefs.txt")), "\"Name\":\"([^\"]*)\"").Groups[1].Value;
		var again = Drive(machine, "key Space", "click Single Player", "click " + name, "frames 30", "key I", "frames 3", "show");
		Assert.Contains("[icon button] Basic Sprint\nL-Click", deck(again[0]));
		Assert.Contains("[icon button] n00b Cannon\nShift", deck(again[0]));
	}

	[Fact]
	public void TheStoreBuysSellsAndBuysBackWithMouseAndController()
	{
		var machine = Play.NewMachine();
		int price = 0, before = 0;
		string bought = null;
		var shows = Drive(machine, Enter[0], Enter[1], Enter[2], (Action)(() =>
			{
				// stand against the store's south wall, facing it
				var store = (StoreBuilding)UnityEngine.Object.FindObjectOfType(typeof(StoreBuilding));
				var walls = store.GetComponentsInChildren(typeof(Collider)).Cast<Collider>().Where(c => !c.isTrigger && c.CompareTag("Hackable")).Select(c => c.bounds).ToList();
				var box = walls[0];
				walls.ForEach(b => box.Encapsulate(b));
				var player = GameStateMachine.instance.GetPlayer();
				((NetworkSyncPosition)player.GetComponent(typeof(NetworkSyncPosition))).TeleportImmediately(new Vector3(box.center.x, 1, box.min.z - 0.55f));
			}), "frames 5", "key Mouse0", "frames 3", "show",
			"click Basic Sprint", "hold LeftShift", "show", "release LeftShift", // the tooltips of the deck's eighth slot, its own and the grabbed one
			"click n00b Cannon", "key Mouse1", "click n00b Cannon", "key Mouse1", "show", // unequip, sell
			"click Click here to buy back", "click n00b Cannon", "key Mouse1", "show", "click Click here to buy from store",
			"click Basic Sprint", "key Mouse1", "click Basic Jump", "key Mouse1", "click Basic Icebreaker", "key Mouse1",
			"click Sell All Inventory Items", "show",
			(Action)(() => { var i = StoreBuilding.CurrentShop.getInventory().First(x => x != null); price = i.getBuyValue(); bought = i.getName();
				var inv = GameStateMachine.instance.GetInventory(); inv.AddCredits(price); before = inv.GetCredits(); }), // the dearest item: a gift to afford it
			"pad Action1", "show", "pad Action1", "show", // the first control switches to the controller's shop; Confirm buys the first item
			(Action)(() => { for (int i = 0; i < 24; i++) StoreBuilding.CurrentShop.RemoveItemAtIndex(i); }),
			"pad RightTrigger", "pad LeftTrigger", "pad Action1", "show", // nothing to buy: nothing happens (GAPS §4 #4)
			"pad Action2", "frames 15", "show"); // B leaves the controller's shop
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
		Assert.Contains("Shop Inventory (Buying)\n  >\n  " + bought, shows[5]);
		Assert.Equal(before - price, credits(shows[6]));
		Assert.Equal(before - price, credits(shows[7]));
		Assert.Contains("Shop Inventory (Buying)", shows[7]);
		Assert.Contains("[world] Running: ", shows[8]);
		Assert.DoesNotContain("[panel]", shows[8]);
		Assert.DoesNotContain("IndexOutOfRangeException", Printed);
	}
}
