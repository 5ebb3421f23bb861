/*
 * Turns a hack link into a damaging laser. On top of the base link it draws the beam from half a
 * unit above the hacker toward the hack point and stretches a distortion beam between them. From
 * StartHack on, it repeatedly sphere-casts along the beam to damage enemies and spawns short-lived
 * sparks at every cast hit. StartHack runs the base setup, then schedules DealDamage every 0.2
 * seconds after a 0.25 second delay. Each DealDamage pass acts only on the owning client and
 * damages each enemy at most once. Its hack length formula replaces the base one with different
 * weights.
 */
using UnityEngine;
using System.Collections;

public class LaserLinkController : LinkController {
    public AudioClip InFlightSound;

    private Renderer _distortionBeam;
    private AudioSource _audio;

    public override void Awake() {
        // The base Awake must run first: it finds the Package, Line1, Line2 and RangeIndicator
        // children that UpdateLinkDisplay and SetupHack use.
        base.Awake();
        _audio = (AudioSource)GetComponent(typeof(AudioSource));
        // Awake fails unless a child named DistortionBeam with a Renderer exists.
        _distortionBeam = (Renderer)transform.Find("DistortionBeam").GetComponent(typeof(Renderer));
    }
    /// <summary>
    /// Unlike the base version, the beam starts 0.5 above the hacker's own height rather than at y
    /// = 0.1. It tints through .material, which Unity clones per renderer on first access.
    /// </summary>
    protected override void UpdateLinkDisplay() {
        float hackLength = Vector3.Distance(StartTransform.position, EndPoint);
        
        
        Vector3 realStart = StartTransform.position;
        realStart.y += 0.5f;
        
        Line1.SetPosition(0, realStart);
        
        
        _package.gameObject.SetActive(true);
        // Progress of the hack: a _hackTimer of 3 against a _hackLength of 6 gives 0.5, so the
        // drawn beam and the package stop halfway to EndPoint. The value is capped at 1 once the
        // timer passes the length.
        float ratio = Mathf.Min(1, _hackTimer / _hackLength);
        Vector3 realEnd = realStart + (EndPoint - realStart) * ratio;
        Line1.SetPosition(1, realEnd);
        
        // Texture tiling follows the drawn length, so the pattern density stays constant as the
        // beam grows.
        Line1.material.SetTextureScale("_MainTex", new Vector2(1.5f * hackLength * ratio, -1));
        
        // Distance 0 tints green and the full _range tints red; distance 5 with range 11 gives 1 -
        // 0.45 = 0.55, just past yellow.
        Line1.material.SetColor("_TintColor", ColorLerp(1 - hackLength / _range));
        Shader.SetGlobalColor("LineBinary", Color.red);

        // Line2 covers the rest of the way from the beam head to the EndPoint set in SetupHack.
        Line2.SetPosition(0, realEnd);

        _package.transform.position = realEnd;
        if (!_paused) {
            Line2.material.SetColor("_TintColor", Color.white);
            _package.transform.Rotate((90)*Time.deltaTime, (90)*Time.deltaTime, (90)*Time.deltaTime);
        } else 
            Line2.material.SetColor("_TintColor", Color.red);
            


            
        
        //Distortion Beam
        {
            // Places the distortion beam at the midpoint between the raised start and EndPoint.
            _distortionBeam.transform.position = realStart + 0.5f*(EndPoint - realStart);
            _distortionBeam.transform.LookAt(EndPoint);
            _distortionBeam.transform.Rotate(new Vector3(-90, 0, 0));
            // Y scale is half the hacker-to-EndPoint distance, so 8 units apart gives 4.
            float laserWidth = hackLength * 0.5f;
            Vector3 beamScale = _distortionBeam.transform.localScale;
            beamScale.y = laserWidth;
            _distortionBeam.transform.localScale = beamScale;
            
            
            // Noise tiling grows with distance: 8 units gives 2 repeats on the second axis.
            _distortionBeam.material.SetTextureScale(
                "_NoiseTex",
                new Vector2(0.25f, hackLength * 0.25f)    
            );
        }
    }
    
    /// <summary>
    /// The 0.2 second repeat matches the 0.2 DPS factor in DealDamage(Transform, Vector3), so an
    /// enemy touched on every pass takes about the icebreaker's DPS each second.
    /// </summary>
    public override void StartHack(int hackerViewID, RaycastHit hit, Icebreaker startingIcebreaker) {
        base.StartHack(hackerViewID, hit, startingIcebreaker);
        
        InvokeRepeating("DealDamage", 0.25f, 0.2f);
    }

    
    /// <summary>
    /// Resolves the building from a plain integer view ID through PhotonViewHelper, where the base
    /// resolves a BuildingID through TileManager. EndPoint keeps the hit point's own height here.
    /// </summary>
    [RPC]
    protected virtual void SetupHack(float hackLength, int hackerViewID, Vector3 hitPoint, float range, int targetBuildingViewID) {
        TargetBuilding = (BuildingManager)PhotonViewHelper.GetBuildingManager(targetBuildingViewID);
        
        _hackLength = hackLength;
        hacker = PhotonViewHelper.GetPlayer(hackerViewID);
        
        // Truncates after adding one, so a range of 10.6 becomes 11.
        _range = (int)(range + 1);
        
        Line1.enabled = true;
        Line2.enabled = true;
        
        Line1.SetVertexCount(2);
        Line2.SetVertexCount(2);
        StartTransform = hacker;
        
        
        Line1.SetPosition(0, StartTransform.position);
        Line1.SetPosition(1, StartTransform.position);
        
        
        EndPoint = hitPoint;
        Line2.SetPosition(0, StartTransform.position);
        Line2.SetPosition(1, EndPoint);
        StartCoroutine( PackageSound() );
        
        SetupRangeIndicator();
        _hackStarted = true;
    }
    
    /// <summary>
    /// Example: loot level 60, damage 10 and HackSpeed total 40 give powerBonus 1/1.3 ≈ 0.77, so
    /// the length is about 4.6 s. HackTimeFlat 2 removes 1.5 s more, leaving 3.1 s. The building
    /// minimum is a floor, with no upper cap here.
    /// </summary>
    public override void SetupHackLength() {
        float powerBonus = 1/(1 + inventory.GetAffixTotal(Affix.HackSpeed) * 0.0075f);
        _hackLength = TargetBuilding.getLootLevel() / StartingIcebreaker.getDamage() * powerBonus;
        _hackLength -= 0.75f * inventory.GetAffixTotal(Affix.HackTimeFlat);
        _hackLength = Mathf.Max(TargetBuilding.getMinHackTime(), _hackLength);
    }
    protected virtual void DealDamage() {
        // Only the owner's copy casts, so other clients running the same invoke send no damage.
        if (!photonView.isMine) return;
        
        Ray ray = new Ray(StartTransform.position, EndPoint - StartTransform.position);
        float distance = Vector3.Distance(EndPoint, StartTransform.position);
        
        // Casts against both the Enemies and the EnemySecondary layers.
        int layerMask = (1 << LayerMask.NameToLayer("Enemies")) | (1 << LayerMask.NameToLayer("EnemySecondary"));
        RaycastHit[] hits = null;
        hits = Physics.SphereCastAll(ray, 0.125f, distance, layerMask);

        
        // Keyed by root transform: EnemySecondary hits are keyed by their parent, so an enemy with
        // several colliders is damaged once per pass.
        Hashtable hitEnemies = new Hashtable();
        for (int i = 0; i < hits.Length; i++) {
            RaycastHit hit = hits[i];
            //Only hit each enemy once
            if (!isFriendly(hit.transform) && !hitEnemies.Contains(hit.transform.gameObject.layer == LayerMask.NameToLayer("EnemySecondary") ? hit.transform.parent : hit.transform)) {
                if (hit.transform.gameObject.layer == LayerMask.NameToLayer("Enemies"))
                    hitEnemies[hit.transform] = true;
                else if (hit.transform.gameObject.layer == LayerMask.NameToLayer("EnemySecondary"))
                    hitEnemies[hit.transform.parent] = true;
                
                DealDamage(hit.transform, hit.point);
            }
            
            //Gnarly orientation ugh
            Quaternion orientation = Quaternion.FromToRotation(Vector3.up, hit.normal);
            // Sparks spawn for every cast hit, including friendly and repeated ones, oriented
            // along the surface normal.
            GameObject sparks = (GameObject)Instantiate(PrefabContainer.instance.getSparks(),
                hit.point,
                orientation);
            // Requires a scene object named "Temporary Objects" and looks it up on every hit.
            sparks.transform.parent = GameObject.Find("Temporary Objects").transform;
            Destroy(sparks, 0.5f);
        }
    }
    protected virtual void DealDamage(Transform target, Vector3 hitPoint) {
        // Plays the in-flight clip at a random volume between 0.2 and 0.5 for each damaged target.
        SoundManager.Play(_audio, InFlightSound, Random.Range(0.2f, 0.5f));
        // One fifth of the icebreaker's final DPS, attributed to the hacker's view ID.
        DamagePacket packet = new DamagePacket( StartingIcebreaker.getDPSFinal() * 0.2f, PhotonViewHelper.GetViewID(hacker));
                                               packet.Location = hitPoint;
        // Targets without a TakeDamage receiver are ignored.
        target.SendMessage("TakeDamage", packet, SendMessageOptions.DontRequireReceiver);
    }
    
    /// <summary>
    /// Friendly means one of the following: the hacker itself or a direct child of it; an Enemy or
    /// Effect tagged object whose originator, found on it or its parent, is the hacker; or any
    /// Player when the hacker is also tagged Player. A null target or a missing hacker gives false.
    /// </summary>
    protected virtual bool isFriendly(Transform other) {
        if (!other) return false;
        Transform myHacker = hacker;
        if (!myHacker) return false;
        if (other == myHacker) return true;
        if (other.parent == myHacker) return true;
        
        Transform enemyOwner = null;
        if (other.CompareTag("Enemy")) {
            EnemyAI enemy = (EnemyAI)other.GetComponent(typeof(EnemyAI));
            if (!enemy) enemy = (EnemyAI)other.parent.GetComponent(typeof(EnemyAI));
            enemyOwner = enemy.GetOriginator();
        } else if (other.CompareTag("Effect")) {
            Effect effect = (Effect)other.GetComponent(typeof(Effect));
            if (!effect) effect = (Effect)other.parent.GetComponent(typeof(Effect));
            enemyOwner = effect.GetOriginator();
        } else if (other.CompareTag("Player") && myHacker.CompareTag("Player")) return true;
        
        if (myHacker == enemyOwner) return true;
        return false;
    }
    /// <summary>
    /// Destroys the material instance that accessing .material created for the distortion beam.
    /// </summary>
    public override void OnDestroy() {
        Destroy(_distortionBeam.material);
    }
}
