// In the world: the HUD's RAM/XP/health boxes and the crosshairs by kind, the sliding puzzle behind the
// spawn point (15 tiles on triggers, three steps from solved), the shatter and teleport particles, and the effect objects:
// holograms that wobble, a rainbow beacon, the star field, and the photosensitive materials the options toggle switches.
using System;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Needs a "HUD" object that already carries a MouseoverGUI.
	/// </summary>
	static partial void WorldHud()
	{
		var hud = GameObject.Find("HUD");
		var ram = Add<RamDisplay>(hud);
		// The three bars are 64x8 named textures.
		ram.RAM_Bar_Texture = new Texture2D(64, 8) { name = "RAM" };
		ram.HealthBarTexture = new Texture2D(64, 8) { name = "Health" };
		ram.HackBarTexture = new Texture2D(64, 8) { name = "Hack" };
		// MouseoverGUI draws [0] as the plain/enemy/friendly crosshair, then [1] hack, [2] store, [3] info
		var mouseover = (MouseoverGUI)hud.GetComponent(typeof(MouseoverGUI));
		mouseover.CrosshairTexture = Array.ConvertAll(new[] { "Crosshair", "Hack", "Store", "Info" }, n => new Texture2D(64, 64) { name = n });
		mouseover.mask = ~((1 << LayerMask.NameToLayer("Sensors")) | (1 << LayerMask.NameToLayer("EnemySensors"))); // not the climbing triggers
		Puzzle(new Vector3(1, 0, -6));
		Effects();
	}

	// A 4x4 sliding puzzle, solved with the gap at its corner; the gap starts at (0,3) so that walking back over the
	// first column from the spawn point slides its three tiles home.
	static void Puzzle(Vector3 at)
	{
		var puzzle = Obj("SlidingPuzzle", null);
		puzzle.transform.position = at;
		var slot = Obj("Slot", puzzle.transform).transform;
		// The slot marks the starting gap at (0, 3).
		slot.localPosition = new Vector3(0, 0.5f, 3);
		var tiles = new Transform[15];
		for (int k = 0; k < 15; k++)
		{
			// For example, k = 0 is (3,3) and k = 3 is (3,0).
			int i = 3 - k / 4, j = 3 - k % 4; // k-th winning place, as SlidingPuzzleManager lists them
			// The last three tiles (i = 0) sit one step below their winning place: k = 12 goes to
			// (0,2) instead of (0,3), and k = 14 to (0,0). This leaves the gap at (0,3).
			if (i == 0) j--;
			var tile = Obj("Tile " + (k + 1), puzzle.transform, typeof(MeshRenderer), typeof(BoxCollider));
			tile.transform.localPosition = new Vector3(i, 0.5f, j);
			var c = (BoxCollider)tile.GetComponent(typeof(BoxCollider));
			c.isTrigger = true;
			// Slightly under the one-unit spacing, so neighbouring tiles' triggers do not overlap.
			c.size = Vector3.one * 0.9f;
			Add<swap>(tile).slot = slot;
			var s = Add<SendMessageOnTrigger>(tile);
			s.ObjectToCallOn = tile;
			s.FunctionToCall = "TrySwap";
			tiles[k] = tile.transform;
		}
		// The tiles are handed over in winning order, tile k + 1 at index k.
		Add<SlidingPuzzleManager>(puzzle).tiles = tiles;
	}

	static void Effects()
	{
		var pc = (PrefabContainer)GameObject.Find("PrefabContainer").GetComponent(typeof(PrefabContainer));
		// the enemies' and players' shatter: the cubes' particles (and the sticky ones) go away after a few seconds
		var cubes = pc.ShatterCubes;
		Obj("StickyCubes", cubes.transform, typeof(ParticleSystem));
		cubes.AddComponent(typeof(ShatterCubes));
		((TimedObjectDestructor)cubes.AddComponent(typeof(TimedObjectDestructor))).timeOut = 3;
		foreach (var p in new[] { "Player", "Shark" })
			Host.GetPrefab(p).AddComponent(typeof(ShatterIntoCubes));
		pc.Particles[(int)ParticleIndex.Teleparticles].AddComponent(typeof(Teleparticles));
		((TimedRecycle)pc.ExplosionWindzone.AddComponent(typeof(TimedRecycle))).timeOut = 0.25f;
		foreach (var h in pc.Holograms) h.AddComponent(typeof(HoloWobble));

		// the city's wireframe line widths and the ground grid follow the photosensitive setting
		foreach (var b in new[] { "BuildingComponentCube", "BuildingComponentCylinder" })
			Host.GetPrefab(b).AddComponent(typeof(PhotosensitiveModeTextureSwap));
		Add<MessageAllChildren>(GameObject.Find("Buildings"));
		var terrain = GameObject.Find("Terrain");
		Add<MessageAllChildren>(terrain);
		var grid = Obj("Grid", terrain.transform, typeof(MeshRenderer));
		var quad = (QuadTerrainPhotosensitive)grid.AddComponent(typeof(QuadTerrainPhotosensitive));
		quad.fancyMaterial = new Material { name = "Grid" };
		quad.photosensitiveMaterial = new Material { name = "Plain Grid" };
		var backdrop = Obj("Backdrop", null, typeof(Terrain));
		((Terrain)backdrop.GetComponent(typeof(Terrain))).terrainData = new TerrainData { alphamapResolution = 16, alphamapLayers = 2 };
		Add<TerrainPhotosensitive>(backdrop);
		var options = ((GUISelector)UnityEngine.Object.FindObjectOfType(typeof(GUISelector))).OptionsMenuGUI.transform;
		PrefToggle(options, "Photosensitive Mode", "Photosensitive Mode").onValueChanged.AddListener(_ =>
		{
			// Every toggle change asks each MessageAllChildren (on Buildings and Terrain) to set
			// its material again.
			foreach (MessageAllChildren m in UnityEngine.Object.FindObjectsOfType(typeof(MessageAllChildren))) m.SetMaterial();
		});

		// the sky: stars around the player and, unless photosensitive, shooting stars that burst where they land
		Obj("StarField", null, typeof(ParticleSystem), typeof(MeshRenderer), typeof(StarField));
		var flair = Obj("StarFieldFlair", null, typeof(PhotosensitiveOff), typeof(ParticleSystem), typeof(MeshRenderer));
		var burst = Obj("StarBurst", null, typeof(ParticleSystem));
		((TimedObjectDestructor)burst.AddComponent(typeof(TimedObjectDestructor))).timeOut = 2;
		Host.RegisterPrefab("StarBurst", burst);
		// The burst is registered as a prefab and is also what the flair spawns.
		Add<StarFieldFlair>(flair).particle = burst;

		// a rainbow beacon by the spawn point: it turns, wobbles and cycles its colours (dimmed when photosensitive)
		var beacon = Obj("Beacon", null, typeof(MeshRenderer), typeof(Light));
		beacon.transform.position = new Vector3(-3, 3, -3);
		var cc = Add<ColorChanger>(beacon);
		cc.ColorLight = (Light)beacon.GetComponent(typeof(Light));
		Add<RotateContinuous>(beacon).Rotation = new Vector3(0, 90, 0);
		Add<SpiralOutward>(Obj("Spiral", beacon.transform));
		// a card on the HUD: its back drawn first; StopAnimator resets its animation
		var card = Obj("Card", GameObject.Find("HUD").transform, typeof(Animator), typeof(StopAnimator));
		Obj("Back", card.transform, typeof(MeshRenderer));
		// Added after its back child exists.
		card.AddComponent(typeof(RenderBackFirst));
	}
}
