// Entering the world and the game states and in-game menus, driven through the example.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class WorldTests
{
	/// <summary>
	/// Each call is a new machine on seed 7. Take(4) ends at the main menu after Return, so the
	/// settings run before Quick Start. The added "show" makes index 0 the state on entering.
	/// </summary>
	static string[] Enter(string[] settings, params string[] then)
	{
		// the settings go in the main menu, after the tutorial is skipped and before Quick Start
		return Play.Shows(Play.Seeded(Play.NewMachine(), Play.City.Take(4).Concat(settings).Concat(Play.City.Skip(4)).Concat(new[] { "show" }).Concat(then).ToArray()));
	}

	[Fact]
	public void QuickStartEntersANamedCityAndAnInfoTerminalOpensOnAClick()
	{
		// at the shortest View Distance; three steps right and on up to the first building's wall, where its info terminal is
		var shows = Enter(new[] { "click Settings", "type CameraFarClipPlane 100", "click Back" },
			"hold D", "frames 20", "release D", "hold W", "frames 200", "release W", "key Mouse0", "show");
		Assert.Contains("[world] Running: ", shows[0]);
		Assert.Contains("Weylandcloud Mechanics Entity (4, 0, 20)", shows[0]);
		Assert.Contains("[store] Hiro's Hardware Exchange (17, 0, 17)", shows[0]);
		Assert.Contains("[end] Finality, Incorporated (-123, 0, 102)", shows[0]);
		// Same seed with default settings, as the baseline for the building counts.
		var all = Enter(new string[0]);
		Assert.Contains("[buildings] 266 nearest", all[0]);
		Assert.Contains("[buildings] 88 nearest", shows[1]); // the blocks beyond 100 m are hidden
		Assert.Contains("[world] Info: ", shows[1]);
		Assert.Contains("[window] Information\nThe Weylandcloud Mechanics Entity specializes in ", shows[1]);

		// a smaller city, set by the single player's Advanced Options (the top of the slider is an infinite city)
		const string size = "type GUIMain/LeftPanels/AdvancedOptions/CitySize ";
		var small = Enter(new[] { "click Single Player", "click Advanced Options", "show", size + "25", "show", size + "1", "click Back" });
		// Throws FormatException when a show has no building count.
		Func<string, int> buildings = s => int.Parse(Regex.Match(s, @"\[buildings\] (\d+) nearest").Groups[1].Value);
		Assert.Contains("[panel] GUIMain/LeftPanels/AdvancedOptions\n  City Size\n  [slider CitySize] 9\n  9", small[0]);
		Assert.Contains("[slider CitySize] 25\n  Infinite", small[1]);
		// Integer division: with 266 buildings the limit is 66.
		Assert.True(buildings(small[2]) < buildings(all[0]) / 4, small[2]);
	}

	[Fact]
	public void MenusOpenAndReturnAndTheSavedCharacterComesBack()
	{
		var machine = Play.NewMachine();
		var output = Play.Run(machine, "key Space", "click Quick Start", "frames 30", "key Escape", "show", "click Options", "show",
			"click Back", "show", "frames 15", "hold Tab", "frames 5", "show", "release Tab", "frames 15", "show", "key Escape", "click Main Menu", "key Backspace", "show",
			"click Main Menu", "click Return to Main Menu", "frames 5", "show");
		// In order: escape menu, options, back in the world, Tab held, Tab released, after
		// Backspace, main menu.
		var shows = Play.Shows(output);
		// The character name is the text between "EscapeMenu: " and the first comma.
		var name = Regex.Match(shows[0], @"EscapeMenu: ([^,]*),").Groups[1].Value;
		Assert.Contains("[panel] GUIMain/EscapeMenu", shows[0]);
		Assert.Contains("[world] Options: ", shows[1]);
		Assert.Contains("[panel] GUIMain/Options", shows[1]);
		Assert.Contains("[world] Running: ", shows[2]);
		Assert.DoesNotContain("[panel]", shows[2]);
		Assert.Contains("[box] Players\n" + name + "\n[world] PlayerList: ", shows[3]); // while Tab is held
		Assert.Contains("[world] Running: ", shows[4]);
		Assert.DoesNotContain("[box] Players", shows[4]);
		Assert.Contains("[world] EscapeMenu: ", shows[5]); // Back in the confirmation returns to the escape menu
		Assert.Contains("[panel] GUIMain/EscapeMenu", shows[5]);
		Assert.Contains("[panel] GUIMain/MainPanels/Main", shows[6]);

		// Same machine, so the prefs saved by the first run offer the character under Single
		// Player.
		var again = Play.Shows(Play.Run(machine, "key Space", "click Single Player", "click " + name, "frames 30", "show",
			"frames 15", "key Escape", "click Quit", "click Quit Game", "show"));
		Assert.Contains("[world] Running: " + name + ", level 0, 5 credits", again[0]);
		Assert.True(UnityEngine.Host.QuitRequested);
		Assert.Contains("\"Name\":\"" + name + "\"", System.IO.File.ReadAllText(System.IO.Path.Combine(machine, "prefs.txt")));
	}
}
