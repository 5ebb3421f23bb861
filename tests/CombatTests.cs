// Weapons, enemies, minions, player life, powerups, driven through the example in the city.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class CombatTests
{
	/// <summary>
	/// Each run starts with the seeded walk into the city; returns each show's text in order.
	/// </summary>
	static string[] Run(string machine, params object[] then) { return Play.Shows(Play.Seeded(machine, Play.City.Concat(then).ToArray())); }

	/// <summary>
	/// -1 when the show has no "[who] ... health N/" line.
	/// </summary>
	static int Health(string show, string who) { var m = Regex.Match(show, "\\[" + who + "\\].* health (\\d+)/"); return m.Success ? int.Parse(m.Groups[1].Value) : -1; }

	[Fact]
	public void EachWeaponFamilyHurtsTheEnemyInFrontAndAShotAwayHitsNothing()
	{
		// the blasts' kicks tilt the view up: before each, look down as far as the view goes, then level again
		var weapons = new[] { "Weapon.Fireball", "Dodgeball", "Shotgun.Laser", "BouncyFireball", "Mine", "Disc", "Lasgun" }; // the lasgun sways the aim: last
		var spiders = new List<EnemyAI>();
		var health = new List<int>(); // the placed spider's, before and after each weapon's shots (killed or not)
		// The crawler not recorded yet, the one just spawned; Single throws unless exactly one is
		// new.
		Action placed = () => spiders.Add(UnityEngine.Object.FindObjectsOfType(typeof(EnemyAI)).Cast<EnemyAI>().Single(e => e.name == "Cyberweb Crawler" && !spiders.Contains(e)));
		Action look = () => health.Add(spiders.Last().GetCurrentHealth());
		Run(Play.NewMachine(), weapons.SelectMany(w => new object[] { "axis Mouse Y -10", "axis Mouse Y 3", "axis Mouse Y 0", "send Debug Give " + w, "send Debug Spawn Spider:6:6", placed, "frames 20", look, "hold Mouse0", "frames 40", "release Mouse0", "frames 30", look, "hold Mouse0", "frames 300", "release Mouse0" }).ToArray());
		// health[2i] is read before and health[2i+1] after each weapon's 40-frame burst; the
		// 300-frame burst is not measured.
		for (int i = 0; i < weapons.Length; i++)
			Assert.True(health[2 * i + 1] < health[2 * i], weapons[i] + ": " + health[2 * i] + " -> " + health[2 * i + 1]);
		// Off the aim, this spider keeps its health across the shot.
		var away = Run(Play.NewMachine(), "send Debug Spawn Spider:-10:8", "show", "hold Mouse0", "frames 10", "release Mouse0", "show");
		Assert.Equal(Health(away[0], "enemy"), Health(away[1], "enemy"));
		// the unique beams: Torvivan's Love Beam burns on after the beam stops, Frostbiter slows the crawler coming at the player
		var beams = new[] { "Lasgun", "TorvivansLoveBeam", "Frostbiter" }.Select(w => Run(Play.NewMachine(), "send Debug Give " + w, "send Debug Spawn Spider:6:6", "frames 20",
			"hold Mouse0", "frames 40", "release Mouse0", "show", "frames 30", "show")).ToArray();
		Func<string, float> metres = show => float.Parse(Regex.Match(show, @"\[enemy\].* health \d+/\d+, ([\d.]+) m").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
		Assert.Equal(Health(beams[0][0], "enemy"), Health(beams[0][1], "enemy"));
		Assert.True(Health(beams[1][1], "enemy") < Health(beams[1][0], "enemy"), beams[1][1]);
		// Frostbiter's crawler must be over a metre farther off than the lasgun's at the same
		// moment.
		Assert.True(metres(beams[2][0]) > metres(beams[0][0]) + 1, beams[2][0]);
	}

	[Fact]
	public void AnEnemyComesAndHurtsThePlayerWhoKillsItForXPThenAPowerupHealsAndALootCubeGivesItsLoot()
	{
		var output = Play.Seeded(Play.NewMachine(), Play.City.Concat(new[] { "send Debug Spawn Spider:8:3", "frames 30", "show", "frames 230", "show", "hold Mouse0", "frames 120", "release Mouse0", "show",
			"send Debug Drop Health:3", "send Debug Drop 0:6", "frames 60", "show", "hold W", "frames 60", "release W", "show" }).ToArray());
		// s[0] 30 frames after the spawn, s[1] 230 later, s[2] after the burst, s[3] after the
		// drops, s[4] after the walk.
		var s = Play.Shows(output);
		Assert.Contains("Aggroed", s[0]);
		Assert.True(Health(s[1], "player") < 100);
		Assert.Matches("\\[player\\].*XP [1-9]", s[2]);
		Assert.Matches("\\[enemy\\].* 16\\d\\.\\d m", s[2]); // only the far shark is left
		Assert.True(Health(s[3], "player") < 100);
		Assert.Equal(100, Health(s[4], "player"));
		// Only output after the last "> hold W" counts, so the pickup comes from the walk.
		Assert.Contains("Picked up", output.Substring(output.LastIndexOf("> hold W")));
		// the probe's shield (the crosshair's second box) takes the shots first; the host's fatal hit kills through it
		var p = Run(Play.NewMachine(), "send Debug Spawn Probe:6:6", "frames 20", "show", "hold Mouse0", "frames 30", "release Mouse0", "show", "send Debug Kill 20", "frames 5", "show");
		Assert.Contains("[box] 100 / 100\n", p[0]);
		Assert.Equal(Health(p[0], "enemy"), Health(p[1], "enemy"));
		Assert.Matches("\\[box\\] [1-9]\\d / 100\n", p[1]);
		Assert.Contains(", Dying", p[2]);
		// and kills an enemy the lasgun left with a fraction of its health
		float pitch = 0; // and the crawler's hurt sound plays at the pitch asked for (a one-shot plays at its source's pitch)
		var f = Run(Play.NewMachine(), "send Debug Give Lasgun", "send Debug Spawn Spider:6:6", "frames 20", "hold Mouse0", "frames 40", "release Mouse0",
			(Action)(() => pitch = ((UnityEngine.AudioSource)UnityEngine.Object.FindObjectsOfType(typeof(EnemyAI)).Cast<EnemyAI>().First(e => e.name == "Cyberweb Crawler").GetComponent(typeof(UnityEngine.AudioSource))).pitch),
			"send Debug Kill 20", "frames 5", "show");
		Assert.Contains(", Dying", f[0]);
		Assert.NotEqual(1f, pitch);
	}

	[Fact]
	public void AMinionFightsForThePlayerAndIsRetracted()
	{
		var s = Run(Play.NewMachine(), "send Debug Give Minion:RightClick", "key Mouse1", "frames 30", "show", "send Debug Spawn Spider:12:4", "frames 400", "show", "key Mouse1", "frames 30", "show");
		Assert.Contains("[enemy] Webcrawler health", s[0]);
		Assert.Matches("\\[player\\].*XP [1-9]", s[1]); // the minion's kill
		Assert.DoesNotContain("[enemy] Webcrawler", s[2]);
	}

	[Fact]
	public void ThePlayerDiesContinuesAndInHardcoreLosesTheSave()
	{
		var s = Run(Play.NewMachine(), "send Debug Spawn Spider:4:20", "frames 600", "show", "click Continue", "frames 10", "show");
		Assert.Contains("[world] GameOver: ", s[0]);
		Assert.Contains("[button] Continue", s[0]);
		Assert.Contains("[world] Running: ", s[1]);
		Assert.DoesNotContain("[panel] GUIMain/GameOver", s[1]);

		var machine = Play.NewMachine();
		// These options stay on the machine, so the next run there is in hardcore mode.
		Play.Run(machine, "key Space", "click Options", "click Hardcore Mode / Permadeath / YOLO", "click Return");
		var h = Run(machine, "send Debug Spawn Spider:4:20", "frames 600", "show", "click Main Menu", "frames 10", "show");
		Assert.Contains("[panel] GUIMain/GameOver", h[0]);
		Assert.DoesNotContain("Continue", h[0]);
		Assert.Contains("[panel] GUIMain/MainPanels/Main", h[1]);
		// Save0 is left with an empty value; \r? allows Windows line endings.
		Assert.Matches("(?m)^s\tSave0\t\r?$", System.IO.File.ReadAllText(System.IO.Path.Combine(machine, "prefs.txt")));
	}
}
