// In the world: the projectiles by PayloadIndex name, the mine, sparks and bullet holes, the enemies by
// EnemyIndex name, the powerups, the damage flash and the game-over panel (Continue, DeathText). Blank art.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Looks up PrefabContainer by name, so the scene must already hold an object named
	/// "PrefabContainer" with that component.
	/// </summary>
	static partial void WorldCombat()
	{
		var pc = (PrefabContainer)GameObject.Find("PrefabContainer").GetComponent(typeof(PrefabContainer));

		// the projectiles: the kind of LaserManager each PayloadIndex name flies with
		foreach (var name in pc.Payloads)
		{
			// "Laser" maps to LaserManager, names ending in "LasgunLaser" are type names already,
			// and any other name gets "Manager" appended ("Dodgeball" gives DodgeballManager). A
			// name with no such type falls back to plain LaserManager.
			var kind = typeof(LaserManager).Assembly.GetType(name == "Laser" ? "LaserManager" : name.EndsWith("LasgunLaser") ? name : name + "Manager") ?? typeof(LaserManager);
			var go = Obj(name, null, typeof(PhotonView), typeof(AudioSource), typeof(MeshRenderer));
			go.layer = LayerMask.NameToLayer("Projectiles");
			foreach (var child in new[] { "Body", "Quad", "Trail", "Capsule1", "Capsule2" })
				Obj(child, go.transform, typeof(MeshRenderer));
			// The trigger sphere and the gravity-free body go on before the manager, so both
			// already exist when it is attached.
			if (kind == typeof(DodgeballManager) || kind == typeof(DiscManager))
			{
				((SphereCollider)go.AddComponent(typeof(SphereCollider))).isTrigger = true;
				go.AddComponent(typeof(Rigidbody));
				((Rigidbody)go.GetComponent(typeof(Rigidbody))).useGravity = false;
			}
			var laser = (LaserManager)go.AddComponent(kind);
			laser.SpawnBulletHoles = true;
			if (laser is DodgeballManager d)
			{
				// The pickup trigger (1.5) reaches well past the damage trigger (0.6), so a ball
				// can be picked up from further away than it hits.
				d.DamageTrigger = Trigger("DamageTrigger", go.transform, 0.6f);
				d.PickupTrigger = Trigger("PickupTrigger", go.transform, 1.5f);
			}
			Host.RegisterPrefab(name, go);
		}

		// the mine and the spider mine (AbilityContainer's third and fourth particles), with their explosion
		foreach (var name in new[] { "Mine", "SpiderMine" })
		{
			var mine = Obj(name, null, typeof(PhotonView));
			Obj("Cube", mine.transform, typeof(MeshRenderer), typeof(BoxCollider)).transform.localScale = Vector3.one * 0.4f;
			Obj("Sphere", mine.transform, typeof(MeshRenderer));
			((MineManager)mine.AddComponent(typeof(MineManager))).ExplosionParticle = Prefab("Explosion", typeof(ParticleSystem));
			Host.RegisterPrefab(name, mine);
		}

		// One particle per ParticleIndex name, in enum order, so (int)ParticleIndex indexes this
		// array; the Sparks lookup below relies on that.
		pc.Particles = Array.ConvertAll(Enum.GetNames(typeof(ParticleIndex)), n => Prefab(n, typeof(ParticleSystem)));
		// Three entries: the first two are built the same way, the third is the pixel hole.
		pc.BulletHoles = new[] { Prefab("BulletHole", typeof(ParticleSystem)), Prefab("BulletHole", typeof(ParticleSystem)), Prefab("PixelHole", typeof(ParticleSystem)) };
		pc.Sparks = pc.Particles[(int)ParticleIndex.Sparks];
		pc.ExplosionWindzone = Prefab("ExplosionWindzone", typeof(ParticleSystem));
		pc.ShatterCubes = Prefab("ShatterCubes", typeof(ParticleSystem));

		// the enemies: one crawler body each, on the Enemies layer, its kind of EnemyAI and its sounds
		var sounds = Array.ConvertAll(new[] { "Footstep1", "Footstep2", "Attack", "Damage", "Die", "Hop" }, n => new AudioClip(n, 1));
		foreach (var name in Enum.GetNames(typeof(EnemyIndex)))
		{
			// Shark is not built here but taken from the host as registered, so it must already
			// carry an EnemyAI or the lines below fail on null. Cat gets CatEnemyAI, names
			// starting with "Crab" get CrabEnemyAI, and the rest plain EnemyAI.
			var enemy = name == "Shark" ? Host.GetPrefab("Shark") : Enemy(name, name == "Cat" ? typeof(CatEnemyAI) : name.StartsWith("Crab") ? typeof(CrabEnemyAI) : typeof(EnemyAI));
			var ai = (EnemyAI)enemy.GetComponent(typeof(EnemyAI));
			ai.Sounds = sounds;
			ai.CanFly = name == "Probe";
			ai.deathParticle = Prefab("Gibs", typeof(ParticleSystem));
			if (name == "Probe") enemy.AddComponent(typeof(ShieldManager)); // the probe flies behind a shield
		}
		// Spider is an EnemyIndex name, so the loop above has registered it by now.
		pc.SpiderEnemy = Host.GetPrefab("Spider");

		// the powerups: [1] health, [2] full heal, [3] the loot cube the inventory drops
		Pickup("HealthPowerup", typeof(HealthPowerup));
		Pickup("FullHealthPowerup", typeof(FullHealthPowerup));
		// The loot cube exists twice: a local one and a networked one, each with its own manager.
		foreach (var (name, kind) in new[] { ("LootCube", typeof(LootCubeManager)), ("NetworkLootCube", typeof(NetworkLootCubeManager)) })
		{
			var cube = Pickup(name, kind);
			Obj("Body", cube.transform, typeof(MeshRenderer));
			Obj("Beam", cube.transform, typeof(ParticleSystem));
		}

		// the red flash when hurt, the blue one when short of RAM
		var flash = Add<DamageFlashManager>(Obj("DamageFlash", GameObject.Find("HUD").transform));
		flash.DamageFlash = (Image)Obj("Damage", flash.transform, typeof(Image)).GetComponent(typeof(Image));
		flash.RamFlash = (Image)Obj("Ram", flash.transform, typeof(Image)).GetComponent(typeof(Image));

		// game over: the placeholder becomes GameOverUGUI with its flavour text and Continue
		var over = GameObject.Find("GUIMain").transform.Find("GameOver");
		Add<DeathText>(Label(over, "DeathText", "").gameObject);
		var gameOver = Add<GameOverUGUI>(over.gameObject);
		// Continue first closes the current panel, then continues the game.
		gameOver.ContinueButton = Button(over, "Continue", () => GUISelector.instance.CloseCurrent(), gameOver.ContinueGame).gameObject;

		Add<CombatDebug>(Obj("Debug", null));
	}

	/// <summary>
	/// A trigger sphere of the given radius under a projectile, on the Projectiles layer like its
	/// parent.
	/// </summary>
	static PassOnTriggerEnter Trigger(string name, Transform parent, float radius)
	{
		var go = Obj(name, parent, typeof(SphereCollider), typeof(PassOnTriggerEnter));
		go.layer = LayerMask.NameToLayer("Projectiles");
		var c = (SphereCollider)go.GetComponent(typeof(SphereCollider));
		c.isTrigger = true;
		c.radius = radius;
		return (PassOnTriggerEnter)go.GetComponent(typeof(PassOnTriggerEnter));
	}

	/// <summary>
	/// A registered enemy prefab tagged "Enemy" on the Enemies layer, with the given EnemyAI type
	/// driving its body renderer.
	/// </summary>
	static GameObject Enemy(string name, Type ai)
	{
		var go = Obj(name, null, typeof(PhotonView), typeof(CapsuleCollider), typeof(Rigidbody), typeof(AudioSource), typeof(BuffManager), typeof(AnimationHelper), typeof(NetworkSyncPosition), typeof(ShatterIntoCubes));
		go.tag = "Enemy";
		go.layer = LayerMask.NameToLayer("Enemies");
		((CapsuleCollider)go.GetComponent(typeof(CapsuleCollider))).center = Vector3.up;
		Obj("Buffs", go.transform);
		var body = (Renderer)Obj("Body", go.transform, typeof(MeshRenderer)).GetComponent(typeof(Renderer));
		// Each kind gets a material of its own, named after it, rather than sharing one.
		body.sharedMaterial = new Material { name = name };
		((EnemyAI)go.AddComponent(ai)).bodyRenderer = body;
		Host.RegisterPrefab(name, go);
		return go;
	}

	/// <summary>
	/// A registered pickup whose box is a trigger, so it is passed through and only detected.
	/// </summary>
	static GameObject Pickup(string name, Type kind)
	{
		var go = Obj(name, null, typeof(PhotonView), typeof(BoxCollider), typeof(MeshRenderer));
		((Collider)go.GetComponent(typeof(Collider))).isTrigger = true;
		go.AddComponent(kind);
		Host.RegisterPrefab(name, go);
		return go;
	}

	/// For `show`: the player's health, RAM and XP, and the nearest enemy with its health.
	static string CombatLine(InventoryControl inv, Vector3 at)
	{
		// RAM is rounded to a whole number; the other values print as returned.
		var line = "\n[player] health " + inv.GetHealth() + "/" + inv.GetMaxHealth() + ", RAM " + inv.GetRAM().ToString("0") + "/" + inv.GetMaxRAM() + ", XP " + inv.GetXP();
		EnemyAI near = null;
		foreach (EnemyAI e in UnityEngine.Object.FindObjectsOfType(typeof(EnemyAI)))
			if (e.gameObject.activeInHierarchy && e.HasSetup() && (!near || Vector3.Distance(e.transform.position, at) < Vector3.Distance(near.transform.position, at))) near = e;
		// With no such enemy, only the player's line is returned.
		if (near)
			line += "\n[enemy] " + near.GetName() + " health " + near.GetCurrentHealth() + "/" + near.GetMaxHealth() + ", " + Vector3.Distance(near.transform.position, at).ToString("0.0") + " m at " + near.transform.position + ", " + near.GetState();
		return line;
	}
}

/// The host's debug hand (`send Debug ...`): an enemy ("Kind:metres:level") ahead through the game's own spawner, an item into a slot.
public class CombatDebug : MonoBehaviour
{
	/// <summary>
	/// For example, "Cat:12:3" puts a Cat 12 m ahead at ground height, under the building whose
	/// loot level is nearest 3. The defaults are 8 m and level 6.
	/// </summary>
	public void Spawn(string what)
	{
		var parts = what.Split(':');
		var player = GameStateMachine.instance.GetPlayer();
		var at = player.position + player.forward * (parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 8);
		at.y = 0;
		int level = parts.Length > 2 ? int.Parse(parts[2]) : 6; // the server nearest that level sends it
		BuildingManager building = null;
		foreach (BuildingManager b in GameObject.FindObjectsOfType(typeof(BuildingManager)))
			if (!building || Math.Abs(b.getLootLevel() - level) < Math.Abs(building.getLootLevel() - level)) building = b;
		// An unknown kind name makes Enum.Parse throw before anything spawns.
		EnemySpawner.instance.SpawnThisEnemy(building ? building.transform : GameStateMachine.instance.GetBuildingsCategory(), at, new EnemySpawn((EnemyIndex)Enum.Parse(typeof(EnemyIndex), parts[0]), 1), null);
	}

	/// A powerup ("Health", "FullHeal", or a Powerups index: 0 the loot cube, 3 the networked one) N m ahead, as a kill drops it.
	public void Drop(string what)
	{
		// The default is 4 m ahead; the height is not reset, so the drop appears at the player's
		// height.
		var parts = what.Split(':');
		var player = GameStateMachine.instance.GetPlayer();
		var at = player.position + player.forward * (parts.Length > 1 ? float.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture) : 4);
		int index;
		// A number is used as the index as it stands; otherwise the text must be a PowerupIndex
		// name.
		if (!int.TryParse(parts[0], out index)) index = (int)Enum.Parse(typeof(PowerupIndex), parts[0]);
		// Only index 0 spawns locally; every other index spawns over the network.
		if (index == 0) SpawnManager.LocalSpawn(PrefabContainer.instance.getPowerup(index), at, Quaternion.identity);
		else SpawnManager.NetworkSpawn(PrefabContainer.instance.getPowerup(index), at, Quaternion.identity);
	}

	/// Every enemy within the metres given takes a hit from the player larger than its health and shield (through the game's damage).
	public void Kill(string metres)
	{
		var inv = GameStateMachine.instance.GetInventory();
		float range = float.Parse(metres, System.Globalization.CultureInfo.InvariantCulture);
		foreach (EnemyAI e in FindObjectsOfType(typeof(EnemyAI)))
		{
			var shield = (ShieldManager)e.GetComponent(typeof(ShieldManager));
			if (Vector3.Distance(e.transform.position, inv.transform.position) <= range)
				e.TakeDamage(new DamagePacket(e.GetCurrentHealth() + 1 + (shield ? shield.getMaxShield() : 0), inv.GetViewID(), false, inv.GetLevel()));
		}
	}

	/// "Kind[.PAYLOAD][:slot[:level]]": a common (or unique) item of that class, level 1 or the level given (Weapon.Fireball,
	/// Shotgun.Laser: with that payload), put in the inventory and equipped from there to the slot (L-Click when none is given).
	public void Give(string what)
	{
		// For example, "Shotgun.Laser:1:5" gives a level-5 Shotgun with a Laser payload, equipped
		// to slot 1.
		var parts = what.Split(':');
		var kind = parts[0].Split('.');
		var inv = GameStateMachine.instance.GetInventory();
		// Looked up by bare type name; an unknown class leaves the type null and creating the item
		// fails.
		var type = typeof(Item).Assembly.GetType(kind[0]);
		int level = parts.Length > 2 ? int.Parse(parts[2]) : 1;
		// With a payload the item is built from (rarity, payload). Otherwise (rarity, level) is
		// used where that constructor exists, else (level) alone.
		var item = (Item)(kind.Length > 1 ? Activator.CreateInstance(type, RarityType.Common, new Payload(RarityType.Common) { projectileType = (PayloadIndex)Enum.Parse(typeof(PayloadIndex), kind[1]), itemLevel = level })
			: type.GetConstructor(new[] { typeof(RarityType), typeof(int) }) != null ? Activator.CreateInstance(type, RarityType.Common, level) : Activator.CreateInstance(type, level));
		// A full inventory ends here: nothing is equipped or logged.
		if (!inv.AddItem(item)) return;
		int at = Array.IndexOf(inv.MainInventory, item);
		var slot = parts.Length > 1 ? (EquipmentSlot)Enum.Parse(typeof(EquipmentSlot), parts[1]) : 0;
		// Read before EquipItem changes the slot. Only when the slot was empty beforehand is the
		// item taken out of the inventory after equipping.
		bool empty = inv.Equipment[(int)slot] == null;
		if (inv.EquipItem(item, slot, new ItemPosition(ItemOrigin.Inventory, at)) && empty) inv.RemoveItemAtIndex(at);
		Debug.Log("[debug] " + slot + ": " + item.getName());
	}
}
