using UnityEngine;

public class StarField : MonoBehaviour {

	Vector3 _prevPosition;
	int _gapScale;
	int _minY;
	ParticleSystem _particleSystem;
	ParticleSystem.Particle[] _particleArray = new ParticleSystem.Particle[4000];
	Transform Player;

	public StarField(){
	    _gapScale = 15;
	    _minY = 2;
	}

	public virtual void Start () {
		
		//Find the player
		SetupLinks();
		//----------------

		//Setting prev to anything makes it spawn based off the player position
		_prevPosition = DivScalePos(transform.position);
		
		//Setting up partical system and renderer
	    _particleSystem = (ParticleSystem)transform.GetComponent(typeof(ParticleSystem));
	    ((Renderer)transform.GetComponent(typeof(Renderer))).material.renderQueue = 1;

		//Setup the starfield around our player ahead of time
		UpdateParticles();

		InvokeRepeating("CheckPosition", 0, 0.5f);
	}
	
	public virtual void SetupLinks()
	{
		if(!GameStateMachine.instance)
			return;
			
		Player = GameStateMachine.instance.GetPlayer();
	}

	public virtual void CheckPosition () { 
		if(!Player)
		{
			SetupLinks();
		}
		else{
		    Vector3 newPos = DivScalePos(Player.position);
			if(newPos != _prevPosition)
				_prevPosition = newPos;
		
			//We need to move the starfield to keep celestial objects relative to our position: e
			//Every iteration that we alter our position in starfield
			UpdateParticles(); 
		}

	}

	public virtual void UpdateParticles () {
        SetupParticleArray_Cube();
	    // Apply the particle changes to the particle system
	    _particleSystem.SetParticles(_particleArray, _particleArray.Length);
	}

	public virtual void SetupParticleArray_Cube () {
		int i = 0;
		
		//10x10x10 cube centered around our position

		//x
		for(int x = -10; x<10; x++)
		{
			for(int y = _minY; y < _minY + 10; y++)
			{
				for(int z = -10; z < 10; z++)
				{
					_particleArray[i].position = new Vector3(_gapScale * (x + _prevPosition.x)+.5f, _gapScale * y , _gapScale * (z + _prevPosition.z)+.5f);
					_particleArray[i].color = Color.white;
					_particleArray[i].size = 1;
					i++;
				}
			}
		}
	}
			
	public virtual void SetupParticleArray_SiliconLattice () {
		int i = 0;
		
		for(int x = -10; x<10; x++)
		{
			for(int y = 2; y < 10; y++)
			{
				for(int z = -10; z < 10; z++)
				{
					//Shape ripped from: http://www.ibiblio.org/e-notes/Perspect/binary-boxes.gif
					//we need to make a box, and remove the center of two opposing faces

					if(x%2 != y%2 || (y%2 != z%2) || ((x+y+z) %4 != 0 && (x+y+z) %4 != 1))
						_particleArray[i].lifetime = -1; //-1 kills these lifetimes
					
					_particleArray[i].position = new Vector3(_gapScale * (x + _prevPosition.x)+.5f, _gapScale * y , _gapScale * (z + _prevPosition.z)+.5f);
					_particleArray[i].color = Color.white;
					_particleArray[i].size = 1;
					i++;
				}
			}
		}
	}
	
	public virtual Vector3 DivScalePos(Vector3 pos)
	{
		return new Vector3( Mathf.Round(pos.x/_gapScale), Mathf.Round(pos.y/_gapScale), Mathf.Round(pos.z/_gapScale) );
	}
}
