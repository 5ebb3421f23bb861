/*
 * Runs one procedurally built building in a networked game: it builds the geometry from a seed,
 * then holds the hack cycle in which a player's link triggers enemy waves around a hack point, and
 * the building dies and drops loot once the waves are cleared. Most network actions come in pairs:
 * a plain method changes local state and asks TileManager to replicate it, and a "Slave" variant
 * applies the same change on other clients without sending it again. Only the client that started
 * the hack has _localHack set, and only that client spawns, tracks, teleports and kills enemies or
 * ends the hack. The state runs Idle to BeingHacked to EndingHack to Dead, and a cancel returns it
 * to Idle.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Photon;
using System.IO;

/// <summary>
/// Building component driven by Update through its BuildingState, and by calls from TileManager,
/// link controllers and player code.
/// </summary>
[Serializable]
public class BuildingManager : Photon.MonoBehaviour
{
	/// <summary>
	/// Sets loot quality and the XP reward; CreateModularBuildingGeometry recomputes it, and each
	/// qualifying player kill raises it.
	/// </summary>
	protected int LootLevel = 1;
	
    protected string Name = "Loots 'R Us";
	
	protected List<Meaning> _nameMeanings = new List<Meaning>();
	protected bool _nameIsPlural = false;
	
	protected Bounds _boundingBox;
	
	
	/// <summary>
	/// True only on the client whose StartHack ran; gates every enemy-owning action.
	/// </summary>
	protected bool _localHack = false;

	/// <summary>
	/// Horizontal radius around _hackPoint; bounds spawn point placement and the distance at which
	/// enemies get pulled back.
	/// </summary>
	protected float _hackRange = 10;
	protected Vector3 _hackPoint;
	protected Transform _hacker;

	/// <summary>
	/// Counted as still outstanding, so the ending phase does not finish until this reaches zero.
	/// </summary>
	public int EnemiesWaitingToSpawn = 0;
	public AudioClip[] AmbientSounds;
	

	public string[] BuildingComponents;

	public GameObject InfoTerminal;
	protected string SpawnPoint = "SpawnPoint";
	protected Transform Player;
	protected LinkController _link;

	protected AudioSource _audio;
	protected CustomRandom _rng;
	
	
	protected BuildingID _id;
	
	protected BuildingState State = BuildingState.Idle;

	protected Color BuildingColor = Color.cyan;
	protected BuildingType _buildingType = BuildingType.Weapons;
	
	protected float MinDistanceToPlayer = 5;
	protected float EnemySpawnTime = 10f;
	/// <summary>
	/// Starts two seconds short of EnemySpawnTime, so the first wave of a fresh hack comes after
	/// about 2 seconds.
	/// </summary>
	protected float EnemySpawnTimer = 8f;
	protected bool HaveSpawnedEnemies = false;
	
	/// <summary>
	/// Enemy GameObjects from this building's waves; destroyed entries are dropped by
	/// RemoveDeadEnemies.
	/// </summary>
	protected UnityScript.Lang.Array SpawnedEnemies = new UnityScript.Lang.Array();
	protected UnityScript.Lang.Array SpawnPoints = new UnityScript.Lang.Array();
	protected GameObject _deathHolo;
	protected GameObject _victoryFireworks;
	/// <summary>
	/// Set by LevelUp and added to the loot find of every dropped item.
	/// </summary>
	protected float _bonusLootFind = 0;
	/// <summary>
	/// Keyed by player name; holds the players counted by KilledPlayerSlave.
	/// </summary>
	protected Hashtable _killedPlayers = new Hashtable();
	
	protected float _lootFind = 0;

	/// <summary>
	/// Per-building material clones, so color and glow changes don't leak into other buildings.
	/// </summary>
	protected List<Material> _childMaterials = new List<Material>();
	public List<Renderer> _childRenderers = new List<Renderer>();	
	
	/// <summary>
	/// Drawn in CreateRectBuildingGeometry; drives the name, type and spawn point layout.
	/// </summary>
	public int _seed = 12345;
	
	protected Rect _plotRect;
	
	// Use this for initialization
	public virtual void Awake()
	{
		// Parents under the scene object named "Buildings", which RandomNameAndType later reads
		// for its name generator.
		transform.parent = GameObject.Find("Buildings").transform;
		_audio = (AudioSource) GetComponent(typeof(AudioSource));
	}
	
	public virtual void Start()
	{
	}
	
	// Update is called once per frame
	public virtual void Update()
	{
		// While hacked, a new wave spawns when the timer reaches EnemySpawnTime (10 s), or sooner
		// once every enemy of an earlier wave is dead and more than 2 s have passed since it
		// spawned.
		if (State == BuildingState.BeingHacked)
		{
			// A destroyed or disconnected hacker ends the hack at once.
			if (!_hacker)
			{
				CancelHack();
				return;
			}

			EnemySpawnTimer += Time.deltaTime;
			RemoveDeadEnemies();
			if (EnemySpawnTimer >= EnemySpawnTime || (HaveSpawnedEnemies && EnemySpawnTimer > 2 && SpawnedEnemies.Count == 0))
			{
				EnemySpawnTimer = 0;
				SpawnEnemyWave();
			}
		}
		else if (State == BuildingState.EndingHack)
		{
			// In the ending phase, queued enemies keep spawning each frame; the hack ends only
			// when none are alive or queued.
			if (EnemiesWaitingToSpawn > 0)
				SpawnEnemyWave();
				
			RemoveDeadEnemies();
			if (SpawnedEnemies.Count + EnemiesWaitingToSpawn == 0)
			{
				EndHack();
			}
		}
	}

	/// <summary>
	/// Spawns a wave only on the hacking client, tracks it, and sends the view IDs of every tracked
	/// enemy, not just the new ones, to the other clients. Returns the full tracked list, or null
	/// when not local or nothing spawned.
	/// </summary>
	protected virtual UnityScript.Lang.Array SpawnEnemyWave()
	{	
		if (!_localHack)
			return null;
		
		// Marks that a wave exists, which enables the early-respawn rule in Update.
		HaveSpawnedEnemies = true;
		
		// Spawn enemies
		UnityScript.Lang.Array spawnedEnemiesOnlyMe = SpawnEnemyWaveSpecifics();
		
		if (spawnedEnemiesOnlyMe.Count > 0)
		{	
			
			foreach(GameObject enemy in spawnedEnemiesOnlyMe)
			{
				SpawnedEnemies.Add(enemy);
			}
			
			List<int> enemyViewIDs = GetEnemyViewIDs();
			
			MemoryStream ms = new MemoryStream();
			BinaryWriter writer = new BinaryWriter(ms);
			// Payload layout: an Int32 count followed by that many Int32 view IDs;
			// AddSpawnedEnemies reads it back in the same order.
			writer.Write(enemyViewIDs.Count);
			foreach (int viewID in enemyViewIDs)
				writer.Write(viewID);
			writer.Flush();
			
			string mString = System.Convert.ToBase64String(ms.ToArray());

			TileManager.instance.AddSpawnedEnemiesMaster(_id, mString);
			
			return SpawnedEnemies;
		}
		
		return null;
	}

	/// <summary>
	/// Hook for subclasses; the base passes the building, spawn point positions, its type and the
	/// hacker to EnemySpawner.
	/// </summary>
	protected virtual UnityScript.Lang.Array SpawnEnemyWaveSpecifics()
	{
		return EnemySpawner.instance.SpawnEnemyWave(transform, SpawnPointPositions(), _buildingType, _hacker);
	}

	public virtual int GetSpawnedEnemiesCount()
	{
		RemoveDeadEnemies();
		return SpawnedEnemies.Count;
	}
	public virtual BuildingState GetState()
	{
		return State;
	}
	
	public virtual Hashtable GetKilledPlayers()
	{
		return _killedPlayers;
	}
	
	/// <summary>
	/// Decodes the payload written by SpawnEnemyWave and adds the enemies whose view IDs resolve on
	/// this client; IDs with no local object are skipped.
	/// </summary>
	public virtual void AddSpawnedEnemies(string mString)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(System.Convert.FromBase64String(mString)));
		int enemyCount = reader.ReadInt32();
		List<int> enemyViewIDs = new List<int>();
		for (int i = 0; i < enemyCount; i++)
			enemyViewIDs.Add(reader.ReadInt32());
		
		for(int i = 0; i < enemyViewIDs.Count; i++)
		{
			GameObject enemy = PhotonViewHelper.GetGameObject(enemyViewIDs[i]);
			
			if(enemy)
				SpawnedEnemies.Add(enemy);
		}
	}
	
	/// <summary>
	/// Skips destroyed enemies, so the count written can be lower than SpawnedEnemies.Count.
	/// </summary>
	protected virtual List<int> GetEnemyViewIDs()
	{
		List<int> result = new List<int>();
		
		foreach(GameObject enemy in SpawnedEnemies)
		{
			if(enemy)
				result.Add(enemy.GetComponent<PhotonView>().viewID);
		}
		
		return result;
	}

	/// <summary>
	/// Kills with no XP on the hacking client only; the enemies are removed later when they are
	/// destroyed.
	/// </summary>
	protected virtual void KillAllSpawnedEnemies()
	{
		if(!_localHack)
			return;
		
		foreach (GameObject enemy in SpawnedEnemies)
		{
			if (enemy)
			{
				// Re-enables each enemy first, since TeleportFarEnemies can leave one inactive
				// while it waits to wake.
				enemy.gameObject.SetActive(true);
				enemy.SendMessage("DieNoXP", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// Destroys each spawn point and the material cloned for it in CreateSpawnPoints, then clears
	/// the list.
	/// </summary>
	protected virtual void DestroySpawnPoints()
	{
		foreach(GameObject spawnPoint in SpawnPoints)
		{
			// Deletes the material
			Destroy(spawnPoint.transform.Find("Quad").GetComponent<Renderer>().sharedMaterial);
			// Deletes the enemy spawn point
			Destroy(spawnPoint);
		}
		
		SpawnPoints = new UnityScript.Lang.Array();
	}

	/// <summary>
	/// Unity's null test is true for destroyed objects; decrementing i keeps the loop from skipping
	/// the entry that moves into the removed slot.
	/// </summary>
	protected virtual void RemoveDeadEnemies()
	{
		for (var i = 0; i < SpawnedEnemies.Count; i++)
		{
			if ((SpawnedEnemies[i] as GameObject) == null)
			{
				SpawnedEnemies.RemoveAt(i);
				i--;
			}
		}
	}
	
	public virtual void RemoveEnemy(GameObject enemy)
	{
		SpawnedEnemies.Remove(enemy);
	}
	
	/// <summary>
	/// Has a side effect: with no spawn points it cancels the link's hack and returns an empty
	/// array.
	/// </summary>
	protected virtual UnityScript.Lang.Array SpawnPointPositions()
	{	
		if(SpawnPoints.Count == 0) // If no spawns available, cancel the hack
		{
			if(_link)_link.CancelHack();
			return new UnityScript.Lang.Array();
		}
		
		UnityScript.Lang.Array spawnPointValues = new UnityScript.Lang.Array();
		for (int c = 0; c < SpawnPoints.Count; c++)
			spawnPointValues.Add(((GameObject)SpawnPoints[c]).transform.position);
		return spawnPointValues;
	}

	/// <summary>
	/// Places up to 8 spawn points: one on the roof, then up to 100 random tries near the hack
	/// point. A try is kept only if it lies outside the building box, has no building or raised
	/// ground near it, and is at least 7 units from every kept point.
	/// </summary>
	protected virtual void CreateSpawnPoints()
	{
		// Reseeds from _seed so the layout depends on the seed and the scene, not on earlier draws
		// from _rng.
		_rng = new CustomRandom(_seed);

		GameObject spawnPoint = SpawnManager.LocalSpawn(
			SpawnPoint,
			transform.position + new Vector3(0, _boundingBox.size.y, 0),
			Quaternion.identity);
		SpawnPoints.Add(spawnPoint);
		
		Quaternion towardsUp = Quaternion.FromToRotation(Vector3.forward, Vector3.up);
		
		// Create other spawns
		for (var attempt = 0; attempt < 100; attempt++)
		{
			// The ring radius starts at the horizontal half-diagonal of the building box, at least
			// 5. Example: extents 6 and 8 give 10; with _hackRange 10, max is min(8, 30) = 8, so
			// min drops to 8 and every offset uses radius 8.
			float min = Mathf.Max(5, new Vector2(_boundingBox.extents.x, _boundingBox.extents.z).magnitude);
			
			float max = Mathf.Min(_hackRange - 2, min * 3);
			if (max < min)
				min = max;
			
			
			// Each axis is scaled by a value in [-1, 1], so the offset can fall short of the
			// chosen radius or pass it by up to √2.
			Vector2 randomVec = new Vector2((float)_rng.Range(-1.0, 1.0), (float)_rng.Range(-1.0, 1.0)) * (float)_rng.Range(min,max);
			// Rounding plus 0.5 snaps the point to the center of a unit grid cell.
			Vector3 point = new Vector3(Mathf.RoundToInt(_hackPoint.x + randomVec.x) + 0.5f, 0, Mathf.RoundToInt(_hackPoint.z + randomVec.y) + 0.5f);

			Quaternion rotation = Quaternion.identity;
			
			if (_boundingBox.Contains(point))
				continue;
				
			RaycastHit hitDown = new RaycastHit();
			
			Ray ray = new Ray(point + new Vector3(0, 500, 0), Vector3.down);
			int mask = LayerMask.GetMask("Ground");
			
			// A ground hit sets the height and tilts the point to the ground normal; on a miss y
			// stays 0 with identity rotation.
			if (Physics.Raycast(ray, out hitDown, 499.9f, mask))
			{
				// Find the height of the ground on that point
				point.y = hitDown.point.y;
				
				// The ground's normal is the opposite of the gravity at that point, so the up vector is the ground's normal.
				rotation = towardsUp * Quaternion.LookRotation(hitDown.normal);
			}
			
			ray = new Ray(point + new Vector3(0, 500, 0), Vector3.down);
			mask = LayerMask.GetMask("Buildings", "Ground");
			
			// The radius-2 sphere falls from 500 units above and stops 3 units above the point, so
			// it rejects spots where a building or ground rises more than about 1 unit above the
			// point.
			if (Physics.SphereCast(ray, 2, out hitDown, 497, mask))
				continue;
			
			
			bool toClose = false;
			for (var c = 0; c < SpawnPoints.Count; c++)
			{
				GameObject check = (GameObject) SpawnPoints[c];

				if (Vector3.Distance(check.transform.position, point) < 7)
				{
					toClose = true;
					break;
				}
			}
			
			if (toClose)
				continue;
			
			GameObject newSpawnPoint = SpawnManager.LocalSpawn(SpawnPoint, point, rotation);

			SpawnPoints.Add(newSpawnPoint);

			if (SpawnPoints.Count == 8)
				break;
		}
		
		for(var c = 0; c < SpawnPoints.Count; c++)
		{
			GameObject spawnPointObject = (GameObject)SpawnPoints[c];
			// Clones each marker's material and tints it with the building color;
			// DestroySpawnPoints frees these clones.
			spawnPointObject.transform.parent = transform; // Makes it easier to delete the things later

			Renderer myRenderer = (Renderer) spawnPointObject.transform.Find("Quad").GetComponent(typeof(Renderer));
			Material clonedMaterial = (Material) UnityEngine.Object.Instantiate(myRenderer.sharedMaterial);
			myRenderer.sharedMaterial = clonedMaterial;
			myRenderer.sharedMaterial.SetColor("_DiffuseColor", getColor());
			myRenderer.sharedMaterial.SetColor("_EmissionColor", getColor());
		}
	}
	
	protected virtual float GetLootFind()
	{
		return _lootFind;
	}
	
	/// <summary>
	/// Entry point on the hacking client: it takes loot find from the hacker's inventory affixes,
	/// sets the hack up locally, then replicates it with the same arguments.
	/// </summary>
	public virtual void StartHack(Vector3 point, float range, int attackingLinkViewID, int hackerViewID)
	{
		_localHack = true;
		
		_hacker = PhotonView.Find(hackerViewID).transform;
		
		var invControl = (InventoryControl) _hacker.GetComponent(typeof(InventoryControl));
		
		_lootFind = invControl.GetAffixTotal(Affix.LootFind);
		
		SetupHack(point, range, attackingLinkViewID, hackerViewID, _lootFind);	
		
		TileManager.instance.SetupHackMaster(_id, point, range, attackingLinkViewID, hackerViewID, _lootFind);
	}
	
	/// <summary>
	/// Replays an active hack, or a dead building's ghost look, to a player who joins later.
	/// </summary>
	void OnPhotonPlayerConnected(PhotonPlayer otherPlayer)
	{
		if(_localHack)
			TileManager.instance.SetupHackForThatGuy(_id, _hackPoint, _hackRange, PhotonViewHelper.GetViewID(_link.transform), PhotonViewHelper.GetViewID(_hacker), _lootFind, otherPlayer);
		
			
		if(State == BuildingState.Dead)
			TileManager.instance.GhostIntangibleTargeted(_id, otherPlayer);
	}
	
	/// <summary>
	/// Runs on every client. When this building is already tied to a different link, that link's
	/// hack is cancelled and nothing changes here.
	/// </summary>
	public virtual void SetupHack(Vector3 point, float range, int attackingLinkViewID, int hackerViewID, float lootFind)
	{
		if (_link)
		{
			LinkController otherLink = (LinkController)PhotonViewHelper.GetComponentOnViewID(attackingLinkViewID, typeof(LinkController));
			
			if (_link != otherLink)
			{
				otherLink.CancelHack();
				return;
			}
		}

		// Activation must come before the rest, since SetActive(false) is refused only while a
		// hack is running.
		SetActive(true);

		_hackPoint = point;
		_hackRange = range;
		_lootFind = lootFind;

		_link = (LinkController)PhotonViewHelper.GetComponentOnViewID(attackingLinkViewID, typeof(LinkController));
		_hacker = PhotonView.Find(hackerViewID).transform;
		State = BuildingState.BeingHacked;

		if (AmbientSounds.Length > 0)
			SoundManager.Play(_audio, AmbientSounds[UnityEngine.Random.Range(0,AmbientSounds.Length)]);

		GlowBright();
		// Spawn points come last so they get the glow and color already applied.
		CreateSpawnPoints();
	}
	
	public virtual void CancelHack()
	{
		State = BuildingState.Idle;
		
		CancelHackSlave();
		TileManager.instance.CancelHackMaster(_id);
	}
	
	/// <summary>
	/// Order matters: KillAllSpawnedEnemies runs only while _localHack is set, so it must run
	/// before the flag is cleared.
	/// </summary>
	public virtual void CancelHackSlave()
	{
		State = BuildingState.Idle;
		_hacker = null;
		HaveSpawnedEnemies = false;
		CancelInvoke("TeleportFarEnemies");
		
		KillAllSpawnedEnemies(); // This removes spawned enemies.

		// Leaves the timer at 9.5 s, so the first wave of the next hack comes after about 0.5 s
		// instead of 2.
		EnemySpawnTimer = EnemySpawnTime - .5f;
		DestroySpawnPoints();
		
		GlowNormal();
		
		_localHack = false;
	}
	
	public virtual void KillEnemyPhase()
	{
		KillEnemyPhaseSlave();
		TileManager.instance.KillEnemyPhaseMaster(_id);
	}
	
	/// <summary>
	/// Every client switches to the ending phase; only the hacking client starts pulling stray
	/// enemies back every 5 seconds.
	/// </summary>
	public virtual void KillEnemyPhaseSlave()
	{
		State = BuildingState.EndingHack;
		
		if(!_localHack)
			return;
		
		InvokeRepeating("TeleportFarEnemies", 0, 5);
	}
	
	/// <summary>
	/// Enemies more than _hackRange + 5 units from the hack point horizontally are deactivated,
	/// moved to a random spawn point (or the building when none exist), and woken on all clients
	/// 1.5 to 2.5 s later by network time.
	/// </summary>
	public virtual void TeleportFarEnemies()
	{
		if(!_localHack)
			return;
		
		foreach(GameObject enemy in SpawnedEnemies)
		{
			if(!enemy)
				continue;
			
			float distanceToTarget = Vector2.Distance(new Vector2(enemy.transform.position.x, enemy.transform.position.z), new Vector2(_hackPoint.x, _hackPoint.z));
			if(enemy && distanceToTarget > (5 + _hackRange))
			{
				UnityScript.Lang.Array spawnPoints = SpawnPointPositions();

				if (spawnPoints.Count == 0)
					spawnPoints.Add(transform.position);
				
				// The EnemyAI component may sit on the enemy or on its parent.
				EnemyAI enemyAI = (EnemyAI)enemy.GetComponent("EnemyAI");
				if(!enemyAI)
					enemyAI = (EnemyAI)enemy.transform.parent.GetComponent("EnemyAI");

				if(enemyAI.GetState() == EnemyAI.EnemyState.Dying)
					continue;
				
				enemyAI.UpdatePath();

				Vector3 point = (Vector3) spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Count)];

				// Deactivated before teleporting; the RPC reactivates it after the delay.
				enemy.SetActive(false);
				enemyAI.Teleport(point);
				enemy.transform.rotation = Quaternion.identity;
				
				int viewID = enemy.GetComponent<PhotonView>().viewID;
				double startTime = UnityEngine.Random.Range(1.5f, 2.5f) + PhotonNetwork.time;
				
				EnemySpawner.instance.transform.GetComponent<PhotonView>().RPC("WakeEnemyAfterDelay", PhotonTargets.All, viewID, startTime, getColor());
			}
		}
	}
	
	/// <summary>
	/// Runs once, on the hacking client only. It rewards the hacker, clears the hack links, kills
	/// the building locally and replicates the end.
	/// </summary>
	public virtual void EndHack()
	{
		if (!_localHack)
			return;

		if (State == BuildingState.Dead)
			return;
		
		State = BuildingState.Dead;
		
		if(_link)
			_link.EndHack();
		
		if (_hacker)
		{
			// XP grows as 30 × LootLevel^1.7, truncated; LootLevel 10 gives 30 × 50.12 ≈ 1503.
			int xpAmount = (int)(30 * Mathf.Pow(LootLevel, 1.7f));
			var inv = (InventoryControl) _hacker.GetComponent(typeof(InventoryControl));
			inv.AddXP(new XPPacket(xpAmount, true));
			
			inv.UpdateHighestServerHacked(LootLevel);
		}		

		_link = null;
		_hacker = null;
		
		
		_localHack = false;
		EndHackSlave();
		
		TileManager.instance.EndHackMaster(_id); // Replicate on non-masters
	}
	
	public virtual void EndHackSlave()
	{
		SoundManager.Play(_audio, PrefabContainer.instance.getBuildingHackedSound());
		
		DestroySpawnPoints();
		Die();
	}

	/// <summary>
	/// Loot is dropped by each client that runs Die, and effects are cleaned up.
	/// </summary>
	public virtual void Die()
	{
		// Change the gameObjectState
		State = BuildingState.Dead;
		
		DropLoot();
		GhostIntangible();
		
		if(_victoryFireworks)
			Destroy(_victoryFireworks);
		if(_deathHolo)
			Destroy(_deathHolo);
	}
	
	/// <summary>
	/// Turns the building into a non-blocking ghost: it frees its materials, swaps to the hacked
	/// material on the "Sensors" layer, disables colliders including inactive ones, frees its
	/// pathfinding area and destroys children tagged "Temporary".
	/// </summary>
	public virtual void GhostIntangible()
	{
		State = BuildingState.Dead;

		int c = 0;
		
		CheckMaterialList();
		for (c = 0; c < _childMaterials.Count; c++)
			Destroy(_childMaterials[c]);
		
		CheckRendererList();
		for (c = 0; c < _childRenderers.Count; c++)
		{
			_childRenderers[c].sharedMaterial = PrefabContainer.instance.getHackedBuildingMaterial();
			_childRenderers[c].transform.gameObject.layer = LayerMask.NameToLayer("Sensors");
		}
		
		foreach (Collider child in GetComponentsInChildren(typeof(Collider), true))
		{
			child.enabled = false;
		}
			
		BuildingStatistics.instance.IncrementHackedBuildings();
		
		AStar.instance.MakeWalkable(_boundingBox);
		
		foreach (Transform child in GetComponentsInChildren(typeof(Transform), true))
		{
			if (child.CompareTag("Temporary"))
				Destroy(child.gameObject);
		}
	}
	
	public virtual void setID(BuildingID value)
	{
		_id = value;
	}
	public virtual BuildingID getID()
	{
		return _id;
	}

	public virtual int getLootLevel()
	{
		return LootLevel;
	}
	
	public virtual string getName()
	{
		return Name;
	}
	public virtual void setName(string value)
	{
		Name = value;
	}
	public virtual List<Meaning> getNameMeanings()
	{
		return _nameMeanings;
	}
	public virtual bool getNameIsPlural()
	{
		return _nameIsPlural;
	}
	public virtual Color getColor()
	{
		return BuildingColor;
	}
	public virtual int getEnemiesRemaining()
	{
		return SpawnedEnemies.Count + EnemiesWaitingToSpawn;
	}
	public virtual float getMinHackTime()
	{
		return 20; // Good luck!
	}
	public virtual BuildingType getBuildingType()
	{
		return _buildingType;
	}
	public virtual bool canBeHacked()
	{
		return State == BuildingState.Idle;
	}
	/// <summary>
	/// A request to deactivate is honored only while Idle or Dead, so an active hack keeps the
	/// building alive.
	/// </summary>
	public virtual void SetActive(bool active)
	{
		if (!active)
			if(State == BuildingState.Idle || State == BuildingState.Dead)
			{
				gameObject.SetActive(false);
				return;
			}
		
		gameObject.SetActive(true);
	}
	/// <summary>
	/// Drops 1 to 3 loot cubes within 3 units of the building, two more for an end building. Item 0
	/// uses the building's level, item 1 the lower of player and building level, item 2 a level
	/// between them with a reduced level requirement, and any later ones the building's level.
	/// </summary>
	protected virtual void DropLoot()
	{
		// Poisson-ish distribution [1-3]
		float[] choices = new float[3];
		choices[0] = 20; choices[1] = 5; choices[2] = 1;
		
		int numLoot = 1 + Randomizer.Choose(choices);
		
		if (this is EndBuildingManager)
			numLoot += 2;
		
		int minLootLevel = Mathf.Min(GameStateMachine.instance.GetInventory().GetLevel(), LootLevel);
		int maxLootLevel = LootLevel;
		
		RarityType minimumRarity = RarityType.Any;
		
		for (var c = 0; c < numLoot; c++)
		{
			Vector2 random = 3.0f * UnityEngine.Random.insideUnitCircle;
			GameObject Powerup = SpawnManager.LocalSpawn(
				PrefabContainer.instance.getPowerup(0),
				transform.position + Vector3.up + random.x * Vector3.forward + random.y * Vector3.right,
				Quaternion.identity);

			LootCubeManager script = (LootCubeManager) Powerup.GetComponent(typeof(LootCubeManager));
			
			int localLootLevel = maxLootLevel; // c = 0 - Level of building
			if (c == 1)
				localLootLevel = minLootLevel; // c = 1 - Level of player
			else if (c == 2)
				localLootLevel = UnityEngine.Random.Range(minLootLevel,maxLootLevel); // c = 2 - Level of player+
			
			// minimumRarity carries across iterations: epic-or-better for the first end-building
			// item, rare-or-better for the rest.
			if (this is EndBuildingManager)
				if (c == 0) // Also make this guy the best, endgame-wise.
					minimumRarity = RarityType.EpicOrBetter;
				else
					minimumRarity = RarityType.RareOrBetter;
			
			Item nuLoot = ItemGenerator.CreateItem(minimumRarity, GetLootFind() + _bonusLootFind, localLootLevel);
			
			if(c == 2)
				nuLoot.addAffix(Affix.LevelRequirementReduced); // level-reducing item.
			
			script.setItem(nuLoot);
		}
	}
	
	public virtual Rect getRect()
	{
		return _plotRect;
	}
	// Only a store trades items; a plain building holds none
	public virtual Item[] getInventory() { return new Item[0]; }
	/// <summary>
	/// Returning false tells callers the item was not accepted.
	/// </summary>
	public virtual bool AddItem(Item item) { return false; }
	public virtual bool AddItem(Item item, ItemPosition position) { return false; }
	public virtual Item PickUpItem(int index) { return null; }
	public virtual void RemoveItemAtIndex(int index) { }
	public virtual void OpenStore() { }
	/// <summary>
	/// Draws the seed from the shared generator, which advances it, before building; later steps
	/// use that shared generator for geometry and _seed for name and spawn points.
	/// </summary>
	public virtual void CreateRectBuildingGeometry(Rect rect, CustomRandom rng)
	{
		_plotRect = rect;
		_seed = rng.Range(-100000,100000);
		_rng = new CustomRandom(_seed);
		
		CreateRectBuildingGeometryAfterSeed(rect, rng);
	}
		
	public virtual void CreateRectBuildingGeometryAfterSeed(Rect rect, CustomRandom rng)
	{
		// Added for the ability to abstract into child classes
		Randomize(rng);

		// Chunk count range: 1 to max(1, round(15% of the shorter side)); a 20×14 plot gives 1 to
		// 2.
		Vector2 xComponentSize = new Vector2(1, Mathf.Max(1, Mathf.Round(.15f * Mathf.Min(rect.width, rect.height))));
		Vector2 zComponentSize = new Vector2(Mathf.Max(5, rect.width - xComponentSize.y*3), rect.width);
		
		// Height range runs from 8 to a random multiple of 0.5 to 2.5 of the shorter side; end and
		// store buildings use fixed ranges.
		Vector2 yComponentSize = new Vector2(8, (float)(rng.Range(.5f, 2.5f) * Mathf.Min(rect.width, rect.height)));
		
		if (this is EndBuildingManager)
			yComponentSize = new Vector2(100, 150);
		else if(this is StoreBuilding)
			yComponentSize = new Vector2(20, 25);
		
		// Vector3 with two values; passing it to the Vector2 parameter keeps x and y.
		Vector3 componentAmount = new Vector3(Mathf.Max(5, rect.height - xComponentSize.y*3), rect.height);
		
		CreateModularBuildingGeometry(xComponentSize, zComponentSize, yComponentSize, componentAmount, rng);

		// Exact type test, so subclasses of EndBuildingManager are still colorized, unlike the
		// "is" checks above.
		if (this.GetType() != typeof(EndBuildingManager))
			ColorizeBuilding(rng);
		
		var merger = (MeshMerger)transform.GetComponent(typeof(MeshMerger));
		if (merger)
			merger.MergeMeshes();
	}
	
	protected virtual float[] BuildingComponentChances()
	{
		float[] returnValue = new float[3];
		returnValue[0] = 5; returnValue[1] = 1; returnValue[2] = 0;
		
		return returnValue;
	}

	/// <summary>
	/// Arguments arrive as (chunk count range, x size range, height range, z size range). Spawns
	/// the chosen number of component prefabs, then gives each child a random whole-unit size,
	/// preferring sizes at least 2 away from sizes already used on that axis. It then sets bounds,
	/// walkability and LootLevel.
	/// </summary>
	protected virtual void CreateModularBuildingGeometry(Vector2 numChildren, Vector2 xcoords, Vector2 ycoords, Vector2 zcoords, CustomRandom rng)
	{
		xcoords.y = Mathf.Max(xcoords.x, xcoords.y);
		ycoords.y = Mathf.Max(ycoords.x, ycoords.y);
		// After the range is ordered, a random extra 0 to 3 is added to the top height.
		ycoords.y = ycoords.y + rng.Range(0, 3);
		zcoords.y = Mathf.Max(zcoords.x, zcoords.y);
		
		int numChunks = (int)(rng.Range(numChildren.x, numChildren.y + 1));
		
		// Drops one chunk when there are at least two and fewer than twice the smaller minimum
		// footprint size; with minimums 5 and 7, counts 2 to 9 each lose one.
		if (numChunks >= 2 && numChunks < 2 * Mathf.Min(xcoords.x, zcoords.x))
			numChunks--;
		
		float[] buildingComponentChances = BuildingComponentChances();
		for (int c = 0; c < numChunks; c++)
		{
			int building = Randomizer.Choose(buildingComponentChances, rng);
			
			// With fewer than 2 prefabs only index 0 is used, whatever weight was drawn.
			if (BuildingComponents.Length < 2)
				building = 0; // Cludgy cludges
			
			String choice = BuildingComponents[building];
			
			GameObject child = SpawnManager.LocalSpawn(choice, transform.position, Quaternion.identity);
			
			child.transform.parent = this.transform;
		}
		
		Hashtable xUsed = new Hashtable();
		Hashtable yUsed = new Hashtable();
		Hashtable zUsed = new Hashtable();
		
		Bounds buildingBoundingBox = new Bounds(transform.position, Vector3.zero);
		
		foreach (Transform child in GetComponentsInChildren(typeof(Transform)))
		{
			if (child == transform) // Skip the root transform
				continue;

			int xDiff = 1;
			int[] shuffledVector2List = Randomizer.CreateShuffledListFromVector2(xcoords, rng);
			for (var tt = 0; tt < shuffledVector2List.Length; tt++)
			{
				xDiff = shuffledVector2List[tt];
				// Takes the first candidate with no used size within ±1; if none qualifies, the
				// last candidate tried is used anyway.
				if (!xUsed.ContainsKey(xDiff) && !xUsed.ContainsKey(xDiff - 1) && !xUsed.ContainsKey(xDiff + 1))
					break;
			}
				
			if (!xUsed.ContainsKey(xDiff))
				xUsed.Add(xDiff, 1);

			int yDiff = 1;
			shuffledVector2List = Randomizer.CreateShuffledListFromVector2(ycoords, rng);
			for (var tt = 0; tt < shuffledVector2List.Length; tt++)
			{
				yDiff = shuffledVector2List[tt];
				if (!yUsed.ContainsKey(yDiff) && !yUsed.ContainsKey(yDiff - 1) && !yUsed.ContainsKey(yDiff + 1))
					break;
			}
			
			if (!yUsed.ContainsKey(yDiff))
				yUsed.Add(yDiff, 1);
			
			int zDiff = 1;
			shuffledVector2List = Randomizer.CreateShuffledListFromVector2(zcoords, rng);
			for (var tt = 0; tt < shuffledVector2List.Length; tt++)
			{
				zDiff = shuffledVector2List[tt];
				if (!zUsed.ContainsKey(zDiff) && !zUsed.ContainsKey(zDiff - 1) && !zUsed.ContainsKey(zDiff + 1))
					break;
			}
				
			if (!zUsed.ContainsKey(zDiff))
				zUsed.Add(zDiff, 1);
			
			// Height 10 gives a cylinder scale of 5 and a center at 5.001, the same center a box
			// of height 10 gets below; the .001 lifts it off the ground.
			if (child.name == "BuildingComponentCylinder(Clone)")
				yDiff = (int)(yDiff * .5f);
			
			child.localScale = new Vector3(xDiff, yDiff, zDiff);
			child.position = new Vector3(child.position.x, (yDiff) * .5f + .001f, child.position.z);
			if (child.name == "BuildingComponentCylinder(Clone)")
				child.position = new Vector3(child.position.x, yDiff + .001f, child.position.z);
			
			
			// Puts footprint edges on half-unit coordinates: width 4 at x = 10 has edges at 8 and
			// 12, so it shifts to 10.5 (edges 8.5, 12.5); width 3 at x = 10 already has edges at
			// 8.5 and 11.5 and stays.
			if ((xDiff % 2 == 0 && (xDiff / 2 + transform.position.x) % 1 == 0) || (xDiff % 2 == 1 && (xDiff/2 + transform.position.x) % 1 != 0))
				child.position = new Vector3(child.position.x + 0.5f, child.position.y, child.position.z);
			if((zDiff % 2 == 0 && (zDiff / 2 + transform.position.z) % 1 == 0) || (zDiff % 2 == 1 && (zDiff / 2 + transform.position.z) % 1 != 0))
				child.position = new Vector3(child.position.x, child.position.y, child.position.z + .5f);
				
			Renderer gameObjectRenderer = (Renderer)child.GetComponent(typeof(Renderer));
			if (gameObjectRenderer)
			{
				// Bounds grow only after scale and position are final; the box started as a point
				// at the root, so it always contains it.
				buildingBoundingBox.Encapsulate(gameObjectRenderer.bounds);
				
				Material newMaterial = (Material)UnityEngine.Object.Instantiate(gameObjectRenderer.sharedMaterial);
				gameObjectRenderer.sharedMaterial = newMaterial;
				gameObjectRenderer.sharedMaterial.SetFloat("_StretchX", Mathf.Max(xDiff, zDiff));
				gameObjectRenderer.sharedMaterial.SetFloat("_StretchY", yDiff);

				_childMaterials.Add(gameObjectRenderer.sharedMaterial);
				_childRenderers.Add(gameObjectRenderer);
			}
		}

		// Ideally, this would be done with some kind of proper mesh bounds, not this rough cube.
		_boundingBox = buildingBoundingBox;
		
		AStar.instance.MakeUnwalkable(_boundingBox);
		
		if (this is StoreBuilding)
			LootLevel = rng.Range(70,85);
		else if (this is EndBuildingManager)
			LootLevel = 100;
		else if (this is TutorialBuilding)
			LootLevel = 1;
		else
		{
			AddInfoTerminal(buildingBoundingBox, rng);
			
			// Derived from footprint area: 20 × 15 / 10 = 30, minus 2 is 28, plus a random offset,
			// then clamped to 1..95.
			LootLevel = (int) (buildingBoundingBox.size.x * buildingBoundingBox.size.z / 10);
			LootLevel -= 2;
			LootLevel += rng.Range(-2, 2);
			LootLevel = Mathf.Clamp(LootLevel,1,95); // Because this gets big real fast
		}
		
		// Added after the clamp, so difficulty can push LootLevel past 95.
		LootLevel += DifficultyManager.instance.GetHackDifficultyIncrease();
	}
	
	/// <summary>
	/// Places the terminal 1 unit up on a randomly chosen side of the bounding box, centered on the
	/// building along that side, turned 90° for the z sides. Its material is cloned and tracked so
	/// coloring and ghosting reach it.
	/// </summary>
	protected virtual void AddInfoTerminal(Bounds BoundingBox, CustomRandom rng)
	{
		Vector3 terminalPoint = transform.position;
		terminalPoint.y = 1;
		
		Quaternion terminalRotation = Quaternion.identity;
		
		int whatWallAmIOn = rng.Range(0,4);
		
		switch (whatWallAmIOn)
		{
		case 0: // West
			terminalPoint.x = BoundingBox.min.x;
			break;
		case 1: // East
			terminalPoint.x = BoundingBox.max.x;
			break;
		case 2: // North
			terminalPoint.z = BoundingBox.min.z;
			terminalRotation.eulerAngles = new Vector3(0, 90, 0);
			break;
		case 3: // South
			terminalPoint.z = BoundingBox.max.z;
			terminalRotation.eulerAngles = new Vector3(0, 90, 0);
			break;
		}
		
		var newTerminal = (GameObject) UnityEngine.Object.Instantiate(InfoTerminal, terminalPoint, terminalRotation);
		
		newTerminal.transform.parent = transform;
		
		var terminalRenderer = (Renderer) newTerminal.transform.GetComponent(typeof(Renderer));
		if (!terminalRenderer)
			Debug.Log("No child in info terminal - this should never happen");
		else
		{
			terminalRenderer.sharedMaterial = Material.Instantiate(terminalRenderer.sharedMaterial);
			
			_childMaterials.Add(terminalRenderer.sharedMaterial);
			_childRenderers.Add(terminalRenderer);
		}
	}
	
	protected virtual void Randomize(CustomRandom rng)
	{
		RandomNameAndType(rng);
	}

	/// <summary>
	/// Requires Awake's reparenting, since the generator is read from the parent, and _seed must
	/// already be set.
	/// </summary>
	protected virtual void RandomNameAndType(CustomRandom rng)
	{
		BuildingNamePacket packet = ((BuildingNameGenerator)transform.parent.GetComponent(typeof(BuildingNameGenerator))).GetName(_seed);
		
		_buildingType = packet.buildingType;

		_nameMeanings = packet.meanings;
		
		Name = packet.name;
		gameObject.name = Name;
		_nameIsPlural = packet.plural;
	}

	/// <summary>
	/// Picks the color from the building type, with one channel random between 0 and 0.85 for most
	/// types. On certain calendar days a seasonal palette overrides it, the first one unless a
	/// player preference turns it off. Then it applies the color.
	/// </summary>
	protected virtual void ColorizeBuilding(CustomRandom rng)
	{
		switch (_buildingType)
		{				
		case BuildingType.Weapons: BuildingColor = new Color(1, (float)rng.Range(0f, 0.85f), 0, 1); break; // Orange
		case BuildingType.Bank: BuildingColor = new Color((float)rng.Range(0f, 0.85f), 1, 0, 1); break; // Yellow
		case BuildingType.Country: BuildingColor = new Color(1, 0, (float)rng.Range(0f, 0.85f), 1); break; // Pink
		case BuildingType.Space: BuildingColor = new Color((float)rng.Range(0.5f, 0.85f), 0, 1, 1); break; // Purple
		case BuildingType.Biology: BuildingColor = new Color(0, 1, (float)rng.Range(0f, 0.85f), 1); break; // Green
		case BuildingType.Dark: BuildingColor = new Color(0, 0, 0, 1); break; // Black
		default: BuildingColor = new Color(0, (float)rng.Range(0.5f, 0.85f), 1, 1); break; // Blue
		}

		if (!PlayerPrefsX.GetBool("I Hate Halloween", false) && DateTime.Today.Month == 10 && DateTime.Today.Day >= 24 && DateTime.Today.Day <= 31)
		{
			// Creepy Pumpkin Buildings
			BuildingColor = new Color((float)rng.Range(.75f, 1), (float)rng.Range(.35f, .6f), (float)rng.Range(0, 0.2f));
		}
		else if (DateTime.Today.Month == 12 && (DateTime.Today.Day >= 22 && DateTime.Today.Day <= 28))
		{
			int randomBuildingColor = rng.Range(0, 2);
			switch(randomBuildingColor)
			{
			case 0: BuildingColor = new Color(0, 1, (float)rng.Range(0f, 0.1f), 1); break; // Green
			case 1: BuildingColor = new Color(1, 0, (float)rng.Range(0f, 0.1f), 1); break; // Red
			default: break;
			}
		}
		else if (DateTime.Today.Month == 7 && DateTime.Today.Day == 4)
		{
			int randomBuildingColor = rng.Range(0, 3);
			switch(randomBuildingColor)
			{
			case 0: BuildingColor = new Color(0, 0, 1, 1); break; // Blue
			case 1: BuildingColor = new Color(1, 0, 0, 1); break; // Red
			case 2: BuildingColor = new Color(1, 1, 1, 1); break; // White
			default: break;
			}
		}

		ApplyBuildingColor();
	}

	/// <summary>
	/// Destroyed materials test false in Unity and are removed; if none remain, the root renderer's
	/// shared material becomes the single entry.
	/// </summary>
	protected virtual void CheckMaterialList()
	{
		for (var c = 0; c < _childMaterials.Count; c++) // Runs around for null material pointers ( Happens after mergeing and destroying unmerged meshes)
		{
			if (!_childMaterials[c])
			{
				_childMaterials.RemoveAt(c);
				c--;
			}
		}
		
		if (_childMaterials.Count == 0)
		{
			Renderer myRenderer = (Renderer)GetComponent(typeof(Renderer));
			if (myRenderer)
				_childMaterials.Add(myRenderer.sharedMaterial);
		}
	}
	
	protected virtual void CheckRendererList()
	{
		for (var c = 0; c < _childRenderers.Count; c++) // Runs around for null renderer pointers ( Happens after mergeing and destroying unmerged meshes)
		{
			if (!_childRenderers[c])
			{
				_childRenderers.RemoveAt(c);
				c--;
			}
		}
		
		if (_childRenderers.Count == 0)
		{
			Renderer myRenderer = (Renderer)GetComponent(typeof(Renderer));
			if (myRenderer)
				_childRenderers.Add(myRenderer);
		}
	}

	/// <summary>
	/// Writes the line color to every tracked material; photosensitive mode scales each channel to
	/// 20%, so (1, 0.5, 0) becomes (0.2, 0.1, 0).
	/// </summary>
	public virtual void ApplyBuildingColor()
	{
		Color color = getColor();
		
		
		// For playing after dark...
		if (PlayerPrefsX.GetBool("Photosensitive Mode", false))
			color = new Color(BuildingColor.r * .2f, BuildingColor.g * .2f, BuildingColor.b * .2f, 1);
			
		CheckMaterialList();
		for(var c = 0; c < _childMaterials.Count; c++)
			_childMaterials[c].SetColor("_LineColor", color);
	}

	/// <summary>
	/// Raises emission gain from 0.45 to 0.51 while hacked; GlowNormal restores it.
	/// </summary>
	public virtual void GlowBright()
	{
		CheckMaterialList();
		for(var c = 0; c < _childMaterials.Count; c++)
			_childMaterials[c].SetFloat("_EmissionGain", .51f);
	}

	public virtual void GlowNormal()
	{
		CheckMaterialList();
		for(var c = 0; c < _childMaterials.Count; c++)
			_childMaterials[c].SetFloat("_EmissionGain", .45f);
	}
	
	/// <summary>
	/// Each call adds 3 levels, but the hologram spawns once and the bonus is set to 50, not added.
	/// </summary>
	protected virtual void LevelUp()
	{
		LootLevel += 3;
		
		// Create hologram
		if (!_deathHolo)
		{
			SpawnHologram();
		}

		_bonusLootFind = 50;
	}

	public virtual void SpawnHologram()
	{
		_deathHolo = SpawnManager.LocalSpawn(PrefabContainer.instance.getHologram(HologramIndex.RedSkull), new Vector3(transform.position.x, _boundingBox.size.y, transform.position.z), Quaternion.identity);
		_deathHolo.transform.parent = transform;
	}

	public virtual void KilledPlayerSlave(string playerName)
	{
		_killedPlayers[playerName] = true;
		LevelUp();
	}

	/// <summary>
	/// A kill counts only if the player's level is at least LootLevel − 10; at LootLevel 30 a
	/// level-20 player counts and a level-19 player does not.
	/// </summary>
	public virtual void KilledPlayer(Transform player)
	{
		if (!player)
			return;

		var playerInventory = (InventoryControl)player.GetComponent(typeof(InventoryControl));

		if (!playerInventory) // error checking
			return;

		string playerName = playerInventory.GetName();
		int playerLevel = playerInventory.GetLevel();
		
		if(playerLevel >= getLootLevel() - 10) // If Player's level is within 10 of building
		{
			KilledPlayerSlave(playerName);
			TileManager.instance.KilledPlayerMaster(_id, playerName);
		}
	}
}
