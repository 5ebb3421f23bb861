/*
 * Plays a shatter burst of small cubes. SimpleEmit or BigSimpleEmit colours and starts the
 * particle system, then launches ExplodeExistingPoints, which recolours the live particles and
 * spawns a short-lived explosion wind zone at the hit point. When a particle collides,
 * OnParticleCollision emits a motionless particle on the child "StickyCubes" system at each
 * contact point, so cubes appear to stick where they land. Every cube colour comes from GetColor,
 * or from GetRainbowColor once a Rainbow hit has set the shared _rainbow flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShatterCubes : MonoBehaviour
{
    public int size = 1000;
    ParticleSystem _particleSystem;
    ParticleSystem.Particle[] _particleArray = new ParticleSystem.Particle[1000];
    ParticleSystem _stickyCubes;
    
    float _fallSpeed = 2f;
    float _fallDelay = 1.5f;
    float _particleSize = .075f;
    float _explodeAmount = 8f;
    
    Color _particleColor = Color.white;
    bool _rainbow = false;
    float _startTime = Mathf.Infinity;
    
    ParticleCollisionEvent[] collisionEvents = new ParticleCollisionEvent[16];
    
    
    
    
    public virtual void Awake()
    {
        _particleSystem = transform.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
        // Needs a child named "StickyCubes" with a ParticleSystem; collision handling emits into
        // it.
        _stickyCubes = transform.Find("StickyCubes").GetComponent(typeof(ParticleSystem)) as ParticleSystem;
    
    }
    
    public virtual void Start()
    {
        _startTime = Time.time;
        
        //Check Gamescene object for temporary object
        if(GameStateMachine.instance)
        {
            // Moves the effect under the game's temporary-objects node when the state machine and
            // that node exist; otherwise it keeps its current parent.
            Transform temporaryObjectsCategory = GameStateMachine.instance.GetTemporaryObjectsCategory();
            if(temporaryObjectsCategory)
                transform.parent = temporaryObjectsCategory;
        }
        
    }
    
    public virtual void SimpleEmit(Color color, Vector3 hitPoint, DamageType type)
    {
        // A zero vector means no hit point was given, so the effect's own position is used; a real
        // hit exactly at the world origin is treated the same way.
        if(hitPoint == Vector3.zero)
            hitPoint = transform.position;
        
        _particleColor = color;
        
        // The flag is only ever set, never cleared, so once a Rainbow hit arrives every later
        // colour on this instance is a rainbow colour.
        if(type == DamageType.Rainbow)
            _rainbow = true;
            
        // Alpha is forced to 1 so the cubes are opaque whatever alpha the caller's colour carries.
        _particleColor.a = 1f;
        _particleSystem.startColor = _particleColor;
    
        // World simulation space leaves emitted cubes in place if this object moves; gravity is
        // doubled so they fall quickly.
        _particleSystem.simulationSpace = ParticleSystemSimulationSpace.World;
        _particleSystem.gravityModifier = 2f;
        
        _particleSystem.Play();
        
        
        float delay = 0;
        StartCoroutine(ExplodeExistingPoints(delay, color, hitPoint));
    }
    
    public virtual void BigSimpleEmit(Color color, Vector3 hitPoint)
    {
        if(hitPoint == Vector3.zero)
            hitPoint = transform.position;
        
        _particleColor = color;
        _particleSystem.startColor = _particleColor;
    
        _particleSystem.simulationSpace = ParticleSystemSimulationSpace.World;
        _particleSystem.gravityModifier = 2f;
        
        // Room for 2000 live particles, because this path emits 1000 now and 1000 more in each of
        // three later waves.
        _particleSystem.maxParticles = 2000;
        _particleSystem.Play();
        
        float delay = 0;
        // The coroutine yields on its WaitForSeconds before reading particles, so the recolouring
        // happens after the Emit(1000) below.
        StartCoroutine(ExplodeExistingPoints(delay, color, hitPoint));
        
        _particleSystem.Emit(1000);
        
        StartCoroutine(SecondaryExplosions(color, hitPoint));
    }
    
    public virtual IEnumerator SecondaryExplosions(Color color, Vector3 hitPoint)
    {
        // Extra waves at about 0.25 s, 0.75 s and 1.75 s after the call, each emitting 1000 cubes,
        // then recolouring them and spawning another wind zone.
        yield return new WaitForSeconds(.25f);
        _particleSystem.Emit(1000);
        StartCoroutine(ExplodeExistingPoints(0, color, hitPoint));
        yield return new WaitForSeconds(.5f);
        _particleSystem.Emit(1000);
        StartCoroutine(ExplodeExistingPoints(0, color, hitPoint));
        yield return new WaitForSeconds(1f);
        _particleSystem.Emit(1000);
        StartCoroutine(ExplodeExistingPoints(0, color, hitPoint));
    }
    
    public virtual IEnumerator ExplodeExistingPoints(float delay, Color color, Vector3 hitPoint)
    {
        
        if(hitPoint == Vector3.zero)
            hitPoint = transform.position;
            
        yield return new WaitForSeconds(delay);
        // Sized to maxParticles so GetParticles can copy every live particle; count holds how many
        // slots it actually filled.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[_particleSystem.maxParticles];
            
        
        int count = _particleSystem.GetParticles(particles);
        
        // The wind zone pushes the cubes outward from the hit point and is removed after 0.25 s,
        // giving a single brief blast.
        GameObject explosionWindZone = SpawnManager.LocalSpawn(PrefabContainer.instance.getExplosionWindzone(), 
                                                               hitPoint, Quaternion.identity);
        Object.Destroy(explosionWindZone, .25f);
        
        for(int i = 0; i < particles.Length; i++)
        {
            particles[i].color = GetColor();
            if(_rainbow)
                particles[i].color = GetRainbowColor();
        }
        
        // Only the first count entries are written back, so the live particle count does not
        // change.
        _particleSystem.SetParticles(particles, count);
    }
    
    public virtual void OnParticleCollision(GameObject other)
    {
        if(!other)
            return;
        
        // Grows the buffer to the size the system reports as safe, so GetCollisionEvents can
        // return every event for this collision.
        int safeLength = _particleSystem.GetSafeCollisionEventSize();
        if (collisionEvents.Length < safeLength)
            collisionEvents = new ParticleCollisionEvent[safeLength];

        int numCollisionEvents = _particleSystem.GetCollisionEvents(other, collisionEvents);
        
        for(int i=0; i < numCollisionEvents; i++)
        {
            Vector3 hitPoint = collisionEvents[i].intersection;
            
            Color c = GetColor();
            if(_rainbow)
                c = GetRainbowColor();
                
            // One sticky cube per contact: zero velocity, the effect's cube size, and an integer
            // lifetime of 45 to 59 seconds.
            _stickyCubes.Emit(hitPoint, Vector3.zero, _particleSize, Random.Range(45, 60), c);
            
            
        }
    }
    
    public virtual Color GetColor()
    {
        Color 		outputColor;
        
        // The integer range 0–9 makes this branch a 1-in-10 chance, so roughly one cube in ten
        // takes the complementary colour.
        if(Random.Range(0, 10) == 0)
        {

            outputColor = Color.Lerp(Color.white, GetColorInverse(_particleColor), Random.Range(.6f, 1f));
            return outputColor;
        }
        
        // The factor of 0.6–1 keeps the result at least 60% of the way from white to the colour;
        // for red (1,0,0) at 0.6 the result is (1,0.4,0.4).
        outputColor = Color.Lerp(Color.white, _particleColor, Random.Range(.6f, 1f));
        return outputColor; 

    }
    
    public virtual Color GetColorInverse(Color color)
    {
        // Each RGB channel is flipped and alpha is kept, so red (1,0,0,1) becomes cyan (0,1,1,1).
        return new Color(1 - color.r, 1 - color.g, 1 - color.b, color.a);
    }
    
    public virtual Color GetRainbowColor()
    {
        Color 		outputColor;
        int 		randInt;	
        // One of six hues is picked: one channel full, one random between 0 and 0.85, one zero.
        randInt = Random.Range(0, 6);
        outputColor = Color.white;
        
        switch(randInt)
        {
            case 0:
                outputColor = new Color(1, Random.Range(0,.85f), 0, 1);	//Orange
                break;
            case 1:
                outputColor = new Color(Random.Range(0,.85f), 1, 0, 1);	//Yellow
                break;
            case 2:
                outputColor = new Color(1, 0, Random.Range(0,.85f), 1);	//Red
                break;
            case 3:
                outputColor = new Color(Random.Range(0,.85f), 0, 1, 1);	//Purple
                break;
            case 4:
                outputColor = new Color(0, 1, Random.Range(0,.85f), 1);	//Green
                break;
            case 5:
                outputColor = new Color(0, Random.Range(0,.85f), 1, 1);	//Blue
                break;
        }
        
        // Pulls the hue at most 10% toward white, so rainbow cubes stay close to full saturation.
        outputColor = Color.Lerp(Color.white, outputColor, Random.Range(.9f, 1f));
        
        return outputColor;
    }
}
