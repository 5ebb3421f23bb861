// The HUD, the sliding puzzle and the effects, driven through the example.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class HudTests
{
	/// <summary>
	/// Enter inserts one show right after arriving in the seeded city, so shows[0] is always the
	/// state on arrival and each later index counts the script's own show steps in order.
	/// </summary>
	static string[] Enter(string machine, params string[] then) { return Play.Shows(Play.Seeded(machine, Play.City.Concat(new[] { "show" }).Concat(then).ToArray())); }

	[Fact]
	public void TheHudCountsRamAndHealthAndNamesWhatIsUnderTheCrosshairAndItsHintsClose()
	{
		// shoot a few times, walk up to Weylandcloud's info terminal, let a crab bite; in the escape menu the hints close
		var shows = Enter(Play.NewMachine(), "hold Mouse0", "frames 20", "release Mouse0", "show", "hold D", "frames 20", "release D",
			"hold W", "frames 200", "release W", "show", "send Debug Spawn Crab:-3", "frames 240", "show", "key Escape", "click x", "click x", "show");
		// On arrival RAM and health are both full, which the later checks compare against.
		Assert.Contains("[box] RAM: 30 / 30", shows[0]);
		Assert.Contains("[box] Health: 100 / 100", shows[0]);
		Assert.Contains("[crosshair] Normal", shows[0]);
		// Holding fire for 20 frames spends RAM, so the full reading is gone from the second dump.
		Assert.DoesNotContain("[box] RAM: 30 / 30", shows[1]);
		// After strafing right and walking forward, the crosshair rests on an info terminal; only
		// the text up to the difficulty label is checked.
		Assert.Contains("[box] Weylandcloud Mechanics Entity\nHack Difficulty: ", shows[2]);
		Assert.Contains("[crosshair] Info", shows[2]);
		Assert.Contains("[box] Protip:\nAll around you are servers", shows[2]);
		// The crab spawned by the debug command has bitten within 240 frames, so health is below
		// its maximum.
		Assert.DoesNotContain("[box] Health: 100 / 100", shows[3]);
		// Escape and two clicks on the hint's close button remove the Protip box.
		Assert.DoesNotContain("Protip", shows[4]);
	}

	[Fact]
	public void WalkingBackOverThePuzzleSolvesItAndItsRewardDropsOnce()
	{
		// The second walk forward is never shown; what it did is checked by the two world queries
		// below.
		var shows = Enter(Play.NewMachine(), "hold S", "frames 80", "release S", "frames 70", "show", "hold W", "frames 40", "release W", "frames 180");
		Assert.DoesNotContain("Humble Beginnings", shows[0]);
		Assert.Contains("Achievement Unlocked: Humble Beginnings", shows[1]);
		Assert.Contains("[box] Loot Cube\n", shows[1]);
		// walking forward again slid a tile back, but the reward came once: the player picked it up and none came again
		Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType(typeof(LootCubeManager)), c => Vector3.Distance(((Component)c).transform.position, new Vector3(1, 0, -6)) < 10);
		// Exactly one slot holds the reward; empty slots are null and are skipped before the name
		// is read.
		Assert.Single(((InventoryControl)UnityEngine.Object.FindObjectOfType(typeof(InventoryControl))).MainInventory, i => i != null && i.getName() == "Humble Beginnings");
	}

	[Fact]
	public void AKilledEnemyShattersForThreeSecondsAndPhotosensitiveModeChangesTheMaterials()
	{
		// Null while no shatter cubes exist, and Unity's object-to-bool conversion turns that into
		// false.
		Func<GameObject> cubes = () => GameObject.Find("ShatterCubes(Clone)");
		Func<Renderer, float> width = r => r.material.GetFloat("_LineWidth");
		Renderer block = null, grid = null;
		// Strings and Actions run in the order given. The first Action fires in 10-frame steps, up
		// to 60 times, until cubes appear, so the kill need not land on a fixed frame. The cubes
		// must still exist 150 frames later and be gone 40 frames after that.
		Play.Seeded(Play.NewMachine(), Play.City.Concat(new object[] { "send Debug Spawn Crab:5", "frames 30", "hold Mouse0",
			(Action)(() => { for (int i = 0; i < 60 && !cubes(); i++) Shell.Run("frames 10"); }), "release Mouse0",
			(Action)(() => Assert.True(cubes())), "frames 150", (Action)(() => Assert.True(cubes())), "frames 40", (Action)(() => Assert.False(cubes())),
			(Action)(() =>
			{
				// The block and grid renderers are kept in outer variables so the last Action can
				// read them again after the option is switched.
				block = (Renderer)((Component)UnityEngine.Object.FindObjectOfType(typeof(PhotosensitiveModeTextureSwap))).GetComponent(typeof(Renderer));
				grid = (Renderer)GameObject.Find("Terrain/Grid").GetComponent(typeof(Renderer));
				Assert.Equal(0.025f, width(block));
				Assert.Equal("Grid", grid.material.name);
			}),
			"frames 15", "key Escape", "click Options", "click Photosensitive Mode",
			(Action)(() => { Assert.Equal(1f, width(block)); Assert.Equal("Plain Grid", grid.material.name); }) }).ToArray());
	}
}
