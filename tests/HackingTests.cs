// Hacking a server (link, waves, range, the end) and the tutorial, driven through the example.
using System;
using System.Linq;
using Xunit;

public class HackingTests
{
	/// <summary>
	/// Adds nothing before the commands; callers prepend Play.City where needed.
	/// </summary>
	static string Run(string machine, params string[] commands) { return Play.Seeded(machine, commands); }

	// Spin in place, aiming a little down, and shoot; step back and forth so crawlers at the feet come into view.
	static string[] Fight(int rounds)
	{
		// One round of stepping lasts 150 frames, so Fight(12) shoots for 1800 frames.
		var step = new[] { "hold S", "frames 15", "release S", "frames 60", "hold W", "frames 15", "release W", "frames 60" };
		// Mouse X stays at 0.3 and Mouse0 stays held after this, so the spin and the shooting last
		// through every round; the caller stops both.
		return new[] { "axis Mouse Y -0.7", "axis Mouse Y 0", "axis Mouse X 0.3", "hold Mouse0" }
			.Concat(Enumerable.Repeat(step, rounds).SelectMany(s => s)).ToArray();
	}

	[Fact]
	public void AHackPausesOutOfRangeAndEndsWithXPLootAndAGhostedServer()
	{
		var start = Play.City.Concat(new[] { "hold D", "frames 20", "release D", "hold W", "frames 60", "release W", "key H", "frames 60", "show",
			"hold S", "frames 60", "release S", "frames 30", "show", "hold W", "frames 60", "release W" });
		// the spin ends facing north again; sweep the ground by the server for its loot, then walk on through it
		var end = new[] { "release Mouse0", "frames 14", "axis Mouse X 0", "axis Mouse Y 0.7", "axis Mouse Y 0", "show", "hold W", "frames 40", "release W",
			"hold D", "frames 35", "release D", "hold W", "frames 13", "release W", "hold A", "frames 50", "release A", "hold W", "frames 13", "release W",
			"hold D", "frames 50", "release D", "hold W", "frames 13", "release W", "hold A", "frames 50", "release A", "hold W", "frames 60", "release W", "key I", "frames 10", "show" };
		// shows[0] comes after H starts the hack, [1] out of range, [2] when the fight ends, [3]
		// after key I.
		var output = Run(Play.NewMachine(), start.Concat(Fight(12)).Concat(end).ToArray());
		var shows = Play.Shows(output);
		Assert.Contains("[box] Weylandcloud Mechanics Entity\nHack Difficulty: 1", shows[0]);
		Assert.Contains("[box] Hack Progress: 5%\n00:19", shows[0]);
		Assert.Contains("[music] Hack", shows[0]);
		Assert.Contains("Get back in range before time runs out!", shows[1]);
		Assert.Contains("[music] Klaxon", shows[1]);
		Assert.Contains("[world] Running: ", shows[2]);
		Assert.Contains(", level 1, ", shows[2]); // the server's XP
		Assert.Contains("Servers remaining: 265", shows[3]);
		Assert.Matches(@"at \(-?\d+\.\d, 1\.0, 3\d\.\d\)", shows[3]); // walked through the ghosted server
	}

	[Fact]
	public void HackingFinalityToItsFallWinsTheGame()
	{
		// a level 31 character with a level 30 icebreaker (a 60 s hack) walks up to Finality and hacks it with the controller's X;
		// the host's hand fells each wave that comes down from the roof within the player's weapon range
		var walk = Play.City.Concat(new[] { "send Leveling XP 1000000", "send Debug Give Icebreaker:Slot1:30", "hold W", "frames 680", "release W", "axis Mouse X -4.5", "axis Mouse X 0",
			"hold W", "frames 755", "release W", "pad Action3", "frames 30", "show" });
		// 68 waits of 60 frames, 4080 frames in all, each followed by Debug Kill 30.
		var fight = Enumerable.Repeat(new[] { "frames 60", "send Debug Kill 30" }, 68).SelectMany(s => s);
		var output = Run(Play.NewMachine(), walk.Concat(fight).Concat(new[] { "frames 10", "show" }).ToArray());
		var shows = Play.Shows(output);
		Assert.Contains("[box] Finality, Incorporated\nHack Difficulty: 100", shows[0]);
		Assert.Contains("[box] Hack Progress: 1%\n00:59", shows[0]);
		Assert.Contains("Achieved Fin\n", output);
		Assert.Contains("[world] GameWon: ", shows[1]);
		Assert.Contains("[shown] GUIMain/GameWon/Won\n  Finality, Incorporated has fallen. You won!", shows[1]);
	}

	[Fact]
	public void ANewCharacterGoesThroughTheTutorialAndJacksInOnlyOnce()
	{
		var machine = Play.NewMachine();
		var hack = new[] { "key Space", "click Quick Start", "frames 30", "show", "hold W", "frames 60", "release W", "frames 10", "show",
			"key I", "frames 15", "key I", "frames 15", "show", "axis Mouse X -3.83", "axis Mouse X 0", "hold W", "frames 40", "release W", "key Q", "frames 5",
			"axis Mouse Y -0.7", "axis Mouse Y 0", "axis Mouse X 0.3", "hold Mouse0", "frames 1440", "release Mouse0", "frames 14", "axis Mouse X 0",
			"axis Mouse Y 0.7", "axis Mouse Y 0", "frames 60", "show" };
		// level up, then back to the spawn platform
		var jackIn = new[] { "key T", "frames 15", "click +", "click Confirm Talents", "frames 15", "key Escape", "frames 15", "show",
			"axis Mouse X 7.52", "axis Mouse X 0", "hold W", "frames 80", "release W", "frames 60", "show" };
		// hack holds four shows and jackIn two, so shows runs from 0 to 5.
		var shows = Play.Shows(Run(machine, hack.Concat(jackIn).ToArray()));
		Assert.Contains("Pick up the Loot Cube", shows[0]);
		Assert.Contains("[buildings] 0 nearest", shows[0]);
		Assert.Contains("Open your inventory", shows[1]);
		Assert.Contains("Hack the server", shows[2]);
		Assert.Contains("Level up by pressing T", shows[3]);
		Assert.Contains("return to the Spawn Platform", shows[4]);
		Assert.DoesNotContain("<size=16>", shows[5]);
		Assert.Contains("[buildings] 265 nearest", shows[5]);

		// the next character finds no tutorial loot cube ahead of the spawn
		var again = Play.Shows(Run(machine, "key Space", "click Quick Start", "frames 30", "show", "hold W", "frames 60", "release W", "frames 10", "show"));
		Assert.DoesNotContain("<size=16>", again[0]);
		Assert.Contains("[buildings] 266 nearest", again[0]);
		Assert.Matches(@", level 0, 5 credits, at \(1\.0, 1\.0, 9\.\d\)", again[1]);
		Assert.DoesNotContain("Picked up", again[1]);
	}
}
