/*
 * Runs a networked hack link between a hacker and a target building over Photon. The owning client
 * calls StartHack, which resolves the hacker, inventory and building and computes the hack length.
 * It then broadcasts the SetupHack RPC, so every client enables the lines, starts the package
 * sound and draws the range ring. Non-owners that start later request that RPC through
 * SetupLinkRequest. Once _hackStarted is set, Update advances the timer while in range, and on the
 * owner it cancels an invalid hack or fires the building's kill-enemy phase once. EndHack and
 * CancelHack end in Die, which refunds RAM and network-destroys the link once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LinkController : Photon.MonoBehaviour {
    protected LineRenderer Line1;
    protected LineRenderer Line2;
    protected LineRenderer RangeIndicator;
    protected Renderer _package;
    /// <summary>
    /// Set to the hacker in SetupHack; the display and range checks measure from it.
    /// </summary>
    protected Transform StartTransform;
    protected Vector3 EndPoint;
    /// <summary>
    /// Replaced in SetupHack by the icebreaker range plus one, truncated.
    /// </summary>
    protected int _range = 10;
    protected int _ramConsumed;
    /// <summary>
    /// Advances only in unpaused frames and keeps running past _hackLength.
    /// </summary>
    protected float _hackTimer = 0;
    protected float _hackLength;
    protected BuildingManager TargetBuilding;
    protected Icebreaker StartingIcebreaker;
    protected Transform hacker;
    
    protected InventoryControl inventory;
    
    protected bool _hackStarted = false;
    protected bool _haveCalledKillEnemyPhase = false;
    /// <summary>
    /// Only IsHackValid sets this, and Update calls it only on the owner.
    /// </summary>
    protected bool _paused = false;
    
    protected int MIN_HACK_TIME = 20;
    protected float OUT_OF_RANGE_GRACE_PERIOD = 5.0f;
    /// <summary>
    /// Grace budget in seconds; it drains while out of range and refills slowly while in range.
    /// </summary>
    protected float _outOfRangeTimeRemaining = 5.0f;
    
    /// <summary>
    /// Static, so each hint appears at most once per run across all links.
    /// </summary>
    [System.NonSerialized]   
    static protected bool _haveDisplayedSuccesfulHackHint = false;
    [System.NonSerialized]   
    static protected bool _haveDisplayedFailHackHint = false;
    
    protected bool _playingKlaxon = false;
    
    /// <summary>
    /// Kept on the owner so SetupLinkRequest can replay the original hit point.
    /// </summary>
    protected Vector3 _hitPoint;
    
    /// <summary>
    /// Stops Update and blocks a second Die, so RAM is refunded only once.
    /// </summary>
    private bool _haveDied = false;
    
    public virtual void Awake() {
        _package = (Renderer)transform.Find("Package").GetComponent(typeof(Renderer));
        
        //Line 1
        Line1  = (LineRenderer)transform.Find("Line1").GetComponent(typeof(LineRenderer));
        // Each line gets its own copy of its material so tinting one link leaves others on the
        // same asset untouched. OnDestroy frees these copies.
        Material materialInstance = Object.Instantiate(Line1.sharedMaterial);
        Line1.sharedMaterial = materialInstance;
        
        //Line 2
        Line2  = (LineRenderer)transform.Find("Line2").GetComponent(typeof(LineRenderer));
        materialInstance = Object.Instantiate(Line2.sharedMaterial);
        Line2.sharedMaterial = materialInstance;
        
        
        //Range Indicator
        RangeIndicator = (LineRenderer)transform.Find("RangeIndicator").GetComponent(typeof(LineRenderer));
        materialInstance = Object.Instantiate(RangeIndicator.sharedMaterial);
        RangeIndicator.sharedMaterial = materialInstance;
        
        
    }
    
    public virtual void Start() {
        // The request goes to all other clients, but only the owner answers it, so a non-owner
        // gets the setup replayed.
        if (!photonView.isMine) photonView.RPC("SetupLinkRequest", PhotonTargets.Others);
    }

    public virtual void OnApplicationQuit() {
        CancelHack();
    }

    public virtual void Update() {
        if (!_hackStarted) return;
        if (_haveDied) return;
        
        if (!_paused){
            _hackTimer += Time.deltaTime;
            // _playingKlaxon flips only on transitions, so the music and ring colour change once
            // per pause or resume, not every frame.
            if (_playingKlaxon){
                MusicPlayer.instance.PlayHackMusic();
                _playingKlaxon = false;
                RangeIndicator.sharedMaterial.SetColor("_TintColor", TargetBuilding.getColor());
            }
        }
        else{
            if (!_playingKlaxon){
                MusicPlayer.instance.PlayKlaxon();
                _playingKlaxon = true;
                RangeIndicator.sharedMaterial.SetColor("_TintColor", Color.red);
            }
        }
        
        if (photonView.isMine){ //Host
            // On the owner an invalid hack ends at once, skipping the display update for that
            // frame.
            if (!IsHackValid()) {
                CancelHack();
                return;
            }
            // The flag makes the kill phase fire once, although the timer keeps running past the
            // length.
            if (_hackTimer >= _hackLength && !_haveCalledKillEnemyPhase) {
                //End hack phase
                _haveCalledKillEnemyPhase = true;
                KillEnemyPhase();
            }
        }
        UpdateLinkDisplay();
    }
    
    
    
    /// <summary>
    /// Line1 grows from the hacker toward EndPoint as the hack progresses, Line2 covers the
    /// remainder, and the package marks the head.
    /// </summary>
    protected virtual void UpdateLinkDisplay() {
        float hackLength = Vector3.Distance(StartTransform.position, EndPoint);
        
        
        Vector3 realStart = StartTransform.position;
        // Flattens the start to ground height, matching the y of 0.1 given to EndPoint in
        // SetupHack.
        realStart.y = 0.1f;
        Line1.SetPosition(0, realStart);
        
        _package.gameObject.SetActive(true);
        float ratio = Mathf.Min(1, _hackTimer / _hackLength);
        Vector3 realEnd = realStart + (EndPoint - realStart) * ratio;
        Line1.SetPosition(1, realEnd);
        
        Line1.sharedMaterial.SetTextureScale("_MainTex", new Vector2(1.5f * hackLength * ratio, -1));
        
        Line1.sharedMaterial.SetColor("_TintColor", ColorLerp(1 - hackLength / _range));
        

        Line2.SetPosition(0, realEnd);

        _package.transform.position = realEnd;
        if (!_paused) {
            Line2.sharedMaterial.SetColor("_TintColor", Color.white);
            _package.transform.Rotate((90)*Time.deltaTime, (90)*Time.deltaTime, (90)*Time.deltaTime);
        } else 
            Line2.sharedMaterial.SetColor("_TintColor", Color.red);
    }
    public virtual void StartHack(int hackerViewID, RaycastHit hit, Icebreaker startingIcebreaker) {
        hacker = PhotonViewHelper.GetPlayer(hackerViewID);
        inventory = (InventoryControl)hacker.GetComponent(typeof(InventoryControl));
        StartingIcebreaker = startingIcebreaker;
        // The building manager may sit on the hit collider's parent or grandparent.
        TargetBuilding = (BuildingManager)hit.transform.parent.GetComponent(typeof(BuildingManager));
        if (!TargetBuilding) TargetBuilding = (BuildingManager)hit.transform.parent.parent.GetComponent(typeof(BuildingManager));
        BuildingID id = TargetBuilding.getID();
        
        _ramConsumed = StartingIcebreaker.getRamConsumed();
        
        // Needs inventory, StartingIcebreaker and TargetBuilding assigned first.
        SetupHackLength();
        
        _haveCalledKillEnemyPhase = false;
        inventory.AddHackLink(this);
        _hitPoint = hit.point;
        
        // Targets All, so the owner also runs SetupHack locally before the building is told.
        photonView.RPC("SetupHack", PhotonTargets.All, _hackLength, hackerViewID, hit.point, startingIcebreaker.getRange(), id);
        TargetBuilding.StartHack(hit.point, StartingIcebreaker.getRange(), photonView.viewID, inventory.GetViewID());
        
    }
    
    public virtual void SetupHackLength() {
        float powerBonus = 1/(1 + inventory.GetAffixTotal(Affix.HackSpeed) * 0.01f);
        // Example: loot 60, damage 10 and HackSpeed total 25 give bonus 0.8 and 2 × 6 × 0.8 = 9.6
        // s. HackTimeFlat 3 brings this to 6.6 s. The result is then clamped between the building
        // minimum and 300.
        _hackLength = 2 * TargetBuilding.getLootLevel() / StartingIcebreaker.getDamage() * powerBonus;
        _hackLength -= inventory.GetAffixTotal(Affix.HackTimeFlat);
        _hackLength = Mathf.Clamp(_hackLength, TargetBuilding.getMinHackTime(), 300f);
    }
    
    [RPC]
    protected virtual void SetupHack(float hackLength, int hackerViewID, Vector3 hitPoint, float range, BuildingID targetBuildingID) {
        TargetBuilding = TileManager.instance.GetBuildingManager(targetBuildingID);
        
        // If this client has no such building, _hackStarted stays false and Update does nothing.
        if (!TargetBuilding) return;
        
        _hackLength = hackLength;
        hacker = PhotonViewHelper.GetPlayer(hackerViewID);
        
        _range = (int)(range + 1);
        
        Line1.enabled = true;
        Line2.enabled = true;
        
        Line1.SetVertexCount(2);
        Line2.SetVertexCount(2);
        StartTransform = hacker;
        
        
        Line1.SetPosition(0, StartTransform.position);
        Line1.SetPosition(1, StartTransform.position);
        
        
        EndPoint = hitPoint;
        // Flattened so the range ring, the lines and the distance checks all work on the ground
        // plane.
        EndPoint.y = 0.1f;
        Line2.SetPosition(0, StartTransform.position);
        Line2.SetPosition(1, EndPoint);
        // Loops until the object is destroyed.
        StartCoroutine( PackageSound() );
        
        SetupRangeIndicator();
        _hackStarted = true;
    }
    [RPC]
    protected virtual void SetupLinkRequest(PhotonMessageInfo messageInfo) {
        if (!photonView.isMine) return;
        
        int viewID = PhotonViewHelper.GetViewID(StartTransform);
        BuildingID id = TargetBuilding.getID();
        // Replies only to the requesting client, with the owner's stored values.
        photonView.RPC("SetupHack", messageInfo.sender, _hackLength, viewID, _hitPoint, StartingIcebreaker.getRange(), id );
    }
    
    /// <summary>
    /// Maps 0 to 1 onto red through yellow to green, with alpha 0.5. Input 0.25 gives the colour
    /// midway between red and yellow, and 0.75 the colour midway between yellow and green.
    /// Color.Lerp clamps its parameter, so a distance beyond range gives red.
    /// </summary>
    public virtual Color ColorLerp(float ratio) {
        Color col = Color.green;
        if (ratio <= 0.5f) {
            ratio *= 2;
            col = Color.Lerp(Color.red, Color.yellow, ratio);
            col.a = 0.5f;
            return col;
        } else {
            ratio = (ratio - 0.5f) * 2;
            col = Color.Lerp(Color.yellow, Color.green, ratio);
            col.a = 0.5f;
            return col;
        }
    }

    public virtual void SetupRangeIndicator() {
        int sampleSize = 50;
        int indicatorLength = _range;
        
        
        // 51 vertices: the first and last both fall at angle 0 (and 2π), which closes the ring.
        RangeIndicator.SetVertexCount(sampleSize + 1);
        float theta = 0;
        Vector3 pos = Vector3.zero;
        RaycastHit hit = new RaycastHit();
        int groundMask = LayerMask.GetMask("Ground");
        float HitFromHeight = 100;
        for (int i = 0; i < sampleSize + 1; i++) {
            theta = ((float)i) / ((float)sampleSize) * Mathf.PI * 2;
            pos = new Vector3(Mathf.Cos(theta), 0, Mathf.Sin(theta)) * indicatorLength;
            pos += EndPoint;
            // Casts down from 100 above onto Ground and puts each vertex 0.5 above the ground
            // found, or at height 0.5 if none is found.
            if (Physics.Raycast(pos + Vector3.up*HitFromHeight, Vector3.down, out hit, HitFromHeight - 0.5f, groundMask))
                pos.y = hit.point.y + 0.5f;
            else
                pos.y = 0.5f;
            RangeIndicator.SetPosition(i, pos);
        }
        // Tiles by circumference: range 11 gives about 69.1.
        RangeIndicator.sharedMaterial.SetTextureScale("_MainTex", new Vector2(2*Mathf.PI*indicatorLength, -1));
        RangeIndicator.sharedMaterial.SetColor("_TintColor", TargetBuilding.getColor());
    }
    protected virtual IEnumerator PackageSound() {
        // Plays the package sound once per second until the object is destroyed.
        while (true) {
            
            SoundManager.Play((AudioSource)_package.GetComponent(typeof(AudioSource)), PrefabContainer.instance.getPackageSound());
            yield return new WaitForSeconds(1);
        }
    }
    
    protected virtual bool IsHackValid() {
        // Unequipping the icebreaker invalidates the hack at once, with no grace period.
        if (!inventory.IsEquipped(StartingIcebreaker)) return false;
        Vector3 destination = EndPoint;
        destination.y = 0.1f;
        // Distance is measured horizontally only.
        float distance = Vector3.Distance(new Vector3(StartTransform.position.x, 0.1f, StartTransform.position.z), destination);
        if (distance <= _range) {
            
            // The budget refills at half real time up to 5 s: after 3 s out of range 2 s remain,
            // and 4 s back in range restores it to 4.
            _outOfRangeTimeRemaining = Mathf.Min(OUT_OF_RANGE_GRACE_PERIOD, _outOfRangeTimeRemaining + 0.5f*Time.deltaTime);
            _paused = false;
            return true;
        }
        
        // Out of range the hack pauses but stays valid until the budget runs out. After that
        // IsHackValid returns false and Update cancels the hack.
        if (_outOfRangeTimeRemaining > 0) {
            _outOfRangeTimeRemaining -= Time.deltaTime;
            _paused = true;
            return true;
        } else {
            return false; 
        }
        
    }
    public virtual bool IsPaused() { return _paused; }
    public virtual bool IsOutOfRange() { return _paused; }
    public virtual float GetOutOfRangeTimeRemaining() { return _outOfRangeTimeRemaining; }
    
    public virtual void CancelHack() {
        // Only the owner cancels, tells the building, shows feedback and destroys the link.
        if (!photonView.isMine) return;
        TargetBuilding.CancelHack();
        FloatingTextManager.instance.SpawnNotificationText("Hack Canceled!");
        SoundManager.Play(PrefabContainer.instance.getDeleteSound());
        if (!_haveDisplayedFailHackHint){
            _haveDisplayedFailHackHint = true;
            HintGUI.instance.NewHint("Protip:\nOops! You canceled the hack.  Try staying within range of the server.");
        }
        Die();
    }
    

	
    protected virtual void KillEnemyPhase() {
        TargetBuilding.KillEnemyPhase();
    }
    
	[RPC]
    public virtual void EndHack() {
        if (photonView.isMine && !_haveDied) {
            int health = inventory.GetHealth();
            int maxHealth = inventory.GetMaxHealth();
            float ratio = (health*1.0f/(maxHealth*1.0f));
            if (ratio < 0.05f)
                AchievementManager.instance.Achieve(AchievementIndex.Flatline);
            if (!_haveDisplayedSuccesfulHackHint){
                _haveDisplayedSuccesfulHackHint = true;
                HintGUI.instance.NewHint("Protip:\nCongratulations! You've hacked into a server!\nI wonder what's inside?");
            }
            if (_paused)
                AchievementManager.instance.Achieve(AchievementIndex.Edgerunner);
            Die();
        }
        else
            photonView.RPC("EndHack", photonView.owner);
    }
    public virtual void Die() {
        // Guarded by _haveDied so the RAM refund and link removal happen once.
        if (!photonView.isMine || _haveDied) return;
        _haveDied = true;
        inventory.AddRAM(_ramConsumed);
        inventory.RemoveHackLink(this);
        PhotonNetwork.Destroy(gameObject);
    }
    public float GetHackLength() { return _hackLength; }
    public float GetTimeElapsed() { return _hackTimer; }
    /// <summary>
    /// Becomes negative once the timer passes the length.
    /// </summary>
    public float GetTimeRemaining() { return _hackLength - _hackTimer; }
    
    [Boo.Lang.DuckTyped]
    public object GetEnemiesRemaining() {
        return TargetBuilding.getEnemiesRemaining();
    }
    public object GetTargetBuilding() { return TargetBuilding; }
    
    public virtual void OnDestroy() {
        // Frees the per-link material copies created in Awake.
        Destroy(RangeIndicator.sharedMaterial);
        Destroy(Line1.sharedMaterial);
        Destroy(Line2.sharedMaterial);
    }
}
