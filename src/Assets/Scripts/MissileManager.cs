/*
 * A missile projectile built on LaserManager. It detects collisions with a forward raycast and
 * explodes when it dies. Explode plays sound and spawns short-lived effects on every copy. Only
 * the copy with _local set shakes nearby players' cameras, applies damage and knockback within
 * _radius and notifies the inventory's projectile manager.
 */
using UnityEngine;

public class MissileManager : LaserManager {
    
    protected float _radius;
    
    public MissileManager() {
        // Blast radius in world units; the camera shake reaches ten times this distance.
        _radius = 1.5f;
    }
    protected override void CheckCollision() { 
        Vector3 collisionCheckVector = transform.forward;
        // The ray length is the distance covered in one fixed step, so speed 20 at 0.02 s gives
        // 0.4. A speed of zero uses 0.25 so a stationary missile can still detect contact.
        float adjustedSpeed = speed * Time.fixedDeltaTime;
        if (adjustedSpeed == 0)
            adjustedSpeed = 0.25f;
        RaycastHit hit = new RaycastHit();
        // Checks every layer except Sensors.
        LayerMask DetectionLayers = ~(1 << LayerMask.NameToLayer("Sensors"));
        if (Physics.Raycast(transform.position, collisionCheckVector, out hit, adjustedSpeed, DetectionLayers)) {
            Die();
    
        }
    }
    
    public override void Explode() {
        SoundManager.PlayClipAtPoint(PrefabContainer.instance.getExplosionSound(), transform.position);
        GameObject explosion = SpawnManager.LocalSpawn(PrefabContainer.instance.getParticle(ParticleIndex.MissileHit), transform.position, transform.rotation);
                       explosion.transform.parent = GameObject.Find("Temporary Objects").transform;
                       Destroy(explosion, 1);
        
        GameObject explosionWindZone = SpawnManager.LocalSpawn(PrefabContainer.instance.getExplosionWindzone(), transform.position, Quaternion.identity);
        Destroy(explosionWindZone, 0.1f);
        
        if (!_local) return;
        LayerMask layerMask = (1 << LayerMask.NameToLayer("Players"));
        float cameraExplosionRadius = _radius * 10;
        Collider[] hits = Physics.OverlapSphere(transform.position, cameraExplosionRadius, layerMask);
        for (int i = 0; i < hits.Length; i++) {
            // Shake falls off linearly: a player 6 units away within the 15-unit radius gets ratio
            // 0.6 and a shake strength of 1.2.
            float ratio = 1 - Vector3.Distance(transform.position, hits[i].transform.position) / cameraExplosionRadius;
            hits[i].transform.BroadcastMessage("RollShake", 2 * ratio, SendMessageOptions.DontRequireReceiver);
            
        }
        
        layerMask = LayerMask.GetMask("Players", "Enemies", "EnemySecondary");
        //We only need to explode for the local user
        
        hits = Physics.OverlapSphere(transform.position, _radius, layerMask);
        
        for (int i = 0; i < hits.Length; i++) {
            Transform current = hits[i].transform;
            if (!current) {
                continue;
            }
            // Skips targets already recorded by MarkTargetHit.
            if (TargetHasBeenHit(current))
                continue;

            _damagePacket.Location = transform.position;
            // Friendly targets take no damage but still receive knockback below.
            if (!isFriendly(current))
                current.SendMessage("TakeDamage", _damagePacket, SendMessageOptions.DontRequireReceiver);

            float knockbackForce = 35f;
            if (current.CompareTag("Enemy"))
                knockbackForce = Mathf.Clamp(_damagePacket.Damage * 0.1f, 35, 100);
            TryKnockback(hits[i].transform, knockbackForce);
            MarkTargetHit(current);
        }
        
    }
    public override void Die() {
        // Copies without _local set neither explode nor run the base Die here.
        if (_local) {
            Explode();
            
            GameStateMachine.instance.GetInventory().projectileManager.ExplodeMissileMaster(_projectileIndex);
            
            base.Die();
        }
    }
}
