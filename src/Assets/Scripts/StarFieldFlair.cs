/*
 * Animates one white particle as a shooting star between two random points on a grid laid around
 * the player. Each frame, Update looks up the player until it exists, then snaps the player's
 * position to a grid cell and moves the star. When a crossing ends, a copy of the particle prefab
 * is left at the end point for two seconds and a new path is chosen.
 */
using UnityEngine;

public class StarFieldFlair : MonoBehaviour {

	Vector3 _prevPosition;
	int _gapScale;
	int _minY;
	Vector3 _startingPosition;
	Vector3 _targetPosition;
	float _lerpTimer;
	ParticleSystem _particleSystem;
	ParticleSystem.Particle[] _particleArray = new ParticleSystem.Particle[1];
	Transform Player;
	public GameObject particle;
    
    public StarFieldFlair(){
	    _gapScale = 15;
	    _minY = 2;
		_startingPosition = Vector3.zero;
		_targetPosition = Vector3.zero;
	}

	public virtual void Start () {
		
		_particleSystem = (ParticleSystem)GetComponent(typeof(ParticleSystem));
		// A cell is the position divided by 15 and rounded, so x = 37 gives cell 2.
		_prevPosition = DivScalePos(transform.position);
		((Renderer)transform.GetComponent(typeof(Renderer))).sharedMaterial.renderQueue = 1;
	}

	public virtual void SetupLinks()
	{
		if(!GameStateMachine.instance)
			return;
			
		Player = GameStateMachine.instance.GetPlayer();
	}

	public virtual void Update () { 
		if(!Player)
		{
			SetupLinks();
		}
		else{
			CheckPosition();
			UpdateParticles();
		}
	}

	public virtual void CheckPosition()
	{
		Vector3 newPos = DivScalePos(Player.position);
		if(newPos != _prevPosition)
			_prevPosition = newPos;
	}

	public virtual void UpdateParticles ()
	{
		//A star moving across the sky
		if(_lerpTimer >= 1)
			SetupParticleArray_ShootingStar();
		//Move this star
		else{
			_particleArray[0].position = Vector3.Lerp(_startingPosition, _targetPosition, _lerpTimer);
			_particleArray[0].size = 3f;
			_particleArray[0].color = Color.white;
			_particleSystem.SetParticles(_particleArray, _particleArray.Length);
			// A step of 0.5 per second makes each crossing last about two seconds, including the
			// first, which runs between two zero vectors.
			_lerpTimer += .5f*Time.deltaTime;
		}
	}
	
	public virtual void SetupParticleArray_ShootingStar()
	{
		// A zero target only occurs before the first path is picked, so no prefab is left then.
		if(_targetPosition != Vector3.zero)
		{
			GameObject star = (GameObject)Instantiate(particle, _targetPosition, Quaternion.identity);
			// Needs an object named "Temporary Objects" in the scene.
			star.transform.parent = GameObject.Find("Temporary Objects").transform;
			
			Destroy(star, 2);
		}
		
		_lerpTimer = 0;
		
		// Integer Random.Range excludes its maximum, so X and Z offsets run from -10 to 9 and Y
		// from 2 to 11. For example, offset 3 in cell 2 gives X = 15 * 5 + 0.5 = 75.5.
		_startingPosition = new Vector3(Random.Range(-10, 10), Random.Range(_minY, _minY+10), Random.Range(-10, 10));
		_startingPosition.x = _gapScale * (_startingPosition.x + _prevPosition.x) + .5f;
		// Y is only scaled, so the star's height does not follow the player's cell.
		_startingPosition.y *= _gapScale;
		_startingPosition.z = _gapScale * (_startingPosition.z + _prevPosition.z) + .5f;
		
		_targetPosition = new Vector3(Random.Range(-10, 10), Random.Range(_minY, _minY+10), Random.Range(-10, 10));
		_targetPosition.x = _gapScale * (_targetPosition.x + _prevPosition.x) + .5f;
		_targetPosition.y *= _gapScale; 
		_targetPosition.z = _gapScale * (_targetPosition.z + _prevPosition.z) + .5f;
	}
	
	public virtual Vector3 DivScalePos(Vector3 pos)
	{
		return new Vector3( Mathf.Round(pos.x/_gapScale), Mathf.Round(pos.y/_gapScale), Mathf.Round(pos.z/_gapScale) );
	}
}
