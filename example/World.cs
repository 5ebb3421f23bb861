// Scene "main": the generated city the player jacks into, with its managers, the in-game panels and the prefabs the
// scripts spawn by name (buildings and their parts, info terminals, holograms, the loot cube, the player). Blank art.
// BLACKICE_SEED (environment) is the offline room's seed, so the city and its names repeat from run to run.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static partial class Scenes
{
	static partial void WorldScene()
	{
		string seed = Environment.GetEnvironmentVariable("BLACKICE_SEED");
		// The seed object is made only when BLACKICE_SEED is set. int.Parse throws if it is not an
		// integer.
		if (!string.IsNullOrEmpty(seed)) Add<RoomSeed>(Obj("RoomSeed", null)).Seed = int.Parse(seed);
		SceneObjects();
		// Prefabs are registered before the managers and spawners below are created.
		WorldPrefabs();
		Obj("Temporary Objects", null, typeof(ParticleOff));
		Obj("Buildings", null, typeof(PhotonView), typeof(BuildingNameGenerator), typeof(BuildingStatistics));
		Obj("Enemies", null);
		Obj("Players", null);
		Obj("EventSystem", null, typeof(EventSystem), typeof(InControl.InControlInputModule));
		Obj("AudioListener", null, typeof(AudioSource));

		var game = Obj("GameStateMachine", null, typeof(PhotonView), typeof(GameStateMachine), typeof(LoadingLevel));
		Add<DifficultyManager>(game);
		Add<PlayerNetworkDamage>(game);
		Add<EnemyNetworkDamage>(game);
		Add<EnemySpawner>(game);
		var items = Add<ItemValuesManager>(Obj("ItemValuesManager", null));
		// Each table is read from Resources/Data/NAME.csv under the program's base directory and
		// named NAME. A missing file makes File.ReadAllText throw.
		Func<string, TextAsset> csv = n => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", n + ".csv"))) { name = n };
		items.DefaultPayloadValues = csv("payloads");
		items.DefaultUniquePayloadValues = csv("unique_payloads");
		items.DefaultWeaponValues = csv("weapons");
		items.DefaultUniqueWeaponValues = csv("unique_weapons");
		items.DefaultAbilityValues = csv("abilities");
		items.DefaultAffixValues = csv("affixes");
		Containers();

		// the terrain: the starting tile (its corner at the origin) that TerrainManager copies around the player
		var terrain = Obj("TerrainManager", null, typeof(PhotonView), typeof(TileManager), typeof(TerrainManager), typeof(AStar), typeof(SpawnManager));
		var tm = (TerrainManager)terrain.GetComponent(typeof(TerrainManager));
		// TerrainManager is given the single ground tile built by Tile as its starting terrain.
		tm.StartingTerrain = Tile();
		// This is the same cached array SceneObjects uses, so the kept objects are not built
		// twice.
		tm.MainMenuObjectsToInstantiate = Persistent();

		// the HUD's windows and the in-game panels
		var hud = Obj("HUD", null, typeof(PhotonView), typeof(InfoGUI), typeof(HintGUI), typeof(FloatingTextManager), typeof(ChatGUI), typeof(InventoryGUI), typeof(LevelingGUI), typeof(AchievementsGUI));
		Add<MouseoverGUI>(hud);
		// InGamePanels creates GUIMain, and the chat line below finds it by name, so this call has
		// to come first.
		InGamePanels();
		// the chat's line, shown while chatting: the line typed is sent to every player
		var chat = Add<EnableChildIfGameState>(Obj("Chat", GameObject.Find("GUIMain").transform, typeof(RectTransform)));
		chat.State = GameState.Chat;
		chat.Child = Obj("Line", chat.transform, typeof(RectTransform)).transform;
		// Text typed into ChatInput reaches SubmitChat through onEndEdit, which Shell's `type`
		// command invokes.
		Field(chat.Child, "ChatInput", ((ChatGUI)hud.GetComponent(typeof(ChatGUI))).SubmitChat);
		WorldItems();
		WorldCombat();
		WorldHacking();
		WorldLeveling();
		WorldHud();
		WorldMeta();
	}

	// The parts each topic adds to the world (defined in the other files of this folder).
	static partial void WorldItems();
	static partial void WorldCombat();
	static partial void WorldHacking();
	static partial void WorldLeveling();
	static partial void WorldHud();
	static partial void WorldMeta();

	/// For `show`: the game state, where the player stands, the nearest buildings, the store and Finality.
	public static string WorldLine()
	{
		var game = GameStateMachine.instance;
		// The line is null when no GameStateMachine exists, as in the menus, and only the state is
		// shown when there is no player.
		if (!game) return null;
		var p = game.GetPlayer();
		var line = "[world] " + game.getstate();
		if (!p) return line;
		// The format is applied to each axis: (12.34, 0, -5.6) with "0" prints as "(12, 0, -6)".
		Func<Vector3, string, string> at1 = (v, f) => "(" + v.x.ToString(f) + ", " + v.y.ToString(f) + ", " + v.z.ToString(f) + ")";
		Func<Vector3, string> at = v => at1(v, "0");
		Func<BuildingManager, string> near = b =>
		{
			var t = b.GetComponentInChildren(typeof(InfoTerminalManager));
			// A building prints its name, position and distance in whole metres, plus the position
			// of any info terminal among its children.
			return b.getName() + " " + at(b.transform.position) + " " + Vector3.Distance(b.transform.position, p.position).ToString("0") + " m" + (t ? ", info terminal " + at(t.transform.position) : "");
		};
		var all = new System.Collections.Generic.List<BuildingManager>();
		foreach (BuildingManager b in UnityEngine.Object.FindObjectsOfType(typeof(BuildingManager))) all.Add(b);
		// Buildings are sorted nearest first by distance from the player.
		all.Sort((a, b) => Vector3.Distance(a.transform.position, p.position).CompareTo(Vector3.Distance(b.transform.position, p.position)));
		var inv = game.GetInventory();
		line += ": " + inv.GetName() + ", level " + inv.GetLevel() + ", " + inv.GetCredits() + " credits, at " + at1(p.position, "0.0") + ", facing " + at1(p.forward, "0.00") + "\n[buildings] " + all.Count + " nearest:";
		// Up to five nearest buildings are listed, fewer if the city has fewer.
		for (int i = 0; i < Math.Min(5, all.Count); i++) line += "\n  " + near(all[i]);
		// Every store and end building is listed whatever its distance, so it may also appear
		// among the five nearest.
		foreach (var b in all) if (b is StoreBuilding || b is EndBuildingManager) line += "\n[" + (b is StoreBuilding ? "store" : "end") + "] " + near(b);
		return line + CombatLine(inv, p.position);
	}

	static GameObject Tile()
	{
		var tile = Obj("Terrain", null, typeof(ChunkManager));
		tile.layer = LayerMask.NameToLayer("Ground");
		var ground = (BoxCollider)tile.AddComponent(typeof(BoxCollider));
		// For a tile size T, the box spans x and z from 0 to T with its top face at y 0. For T of
		// 100, the centre is (50, -0.5, 50) and the size (100, 1, 100).
		ground.center = new Vector3(TerrainManager.TileSize * 0.5f, -0.5f, TerrainManager.TileSize * 0.5f);
		ground.size = new Vector3(TerrainManager.TileSize, 1, TerrainManager.TileSize);
		return tile;
	}

	static void Containers()
	{
		var pc = Add<PrefabContainer>(Obj("PrefabContainer", null));
		// These are prefab names that WorldPrefabs registers.
		pc.Buildings = new[] { "Building", "StoreBuilding", "EndBuilding" };
		pc.Payloads = Enum.GetNames(typeof(PayloadIndex));
		pc.Powerups = new[] { "LootCube", "HealthPowerup", "FullHealthPowerup", "NetworkLootCube" };
		pc.HackLink = new[] { "IcebreakerLink", "LaserbreakerLink", "HackOLanternLink" };
		// There is one registered prefab per HologramIndex name, named NAME + "Hologram", each
		// with only a MeshRenderer.
		pc.Holograms = Array.ConvertAll(Enum.GetNames(typeof(HologramIndex)), n => Prefab(n + "Hologram", typeof(MeshRenderer)));
		pc.Icons = Array.ConvertAll(Enum.GetNames(typeof(IconIndex)), n => new Texture2D(64, 64) { name = n });
		pc.PremiumLaserSounds = Array.ConvertAll(Enum.GetNames(typeof(LaserSoundIndex)), n => new AudioClip(n, 1));
		pc.Sounds = new[] { new AudioClip("Jetpack", 1) };
		pc.HackedBuildingMaterial = new Material { name = "Hacked" };
		pc.MinionMaterials = Array.ConvertAll(Enum.GetNames(typeof(EnemyIndex)), n => new Material { name = n });
		// Every public field typed as a single AudioClip or Texture2D gets a blank asset named
		// after the field. Array fields such as PremiumLaserSounds keep what was set above.
		foreach (var f in typeof(PrefabContainer).GetFields())
			if (f.FieldType == typeof(AudioClip)) f.SetValue(pc, new AudioClip(f.Name, 1));
			else if (f.FieldType == typeof(Texture2D)) f.SetValue(pc, new Texture2D(64, 64) { name = f.Name });
		pc.SolidSkin = new GUISkin();
	}

	static GameObject Prefab(string name, params Type[] components)
	{
		var go = Obj(name, null, components);
		Host.RegisterPrefab(name, go);
		return go;
	}

	// A cube of the city: solid, hackable, on the Buildings layer.
	static GameObject Block(string name, Transform parent, string tag)
	{
		var go = Obj(name, parent, typeof(MeshRenderer), typeof(BoxCollider));
		go.tag = tag;
		go.layer = LayerMask.NameToLayer("Buildings");
		((Renderer)go.GetComponent(typeof(Renderer))).sharedMaterial = new Material { name = "Building" };
		return go;
	}

	static void WorldPrefabs()
	{
		// These two names are the ones each Building's BuildingComponents lists.
		Host.RegisterPrefab("BuildingComponentCube", Block("BuildingComponentCube", null, "Hackable"));
		Host.RegisterPrefab("BuildingComponentCylinder", Block("BuildingComponentCylinder", null, "Hackable"));
		var quad = Obj("SpawnPoint", null);
		Obj("Quad", quad.transform, typeof(MeshRenderer));
		Host.RegisterPrefab("SpawnPoint", quad);

		// an info terminal stands half out of a wall, at head height
		var terminal = Block("InfoTerminal", null, "Hackable");
		// The terminal is scaled to 0.6 by 2 by 1.6 and keeps the Hackable tag and Buildings layer
		// from Block.
		terminal.transform.localScale = new Vector3(0.6f, 2, 1.6f);
		terminal.AddComponent(typeof(InfoTerminalManager));
		Obj("Screen", terminal.transform, typeof(MeshRenderer));
		Host.RegisterPrefab("InfoTerminal", terminal);

		// All three building prefabs point at the one InfoTerminal prefab.
		Building("Building", typeof(BuildingManager), terminal);
		Building("StoreBuilding", typeof(StoreBuilding), terminal);
		var end = Building("EndBuilding", typeof(EndBuildingManager), terminal);
		((Collider)Obj("AchievementTrigger", end.transform, typeof(BoxCollider)).GetComponent(typeof(Collider))).isTrigger = true;

		Player();

		// the shark that guards Finality (its name and AI are the enemies' part)
		var shark = Obj("Shark", null, typeof(PhotonView), typeof(CapsuleCollider), typeof(Rigidbody), typeof(AudioSource), typeof(BuffManager), typeof(AnimationHelper));
		shark.tag = "Enemy";
		shark.layer = LayerMask.NameToLayer("Enemies");
		Obj("Buffs", shark.transform);
		var body = (Renderer)Obj("Body", shark.transform, typeof(MeshRenderer)).GetComponent(typeof(Renderer));
		body.sharedMaterial = new Material { name = "Shark" };
		((EnemyAI)shark.AddComponent(typeof(SharkEnemyAI))).bodyRenderer = body;
		Host.RegisterPrefab("Shark", shark);
	}

	static GameObject Building(string name, Type manager, GameObject terminal)
	{
		var go = Obj(name, null, typeof(AudioSource), manager);
		// The manager type is cast to BuildingManager, so each type passed in has to be one, as
		// StoreBuilding and EndBuildingManager are.
		var bm = (BuildingManager)go.GetComponent(manager);
		bm.BuildingComponents = new[] { "BuildingComponentCube", "BuildingComponentCylinder" };
		bm.InfoTerminal = terminal;
		Host.RegisterPrefab(name, go);
		return go;
	}

	static void Player()
	{
		var p = Obj("Player", null, typeof(PhotonView), typeof(CharacterController), typeof(FirstPersonController), typeof(MouseLook),
			typeof(BuffManager), typeof(NetworkSyncPosition), typeof(ProjectileManager), typeof(InventoryControl), typeof(MouseOptions), typeof(PlayerInput));
		p.tag = "Player";
		p.layer = LayerMask.NameToLayer("Players");
		((MouseLook)p.GetComponent(typeof(MouseLook))).axes = MouseLook.RotationAxes.MouseX;
		Obj("Graphics", p.transform, typeof(MeshRenderer));
		var head = Obj("Head", p.transform, typeof(MouseLook));
		head.transform.localPosition = new Vector3(0, 0.7f, 0);
		((MouseLook)head.GetComponent(typeof(MouseLook))).axes = MouseLook.RotationAxes.MouseY;
		Obj("Face", head.transform, typeof(MeshRenderer));
		// The camera sits under the head, 0.7 above the body's origin, so it pitches with the
		// head.
		var cam = Obj("Main Camera", head.transform, typeof(Camera), typeof(CameraShakeManager), typeof(CameraOptions));
		cam.tag = "MainCamera";
		Obj("WeaponSlot", cam.transform);
		Host.RegisterPrefab("Player", p);
	}

	// ---- the in-game panels GUISelector opens by game state ----
	static void InGamePanels()
	{
		var gui = Obj("GUIMain", null, typeof(RectTransform), typeof(Canvas), typeof(PanelManager));
		var sel = Add<GUISelector>(gui);
		var t = gui.transform;
		// Resume closes the current panel before returning the game to running.
		UnityAction resume = () => { GUISelector.instance.CloseCurrent(); GameStateMachine.instance.setstate_running(); };

		sel.EscapeMenuGUI = Panel("EscapeMenu", t);
		var esc = sel.EscapeMenuGUI.transform;
		Label(esc, "Title", "Jacked In");
		var back = Panel("ReturnToMainMenu", t);
		var quit = Panel("QuitGame", t);
		Button(esc, "Resume", resume);
		Button(esc, "Options", () => GameStateMachine.instance.setstate_options());
		Button(esc, "Main Menu", () => GUISelector.instance.OpenPanel(back));
		Button(esc, "Quit", () => GUISelector.instance.OpenPanel(quit));

		var r = Add<ReturnToMainMenuUGUI>(back.gameObject);
		// PreviousState is the escape menu, which Cancel reopens.
		r.PreviousState = sel.EscapeMenuGUI;
		r.AllowShortcuts = true;
		Label(back.transform, "Title", "Save and return to the main menu?");
		Button(back.transform, "Return to Main Menu", () => r.ReturnToMainMenu());
		Button(back.transform, "Cancel", () => GUISelector.instance.OpenPanel(r.PreviousState));

		var q = Add<QuitMenuUGUI>(quit.gameObject);
		q.PreviousState = sel.EscapeMenuGUI;
		q.AllowShortcuts = true;
		Label(quit.transform, "Title", "Save and quit Black Ice?");
		Button(quit.transform, "Quit Game", () => q.QuitGame());
		Button(quit.transform, "Cancel", () => GUISelector.instance.OpenPanel(q.PreviousState));

		sel.OptionsMenuGUI = Panel("Options", t);
		var o = Add<OptionsUGUI>(sel.OptionsMenuGUI.gameObject);
		Label(o.transform, "Title", "Options");
		// These are the same rows as the menu's Settings panel. Their widget names repeat in the
		// two scenes.
		SettingsRows(o.transform);
		Button(o.transform, "Back", () => o.ReturnToRunning());

		sel.GameOverGUI = Panel("GameOver", t);
		Label(sel.GameOverGUI.transform, "Title", "Flatlined");
		// The game over panel reuses the return panel's ReturnToMainMenu.
		Button(sel.GameOverGUI.transform, "Main Menu", () => r.ReturnToMainMenu());

		sel.TalentsGUI = Panel("Talents", t);
		sel.AchievementsGUI = Panel("Achievements", t);
		sel.ControllerInventory = Panel("ControllerInventory", t);
		sel.ShopMenuGUI = Panel("Shop", t);
		sel.PerkConfirmationGUI = Panel("PerkConfirmation", t);
		// Each of these panels is only given a Title showing its own object name.
		foreach (var a in new[] { sel.TalentsGUI, sel.AchievementsGUI, sel.ControllerInventory, sel.ShopMenuGUI, sel.PerkConfirmationGUI })
			Label(a.transform, "Title", a.name);
	}
}

/// The host's room seed: the joined room gets it as "RandomSeed" (what TileManager would draw) before the city is named.
public class RoomSeed : MonoBehaviour
{
	/// <summary>
	/// This is the value of BLACKICE_SEED that WorldScene parsed.
	/// </summary>
	public int Seed;
	void OnJoinedRoom()
	{
		// The seed is written to the joined room's custom properties under the key "RandomSeed".
		var properties = new ExitGames.Client.Photon.Hashtable();
		properties.Add("RandomSeed", Seed);
		PhotonNetwork.room.SetCustomProperties(properties);
	}
}
