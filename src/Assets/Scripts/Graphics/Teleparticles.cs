/*
 * Emits ten particles in the given colour and pulls them onto a target transform over about thirty
 * frames, then destroys the effect. Setup must be called before Start, because MoveToPoint reads
 * the colour and target as soon as Start launches it. Start reparents the object under the
 * temporary-objects node when one exists, then runs the coroutine.
 */
using UnityEngine;
using System.Collections;

public class Teleparticles : MonoBehaviour
{
    ParticleSystem _particleSystem;
    Color _particleColor;
    Transform _target;
    
    public Teleparticles()
    {
        _particleColor = Color.white;
    }
    
    public virtual void Setup(Color newColor, Transform target)
    {
        _particleColor = newColor;
        _target = target;
    }
    
    public virtual void Start()
    {
        _particleSystem = transform.GetComponent(typeof(ParticleSystem)) as ParticleSystem;
        if(GameStateMachine.instance)
        {
            Transform temporaryObjectsCategory = GameStateMachine.instance.GetTemporaryObjectsCategory();
            if(temporaryObjectsCategory)
                transform.parent = temporaryObjectsCategory;
        }
        StartCoroutine(MoveToPoint());
    }
    
    public virtual IEnumerator MoveToPoint()
    {
        _particleSystem.startColor = _particleColor;
    
        _particleSystem.simulationSpace = ParticleSystemSimulationSpace.World;
        _particleSystem.gravityModifier = 0f;
    
        _particleSystem.Emit(10);
    
        // Sized right after Emit, so the buffer fits the particles that exist at that moment.
        ParticleSystem.Particle[] particles = new ParticleSystem.Particle[_particleSystem.particleCount];
        
        yield return new WaitForSeconds(.15f);
        
        for(int i=0; i < 5; i++)
        {
            int count = _particleSystem.GetParticles(particles);
            
            // With no target, or one that has been destroyed, the particles converge on the first
            // particle's position instead.
            Vector3 targetPoint = particles[0].position;
            
            if(_target)
                targetPoint = _target.position;
            
            for(int j=0; j < count; j++)
                particles[j].position = Vector3.Lerp(particles[j].position, targetPoint, .05f);
                
            _particleSystem.SetParticles(particles, count);
    
            yield return null;
        }
        
        for(int i=0; i < 25; i++)
        {
            int count = _particleSystem.GetParticles(particles);
            
            Vector3 targetPoint = particles[0].position;
            
            if(_target)
                targetPoint = _target.position;

        
            for(int j=0; j < count; j++)
                particles[j].position = Vector3.Lerp(particles[j].position, targetPoint, .25f);
                
            _particleSystem.SetParticles(particles, count);
    
            yield return null;
        }

        Destroy(gameObject);
    }
}
