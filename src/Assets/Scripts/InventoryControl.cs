/*
 * Keeps one networked player's state: the RAM budget and its gradual refund, health, XP and levels
 * with talents and perks, credits, the equipment and inventory arrays, active hack links and
 * knockback. Most changing entry points check photonView.isMine; on a remote copy they forward the
 * call by RPC to the owning client, so the owner holds the real values and pushes health to the
 * other copies on a timer. Derived stats such as max RAM, max health, regen, crit and movement
 * speed are worked out on demand by GetAffixTotal, which sums equipped item affixes and talents
 * and then folds in buffs, difficulty bonuses and perks. Awake builds the arrays and default gear,
 * LoadCharacter may replace them, and Start equips everything, checks level against the XP curve
 * and starts the repeating timers. Die resets, hides and teleports the player, and
 * SetupLoadedPlayer brings them back.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// OptIn means Newtonsoft serializes only the members marked [JsonProperty] below; every other
/// field is rebuilt at runtime or derived from Level by CheckXPCurve.
/// </summary>
[System.Serializable]
[JsonObject(MemberSerialization.OptIn)]
public class InventoryControl : Photon.MonoBehaviour
{
    private string Name = "Hiro";
    /// <summary>
    /// Base RAM before affixes; LevelUp adds RAM_PER_LEVEL and CheckXPCurve resets it to 30 + 2 *
    /// Level, so Level 10 gives 50.
    /// </summary>
    private int MaxRAM = 30;
    /// <summary>
    /// RAM held by running programs; SubRAM raises it and UpdateRAM lowers it, and free RAM is
    /// GetMaxRAM() - UsedRAM.
    /// </summary>
    private float UsedRAM = 0;
    private float _ramToReturn = 0;//Continuous ram gets returned over time, not instantly, for hack history and timing purposes
    private float _ramPerSecond = 3.5f;//Need another private variable to convert into int or track by amounts less than 0.5
    /// <summary>
    /// Fraction of refunded RAM built up across UpdateRAM ticks; only whole units are actually
    /// released.
    /// </summary>
    private float _ramRemainder = 0;
    private float _nextRamReturnTime = 0;
    /// <summary>
    /// Percent values: 5 means a 5% crit chance and 150 a 150% multiplier before affixes.
    /// </summary>
    private float baseCritChance = 5;
    private float baseCritMultiplier = 150;

    //RPG Vars
    [JsonProperty("XP")] private int XP = 0;
    /// <summary>
    /// XP needed for the next level; the initial 50 never matches CalculateNextLevelXP (at least
    /// 200), so CheckXPCurve in Start always overwrites it.
    /// </summary>
    private int NextLevelXP = 50;//Increase this
    private float XP_INCREASE_RATIO = 1.06f;
    [JsonProperty("Level")] private int Level = 0;//Keep track of this.
    [JsonProperty("TalentPoints")] private int TalentPoints = 0;//Number of upgrades to assign
    /// <summary>
    /// Talent value per affix, summed by AddTalent and read through GetTalent into GetAffixTotal.
    /// </summary>
    [JsonProperty("Talents")] private Dictionary<Affix, float> Talents = new Dictionary<Affix, float>();
    [JsonProperty("PerkPoints")] private int PerkPoints = 0;//Number of upgrades to assign
    /// <summary>
    /// One entry per perk affix; AddPerk refuses a second entry and HasPerk counts a perk only when
    /// its value is above zero.
    /// </summary>
    [JsonProperty("Perks")] private Dictionary<Affix, float> Perks = new Dictionary<Affix, float>();
    /// <summary>
    /// Gains granted on each level: +10 max health, +2 max RAM, +0.1 RAM per second.
    /// </summary>
    private int HEALTH_PER_LEVEL = 10;
    private int RAM_PER_LEVEL = 2;
    private float RPS_PER_LEVEL = 0.1f;

    /// <summary>
    /// Base max health for the owning client only; remote copies report _networkMaxHealth instead.
    /// </summary>
    private int MaxHealth = 100;
    /// <summary>
    /// Max health of a remote copy as last sent by its owner through SetDamageTaken.
    /// </summary>
    private int _networkMaxHealth = 100;
    /// <summary>
    /// Health is stored as damage taken, so current health is max health minus this value; it is
    /// kept at or above 0 and reset to 0 on death, respawn and level up.
    /// </summary>
    private float DamageTaken = 0;
    /// <summary>
    /// While true, TakeDamageNetwork and AddImpactNetwork ignore everything; Die sets it and
    /// SetupLoadedPlayer clears it.
    /// </summary>
    private bool _dead = false;
    [JsonProperty("Hardcore")] private bool _hardcore = false;

    [JsonProperty("Credits")] private int Credits = 5;
    /// <summary>
    /// Credits taken by the last death, kept for GetCreditsLost.
    /// </summary>
    private int _creditsLost = 0;

    //Physics variables
    private float BASE_MOVEMENT_SPEED = 8;

    //Classes
    private FirstPersonController _fpsController;//UnityStandardAssets.Characters.FirstPerson.FirstPersonController
    /// <summary>
    /// Body tint sent to other clients through ChangeColor; it is also the colour used by Shatter.
    /// </summary>
    private Color _color = Color.red;
    /// <summary>
    /// The "Head" child, used as the origin and direction of the aim ray.
    /// </summary>
    private Transform _aimOrigin;
    [JsonProperty("HighestServerHacked")] private int _highestServerHacked = 0;
    private CharacterController _controller = null;
    /// <summary>
    /// Knockback velocity that is built up by AddImpactNetwork, divided by _mass, and used up by
    /// ApplyImpact.
    /// </summary>
    private float _mass = 1;
    private Vector3 _impact = Vector3.zero;
    /// <summary>
    /// Active hack links, each read back as a LinkController; the count drives the hack music and
    /// the Pipelining achievement.
    /// </summary>
    public UnityScript.Lang.Array _hackLinks = new UnityScript.Lang.Array();

    /// <summary>
    /// Equipment slots line up with EquipmentSlot values 0 to 8 (see GetEquipmentSlotName);
    /// inventory has 45 slots.
    /// </summary>
    private int NUM_EQUIP = 9;
    private int INVENTORY_SIZE = 45;
    [JsonProperty("Equipment")] public Item[] Equipment;
    [JsonProperty("Inventory")] public Item[] MainInventory;
    protected BuffManager _buffManager;

    /// <summary>
    /// Worked out again every Update by CheckDebugOptions, and only ever true in offline mode.
    /// </summary>
    public bool GodMode = false;
    private bool _flightMode = false;
    [JsonProperty("Cheater")] private bool _cheater = false;

    /// <summary>
    /// One-shot hint flags; they are not serialized, so each hint shows once per session.
    /// </summary>
    private bool _haveDisplayedItemHint = false;
    private bool _haveDisplayedLevelupHint = false;
    private bool _haveDisplayedPerkHint = false;
    private bool _haveDisplayedDeathHint = false;
    private bool _haveDisplayedRamHint = false;
    /// <summary>
    /// Demo mode caps levelling at 4 and ignores cheater saves in LoadCharacter.
    /// </summary>
    private bool _demo;
    public ProjectileManager projectileManager;
    private NetworkSyncPosition _networkSyncPosition;


    /// <summary>
    /// Sets up the component: arrays and default gear first, then components, parenting, speed,
    /// cheats off and aim, with owner-only extras in between.
    /// </summary>
    public virtual void Awake()
    {
        // Arrays must exist before SetupItems writes into them; LoadCharacter may later swap in
        // the saved arrays.
        MainInventory = new Item[INVENTORY_SIZE];
        Equipment = new Item[NUM_EQUIP];
        _fpsController = GetComponent(typeof(FirstPersonController)) as FirstPersonController;
        _buffManager = transform.GetComponent(typeof(BuffManager)) as BuffManager;
        SetupItems();
        // Requires a scene object named "Players"; every player instance is grouped under it.
        transform.parent = GameObject.Find("Players").transform;
        // Needs _fpsController and _buffManager already fetched above, since GetMovementSpeed
        // reads buff slows and the result is written to the controller.
        UpdateMovementSpeed();
        TurnOffCheats();
        _demo = PlayerPrefsX.GetBool("Demo", false);

        //#Hide the face for the local player
        if (photonView.isMine)
        {
            // The local player never sees their own face; autosave runs every 60 s, starting 60 s
            // in.
            Destroy(transform.Find("Head/Face").gameObject);
            InvokeRepeating("SaveCharacter", 60f, 60f);
        }
        SetupAim();

        // Start adds a ProjectileManager if this lookup finds none.
        projectileManager = GetComponent(typeof(ProjectileManager)) as ProjectileManager;
        _networkSyncPosition = GetComponent(typeof(NetworkSyncPosition)) as NetworkSyncPosition;
    }

    /// <summary>
    /// Clears the cheat and display settings in PlayerPrefs on spawn; CheckDebugOptions reads "God
    /// Mode" and "Flight Mode" again each frame.
    /// </summary>
    private void TurnOffCheats()
    {
        GodMode = false;
        PlayerPrefsX.SetBool("Display GUI", true);
        PlayerPrefsX.SetBool("Display FPS", false);
        PlayerPrefsX.SetBool("Flight Mode", false);
    }

    /// <summary>
    /// Default loadout by slot: 0 a common weapon, 2 the icebreaker, 7 sprint, 8 jump; other slots
    /// stay empty.
    /// </summary>
    private void SetupItems()
    {
        Equipment[0] = new Weapon(RarityType.Common, new Payload(RarityType.Common));
        Equipment[2] = new Icebreaker();
        Equipment[7] = new Sprint();
        Equipment[8] = new Jump();
    }

    /// <summary>
    /// Builds a PlayerSaveProxy from the serialized fields and hands it to SaveToFile; the proxy
    /// gets the same dictionary and array instances, not copies.
    /// </summary>
    public virtual void SaveCharacter()
    {
        PlayerSaveProxy save = new PlayerSaveProxy();
        save.Name = GetName();
        save.XP = XP;
        save.Level = Level;
        save.TalentPoints = TalentPoints;
        save.Talents = Talents;
        save.PerkPoints = PerkPoints;
        save.Perks = Perks;
        save.Hardcore = _hardcore;
        save.Credits = Credits;
        save.Equipment = Equipment;
        save.Inventory = MainInventory;
        save.Cheater = _cheater;
        save.HighestServerHacked = _highestServerHacked;
        SaveToFile.SaveCharacter(save);
    }

    /// <summary>
    /// Loads saved progress over the current state; a save marked as cheater is ignored in demo
    /// mode, and the current defaults are only equipped and checked.
    /// </summary>
    public virtual void LoadCharacter()
    {
        PlayerSaveProxy save = SaveToFile.LoadCharacter();
        if (save.Cheater && _demo)
        {
            SetupAllEquippedItems();
            CheckXPCurve();
            return;
        }
        SetName(save.Name);
        XP = save.XP;
        Level = save.Level;
        // Worked out from the loaded level so that CheckXPCurve finds a matching threshold and
        // keeps the loaded talents and perks.
        NextLevelXP = CalculateNextLevelXP();
        TalentPoints = save.TalentPoints;
        Talents = save.Talents;
        PerkPoints = save.PerkPoints;
        Perks = save.Perks;
        _hardcore = save.Hardcore;
        Credits = save.Credits;
        Equipment = save.Equipment;
        MainInventory = save.Inventory;
        _cheater = save.Cheater;
        _highestServerHacked = save.HighestServerHacked;
        // Equip binds each loaded item to this transform before the curve check rebuilds the base
        // stats from Level.
        SetupAllEquippedItems();
        CheckXPCurve();
    }

    /// <summary>
    /// Runs after Awake (and any load): equips items, makes stats match the level, names the
    /// object, starts the timers and sets up colour or team.
    /// </summary>
    public virtual void Start()
    {
        //Cap any old saves that have too much XP because of the bug
        SetupAllEquippedItems();
        CheckXPCurve();

        gameObject.name = GetName();
        if (photonView.isMine)
        {
            // Owner-only timers: damage popups every 0.5 s and a health push to other clients
            // every 0.25 s, starting after 1 s.
            InvokeRepeating("SpawnDamageNotifications", 0.5f, 0.5f);
            InvokeRepeating("UpdateHealthNetwork", 1, 0.25f);
            if (PhotonNetwork.playerList.Length > 1)
                ChatGUI.instance.SendChatMessage(photonView.owner.name + " jacked in. The Ice strengthens.");
        }

        // Outside PVP the owner picks red or blue at even odds (Random.Range with ints excludes 2)
        // and broadcasts it; in PVP the FactionManager assigns the team.
        if (photonView.isMine && !FactionManager.instance.PVP)
        {
            _color = Color.red;
            if (Random.Range(0, 2) == 0)
                _color = Color.blue;
            ChangeColor(_color);
        }
        else if (photonView.isMine && FactionManager.instance.PVP)
        {
            // Remote copies ask the owner for its colour; GetColorCallback answers only on the
            // owner's instance.
            FactionManager.instance.JoinAppropriateTeam(GetNetworkPlayer(), this);
        }
        else
            photonView.RPC("GetColorCallback", PhotonTargets.Others);


        if (!projectileManager)
            projectileManager = gameObject.AddComponent(typeof(ProjectileManager)) as ProjectileManager;
        //RAM
        InvokeRepeating("UpdateRAM", 1, 0.25f);
    }

    /// <summary>
    /// Owner only: reads debug toggles each frame and kills a player who falls below y = -100, with
    /// no credit loss.
    /// </summary>
    public virtual void Update()
    {
        if (!photonView.isMine)
            return;
        CheckDebugOptions();
        if (transform.position.y < -100) //IF Fall out of the world
            Die(false);
    }

    /// <summary>
    /// Moves the character by any pending knockback each physics step.
    /// </summary>
    public virtual void FixedUpdate()
    {
        ApplyImpact();
    }

    /// <summary>
    /// Queues RAM to be refunded; on a remote copy the request goes by RPC through
    /// PlayerNetworkDamage's view to the owning player.
    /// </summary>
    public virtual void AddRAM(float add_RAM)
    {
        if (photonView.isMine)
            AddRAMNetwork(add_RAM);
        else PlayerNetworkDamage.instance.photonView.RPC("AddRAMNetwork", photonView.owner, add_RAM);
    }

    /// <summary>
    /// Owner-side RAM refund: negative amounts are logged and dropped, and the queue can never
    /// exceed UsedRAM, so with 10 used, 8 queued and 5 added it ends at 10.
    /// </summary>
    [RPC]
    public virtual void AddRAMNetwork(float add_RAM)
    {
        if (!photonView.isMine)
            return;
        if (add_RAM < 0)
            Debug.Log("Can't add negative ram");
        else
        {
            _ramToReturn += add_RAM;
            if (_ramToReturn > UsedRAM)  //Can't return more ram than is used.
                _ramToReturn = UsedRAM;
        }
    }

    /// <summary>
    /// Reserves RAM for a program and returns whether it fit; with max 30 and 28 used, a request
    /// for 3 fails, shows the one-time RAM hint and flashes the RAM bar.
    /// </summary>
    public virtual bool SubRAM(float sub_RAM)
    {
        if (UsedRAM + sub_RAM <= GetMaxRAM())
        {
            UsedRAM += sub_RAM;
            return true;
        }
        else//Not enough room for the program.
        {
            if (!_haveDisplayedRamHint)
            {
                _haveDisplayedRamHint = true;
                HintGUI.instance.NewHint("Protip:\nEverything you do launches a program, and programs use RAM until they are done.");
            }
            DamageFlashManager.instance.FlashRam();
            return false;
        }
    }

    /// <summary>
    /// Runs every 0.25 s and releases queued RAM in whole units. At 4.0 RAM/s each tick adds 1.0;
    /// with 1.5 queued, tick one leaves remainder 1.0 (not above 1), tick two makes 2.0, the chunk
    /// is capped to 1.5, UsedRAM drops by 1.5 and 0.5 carries over.
    /// </summary>
    private void UpdateRAM()
    {
        if (_ramToReturn > 0)
        {
            float newRAM = Mathf.Min(GetRAMPerSecond() * 0.25f, _ramToReturn);
            _ramRemainder += newRAM;
            if (_ramRemainder > 1)
            {
                float chunk = (int)_ramRemainder;
                chunk = Mathf.Min(chunk, _ramToReturn);    //a fraction still to return goes back too
                _ramRemainder -= chunk;
                _ramToReturn -= chunk;
                UsedRAM = Mathf.Max(0, UsedRAM - chunk);    //ram to return is out of player's used ram.
            }
        }
    }

    /// <summary>
    /// Entry point for all damage; the owner applies it at once, otherwise it goes by RPC through
    /// PlayerNetworkDamage to the owner, carrying this view ID.
    /// </summary>
    public virtual void TakeDamage(DamagePacket packet)
    {
        if (photonView.isMine)
            TakeDamageNetwork(packet.Damage, packet.Originator, packet.OwnerPlayer, packet.OwnerBuilding, packet.Level, packet.Returnable);
        else PlayerNetworkDamage.instance.photonView.RPC("TakeDamage", photonView.owner, photonView.viewID, packet.Damage, packet.Originator, packet.OwnerPlayer, packet.OwnerBuilding, packet.Level, packet.Returnable);
    }

    /// <summary>
    /// Owner-side damage and healing. Positive damage skips friendlies and is cut by Defense
    /// resistance and, for player sources, by the source level; it may trigger thorns and teleport
    /// and plays hit feedback. Non-positive values heal. If damage reaches max health, kill credit
    /// is handed out, the player shatters on all clients and Die follows.
    /// </summary>
    public virtual void TakeDamageNetwork(
        float damage,
        int damageOriginator,
        int damageOwnerPlayer,
        BuildingID damageOwnerBuilding,
        int damageLevel,
        bool returnable)
    {
        if (!photonView.isMine)
            return;
        if (GodMode || _dead)
            return;
        // View IDs are turned back into transforms; either can be null when the source is gone.
        Transform originator = PhotonViewHelper.GetTransform(damageOriginator);
        Transform ownerPlayer = PhotonViewHelper.GetTransform(damageOwnerPlayer);

        if (damage > 0)
        {
            // The friendly check only guards positive damage, so allies can still heal.
            if (originator && FactionManager.instance.isFriendly(originator, transform))//If on same team
                return;

            // Resistance grows with the log of Defense and caps at 75%; Defense 20 gives 15 * ln
            // 21 ≈ 45.7%, and the cap is reached near Defense 147.
            float resist = Mathf.Min(75, 15 * Mathf.Log(GetAffixTotal(Affix.Defense) + 1)) * 0.01f;

            float outsideFactor = 1;

            if ((originator && originator.CompareTag("Player"))
                || (ownerPlayer && ownerPlayer.CompareTag("Player")))
            {
                // Player-sourced damage is scaled by 1.1 - 0.01 * level, clamped to [0.1, 1]:
                // levels up to 10 take full damage, level 30 takes 0.8 and level 100 or more takes
                // 0.1.
                outsideFactor = Mathf.Clamp((1.1f - damageLevel * 0.01f), 0.1f, 1);
            }
            DamageTaken += damage * (1 - resist) * outsideFactor;

            // Thorns hits back only at an attacker within 3 units, and the reflected packet is
            // marked not returnable so two thorns holders cannot bounce damage back and forth.
            if (returnable && GetAffixTotal(Affix.Thorns) > 0 && originator)
            {
                if (Vector3.Distance(transform.position, originator.position)
                    < 3)
                {
                    DamagePacket packet = new DamagePacket(GetAffixTotal(Affix.Thorns), GetViewID());
                    packet.Returnable = false;
                    originator.SendMessage("TakeDamage", packet, SendMessageOptions.DontRequireReceiver);
                }
            }

            // Pushes a nearby attacker 10 units further along the line from this player to them,
            // lifted at least 5 units, by asking it to teleport.
            float teleChance = GetAffixTotal(Affix.ChanceToTeleport);
            if (originator && teleChance > 0 && Randomizer.DoesX(teleChance)
                && Vector3.Distance(transform.position, originator.position)
                    < 3)  //Count teleport as a "thorns" mechanic, it is fun.
            {
                float force = 10;
                Vector3 direction = originator.position - transform.position;
                Vector3 impulse = force * direction.normalized;
                impulse.y = Mathf.Max(impulse.y, 5);
                originator.SendMessage("TryTeleport", originator.position + impulse, SendMessageOptions.DontRequireReceiver);
            }

            //Damage flash and shake.
            //If the damage wasn't enough to kill the player
            if (DamageTaken < GetMaxHealth())
            {
                SoundManager.Play(PrefabContainer.instance.getPlayerDamagedSound());
                DamageFlashManager.instance.FlashDamage(originator);
                transform.BroadcastMessage("ShortRollShake", 0.05f, SendMessageOptions.DontRequireReceiver);
            }
        }
        else
            DamageTaken += damage;  //healing

        // Clamps overhealing to 0; otherwise checks for death against the current max health.
        if (DamageTaken < 0)
            DamageTaken = 0;
        else if (DamageTaken >= GetMaxHealth()) //IF Enough to DIE
        {
            // Passed to Die as loseCredits: deaths to anything other than a player cost credits,
            // player kills do not.
            bool textOverride = true;
            string textkilled = photonView.owner.name + " flatlined.";
            InventoryControl originatorInv;
            if (originator && originator.CompareTag("Player"))
            {
                textOverride = false;
                originatorInv = originator.GetComponent(typeof(InventoryControl)) as InventoryControl;
                textkilled = originatorInv.GetName() + " killed " + GetName() + ".";
                // The killing player gets 10% of this player's NextLevelXP, clamped to 1..100000,
                // as shared XP; a victim with 200 to next level gives 20.
                originatorInv.AddXP(new XPPacket((int)Mathf.Clamp(NextLevelXP * 0.1f, 1, 100000), true));
                IncrementEnemyPlayerKillCount(originatorInv);
            }
            else if (originator && originator.CompareTag("Enemy"))
            {
                // Deaths to enemies give no XP, but an enemy spawned by a player counts as a kill
                // for that player.
                EnemyAI enemyai = originator.GetComponent(typeof(EnemyAI)) as EnemyAI;
                textkilled = enemyai.GetName() + " iced " + GetName() + ".";
                Transform enemyoriginator = enemyai.GetOriginator();
                if (enemyoriginator && enemyoriginator.CompareTag("Player"))
                {
                    originatorInv = enemyoriginator.GetComponent(typeof(InventoryControl)) as InventoryControl;
                    textkilled = originatorInv.GetName() + "'s " + enemyai.GetName() + " iced " + GetName() + ".";
                    IncrementEnemyPlayerKillCount(originatorInv);
                }
            }

            // Tells the killer about the kill before this player resets.
            if (originator)
                originator.SendMessage("KilledPlayer", GetViewID(), SendMessageOptions.DontRequireReceiver);

            // Shatters here and on every other client before Die hides the body; the chat line is
            // sent only when online.
            Shatter();  //shatter the players own transform.
            photonView.RPC("Shatter", PhotonTargets.Others);
            if (!PhotonNetwork.offlineMode)
            {
                ChatGUI.instance.SendChatMessage(textkilled);
            }
            Die(textOverride);
        }
    }

    /// <summary>
    /// Bursts the body into cubes of the player colour at the collider's centre; needs a Collider
    /// on this object, and does nothing without a ShatterIntoCubes component.
    /// </summary>
    [RPC]
    protected virtual void Shatter()
    {
        ShatterIntoCubes shatterIntoCubes = transform.GetComponent(typeof(ShatterIntoCubes)) as ShatterIntoCubes;
        Collider collider = GetComponent(typeof(Collider)) as Collider;
        if (shatterIntoCubes)
            shatterIntoCubes.BigShatter(_color, collider.bounds.center, collider.bounds.center);
    }

    //Number of other players killed.
    private void IncrementEnemyPlayerKillCount(InventoryControl enemyInventory)
    {
        PhotonPlayer enemyPlayer = enemyInventory.GetNetworkPlayer();
        int newKills = 0;
        if (enemyPlayer.customProperties.ContainsKey("Kills"))
            newKills = Boo.Lang.Runtime.RuntimeServices.UnboxInt32(enemyPlayer.customProperties["Kills"]);
        newKills++;
        ExitGames.Client.Photon.Hashtable hash = new ExitGames.Client.Photon.Hashtable();
        hash["Kills"] = newKills;
        enemyPlayer.SetCustomProperties(hash);
    }


    /// <summary>
    /// Runs every 0.25 s on the owner so other clients can draw this player's health.
    /// </summary>
    public virtual void UpdateHealthNetwork()
    {
        photonView.RPC("SetDamageTaken", PhotonTargets.Others, DamageTaken, GetMaxHealth());
    }
    private float _lastDamageTaken;
    /// <summary>
    /// Every 0.5 s shows the health change since the last call, cut to an integer: going from 0 to
    /// 12.7 damage shows "-12", and the full float is kept as the new baseline.
    /// </summary>
    public virtual void SpawnDamageNotifications()
    {
        int deltatd = (int)(DamageTaken - _lastDamageTaken);
        if (deltatd > 0)
            FloatingTextManager.instance.SpawnNotificationText("-" + deltatd + " Health");
        else if (deltatd < 0)
            FloatingTextManager.instance.SpawnNotificationText("+" + (-1 * deltatd) + " Health");
        _lastDamageTaken = DamageTaken;
    }

    //HACKING
    public virtual bool IsHacking()
    {
        return (_hackLinks.length > 0);
    }

    /// <summary>
    /// True if any active link targets this building; every entry is read as a LinkController.
    /// </summary>
    public virtual bool IsHacking(BuildingManager targetBuilding)
    {
        for (int i = 0; i < _hackLinks.length; ++i)
        {
            LinkController l = _hackLinks[i] as LinkController;
            if (targetBuilding == l.GetTargetBuilding())
                return true;
        }
        return false;
    }

    /// <summary>
    /// True as soon as any single link reports it is out of range.
    /// </summary>
    public virtual bool IsOutOfRange()
    {
        for (int i = 0; i < _hackLinks.length; ++i)
        {
            LinkController l = _hackLinks[i] as LinkController;
            if (l.IsOutOfRange())
                return true;
        }
        return false;
    }

    /// <summary>
    /// Records the loot level of a hacked server on the owning client, by RPC when called on a
    /// remote copy.
    /// </summary>
    public virtual void UpdateHighestServerHacked(int lootLevel)
    {
        if (photonView.isMine)
            UpdateHighestServerHackedRPC(lootLevel); //process locally
        else//else do an RPC
            photonView.RPC("UpdateHighestServerHackedRPC", photonView.owner, lootLevel);
    }

    /// <summary>
    /// Keeps the highest loot level seen; achievements check the level passed in, so one server at
    /// level 100 or more unlocks every tier up to HD1000 at once.
    /// </summary>
    [RPC]
    public virtual void UpdateHighestServerHackedRPC(int lootLevel)
    {
        _highestServerHacked = Mathf.Max(_highestServerHacked, lootLevel);
        AchievementManager.instance.Achieve(AchievementIndex.ScriptKiddie);    //Script Kiddie
        if (lootLevel >= 5) AchievementManager.instance.Achieve(AchievementIndex.HD50);    //Deeply Violated x50     ACHIEVEMENT
        if (lootLevel >= 10) AchievementManager.instance.Achieve(AchievementIndex.HD100);    //Deeply Violated x100     ACHIEVEMENT
        if (lootLevel >= 25) AchievementManager.instance.Achieve(AchievementIndex.HD250);    //Deeply Violated x250     ACHIEVEMENT
        if (lootLevel >= 40) AchievementManager.instance.Achieve(AchievementIndex.HD400);    //Deeply Violated x400     ACHIEVEMENT
        if (lootLevel >= 75) AchievementManager.instance.Achieve(AchievementIndex.HD750);    //Deeply Violated x750     ACHIEVEMENT
        if (lootLevel >= 100) AchievementManager.instance.Achieve(AchievementIndex.HD1000);  //Deeply Violated x1000     ACHIEVEMENT
        if (lootLevel >= 200) AchievementManager.instance.Achieve(AchievementIndex.HD2000);  //Deeply Violated x2000     ACHIEVEMENT
        if (lootLevel >= 300) AchievementManager.instance.Achieve(AchievementIndex.HD3000);  //Deeply Violated x3000     ACHIEVEMENT
        if (lootLevel >= 400) AchievementManager.instance.Achieve(AchievementIndex.HD4000);  //Deeply Violated x4000     ACHIEVEMENT
        if (lootLevel >= 500) AchievementManager.instance.Achieve(AchievementIndex.HD5000);  //Deeply Violated x5000     ACHIEVEMENT
    }

    public virtual int GetHighestServerHacked()
    {
        return _highestServerHacked;
    }

    /// <summary>
    /// Hack music starts with the first link; having 5 or more links at once grants Pipelining.
    /// </summary>
    public virtual void AddHackLink(LinkController hackLink)
    {
        if (_hackLinks.Count == 0 && MusicPlayer.instance)
            MusicPlayer.instance.PlayHackMusic();
        _hackLinks.Add(hackLink);
        if (_hackLinks.Count >= 5) AchievementManager.instance.Achieve(AchievementIndex.Pipelining);
    }


    /// <summary>
    /// Normal music returns once the last link is removed.
    /// </summary>
    public virtual void RemoveHackLink(LinkController hackLink)
    {
        _hackLinks.Remove(hackLink);
        if (_hackLinks.Count == 0 && MusicPlayer.instance)
            MusicPlayer.instance.PlayMusicNormally();
    }
    /// <summary>
    /// Returns the oldest link, or null when there are none.
    /// </summary>
    public virtual object GetHackLink()
    {
        if (_hackLinks.length > 0)
            return _hackLinks[0];
        else
            return null;
    }

    /// <summary>
    /// Owner-side death: shows a one-time hint, clears buffs and items, may take credits, resets
    /// RAM, health and knockback, then teleports to spawn, hides the body on all clients and enters
    /// game-over. The player stays dead until SetupLoadedPlayer.
    /// </summary>
    public virtual void Die(bool loseCredits)
    {
        if (!photonView.isMine) //should never fire, client should deal with this separately.
            return;
        _dead = true;
        if (!_haveDisplayedDeathHint)
        {
            _haveDisplayedDeathHint = true;
            HintGUI.instance.NewHint("Protip:\nYou died! Maybe try hacking a smaller server next time.");
        }

        _buffManager.RemoveAllBuffs();
        DeactivateAllItems();

        //#Lose some credits
        if (loseCredits)
        {
            // Loss is 10% of credits, truncated and capped at 250000: 1234 loses 123 and 3,000,000
            // loses 250000.
            _creditsLost = (int)(Credits * 0.1f);
            _creditsLost = Mathf.Clamp(_creditsLost, 0, 250000);
            Credits -= _creditsLost;
        }
        else
            _creditsLost = 0;

        // Clears the RAM queue along with used RAM so no refund is left pending.
        UsedRAM = 0;
        DamageTaken = 0;
        _nextRamReturnTime = 0;
        _ramToReturn = 0;   //what was queued went with the used RAM
        _ramRemainder = 0;

        // Run after RemoveAllBuffs so that slows no longer lower the walk speed.
        UpdateMovementSpeed();

        //#Impact to 0
        _impact = Vector3.zero;

        //#Teleport to spawn
        _networkSyncPosition.TeleportMaster(new Vector3(1, 1.5f, 1));
        transform.rotation = Quaternion.identity;
        GoIntangible();
        photonView.RPC("GoIntangible", PhotonTargets.Others);
        if (MusicPlayer.instance)
            MusicPlayer.instance.PlayGameOverMusic();
        GameStateMachine.instance.setstate_gameover();
    }

    /// <summary>
    /// Hides every renderer and disables every collider in the hierarchy, inactive children
    /// included.
    /// </summary>
    [RPC]
    public virtual void GoIntangible()
    {
        //#Turn off rendering and collisions
        Component[] childrenRenderer = GetComponentsInChildren(typeof(Renderer), true);
        foreach (Renderer r in childrenRenderer)
        {
            r.enabled = false;
        }
        Component[] children = GetComponentsInChildren(typeof(Collider), true);
        foreach (Collider c in children)
        {
            c.enabled = false;
        }
    }
    //This is called whenever a new character is loaded.
    public virtual void SetupLoadedPlayer()
    {
        DeactivateAllItems();
        //#Reset the players RAM and health...
        UsedRAM = 0;
        DamageTaken = 0;
        _nextRamReturnTime = 0;
        _impact = Vector3.zero;
        if (FactionManager.instance.PVP)
        {
            // PVP spawns drop from height 200 at integer x and z in [-250, 249].
            Vector3 respawnPos = new Vector3(Random.Range(-250, 250),
                200,
                Random.Range(-250, 250));
            _networkSyncPosition.TeleportMaster(respawnPos);
        }
        else
            _networkSyncPosition.TeleportMaster(new Vector3(1, 1.5f, 1));
        transform.rotation = Quaternion.identity;
        _buffManager.RemoveAllBuffs();
        UpdateMovementSpeed();
        // Cleared before BecomeTangible so damage and knockback count again once the body is
        // visible.
        _dead = false;
        BecomeTangible();
        if (MusicPlayer.instance)
            MusicPlayer.instance.PlayStandardGameMusic();
        photonView.RPC("BecomeTangible", PhotonTargets.Others);
        GameStateMachine.instance.SetPlayer(transform);
        PlayerSaveManager.instance.SaveGameNoReset();   //save.
        CameraOptions.instance.ApplyCameraOptions();
    }
    /// <summary>
    /// Mirror of GoIntangible: turns all renderers and colliders back on, inactive children
    /// included.
    /// </summary>
    [RPC]
    public virtual void BecomeTangible()
    {
        Component[] childrenRenderer = GetComponentsInChildren(typeof(Renderer), true);
        foreach (Renderer r in childrenRenderer)
        {
            r.enabled = true;
        }
        Component[] children = GetComponentsInChildren(typeof(Collider), true);
        foreach (Collider c in children)
        {
            c.enabled = true;
        }
    }

    //#ITEMS
    public virtual void DeactivateAllItems()
    {
        for (int i = 0; i < Equipment.Length; i++)
        {
            if (Equipment[i] != null)
                Equipment[i].Deactivate();
        }
    }

    //Called on escape
    public virtual void PauseItems()
    {
        for (int j = 0; j < Equipment.Length; j++)
        {
            Item i = Equipment[j];
            if (i != null)
            {
                i.ButtonUp();//Stop attack streak
                if (i is Weapon && !(i is Mine))
                    i.Deactivate();
            }
        }
    }
    /// <summary>
    /// Adds to the first free slot and shows a popup only when that works.
    /// </summary>
    public virtual bool PickupItem(Item item)
    {
        if (AddItem(item))
        {
            FloatingTextManager.instance.SpawnNotificationText("Picked up: " + item.getName());
            return true;
        }
        return false;
    }

    /// <summary>
    /// Owner only; places the item in the first empty inventory slot and returns false when it is
    /// null or the inventory is full. The hint is shown before the slot search, so it can appear
    /// even when the pickup fails.
    /// </summary>
    public virtual bool AddItem(Item item)
    {
        if (!photonView.isMine)
            return false;

        if (item == null) { return false; }

        if (!_haveDisplayedItemHint)
        {
            _haveDisplayedItemHint = true;
            HintGUI.instance.NewHint("Protip:\nYou found an item! Press I or E to open your inventory.");
        }
        for (int i = 0; i < INVENTORY_SIZE; i++)
        {    //Iterate up to the end of the inventory
            if (MainInventory[i] == null)
            {
                MainInventory[i] = item;
                if (item.getRarity() == RarityType.Unique) AchievementManager.instance.Achieve(AchievementIndex.Unique);    //Achievement Unique      ACHIEVEMENT
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Same as AddCredits, with a popup on success.
    /// </summary>
    public virtual bool PickupCredits(int creds)
    {
        if (AddCredits(creds))
        {
            FloatingTextManager.instance.SpawnNotificationText("Picked up " + creds + " credits");
            return true;
        }
        return false;
    }


    /// <summary>
    /// Owner only; adds a signed amount and undoes it if the balance would go below zero, so 50
    /// credits minus 80 returns false and leaves 50. Charges of 100000 or more grant PayPal.
    /// </summary>
    public virtual bool AddCredits(int creds)
    {
        if (!photonView.isMine)
            return false;

        bool buy = false;
        if (creds <= -100000)
            buy = true;
        Credits += creds;
        if (Credits < 0)
        {
            Credits -= creds;
            return false;
        }
        if (buy)
            AchievementManager.instance.Achieve(AchievementIndex.PayPal);    //Achievement PayPal      ACHIEVEMENT
        return true;
    }
    /// <summary>
    /// Reading the balance grants Million once credits exceed 1,000,000.
    /// </summary>
    public virtual int GetCredits()
    {
        if (Credits > 1000000)
            AchievementManager.instance.Achieve(AchievementIndex.Million);    //Achievement Millioniare      ACHIEVEMENT
        return Credits;
    }

    public virtual int GetCreditsLost()
    {
        return _creditsLost;
    }

    public virtual int GetViewID()
    {
        return photonView.viewID;
    }

    /// <summary>
    /// Free RAM: max RAM from affixes less what running programs hold.
    /// </summary>
    public virtual float GetRAM()
    {
        return GetMaxRAM() - UsedRAM;
    }

    /// <summary>
    /// Flat RAM affixes are added before the percent bonus and the result is rounded: base 40 + 10
    /// flat at +20% gives 60.
    /// </summary>
    public virtual float GetMaxRAM()
    {
        return Mathf.Round((MaxRAM + GetAffixTotal(Affix.RAM)) * (1 + 0.01f * GetAffixTotal(Affix.PercentRAM)));
    }

    public virtual int GetXP()
    {
        return XP;
    }

    public virtual PhotonPlayer GetNetworkPlayer()
    {
        return photonView.owner;
    }

    public virtual void SetCheater()
    {
        _cheater = true;
    }
    public virtual bool IsCheater()
    {
        return _cheater;
    }

    private void SetupAim()
    {
        _aimOrigin = transform.Find("Head");
    }

    /// <summary>
    /// Falls back to an upward ray from the world origin when no Head child exists.
    /// </summary>
    public virtual Ray GetAim()
    {
        if (_aimOrigin)
            return new Ray(_aimOrigin.position, _aimOrigin.forward);
        return new Ray(Vector3.zero, Vector3.up);
    }

    /// <summary>
    /// Plain XP grant that is never shared.
    /// </summary>
    public virtual void AddXP(int value)
    {
        AddXP(new XPPacket(value, false));
    }

    /// <summary>
    /// Routes an XP grant to the owning client.
    /// </summary>
    public virtual void AddXP(XPPacket xpPacket)
    {
        if (!photonView.isMine)
            photonView.RPC("AddXPRPC", photonView.owner, xpPacket.XP, xpPacket.ShareXP);
        else
            AddXPRPC(xpPacket.XP, xpPacket.ShareXP);
    }

    /// <summary>
    /// Owner-side XP grant. Shared XP is boosted by XPPercentage and split evenly with friendly
    /// players within 50 units, who each get their share unshared so it is not split again. 100 XP
    /// at +20% with two allies nearby becomes 120 / 3 = 40 each.
    /// </summary>
    [RPC]
    public virtual void AddXPRPC(int value, bool shareXP)
    {
        if (!photonView.isMine)
            return;

        if (shareXP)
        {
            value = (int)(value * (1 + GetAffixTotal(Affix.XPPercentage) * 0.01f));
            Transform t = PlayerListManager.instance.transform;
            List<Transform> players = new List<Transform>();
            foreach (Transform player in t)
            {
                if (player == this.transform)    //on me
                    continue;
                if (!FactionManager.instance.ArePlayersFriendly(player, this.transform)) //on the same team
                    continue;
                if (Vector3.Distance(player.position, transform.position) >= 50)    //too separated
                    continue;
                players.Add(player);
            }

            int num_players = 1 + players.Count;
            //old share xp floor
            value = (int)Mathf.Round(value / num_players);
            value = Mathf.Max(1, value);//Redundant, but hey
            if (value < 0)
            {
                Debug.Log("ERROR: XP VALUE IS NEGATIVE");
                value = Mathf.Max(1, value);//Redundant, but hey
            }
            foreach (Transform player in players)
            {
                player.SendMessage("AddXP", new XPPacket(value, false), SendMessageOptions.DontRequireReceiver);
            }
        }

        FloatingTextManager.instance.SpawnNotificationText("Gained " + value + " XP!");
        XP += value;
        // One grant can cross several levels because LevelUp loops. At level 0, a grant above 5
        // that falls short tops XP up to exactly the threshold through LevelUpOnce, so the first
        // real XP reaches level 1 at once.
        if (XP >= NextLevelXP)
            LevelUp();
        else if (value > 5 && Level == 0)  //Added XP, not from save game! Call LevelUpOnce!
            LevelUpOnce();
    }

    /// <summary>
    /// Reports grounded until ApplyImpact has looked up the CharacterController.
    /// </summary>
    public virtual bool IsGrounded()
    {
        return _controller ? _controller.isGrounded : true;
    }

    /// <summary>
    /// Received on remote copies from UpdateHealthNetwork, overwriting their damage and max health.
    /// </summary>
    [RPC]
    public virtual void SetDamageTaken(float newDamageTaken, int netMaxHP)
    {
        DamageTaken = newDamageTaken;
        _networkMaxHealth = netMaxHP;
    }

    public virtual bool IsDead()
    {
        return _dead;
    }

    /// <summary>
    /// The name is the Photon owner's name, so SetName changes it by renaming the local Photon
    /// player.
    /// </summary>
    public virtual string GetName()
    {
        return photonView.owner != null ? photonView.owner.name : "Noname";
    }
    /// <summary>
    /// Owner only; sets both the player name and the network player name.
    /// </summary>
    public virtual void SetName(string value)
    {
        if (!photonView.isMine)
            return;
        PhotonNetwork.player.name = value;
        PhotonNetwork.playerName = value;
    }

    /// <summary>
    /// Grants exactly the XP missing for the next level, through the normal AddXP path.
    /// </summary>
    public virtual void LevelUpOnce()
    {
        AddXP(new XPPacket(NextLevelXP - XP, false));
    }

    public virtual int GetNextLevelXP()
    {
        return NextLevelXP;
    }

    public virtual int GetLevel()
    {
        return Level;
    }

    public virtual int GetTalentPoints()
    {
        return TalentPoints;
    }

    public virtual int GetPerkPoints()
    {
        return PerkPoints;
    }

    public virtual void SetTalentPoints(int value)
    {
        TalentPoints = value;
    }

    public virtual void SetPerkPoints(int value)
    {
        PerkPoints = value;
    }

    /// <summary>
    /// Compares whole-number health, so less than one point of damage still counts as full.
    /// </summary>
    public virtual bool IsFullHealth()
    {
        return !(GetMaxHealth() != GetHealth());
    }

    /// <summary>
    /// The owner works it out as (base + flat) * (1 + percent / 100), truncated: 150 + 20 at +10%
    /// gives 187. Remote copies return the value the owner last sent.
    /// </summary>
    public virtual int GetMaxHealth()
    {
        if (photonView.isMine)
        {
            float maxHP = MaxHealth + GetAffixTotal(Affix.MaxHealth);    //Player is Affect by affixes.
            maxHP *= (1 + GetAffixTotal(Affix.MaxHealthPercentage) * 0.01f);
            return (int)maxHP;
        }
        else
            return _networkMaxHealth;
    }

    /// <summary>
    /// Damage is truncated before subtraction: max 187 with 12.7 damage gives 175.
    /// </summary>
    public virtual int GetHealth()
    {
        int health = (int)DamageTaken;
        return GetMaxHealth() - health;

    }

    /// <summary>
    /// Team colour for UI: white outside PVP, red for team 1 and blue for any other team, separate
    /// from the body tint in _color.
    /// </summary>
    public virtual Color GetColor()
    {
        if (!FactionManager.instance.PVP)
            return Color.white;
        int teamID = FactionManager.instance.WhichTeamIsPlayerOn(transform);
        if (teamID == 1)
            return Color.red;
        return Color.blue;
    }

    /// <summary>
    /// Crit chance uses item-scoped affixes, so another weapon's crit does not count, and is
    /// clamped to 0..100.
    /// </summary>
    public virtual float GetCritChance(Item item)
    {
        return Mathf.Clamp(baseCritChance + GetAffixTotal(Affix.CritChance, item), 0, 100);
    }

    /// <summary>
    /// Multiplier percent, not clamped; 150 base plus affixes and talents, with talents combined
    /// multiplicatively.
    /// </summary>
    public virtual float GetCritMultiplier(Item item)
    {
        return baseCritMultiplier + GetAffixTotal(Affix.CritMultiplier, item);
    }

    /// <summary>
    /// Walk speed is 8 scaled by the percent affix (which already includes buff slows) and capped
    /// at 2.5 times base: +50% gives 12, +200% would give 24 but is capped at 20.
    /// </summary>
    public virtual float GetMovementSpeed()
    {
        float moveSpeed = BASE_MOVEMENT_SPEED;
        float percentBonus = GetAffixTotal(Affix.MovementSpeed);
        moveSpeed *= (1 + percentBonus * 0.01f);
        moveSpeed = Mathf.Min(2.5f * BASE_MOVEMENT_SPEED, moveSpeed);
        return moveSpeed;
    }

    /// <summary>
    /// EquipmentSlot values index straight into Equipment.
    /// </summary>
    public virtual Item GetEquippedItem(EquipmentSlot index)
    {
        return Equipment[(int)index];
    }

    //RAM PER SECOND AFFIXES
    public virtual float GetRAMPerSecond()
    {
        float rps = _ramPerSecond + GetAffixTotal(Affix.RAMPerSecond);
        rps *= (1 + 0.01f * GetAffixTotal(Affix.RAMPerSecondPercentage));
        return Mathf.Round(rps * 10) / 10.0f;
    }

    public virtual BuffManager GetBuffManager()
    {
        return _buffManager;
    }

    /// <summary>
    /// DPS is read only from the slot 0 weapon, and is 0 when that slot is empty.
    /// </summary>
    public virtual float GetDPS()
    {
        float dps = 0;
        Item weapon = Equipment[0];
        if (weapon != null)
            dps = weapon.getDPSFinal();
        return dps;
    }

    /// <summary>
    /// Sums an affix over every equipped item, then adds talents. Listed percentage affixes combine
    /// with talents multiplicatively: items 20% and talent 10% give 100 * (1.2 * 1.1 - 1) = 32,
    /// while other affixes just add. Buff damage multiplies in the same way, difficulty adds loot
    /// and XP bonuses, slows reduce movement speed, and the thorns perk scales thorns.
    /// </summary>
    public virtual float GetAffixTotal(Affix affix)
    {
        float affixTotal = 0;
        int i;
        for (i = 0; i < NUM_EQUIP; i++)
        {
            if (Equipment[i] != null)
                affixTotal += Equipment[i].getAffix(affix);
        }
        float talentTotal = GetTalent(affix);

        switch (affix)
        {
            case Affix.HackSpeed:
            case Affix.WeaponDamagePercentage:
            case Affix.AttackSpeed:
            case Affix.CritMultiplier:
            case Affix.LootFind:
            case Affix.MaxHealthPercentage:
            case Affix.PercentRAM:
            case Affix.RAMPerSecondPercentage:
                affixTotal = 100 * ((1 + affixTotal * 0.01f) * (1 + talentTotal * 0.01f) - 1);
                break;
            default:
                affixTotal += talentTotal;
                break;
        }

        //#Buool5 buffs, multiplicative
        if (affix == Affix.WeaponDamagePercentage)
            affixTotal = 100 * ((1 + affixTotal * 0.01f) * (1 + 0.01f * _buffManager.DamageBonus()) - 1);
        if (affix == Affix.LootFind && DifficultyManager.instance)
            affixTotal += DifficultyManager.instance.GetAdditionalLootFind();
        if (affix == Affix.XPPercentage && DifficultyManager.instance)
            affixTotal += DifficultyManager.instance.GetAdditionalXPPercentage();

        if (affix == Affix.MovementSpeed)
            affixTotal -= _buffManager.SlowAmount();


        if (affix == Affix.Thorns && HasPerk(Affix.PerkThornsPower))
        {
            // Thorns is multiplied by the perk value as a percent, so a perk value of 150 makes
            // thorns 1.5 times stronger.
            affixTotal *= ItemGenerator.GetPerkValue(Affix.PerkThornsPower) * 0.01f;
        }
        return affixTotal;
    }

    /// <summary>
    /// Same totals as GetAffixTotal(affix), except that weapons add their affix only when they are
    /// the given item or the affix is global; all non-weapon items always add.
    /// </summary>
    public virtual float GetAffixTotal(Affix affix, Item item)
    {
        float affixTotal = 0;
        int i;
        bool isWeapon;
        bool isMinion;
        for (i = 0; i < NUM_EQUIP; i++)
        {
            if (Equipment[i] != null)
            {
                isWeapon = (Equipment[i] is Weapon);
                isMinion = (Equipment[i] is Minion);
                isMinion = false;//#BUG2 Took Minion affixes off for now because of bug!
                if (Equipment[i] == item || ItemGenerator.IsAffixGlobal(affix) || (!isWeapon && !isMinion))
                    affixTotal += Equipment[i].getAffix(affix);
            }
        }
        float talentTotal = GetTalent(affix);
        switch (affix)
        {
            case Affix.HackSpeed:
            case Affix.WeaponDamagePercentage:
            case Affix.AttackSpeed:
            case Affix.CritMultiplier:
            case Affix.LootFind:
            case Affix.MaxHealthPercentage:
            case Affix.PercentRAM:
            case Affix.RAMPerSecondPercentage:
                affixTotal = 100 * ((1 + affixTotal * 0.01f) * (1 + talentTotal * 0.01f) - 1);
                break;
            default:
                affixTotal += talentTotal;
                break;
        }
        //#Buool5 buffs, multiplicative
        if (affix == Affix.WeaponDamagePercentage)
            affixTotal = 100 * ((1 + affixTotal * 0.01f) * (1 + 0.01f * _buffManager.DamageBonus()) - 1);
        if (affix == Affix.LootFind && DifficultyManager.instance)
            affixTotal += DifficultyManager.instance.GetAdditionalLootFind();
        if (affix == Affix.XPPercentage && DifficultyManager.instance)
            affixTotal += DifficultyManager.instance.GetAdditionalXPPercentage();

        if (affix == Affix.MovementSpeed)
            affixTotal -= _buffManager.SlowAmount();



        if (affix == Affix.Thorns && HasPerk(Affix.PerkThornsPower))
        {
            affixTotal *= ItemGenerator.GetPerkValue(Affix.PerkThornsPower) * 0.01f;
        }
        return affixTotal;
    }

    //#Equipment and Item Methods
    public virtual void TryItemAbility(EquipmentSlot index)
    {
        if (Equipment[(int)index] == null)
            return;
        Item iItem = Equipment[(int)index];
        iItem.TryAbility();
    }

    //Try Icebreaker hack (Q key)
    public virtual void TryHack()
    {
        Icebreaker icebreaker = GetIcebreaker();
        if (icebreaker == null)
            return;
        icebreaker.TryAbility();
    }

    public virtual void TryButtonUp(EquipmentSlot index)
    {
        if (Equipment[(int)index] == null)
            return;
        Item iItem = Equipment[(int)index];
        iItem.ButtonUp();
    }

    public virtual void TryDeactivateItem(EquipmentSlot index)
    {
        if (Equipment[(int)index] == null)
            return;
        Item iItem = Equipment[(int)index];
        iItem.Deactivate();
    }

    /// <summary>
    /// Binds every equipped item to this player; needed after loading because saved items are not
    /// yet equipped.
    /// </summary>
    public virtual void SetupAllEquippedItems()
    {
        for (int e = 0; e < NUM_EQUIP; e++)
        {
            if (Equipment[e] != null)
                Equipment[e].Equip(transform);
        }
    }

    /// <summary>
    /// Places item into an equipment slot and returns whether it worked. RAM and level limits are
    /// checked first for every origin. Store items cost their buy value and buyback items their
    /// sale value. An occupied slot is swapped only for items from equipment or inventory, and only
    /// if PickUpEquippedItem releases the current item. The source slot is not cleared here.
    /// </summary>
    public virtual bool EquipItem(Item item, EquipmentSlot index, ItemPosition ItemLastPosition)
    {
        ItemOrigin lastOwnership;
        lastOwnership = ItemLastPosition.Origin;

        if (item.getRamConsumed() > GetMaxRAM())
        {
            FloatingTextManager.instance.SpawnNotificationText("Error! Not enough RAM to use " + item.getName());
            return false;
        }

        if (item.getLevelRequirement() > Level)
        {
            FloatingTextManager.instance.SpawnNotificationText("Error! Not high enough level to use " + item.getName());
            return false;
        }
        //is there something, if so pickup and put in that slot, if not place in that slot
        if (Equipment[(int)index] == null)
        {
            if (lastOwnership == ItemOrigin.Equipment || lastOwnership == ItemOrigin.Inventory)
            {    //Whether you're in my equipment or in my inventory, this works.
                Equipment[(int)index] = item;
                Equipment[(int)index].Equip(transform);
                UpdateMovementSpeed();
                return true;
            }
            else if (lastOwnership == ItemOrigin.Store || lastOwnership == ItemOrigin.Buyback) //Buying from store or buyback
            {
                // AddCredits with a negative amount doubles as the affordability check, since it
                // refuses to go below zero.
                if (AddCredits(-1 * (lastOwnership == ItemOrigin.Buyback ? item.getValue() : item.getBuyValue())))   //see if can afford the item (buyback at the sale price)
                {
                    Equipment[(int)index] = item;
                    Equipment[(int)index].Equip(transform);
                    UpdateMovementSpeed();
                    return true;
                }
                else
                    return false;
            }
        }
        else//Something there, Pick it up, exchange.
        {
            if (lastOwnership == ItemOrigin.Equipment)
            {
                // The displaced item goes into the equipment slot the new item came from and is
                // equipped again.
                Item removed = PickUpEquippedItem((int)index);
                if (removed == null)
                    return false;
                Equipment[(int)index] = item;
                Equipment[(int)index].Equip(transform);
                Equipment[ItemLastPosition.Index] = removed;
                Equipment[ItemLastPosition.Index].Equip(transform);
                UpdateMovementSpeed();
                return true;
            }
            else if (lastOwnership == ItemOrigin.Inventory)
            {
                // The displaced item goes into the inventory slot the new item came from and is
                // unequipped.
                Item removed = PickUpEquippedItem((int)index);
                if (removed == null)
                    return false;
                Equipment[(int)index] = item;
                Equipment[(int)index].Equip(transform);
                MainInventory[ItemLastPosition.Index] = removed;
                MainInventory[ItemLastPosition.Index].Unequip();
                UpdateMovementSpeed();
                return true;
            }
            else if (lastOwnership == ItemOrigin.Store || lastOwnership == ItemOrigin.Buyback) //Options: Buyback (won't ever replace a current item but may be handled), Store (not allowed)
            {
                return false;   //Can't swap buyback items or store items into slots funny like this.
            }
            else
            {
                Debug.Log("Error equipping item from unknown source");
                return false;
            }

        }

        // Reached only by an empty slot with an origin other than equipment, inventory, store or
        // buyback.
        return false;
    }


    /// <summary>
    /// Checks by reference across all equipment slots.
    /// </summary>
    public virtual bool IsEquipped(Item item)
    {
        for (int i = 0; i < Equipment.Length; i++)
        {
            if (item == Equipment[i])
                return true;
        }
        return false;
    }

    /// <summary>
    /// Matches exact runtime types only, so other subclasses of Icebreaker are not found; returns
    /// the first match.
    /// </summary>
    public virtual Icebreaker GetIcebreaker()
    {
        for (int i = 0; i < Equipment.Length; i++)
        {
            Item item = Equipment[i];
            if (item != null)
            {
                if (item.GetType() == typeof(Icebreaker) || item.GetType() == typeof(Lasbreaker) || item.GetType() == typeof(HackOLantern))
                {
                    return (Icebreaker)item;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Takes an item out of a slot only if that is allowed: its MaxHealth affix must be below
    /// current health, its RAM affix must fit in free RAM, its cooldown must be at most 0.1 s and
    /// canUnequip must agree. With 30 health, an item giving +40 max health stays. On success it is
    /// deactivated, unequipped and removed, and the speed is updated.
    /// </summary>
    public virtual Item PickUpEquippedItem(int EquipIndex)
    {
        if (Equipment[EquipIndex] == null)
            return null;

        //Check to see if you can unequip it.
        float maxHealth = Equipment[EquipIndex].getAffix(Affix.MaxHealth);
        if (maxHealth >= GetHealth())
            return null;
        float ram = Equipment[EquipIndex].getAffix(Affix.RAM);
        if (ram > GetRAM())
            return null;
        if (Equipment[EquipIndex].getCooldownRemaining() > 0.1f)
            return null;
        if (!Equipment[EquipIndex].canUnequip())
            return null;
        //can unequip, do it.
        Equipment[EquipIndex].Deactivate();
        Equipment[EquipIndex].Unequip();
        Item itemToReturn = Equipment[EquipIndex];
        Equipment[EquipIndex] = null;
        UpdateMovementSpeed();
        return itemToReturn;
    }

    /// <summary>
    /// Takes an item out of an inventory slot, calling Unequip first; returns null for an empty
    /// slot.
    /// </summary>
    public virtual Item PickUpInventoryItem(int index)
    {
        if (MainInventory[index] == null)
            return null;
        MainInventory[index].Unequip();
        Item itemToReturn = MainInventory[index];
        MainInventory[index] = null;
        return itemToReturn;
    }

    /// <summary>
    /// Places item into a given inventory slot. An empty slot takes items from equipment or
    /// inventory for free and charges the sale value for buyback or the buy value for store. An
    /// occupied slot swaps with inventory, or with equipment when the inventory item meets the RAM
    /// and level limits, since it moves into the equipment slot. Store and buyback items never
    /// replace an occupied slot.
    /// </summary>
    public virtual bool AddItem(Item item, int index, ItemPosition ItemLastPosition)
    {
        if (item == null)
            return false;

        ItemOrigin lastOwnership = ItemLastPosition.Origin;

        if (MainInventory[index] == null)//Add it anywhere.
        {
            if (lastOwnership == ItemOrigin.Equipment || lastOwnership == ItemOrigin.Inventory)
            {
                MainInventory[index] = item;
                return true;
            }
            else if (lastOwnership == ItemOrigin.Buyback)
            {
                if (AddCredits(-1 * item.getValue()))    //Buyback affix favor
                {
                    MainInventory[index] = item;
                    return true;
                }
                else
                    return false;
            }
            else if (lastOwnership == ItemOrigin.Store)
            {
                if (AddCredits(-1 * item.getBuyValue()))
                {
                    MainInventory[index] = item;
                    return true;
                }
                else
                    return false;
            }
            return false;
        }
        else//Something there, Stash/PickUp/Swap: if came from inventory, switch items, if came from equipment, take from equipment and put back in equipment.
        {
            Item tempItem;
            if (lastOwnership == ItemOrigin.Equipment)
            {
                tempItem = MainInventory[index];
                //Check to be able to put this item in inventory...
                if (tempItem.getRamConsumed() > GetMaxRAM())   //error if player doesn't have enough RAM to use the item
                {
                    FloatingTextManager.instance.SpawnNotificationText("Error! Not enough RAM to use " + tempItem.getName());
                    return false;
                }
                if (tempItem.getLevelRequirement() > Level)
                {
                    FloatingTextManager.instance.SpawnNotificationText("Error! Not high enough level to use " + tempItem.getName());
                    return false;
                }
                //E-I slot swap: place item in inventory, equip the swapped one.  Essentially move back in place.
                MainInventory[index] = item;
                Equipment[ItemLastPosition.Index] = tempItem;
                Equipment[ItemLastPosition.Index].Equip(transform);
                UpdateMovementSpeed();
                return true;
            }
            else if (lastOwnership == ItemOrigin.Inventory)//Just straight swap if from inventory
            {
                tempItem = MainInventory[index];
                MainInventory[index] = item;
                MainInventory[ItemLastPosition.Index] = tempItem;
                return true;
            }
            else if (lastOwnership == ItemOrigin.Store || lastOwnership == ItemOrigin.Buyback)
            {
                return false;
            }
            else
            {
                Debug.Log("Error equipping item from unknown source");
                return false;
            }
        }
    }

    /// <summary>
    /// Tries the first empty inventory slot through the overload above, so prices and origin rules
    /// still apply; false when the inventory is full.
    /// </summary>
    public virtual bool AddItem(Item item, ItemPosition ItemLastPosition)
    {

        int i = 0;	//Start iterating from beginning.
        while (i < MainInventory.Length)
        {
            if (MainInventory[i] == null)
            {
                return AddItem(item, i, ItemLastPosition);
            }
            i++;
        }
        return false;
    }

    /// <summary>
    /// Puts an item back where it came from without checks or charges; store and buyback origins
    /// place nothing.
    /// </summary>
    public virtual void RestoreItem(Item item, ItemPosition ItemLastPosition)
    {
        if (ItemLastPosition.Origin == ItemOrigin.Equipment)
        {
            Equipment[ItemLastPosition.Index] = item;
            Equipment[ItemLastPosition.Index].Equip(transform);
        }
        else if (ItemLastPosition.Origin == ItemOrigin.Inventory)
            MainInventory[ItemLastPosition.Index] = item;
        UpdateMovementSpeed();
    }

    public virtual void RemoveItemAtIndex(int index)
    {
        MainInventory[index] = null;
    }

    /// <summary>
    /// Orders the whole inventory array, empty slots included, using Item.ItemComparison.
    /// </summary>
    public virtual void SortInventory()
    {
        System.Array.Sort<Item>(MainInventory, Item.ItemComparison);
    }

    public virtual void CheckAffixes()
    {
        UpdateMovementSpeed();
    }

    /// <summary>
    /// Pushes the current computed speed into the first-person controller; call it after any change
    /// to equipment, buffs or talents.
    /// </summary>
    public virtual void UpdateMovementSpeed()
    {
        float moveSpeed = GetMovementSpeed();
        _fpsController.m_WalkSpeed = moveSpeed;
    }

    /// <summary>
    /// Talent values add up: adding 5 twice to one affix stores 10.
    /// </summary>
    public virtual void AddTalent(Affix affix, float value)
    {
        if (Talents.ContainsKey(affix))
        {
            float prevValue = Talents[affix];
            Talents[affix] = prevValue + value;
        }
        else
            Talents.Add(affix, value);
    }
    public virtual float GetTalent(Affix affix)
    {
        float value = 0;
        if (Talents.ContainsKey(affix))
            value = Talents[affix];
        return value;
    }

    /// <summary>
    /// Perks can be set only once; a duplicate is logged and the first value kept.
    /// </summary>
    public virtual void AddPerk(Affix affix, float value)
    {
        if (Perks.ContainsKey(affix))
        {
            Debug.Log("Error! Perks already include " + affix);
        }
        else
            Perks.Add(affix, value);
    }

    public virtual float GetPerk(Affix affix)
    {
        float value = 0;
        if (Perks.ContainsKey(affix))
            value = Perks[affix];
        return value;
    }
    /// <summary>
    /// A perk stored with a value of 0 or less counts as absent.
    /// </summary>
    public virtual bool HasPerk(Affix affix)
    {
        return GetPerk(affix) > 0;
    }

    /// <summary>
    /// Fully heals, then loops while XP covers the threshold, so one grant can give several levels,
    /// with leftover XP carried over. Demo mode stops at level 4 and zeroes XP. Particle, sound and
    /// the level-100 hint happen once after the loop. From level 0 with 450 XP: level 1 (threshold
    /// 200) leaves 250, level 2 (threshold 200) leaves 50, then the threshold becomes 772.
    /// </summary>
    private void LevelUp()
    {
        DamageTaken = 0;
        while (XP >= NextLevelXP)   //CAP
        {
            if (_demo && Level >= 4)
            {
                XP = 0;
                return;
            }

            Level++;
            FloatingTextManager.instance.SpawnBigText("LEVEL UP!", new Vector2(0.45f, 0.45f));
            FloatingTextManager.instance.SpawnNotificationText("Level up!");
            FloatingTextManager.instance.SpawnNotificationText("+Health/RAM!");
            // Talent points come only for levels 1 to 100.
            if (Level <= 100)
            {
                FloatingTextManager.instance.SpawnNotificationText("+1 Talent Point!");
                TalentPoints++;
                if (!_haveDisplayedLevelupHint)
                {
                    _haveDisplayedLevelupHint = true;
                    HintGUI.instance.NewHint("Protip:\nCongratulations! You've grown stronger! Press T to spend your talent points.");
                }
            }

            // Perk points come at levels 10, 20 and 30 only, three in all, matching the cap of 3
            // in CheckXPCurve.
            if (Level <= 30 && Level > 0 && Level % 10 == 0)
            {
                FloatingTextManager.instance.SpawnNotificationText("+1 Perk Point!");
                PerkPoints++;
                if (!_haveDisplayedPerkHint)
                {
                    _haveDisplayedPerkHint = true;
                    HintGUI.instance.NewHint("Protip:\nCongratulations! You've reached a milestone! Press T to spend your Perk points.");
                }
            }

            XP -= NextLevelXP;
            // Worked out after Level is increased, so it gives the threshold for the new level.
            NextLevelXP = CalculateNextLevelXP();
            MaxHealth += HEALTH_PER_LEVEL;
            MaxRAM += RAM_PER_LEVEL;
            _ramPerSecond += RPS_PER_LEVEL;
        }
        GameObject particle = (GameObject)Instantiate(PrefabContainer.instance.getLevelUpParticle(), transform.position, transform.rotation);
        particle.transform.parent = transform;
        Destroy(particle, 1);
        SoundManager.Play(PrefabContainer.instance.getLevelUpSound());
        if (Level == 100)
            HintGUI.instance.NewHint("Protip:\nCongratulations! Level 100! Further levels are for prestige and do not grant talent points.");
    }
    //We want this to always return some kind of nonlinear increase.
    private int CalculateNextLevelXP()
    {
        float first = 200 * Mathf.Pow(1.05f, Mathf.Max(Level - 1, 0));
        float second = 250 * Mathf.Max(Mathf.Pow(Level, 1.7f) - 1, 0);
        int sum = (int)Mathf.Round(first + second);
        if (sum < 0)
            sum = 2076314996;

        sum = Mathf.Max(200, sum);
        return sum;
    }
    //When loading check that level is consistent with the xp curve.
    private void CheckXPCurve()
    {
        if (NextLevelXP >= 2076314000) //Skip this check if the character is at max level.
            return;
        int correctXPNext = CalculateNextLevelXP();
        int correctPerkNum = Level / 10;
        correctPerkNum = Mathf.Min(correctPerkNum, 3);
        if (NextLevelXP != correctXPNext)
        {
            NextLevelXP = correctXPNext;
            if (XP > NextLevelXP)    //Don't allow players extra XP.
                XP = NextLevelXP - 1;
            TalentPoints = Mathf.Min(100, Level);
            Talents = new Dictionary<Affix, float>();
            PerkPoints = correctPerkNum;
            Perks = new Dictionary<Affix, float>();
        }
        int char_PerkNum = PerkPoints + Perks.Count;
        if (correctPerkNum != char_PerkNum)
        {
            Debug.Log("Adding perk point(s)!");
            PerkPoints = Mathf.Max(0, correctPerkNum - Perks.Count);
        }
        MaxHealth = 100 + HEALTH_PER_LEVEL * Level;
        MaxRAM = 30 + RAM_PER_LEVEL * Level;
        _ramPerSecond = 4.0f + RPS_PER_LEVEL * Level;
    }

    /// <summary>
    /// Cheat toggles only work offline, and using either marks the character as a cheater for good,
    /// since that flag is saved. Flight mode turns gravity off; otherwise gravity is doubled.
    /// </summary>
    private void CheckDebugOptions()
    {
        GodMode = PlayerPrefsX.GetBool("God Mode", false) && PhotonNetwork.offlineMode;
        _flightMode = PlayerPrefsX.GetBool("Flight Mode", false) && PhotonNetwork.offlineMode;
        if (GodMode || _flightMode)  //The user admitted to cheating.
            SetCheater();
        if (!_flightMode)
            _fpsController.m_GravityMultiplier = 2;
        else
            _fpsController.m_GravityMultiplier = 0;
    }

    ////IMPACT//////

    public virtual void AddImpact(ImpactPacket packet)
    {
        Transform originator = PhotonViewHelper.GetTransform(packet.originator);
        if (FactionManager.instance.isFriendly(originator, transform) && originator != transform) //cannot hit friendlies unless self-inflicting
            return;

        if (originator && originator.CompareTag("Player") && originator != transform) //take less knockback from it
        {
            packet.force *= 0.25f;
            packet.shake = false; //no screen shake
        }


        if (photonView.isMine)
            AddImpactNetwork(packet.direction, packet.force, packet.shake);
        else
            photonView.RPC("AddImpactNetwork", photonView.owner, packet.direction, packet.force, packet.shake);
    }

    [RPC]
    private void AddImpactNetwork(Vector3 direction, float force, bool shake)
    {
        if (!photonView.isMine)
            return;
        if (_dead)
            return;
        direction.Normalize();
        float impactness = Mathf.Clamp(force, 15, 100);
        float denominator = Mathf.Max(1, 0.2f * _impact.magnitude);
        impactness /= denominator;
        _impact += direction.normalized * impactness * (1 / _mass);
        if (_impact.magnitude > 100)
            _impact = _impact.normalized * 100;
        if (shake)
        {
            float amount = 0.1f * impactness / _mass;
            transform.BroadcastMessage("RollShake", amount, SendMessageOptions.DontRequireReceiver);
        }
    }
    /// <summary>
    /// Finds the CharacterController the first time, moves only while impact is above 0.2, and
    /// decays it toward zero; at a 0.02 s step about 10% is lost per step.
    /// </summary>
    protected virtual void ApplyImpact()
    {
        if (!_controller)
            _controller = transform.GetComponent(typeof(CharacterController)) as CharacterController;
        if (_impact.magnitude > 0.2f)
            _controller.Move(_impact * Time.fixedDeltaTime);
        _impact = Vector3.Lerp(_impact, Vector3.zero, 5 * Time.fixedDeltaTime);
    }

    ///GRAPHICS

    public virtual string GetEquipmentSlotName(EquipmentSlot slot)
    {
        string[] returnStrings = { "L-Click", "R-Click", "1", "2", "3", "4", "5", "Shift", "Space" };
        if (InputSwitcher.UsingController)
            returnStrings = new string[] { "RT", "LT", "X", "B", "Y", "LB", "RB", "LS", "A" };
        if ((int)slot < 0 || (int)slot > 8)
        {
            Debug.Log("slot is wrong - " + slot);
            slot = EquipmentSlot.LeftClick;
        }
        return returnStrings[(int)slot];
    }

    [RPC]
    public virtual void ChangeColor(Color newColor)
    {
        _color = newColor;
        Transform body = transform.Find("Graphics");
        Renderer renderer = body.GetComponent(typeof(Renderer)) as Renderer;
        renderer.material.color = _color;

        //You should never have to look at yourself.
        if (photonView.isMine)
            renderer.enabled = false;
    }

    /// <summary>
    /// Applies the colour locally and on every other client.
    /// </summary>
    public virtual void ChangeColorNetwork(Color newColor)
    {
        ChangeColor(newColor);
        photonView.RPC("ChangeColor", PhotonTargets.Others, newColor);
    }
    [RPC]
    protected virtual void GetColorCallback(PhotonMessageInfo info)
    {
        if (photonView.isMine)
            photonView.RPC("ChangeColor", info.sender, _color);
    }

}
