// Levelling (XP, talents, a perk through its confirmation, kept by the save) and abilities (each spends its
// RAM, does its effect and gives the RAM back), driven through the example.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Both tests read screen dumps and the "[player] level" lines that each Leveling Report command
/// prints.
/// </summary>
public class LevelingTests
{
	[Fact]
	public void XPLevelsUpAndSpentTalentsAndABoughtPerkAreKeptAfterARestart()
	{
		var machine = Play.NewMachine();
		// Sixty thousand XP lifts the new character to level 11. Two points go into max health and
		// are confirmed, then one perk is bought through its confirmation panel, Return closes the
		// window, and T opens it again.
		var s = Play.Shows(Play.Run(machine, "key Space", "click Quick Start", "frames 30", "send Leveling XP 60000", "frames 5",
			"key T", "frames 5", "show", "click GUIMain/Talents/MaxHealthPercentage/+", "click GUIMain/Talents/MaxHealthPercentage/+",
			"click Confirm Talents", "show", "click GUIMain/Talents/Perks/PerkThornsPower/Buy", "show", "click Buy Perk", "show",
			"click Return", "frames 15", "show", "key T", "frames 5", "show"));
		// The character's name comes from the first dump and later picks this save out of the
		// character list; the NotEqual check below fails if the regex did not match.
		var name = Regex.Match(s[0], @"\[world\] Leveling: ([^,]*), level 11,").Groups[1].Value;
		Assert.NotEqual("", name);
		// At level 11 the window offers 11 talent points and 1 perk point.
		Assert.Contains("Talent Points:\n<color=lime>11</color>", s[0]);
		Assert.Contains("Perk Points:\n<color=lime>1</color>", s[0]);
		Assert.DoesNotContain("<color=cyan>Health</color> + 10", s[0]);
		// Two plus clicks and the confirm leave 9 of the 11 points.
		Assert.Contains("Talent Points:\n<color=lime>9</color>", s[1]);
		Assert.Contains("<color=cyan>Health</color> + 10", s[1]); // the stats window
		Assert.Contains("[panel] GUIMain/PerkConfirmation\n  PerkConfirmation\n  <color=orange>Neural Feedback</color>", s[2]);
		// Buying the only perk point removes the Perk Points label and marks the perk as owned.
		Assert.Contains("Neural Feedback</color>\n  <color=orange>Your Damage Returned is increased to 500%</color>\n  [owned]", s[3]);
		Assert.DoesNotContain("Perk Points:", s[3]);
		Assert.Contains("[world] Running: ", s[4]); // the shortcuts' Return closes the talents
		Assert.DoesNotContain("[panel] GUIMain/Talents", s[4]);
		Assert.Contains("[world] Leveling: ", s[5]);
		Assert.Contains("[panel] GUIMain/Talents", s[5]);

		// A fresh run on the same machine loads the saved character by name, so anything shown
		// here came through the save.
		var after = Play.Shows(Play.Run(machine, "key Space", "click Single Player", "click " + name, "frames 30", "key T", "frames 5", "show"))[0];
		Assert.Contains("[world] Leveling: " + name + ", level 11,", after);
		Assert.Contains("Talent Points:\n<color=lime>9</color>", after);
		// The row's pending counter is back at 0 while its spent count of 2 was kept.
		Assert.Contains("<color=cyan>Health</color> + 5%\n  [button] -\n  0\n  [button] +\n  Points Spent:\n2", after);
		Assert.Contains("500%</color>\n  [owned]", after);
	}

	[Fact]
	public void EachAbilitySpendsItsRAMDoesItsEffectAndGivesTheRAMBack()
	{
		// The Report commands give twelve lines, r[0] to r[11]: the start, sprinting, blink,
		// scope, instant heal, heal aura, EMP, jump, charge jump held and released, and jetpack
		// held and after landing.
		var output = Play.Seeded(Play.NewMachine(), "key Space", "click Quick Start", "frames 30",
			"send Debug Give Blink:Slot1", "send Debug Give Scope:Slot2", "send Debug Give InstantHeal:Slot3",
			"send Debug Give Heal:Slot4", "send Debug Give EMP:Slot5", "send Leveling Report",
			"hold LeftShift", "frames 10", "send Leveling Report", "release LeftShift", "frames 200",            // sprint
			"key Alpha1", "send Leveling Report", "frames 200", "show",                                         // blink
			"hold Alpha2", "frames 30", "send Leveling Report", "release Alpha2", "frames 200",                 // scope
			"send Leveling Hurt 50", "key Alpha3", "send Leveling Report",                                      // instant heal
			"key Alpha4", "frames 120", "send Leveling Report", "key Alpha4", "frames 200",                     // heal aura
			"send Debug Spawn Crab:3:1", "key Alpha5", "frames 10", "send Leveling Report", "frames 200",       // EMP
			"key Space", "frames 10", "send Leveling Report", "frames 100",                                     // jump
			"send Debug Give ChargeJump:Space", "hold Space", "frames 40", "send Leveling Report", "release Space", "frames 10", "send Leveling Report", "frames 200",
			"send Debug Give Jetpack:Space", "hold Space", "frames 60", "send Leveling Report", "release Space", "frames 300", "send Leveling Report");
		var r = output.Split('\n').Where(l => l.StartsWith("[player] level")).ToArray();
		// Invariant culture makes the parse read the '.' as the decimal point whatever the
		// machine's locale.
		Func<int, string, float> num = (i, key) => float.Parse(Regex.Match(r[i], key + @" (-?[\d.]+)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		Assert.Equal(30, num(0, "RAM"));
		// Ten frames of sprint cost exactly 5 RAM, taking it from 30 to 25.
		Assert.True(num(1, "speed") > num(0, "speed") && num(1, "RAM") == 25);          // sprint
		Assert.True(num(2, "RAM") < 30);                                                // blink
		// The only show so far comes after the blink, and the position's third coordinate beyond 5
		// shows the blink carried the player forward.
		Assert.True(float.Parse(Regex.Match(Play.Shows(output)[0], @"at \(1\.0, 1\.0, ([\d.]+)\)").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture) > 5);
		// While the scope is held, the field of view narrows by more than 20 and 2 RAM are spent.
		Assert.True(num(3, "fov") < num(0, "fov") - 20 && num(3, "RAM") == 28);         // scope
		Assert.True(num(4, "health") > 60);                                             // instant heal
		Assert.True(num(5, "health") > num(4, "health") && num(5, "RAM") < 30);         // heal aura
		Assert.Contains("enemies stunned 1/1", r[6]);                                   // EMP
		Assert.True(num(7, "height") > 2);                                              // jump
		Assert.True(num(8, "RAM") < 30 && num(9, "height") > 2);                        // charge jump
		Assert.True(num(10, "height") > 3 && num(10, "RAM") < 30);                      // jetpack
		// After 300 idle frames all RAM has returned and the player stands back at height 1.
		Assert.Equal(30, num(11, "RAM"));
		Assert.Equal(1, num(11, "height"));

		// the Porta Device's thorns throw an attacker ~10 m on, away from the player (not to the world's origin, 25 m behind)
		var shows = Play.Shows(Play.Seeded(Play.NewMachine(), new[] { "key Space", "click Quick Start", "frames 30", "hold S", "frames 90", "release S",
			"send Debug Give PortaDevice:Slot1", "send Debug Spawn Crab:3:1" }.Concat(Enumerable.Repeat(new[] { "frames 30", "show" }, 40).SelectMany(c => c)).ToArray()));
		// The negative lookahead skips enemy lines named TF-147, so the distance read is the
		// crab's in every one of the 40 dumps, taken 30 frames apart.
		var metres = shows.Select(sh => float.Parse(Regex.Match(sh, @"\[enemy\] (?!TF-147).* health \d+/\d+, ([\d.]+) m").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		// At some dump the crab is between 8 and 14 m away, and it never reaches 20 m, which would
		// mean it was thrown toward the origin instead.
		Assert.Contains(metres, m => m > 8 && m < 14);
		Assert.All(metres, m => Assert.True(m < 20, string.Join(" ", metres)));
	}
}
