using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The owner (photonView.isMine) picks targets, moves, attacks and applies damage. Other copies
/// follow through the RPCs below.
/// </summary>
[System.Serializable]
public class EnemyAI : Photon.MonoBehaviour
{

    enum SoundIndex { Footstep1, Footstep2, Attack, Damage, Die, Hop }
	public enum EnemyState {Idle, Following, Aggroed, Attacking, Dying}
	
	//pathfinding support
	public bool ShowPath;

	protected List<Vector3> _path;
	protected float _lastUpdatePathTime;
    protected int _currentWaypoint;
    protected float _groupingDistance;
	protected Vector3 _targetPoint;

	//stats
	protected int _xp;
    protected int maxHealth;
    protected float currentHealth;
    protected int damage;

	//variance
    protected int _level;
    protected float _size;
    protected int _intendedHealth;
	protected float _enemyHealthVariation;
	protected float pitchScale;

	//enemy features
    protected float _turningRadius;
    protected float _moveSpeed;
    protected Vector3 _moveDirection;
    protected float _attackRange;
    protected bool _melee;
    public EnemyState state;
    protected float _attackSpeed;
    protected float _nextAttackTime;
	protected bool _cloaked;

	//climbing support
	public bool _climbing;
	public bool CanClimb;

	//flying support
	public bool CanFly;
	protected float _flightMinimum;

	//navigation
	protected float _buildingAvoidanceRadius;
	protected float _halfHeight;
	protected Collider _mainCollider;
	protected float _colliderRadius;
	protected Rigidbody _rigidbody;

	//sensor
	protected float _sensorRadius;
	protected float _maxSensorRadius;
	protected float _sensorUpdateRate;
	protected float _nextSensorUpdateTime;
	protected float _lastAttackedTime;

	//originator
	protected Transform _originatorPlayer;
	protected Transform _originatorBuilding;
	protected BuildingID _originatorBuildingID;

	//minions
	protected Minion _minionItem;
    protected int _ramConsumed;

	//reference
	public GameObject deathParticle;
	public AudioClip[] Sounds;

	//display
	protected Color color;
    public Renderer bodyRenderer;
    protected Material _cachedMaterial;
    protected AnimationHelper animationHelper;

	//pathfinding
    protected Transform target;
	protected Collider _targetCollider;
	protected Transform whoHitMe;
	protected Transform _buffs;
	protected BuffManager _buffManager;
	protected List<EnemyAffix> _affixes = new List<EnemyAffix>();

	//setup
	protected bool _haveSetup;

	//support
	protected AudioSource _audio;
	bool _stunned;

	//climbing state
	protected float _lastClimbTime;
	protected Collider _buildingImClimbingOn;

	//grounding
	public bool IsGrounded;

	//death
	bool _haveDied;

    /// <summary>
    /// Defaults that apply until SetupEnemy. Damage starts at a quarter of 50, which is 12.
    /// </summary>
    public EnemyAI()
    {
        _groupingDistance = 10;
        _targetPoint = Vector3.zero;
        _xp = 10;
        maxHealth = 50;
        currentHealth = maxHealth;
        damage = (int)(maxHealth * 0.25f);
        _level = 1;
        _size = 1;
        _intendedHealth = maxHealth;
        _enemyHealthVariation = 0.1f;
        pitchScale = 1;
        _turningRadius = 10;
        _moveSpeed = 4.5f;
        _moveDirection = Vector3.zero;
        _attackRange = 1.5f;
        _melee = true;
        state = EnemyState.Idle;
        _attackSpeed = 2;
        CanClimb = true;
        _buildingAvoidanceRadius = 0.5f;
        _halfHeight = 1;
        _colliderRadius = 1;
        _sensorRadius = 5;
        _maxSensorRadius = 100;
        _sensorUpdateRate = 0.25f;
        _lastAttackedTime = -10;
        _originatorBuildingID = new BuildingID();
        color = Color.red;
        _affixes = new List<EnemyAffix>();
        IsGrounded = true;
    }
	
	public virtual void Awake()
	{
		// Every enemy starts with this name; minion and network setup overwrite it.
		gameObject.name = "Cyberweb Crawler";
		//get components
		Transform enemies=null;
		if(GameStateMachine.instance)
			enemies=GameStateMachine.instance.GetEnemiesCategory();
		if(enemies)
			transform.parent = enemies;

		animationHelper=transform.GetComponent(typeof(AnimationHelper)) as AnimationHelper;
		_mainCollider=transform.GetComponent(typeof(Collider)) as Collider;
		_buffManager=transform.GetComponent(typeof(BuffManager)) as BuffManager;
		_rigidbody=transform.GetComponent(typeof(Rigidbody)) as Rigidbody;
		_audio=transform.GetComponent(typeof(AudioSource)) as AudioSource;
		
		// The material is copied so that colouring one enemy does not colour the rest;
		// bodyRenderer must be set by this point. The copy is destroyed in OnDestroy and in
		// ChangeMaterial.
		_cachedMaterial = (Material)Instantiate(bodyRenderer.sharedMaterial);
        bodyRenderer.sharedMaterial = _cachedMaterial;

		// Hidden, with colliders off, until SetupEnemy shows it.
		DisableVisuals();
	}
	
	/// <summary>
	/// A copy that is not the owner asks the owner for its setup. Until it is set up, Update and
	/// FixedUpdate do nothing.
	/// </summary>
	public virtual void Start ()
	{
        //request sight and identity
		if(!_haveSetup && !photonView.isMine)
			photonView.RPC("SetupRequest", photonView.owner);

		_buffs=this.transform.FindChild("Buffs");
        // The first attack comes no sooner than one _attackSpeed after start.
        _nextAttackTime = Time.time + _attackSpeed;
	}

    public virtual void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        Gizmos.color = Color.yellow;
        if (ShowPath)
        {
            DrawClimbRaycast();
            VisualizePath();
        }
    }

	/// <summary>
	/// Order each frame: sensor, attack check, then movement by state. A stun pauses the animation,
	/// which resumes once the stun ends.
	/// </summary>
	public virtual void Update ()
	{
        //other setup
        if (!_haveSetup)
            return;

		//if dying, return
		if(state==EnemyState.Dying)
			return;

		//if stunned, stop animation and return
		if(_buffManager.IsStunned())
		{
            animationHelper.StopAnimation();
            _stunned = true;
			return;
		}
		else
		{
            //resume animation
            if (_stunned)
            {
                _stunned = false;
                animationHelper.ResumeAnimation();
            }
		}

		//look for targets
		CheckSensor();

		//try to attack
		TryAttack();
		
		//if have a target
		float targetDistance=0;
		// Zero when there is no target.
		if(target)
			targetDistance=Vector3.Distance(target.position, transform.position);

		//default move type
		switch (state)
		{
			case EnemyState.Idle:
				{
				Idle();
				break;
				}
			// A target whose collider is gone counts as lost.
			case EnemyState.Aggroed:
				{
				//lost my target
                if (!target || (target && !(Collider)target.GetComponent(typeof(Collider))))
				{
					SetState(EnemyState.Idle);
				}
				//can see target
				else
				{
					//get stopping distance
					float stoppingDistance=_attackRange*0.75f;
					if(isFriendly(target))
						stoppingDistance=Mathf.Max(stoppingDistance,8);
					
					//stop if got within 1m of target
					if (targetDistance <= 1)
					{
                        Idle();
					}
					//set move direction
					else if (!((targetDistance <= stoppingDistance) && IsInLineOfSight(target, GetFiringPosition())))
					{
						CalculateMove();
						animationHelper.WalkAnimation();
					}
					else
					{
						Idle();
					}
				}
				break;
				}
			case EnemyState.Attacking:
				{
					AttackingUpdate();
				break;
				}
		}
	}
	
	/// <summary>
	/// Keeps moving during an attack; Attack() ends this state.
	/// </summary>
	protected virtual void AttackingUpdate()
	{
		if(!target)
			SetState(EnemyState.Idle);
		else
			CalculateMove();
	}
	
	/// <summary>
	/// Grounding is checked even while stunned, so falling out of the world still kills. Turning
	/// and moving are skipped.
	/// </summary>
	public virtual void FixedUpdate ()
	{
        //other setup
        if (!_haveSetup)
            return;

        //if dying, return
        if (state == EnemyState.Dying)
            return;
		
		//update IsGrounded
		UpdateGrounded();
		
		//get move point
        if (_buffManager.IsStunned())
            return;

		//turn
		_targetPoint = GetTargetPoint();
		FaceTarget();

		//toggle flying
		UpdateFlying();

		//move
		Move();
	}

	public virtual EnemyState GetState()
	{
		return state;
	}

	public virtual bool IsDying()
	{
		return state==EnemyState.Dying;
	}

	/// <summary>
	/// Setting the current state again does nothing, so a repeated Attacking does not restart the
	/// timer or the animation.
	/// </summary>
	public virtual void SetState(EnemyState newState)
	{
		//dont change if same
        if (state == newState)
			return;

		//change
        state = newState;
        switch (newState)
        {
            case EnemyState.Idle:
				{
                _path = null;
                this.CancelInvoke("UpdatePath");
				break;
				}
            case EnemyState.Aggroed:
				{
                this.CancelInvoke("UpdatePath");
                // Path updates start 0.1 to 1 s later and repeat every 2 to 3 s, spread at random
                // across enemies.
                this.InvokeRepeating("UpdatePath", Random.Range(0.1f, 1), Random.Range(2f, 3f));
				break;
				}
            case EnemyState.Attacking:
				{
                // The animation's strike event calls Attack.
                _nextAttackTime = Time.time + _attackSpeed;
                animationHelper.AttackAnimation();
				break;
				}
        }
	}
	
	/// <summary>
	/// Owner only. A target less than 3 above counts as 1 closer: 2.3 away at the same height
	/// becomes 1.3, inside the default range of 1.5.
	/// </summary>
	protected virtual bool TryAttack()
	{
		//dont have a target
		if(!target)
			return false;
		
		//must be server
		if(!photonView.isMine)
			return false;

		//compare distance
		float targetDistance=Vector3.Distance(target.position, transform.position);
		
		//if target is not well above me, subtract one from target distance
		if(target.position.y-transform.position.y<3) 
			targetDistance-=1;
		
		//check for range
		if(targetDistance<=_attackRange && !isFriendly(target) && Time.time>=_nextAttackTime)
		{
			SetState(EnemyState.Attacking);
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Non-owners only follow the owner's position. The enemy moves only along its own forward, and
	/// only when the target point is less than about 84 degrees off it; otherwise it turns in
	/// place. SlowAmount is a percentage: 30 leaves 70% speed.
	/// </summary>
	protected virtual void CalculateMove()
	{
		//reset movement
		_moveDirection=Vector3.zero;

		//if no target, move to idle
		if(!target)
		{
			SetState(EnemyState.Idle);
			return;
		}
	
		//only execute move on server
		if(!photonView.isMine)
			return;
		
		//handle climbing detach
		if(_climbing)
			CheckClimbing();
		
		//if immobilized, set to 0
		bool immobilized=_buffManager.IsImmobilized();

		//if climbing or grounded, follow path
		if((_climbing || IsGrounded) && !immobilized)
		{
            Vector3 toTarget = (_targetPoint - transform.position);
            toTarget.Normalize();
            float dot = Vector3.Dot(toTarget, transform.forward);
			//move direction relative to forward
            if (!(dot <= 0.1f))
                _moveDirection = transform.forward;

			//multiply by speed
			_moveDirection*=_moveSpeed;
			
			//slow amount
			_moveDirection *= 1-0.01f*_buffManager.SlowAmount();
		}
		
		//reset y axis if not climbing and is ground moving
		if(!_climbing && !CanFly)
			_moveDirection.y=0;

		//if close to my target point, drop target point to next waypoint
        if (_path!=null && DistanceToNextPathPoint() < GetRadius()*2)
        {
            // A waypoint counts as reached within two radii.
            _currentWaypoint++;
        }
		
		//if at the end of the path or far from the next point, rebuild
        if (_path!=null)
        {
            // The count is tested first, so the distance is never read past the last waypoint. The
            // path is also rebuilt when the next point is over 10 away.
            if (_currentWaypoint >= _path.Count || DistanceToNextPathPoint() > 10)
            {
                _path = null;
                _currentWaypoint = 0;
                UpdatePath();
            }
        }
	}
	
	/// <summary>
	/// Flyers hold still when close to a visible target. Otherwise they rise at 5 per second with
	/// gravity off when more than 2 below _flightMinimum, when the target is over 1 above, or when
	/// a building or the ground is within _buildingAvoidanceRadius.
	/// </summary>
	protected virtual void UpdateFlying()
	{
		//no flying support
		if(!CanFly)
			return;
		
		//layer to check for sight lines as approximation for building collision
        int buildingLayer = LayerMask.GetMask("Buildings", "Ground");
        
        //if target, can see it and within stopping distance, return
        if (target)
		{
			//distance
            float targetDistance = 0;
            targetDistance = Vector3.Distance(target.position, transform.position);
			
			//get stopping distance
			float stoppingDistance=_attackRange*0.75f;
			if(isFriendly(target))
				stoppingDistance=Mathf.Max(stoppingDistance,8);
            if (!(targetDistance >= stoppingDistance) && IsInLineOfSight(target, GetFiringPosition()))
                return;
        }

		//check for target above me and near a building
        if (transform.position.y+2 < _flightMinimum || (target && target.position.y > 1 + transform.position.y) || Physics.CheckSphere(GetCenter(), _buildingAvoidanceRadius, buildingLayer))
		{
			_moveDirection.y=5;
			_rigidbody.useGravity=false;
			return;
		}
		else
		{
			_moveDirection.y=0;
			_rigidbody.useGravity=true;
		}
	}
	
	/// <summary>
	/// Keeps climbing while touching the building's ClimableTrigger child, or when the building has
	/// none. It lets go when the target is in sight and below.
	/// </summary>
	protected virtual void CheckClimbing()
	{
		//if not climbing on a building, return
        if (!_buildingImClimbingOn || !_climbing)
        {
			StopClimbingThis(null);
			return;
		}
		else
		{
			//get trigger
            Transform trigger = _buildingImClimbingOn.transform.Find("ClimableTrigger");
            if (!trigger)
                return;
            Collider triggerCollider = trigger.GetComponent(typeof(Collider)) as Collider;

			//keep climbing while colliding with climbable trigger
			if(_mainCollider.bounds.Intersects(triggerCollider.bounds))
				return;

			//stop climbing if target can be seen and is lower than my y position
            if (target && IsInLineOfSight(target, GetFiringPosition()) && transform.position.y > target.position.y)
                StopClimbingThis(_buildingImClimbingOn.transform);
		}
	}

	/// <summary>
	/// Callers need a non-null path and a waypoint inside it.
	/// </summary>
	protected virtual float DistanceToNextPathPoint()
	{
        return Vector3.Distance(transform.position, _path[_currentWaypoint]);
	}

	/// <summary>
	/// _moveDirection is a velocity: 4.5 over a 0.02 s step moves 0.09.
	/// </summary>
	protected virtual void Move()
	{
        _rigidbody.MovePosition(_rigidbody.position + _moveDirection * Time.fixedDeltaTime);
	}
	
	/// <summary>
	/// Climbs at most once a second, and only up buildings whose half height plus 1 is above the
	/// enemy's y. It does not climb when a visible target is below. The path becomes the single
	/// point on top of the building.
	/// </summary>
	public virtual void ClimbThis(Transform building)
	{		
		//cannot climb
		if(!CanClimb)
			return;

		//not target
		if(!building)
			return;
		
		//limit number of climb events
		if(Time.time - _lastClimbTime < 1)
			return;

		//get building
        _buildingImClimbingOn = building.GetComponent(typeof(Collider)) as Collider;
		if(!_buildingImClimbingOn)
			return;

		//cannot climb building if too tall
        if (transform.position.y > 1 + _buildingImClimbingOn.bounds.extents.y)
        {
            _buildingImClimbingOn = null;
            return;
        }
		
		//cannot climb away
        if (target && IsInLineOfSight(target, GetFiringPosition()) && transform.position.y > target.position.y)
        {
            _buildingImClimbingOn = null;
            return;
        }
		
		_lastClimbTime=Time.time;
		_climbing=true;
		_rigidbody.useGravity=false;
		
		//add top of building as final target
		_path=new List<Vector3>();
		_path.Add(_buildingImClimbingOn.bounds.center + (Vector3.up * _buildingImClimbingOn.bounds.extents.y));
		_currentWaypoint=0;
	}

	/// <summary>
	/// Gravity returns except for flyers. The one-point path to the target stands until UpdatePath
	/// replaces it; UpdatePath waits a second between runs.
	/// </summary>
	public virtual void StopClimbingThis(Transform building)
	{
		_climbing=false;
		_buildingImClimbingOn=null;
		
		//drop to target
		_path=new List<Vector3>();
		if(target)
			_path.Add(target.position);
		_currentWaypoint=0;

        if (!CanFly)
            _rigidbody.useGravity = true;
		
		//update path
		UpdatePath();
	}

	/// <summary>
	/// Returns its own position, which turns it nowhere, when the target is just above within 3
	/// half heights and within radius + 0.1 on x and z. A waypoint is used only when the target is
	/// out of sight and the enemy is not climbing.
	/// </summary>
	protected virtual Vector3 GetTargetPoint()
	{
		//if no target, just stay stil and return
		if(!target)
		{
			return transform.position;
		}

		//if target is just above me and within reach on x and z, return my position
		if(target.position.y > transform.position.y && target.position.y < transform.position.y + GetHalfHeight() * 3)
		{		
			if( Mathf.Abs(target.position.x - transform.position.x) < GetRadius() + 0.1f && 
			    Mathf.Abs(target.position.z - transform.position.z) < GetRadius() + 0.1f )
			{
				return transform.position;
			}
		}
		
		//grab target collider center
		Vector3 targetPoint=target.position;
		Collider targetCollider=target.GetComponent(typeof(Collider)) as Collider;
        if (targetCollider)
            targetPoint = targetCollider.bounds.center;

		//get point on path
		if(_path!=null && !_climbing && !IsInLineOfSight(target, GetFiringPosition()))
		{
			targetPoint=_path[_currentWaypoint];
		}
		
		//force to uniform height
		targetPoint.y=GetHeight()+0.1f;

		//already climbing point
		if(_climbing && _buildingImClimbingOn)
		{
			//if building is destroyed, stop climbing
			if(!_buildingImClimbingOn.enabled || _buildingImClimbingOn.bounds.size.y+1 < GetCenter().y-GetRadius())
			{
                // Climbing ends when the collider is disabled or the enemy's lower edge is more
                // than 1 above the building's height.
                StopClimbingThis(_buildingImClimbingOn.transform);
				return target.position;
			}
			
			//get closest point in bounds
			Vector3 point=new Vector3();
			// A box gives its nearest point; other shapes are found by a ray toward the building's
			// axis. The aim sits radius + 1 above that point, so the enemy moves upward along the
			// wall.
			if(_buildingImClimbingOn as BoxCollider)
				point=_buildingImClimbingOn.ClosestPointOnBounds(GetCenter());
			else
			{
				//raycast to get closes point
				RaycastHit hit=new RaycastHit();
				float distance=GetRadius()+0.5f;
				int layer=1 << LayerMask.NameToLayer("Buildings");
				Vector3 direction=(new Vector3(_buildingImClimbingOn.transform.position.x, GetCenter().y, _buildingImClimbingOn.transform.position.z)-GetCenter()).normalized;
				if(Physics.Raycast(GetCenter(), direction, out hit, distance, layer))
				{
					point=hit.point;
				}
			}

			//get closest point on building
            targetPoint = point + (Vector3.up * (GetRadius() + 1));
		}

		return targetPoint;
	}

	/// <summary>
	/// Owner only. Counts as facing within about 11 degrees (dot 0.98). It turns _turningRadius
	/// radians a second, so 10 at 60 frames is about 9.5 degrees a frame.
	/// </summary>
	protected virtual void FaceTarget()
	{
	    //cant actively turn if not the server
		if(!photonView.isMine)
			return;

		//get target point
		Vector3 targetPoint=_targetPoint;
		
		//get target direction
		Vector3 targetDir = targetPoint - transform.position;
		if (targetDir == Vector3.zero)
			return;

		//no need to turn if I am already facing
        if (!(Vector3.Dot(targetDir.normalized, transform.forward)<=0.98f))
            return;

		//figure out turning ratio
		float step = _turningRadius * Time.deltaTime;

		//get new direction
		Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0);

		//set to face
		transform.rotation = Quaternion.LookRotation(newDir);
		
		// Non-climbers keep only their yaw and stay upright.
		if(!CanClimb)
			transform.rotation = Quaternion.Euler(0,transform.rotation.eulerAngles.y,0);
	}
	
	//checks if grounded
	public virtual bool UpdateGrounded()
	{
		//can always fly
		if(CanFly)
			IsGrounded=true;
		else
		{
			//raycast ground
			RaycastHit hit = new RaycastHit();
	        // Flyers always count as grounded. The sphere cast starts a half height above the
	        // centre and reaches two half heights plus 0.1, which is 2.1 for a half height of 1.
	        // Below y -10 the enemy dies without giving XP.
	        LayerMask mask=LayerMask.GetMask("Buildings", "Ground");
	        float distance = GetHalfHeight() * 2 + 0.1f;
	        IsGrounded = Physics.SphereCast(GetCenter() + (Vector3.up * GetHalfHeight()), GetRadius(), Vector3.down, out hit, distance, mask);
	
			//check for failure
			if(transform.position.y<-10)
				DieNoXP();
		}
		
		//whether ground was found
		return IsGrounded;
	}

	protected virtual void DrawClimbRaycast()
	{
        Gizmos.DrawIcon(_targetPoint, "RingGizmo.psd",true);

		//show climb stuff
		if(!CanClimb)
			return;
		
        if (_climbing)
        {
            Debug.DrawRay(transform.position, Vector3.up * 10f, Color.red,0.1f);
        }
	}

	public virtual Vector3 GetCenter()
	{
		return _mainCollider.bounds.center;
	}

	public virtual float GetRadius()
	{
		return _colliderRadius;
	}

	public virtual float GetHalfHeight()
	{
		return _halfHeight;
	}

	public virtual float GetHeight()
	{
		return transform.position.y + GetHalfHeight();
	}
	
	/// <summary>
	/// The current target is kept (true) unless it is the originator. There is no switching while
	/// attacking or dying, nor to anything farther than the current target. The originator counts
	/// as infinitely far, so any candidate can replace it. A candidate is taken when it is not
	/// friendly, or when there is no target and it is the originator.
	/// </summary>
	protected virtual bool TryTarget(Collider other)
	{
        //if this is my target, update my path
        if (other.transform == target && target!=_originatorPlayer)
            return true;
		//dont allow control switching while attacking
		else if(state==EnemyState.Attacking || state==EnemyState.Dying)
			return false;

		//get distances
        float otherDistance = Vector3.Distance(other.transform.position, transform.position);
		float targetDistance=Mathf.Infinity;
		if(target)
		{
			targetDistance = Vector3.Distance(target.position, transform.position);

			//make sure im actually targeting him, otherwise he'll be attacker
			if(target==_originatorPlayer)
				targetDistance=Mathf.Infinity;
			
			//dont retarget closer than my target
			if (targetDistance < otherDistance)
				return false;
		}
		
		//set target
        if ((!target && other.transform == _originatorPlayer) || !isFriendly(other.transform))
        {
            target = other.transform;
            _targetCollider = target.GetComponent(typeof(Collider)) as Collider;
            SetState(EnemyState.Aggroed);
            return true;
        }
		
		return false;
	}

	/// <summary>
	/// With no target, the originator player becomes the target, so minions follow their owner.
	/// </summary>
	protected virtual void Idle()
	{
        _moveDirection = transform.TransformDirection(Vector3.zero);
		
		if(!CanFly)
			_rigidbody.useGravity=true;

		//play animation
        animationHelper.IdleAnimation();

        //target originator if no target
        if (!target && _originatorPlayer)
        {
            target = _originatorPlayer;
            SetState(EnemyState.Aggroed);
        }
	}

	/// <summary>
	/// Hits from friendly sources are dropped. Only the owner applies damage; other copies forward
	/// it through EnemyNetworkDamage.
	/// </summary>
	public virtual void TakeDamage(DamagePacket packet)
	{
		if(isFriendly(PhotonViewHelper.GetTransform(packet.Originator)))
			return;
		
		if(photonView.isMine)
		{
			//damage packet
			TakeDamageActual(packet);
		}
		else
		{
			EnemyNetworkDamage.instance.photonView.RPC("TakeDamage", photonView.owner,
			                                          photonView.viewID,
			                                          packet.Damage,
			                                          packet.Originator,
			                                          packet.OwnerPlayer,
			                                          packet.OwnerBuilding,
			                                          packet.Crit,
			                                          packet.Location,
			                                          packet.Level,
			                                          packet.Type);
		}
	}

	/// <summary>
	/// Nothing happens once dead or dying. The shield takes its share first. Shown damage is the
	/// drop in whole health: 10.6 to 9.2 shows 1.
	/// </summary>
	public virtual void TakeDamageActual(DamagePacket packet)
	{
		if(currentHealth<=0 || state == EnemyState.Dying)
			return;
		
		//update shield
		ShieldManager shield=GetComponent(typeof(ShieldManager)) as ShieldManager;
		if(shield)
			packet=shield.DamageShield(packet);

		//store health
		int intHealth=(int)currentHealth;

		//damage it
		currentHealth-=packet.Damage;

		//target whoever hurt me
        Transform attacker = PhotonViewHelper.GetTransform(packet.Originator);
        if (attacker && FactionManager.instance.isFriendly(attacker, transform))
            return;
        if (attacker)
        {
            target = attacker;
            whoHitMe = target;
			//record time of last attack hit
			_lastAttackedTime=Time.time;
			// A hit does not break an attack already under way.
			if(state != EnemyState.Attacking)
            	SetState(EnemyState.Aggroed);
        }

		//fix max
		if(currentHealth>maxHealth)
			currentHealth=maxHealth;
		//check for death
		else if(currentHealth<=0)
		{
			//achievement: killed by another enemy
			BuildingManager ownerManager=TileManager.instance.GetBuildingManager(packet.OwnerBuilding);
			// CorporateWarfare counts when an enemy deals the killing hit and either a building
			// owns it, or neither a building nor a player owns it.
			if((attacker && attacker.CompareTag("Enemy") && !ownerManager && packet.OwnerPlayer == -1)
			   || (attacker && attacker.CompareTag("Enemy") && ownerManager))
			{
				AchievementManager.instance.Achieve(AchievementIndex.CorporateWarfare);
			}

			SetDying(true, packet.Location, (int)packet.Type);
		}

		//store current health
		int intCurrentHealth=(int)currentHealth;
		
		//calculate damage change
		int dmg=intHealth-intCurrentHealth;
		
		//if damage has changed
		if(dmg>0)
		{
	        //spawn floating text
	        if (!packet.Crit)
	          FloatingTextManager.instance.spawnFloatingText(dmg, transform.position);
	        else
	          FloatingTextManager.instance.spawnCritText(dmg, transform.position);

			//damage animation
			if(state!=EnemyState.Dying)
				animationHelper.TryStaggerAnimation();
			//play sound
			SoundManager.Play(_audio,Sounds[(int)SoundIndex.Damage],pitchVariance());
			
			//sync current health
			if(photonView.isMine)
				photonView.RPC("SetCurrentHealth", PhotonTargets.Others, currentHealth);
		}
	}

	/// <summary>
	/// Clearing whoHitMe means no XP and no powerup.
	/// </summary>
	public virtual void DieNoXP()
	{
		whoHitMe=null;
		if(photonView.isMine)
			SetDying(false, Vector3.zero,0);
	}

	/// <summary>
	/// Runs on the owner and, through the RPC, on every copy. The object is reactivated so the
	/// coroutine can run. Shattering happens only when XP is given, and removal follows 0.45 s
	/// later. Affixes, the relay and XP are owner-only.
	/// </summary>
	[RPC]
	protected virtual void SetDying(bool gainXP, Vector3 hitLocation, int type)
	{
		//set to active
		if(!gameObject.activeSelf)
			gameObject.SetActive(true);
		
		//set state
		SetState(EnemyState.Dying);

		//stop animations
		animationHelper.DeathAnimation();

		//play sound
		SoundManager.PlayClipAtPoint(Sounds[(int)SoundIndex.Die], transform.position);

		//shatter
		if(gainXP)
			Shatter(hitLocation, (DamageType)type);

		//die later
        StartCoroutine(WaitThenDie(0.45f));
		
		//return if not server
		if(!photonView.isMine)
			return;
		
		//kill affixes
        foreach (EnemyAffix affix in GetComponentsInChildren(typeof(EnemyAffix), true))
        {
            //start dieing
            affix.Die();
        }

		//rpc to others
		photonView.RPC("SetDying", PhotonTargets.Others, gainXP, hitLocation, type);
		
		//send the player who destroyed me some XP
		if(gainXP && whoHitMe)
			whoHitMe.SendMessage("AddXP", new XPPacket(_xp, true), SendMessageOptions.DontRequireReceiver);
	}

	public virtual void Die()
	{
		//if already died, return
		if(_haveDied)
			return;
		// Runs once per object; only the owner destroys the network object.
		_haveDied=true;
		
		//only the owner destroys
		if(!photonView.isMine)
			return;
		
		//remove from minion controller
		if(_minionItem!=null)
			_minionItem.RemoveThisMinion(this);
		//else drop powerup
		else if(whoHitMe)
			DropPowerup();
		
		//return RAM
		if(_ramConsumed!=0)
		{
			// RAM goes back to the originator, or to GameStateMachine's player when there is none.
			if(!_originatorPlayer)
				_originatorPlayer=GameStateMachine.instance.GetPlayer();
			_originatorPlayer.SendMessage("AddRAM", _ramConsumed, SendMessageOptions.DontRequireReceiver);
			_originatorPlayer=null;
		}

		//destroy
		PhotonNetwork.Destroy(gameObject);
	}

	/// <summary>
	/// Frees the material copy made in Awake.
	/// </summary>
	public virtual void OnDestroy()
	{
		animationHelper.StopAnimation();
		DestroyMaterials();
	}

	public virtual void Shatter(Vector3 hitLocation, DamageType type)
	{
		ShatterIntoCubes shatterer=transform.GetComponent(typeof(ShatterIntoCubes)) as ShatterIntoCubes;
		if(shatterer)
			shatterer.Shatter(GetColorInverse(), hitLocation, GetCenter(), type);
	}

	protected virtual void DropPowerup()
	{
		// 1 in 15 drops a powerup, and 1 in 10 of those is a full heal: 9 health and 1 full heal
		// in 150. A health powerup heals 4 times this enemy's damage, so 12 gives 48.
		int rand=Random.Range(0,15);
		if(rand==0)
		{
			//decide powerup
			PowerupIndex index=PowerupIndex.Health;
			if(Random.Range(0,10)==0)
				index=PowerupIndex.FullHeal;

			//spawn health powerup thats associated to this building
			GameObject powerup=SpawnManager.NetworkSpawn(PrefabContainer.instance.getPowerup((int)index), transform.position, Quaternion.identity);
			HealthPowerup healthPowerup=powerup.GetComponent(typeof(HealthPowerup)) as HealthPowerup;
			if(healthPowerup)
				healthPowerup.SetHealth(damage*4);
		}
	}

	/// <summary>
	/// XP this enemy earns is passed on to its originator player.
	/// </summary>
	public virtual void AddXP(XPPacket xpPacket)
	{
		if(_originatorPlayer)
			_originatorPlayer.SendMessage("AddXP", xpPacket, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SetMinionItem(Minion minion)
	{
		if(minion==null)
			return;
		
		_minionItem=minion;
		SetName(_minionItem.getName());
		SetMinionMaterial();
	}

	public virtual void SetMinionMaterial()
	{
        ChangeMaterial(PrefabContainer.instance.getMinionMaterial(EnemyIndex.Spider));
	}

	public virtual void SetProjectile(PayloadIndex projectile)
	{

	}

	public virtual void Reset()
	{
		target=null;
		currentHealth=maxHealth;
        SetState(EnemyState.Idle);
	}

	/// <summary>
	/// Colorized means no originator and converted means the converter; otherwise the player, then
	/// the building.
	/// </summary>
	public virtual Transform GetOriginator()
	{
		//if targeting a converted or colorized target, nothing is the originator
		if(_buffManager.IsColorized())
			return null;
		if(_buffManager.IsConverted())
			return PhotonViewHelper.GetTransform(_buffManager.ConversionOwner());

        if (_originatorPlayer)
            return _originatorPlayer;
        if (_originatorBuilding)
            return _originatorBuilding;
        return null;
	}
	
	/// <summary>
	/// -1 means no player. The Raw versions skip the buff checks and are what setup sends over the
	/// network.
	/// </summary>
	public virtual int GetOriginatorPlayerViewID()
	{
		if(_buffManager.IsColorized())
			return -1;
		if(_buffManager.IsConverted())
			return _buffManager.ConversionOwner();
		
		return GetOriginatorPlayerViewIDRaw();
	}

	protected virtual int GetOriginatorPlayerViewIDRaw()
	{
		return PhotonViewHelper.GetViewID(_originatorPlayer);
	}

	public virtual BuildingID GetOriginatorBuildingID()
	{
		if(_buffManager.IsColorized() || _buffManager.IsConverted())
			return new BuildingID();
		
		return GetOriginatorBuildingIDRaw();
	}
	
	protected virtual BuildingID GetOriginatorBuildingIDRaw()
	{
        if (!_originatorBuilding)
            return new BuildingID();
        return _originatorBuildingID;
	}

	public virtual List<Vector3> GetPath()
	{
		return _path;
	}

	public virtual int GetWaypoint()
	{
		return _currentWaypoint;
	}

	public virtual Transform GetTarget()
	{
		return target;
	}

	public virtual void SetTarget(Transform value)
	{
		target=value;
	}

	public virtual void SetDamage(int value)
	{
		damage=value;
	}

	public virtual string GetName()
	{
		return gameObject.name;
	}
	
	public virtual void SetName(string value)
	{
		gameObject.name=value;
	}

    public virtual int GetCurrentHealth()
    {
        return (int)currentHealth;
    }

	public virtual void SimpleSetCurrentHealth(float value)
	{
		currentHealth=value;
	}

	/// <summary>
	/// Shows damage only when whole health drops; a rise shows nothing.
	/// </summary>
	[RPC]
	public virtual void SetCurrentHealth(float value)
	{
		//store health
		int intHealth=(int)currentHealth;

		//set health
		currentHealth=value;

		//store current health
		int intCurrentHealth=(int)currentHealth;

		//calculate damage change
		int dmg=intHealth-intCurrentHealth;

		//if damage has changed
		if(dmg>0)
		{
			//damage animation
			animationHelper.TryStaggerAnimation();

			//spawn damage text
			FloatingTextManager.instance.spawnFloatingText(dmg, transform.position);

			//damage sound
			SoundManager.Play(_audio,Sounds[(int)SoundIndex.Damage],pitchVariance());
		}
	}

	public virtual int GetMaxHealth()
	{
		return maxHealth;
	}

	/// <summary>
	/// The Originator is always this enemy's view. A minion takes the rest from its item, and takes
	/// its owner from the buff-aware lookup.
	/// </summary>
	public virtual DamagePacket GetDamage()
	{
		//no minion
		if(_minionItem==null)
		{
			//get damage
			return new DamagePacket(damage, photonView.viewID, GetOriginatorBuildingID(), _level);
		}
		//have minion
		else
		{
			//use damage packet
			DamagePacket damage = _minionItem.getDamageFinal();
			damage.Originator = photonView.viewID;
			damage.OwnerPlayer = GetOriginatorPlayerViewID();
			return damage;
		}
	}

	/// <summary>
	/// Health = (level × 0.25)^2.4 × size × 10, times the difficulty scale, then ±10%, rounded, at
	/// least 1. At level 20 and size 1, 5^2.4 ≈ 47.6, giving about 476 before scale and variance.
	/// Always returns 0.
	/// </summary>
	public virtual int SetupMaxHealth(int lootLevel, float size)
	{
		//use loot to get x amount of health
        float maxHealth = Mathf.Pow(lootLevel * 0.25f, 2.4f) * size * 10f;

		//with a little scaling
		if(DifficultyManager.instance)
			maxHealth*=DifficultyManager.instance.GetHPScale();

		//apply variance
		maxHealth *= 1 + Random.Range(-_enemyHealthVariation, _enemyHealthVariation);

		//round
		maxHealth=Mathf.Round(Mathf.Max(1, maxHealth));
		
		//record intended
		_intendedHealth=(int)maxHealth;

		SetMaxHealth((int)maxHealth);

		return 0;
	}

	protected virtual int SetupMaxHealthMinion(float scale)
	{
		_intendedHealth=(int)(_minionItem.getMaxHealthFinal()*scale);
		
		SetMaxHealth(_intendedHealth);

		return 0;
	}
	
	/// <summary>
	/// Current health is reset to the new max. mag = 0.5 × log10(health), at least 1, so under 100
	/// health mag is 1 (mass still doubles and speed gains 2). At 10000, mag is 2: mass ×4, scale
	/// ×2, attack range ×1.6, speed +4, pitch halved. The scale factor is capped at 3.
	/// </summary>
	protected virtual void SetMaxHealth(int health)
	{
        //setup
        this.maxHealth = health;
        this.currentHealth = health;

		//scale by log
		float mag=Mathf.Max(1, 0.5f*Mathf.Log10(maxHealth));

		//scale physical size
		_rigidbody.mass=_rigidbody.mass*(mag*2);
		mag=Mathf.Clamp(mag, 1f, 3f);
		transform.localScale*=mag;

		_attackRange*=Mathf.Clamp(mag*0.8f, 1, 10);
		
		//increase speed by mag
		_moveSpeed+=mag*2;

		//pitch
		pitchScale=1/mag;

	}

	/// <summary>
	/// Damage = level^1.4 × size (size capped at 2), ±15%, at least 3. Level 10 and size 1 give 25,
	/// then 21 to 28.
	/// </summary>
	protected virtual void SetupDamage(int lootLevel, float size)
	{
		//scale off max health
        float sizeMult = Mathf.Min(size, 2f);
        int dmg = (int)(Mathf.Pow(lootLevel, 1.4f) * sizeMult);

		//apply variance
		dmg= (int)(dmg * (1 + Random.Range(-0.15f, 0.15f)));

		dmg=Mathf.Max(3, dmg);

		damage=dmg;
	}

	public virtual Color GetColor()
	{
		return color;
	}
	
	public virtual Color GetColorInverse()
	{
		return new Color(1-color.r,1-color.g,1-color.b,color.a);
	}

	[RPC]
	public virtual void SetColor(Color BuildingColor)
	{
		color=BuildingColor;
		
        Colorize(color);
	}

	/// <summary>
	/// Non-owners ask the owner. Each colour has one channel at 1, one at 0 and one from 0 to 0.85.
	/// </summary>
	[RPC]
	public virtual void RandomizeColorAndRemoveTarget()
	{
		//get access
		if(!photonView.isMine)
		{
			photonView.RPC("RandomizeColorAndRemoveTarget",photonView.owner);
			return;
		}

		//random material
		int rand = Random.Range(0, 5);
		Color col = Color.red;
        switch (rand)
        {
            case 0:
                col = new Color(1, Random.Range(0.0f, 0.85f), 0, 1);
                break;
            case 1:
                col = new Color(Random.Range(0.0f, 0.85f), 1, 0, 1);
                break;
            case 2:
                col = new Color(1, 0, Random.Range(0.0f, 0.85f), 1);
                break;
            case 3:
                col = new Color(Random.Range(0.0f, 0.85f), 0, 1, 1);
                break;
            case 4:
                col = new Color(0, 1, Random.Range(0.0f, 0.85f), 1);
                break;
            default:
                col = new Color(0, Random.Range(0.0f, 0.85f), 1, 1);
                break;
        }
		Colorize(col);

		//rpc
		photonView.RPC("SetColor", PhotonTargets.Others, col);

		//remove target
		target=null;
	}
	
	public virtual void ResetColor()
	{
		Colorize(color);
	}
	
	/// <summary>
	/// After Awake the shared material is this enemy's own copy, so only this enemy changes.
	/// </summary>
	public virtual void Colorize(Color inputColor)
	{
		bodyRenderer.sharedMaterial.SetColor("_EmissionColor", inputColor);
		bodyRenderer.sharedMaterial.SetColor("_DiffuseColor", inputColor);
	}
	
	/// <summary>
	/// The caller owns the returned copy.
	/// </summary>
	public virtual Material GetOriginalMaterial()
	{
		return (Material)Instantiate(_cachedMaterial);
	}

	/// <summary>
	/// The old copy is destroyed and newMat is copied, so the passed material is never tinted. The
	/// colour is then applied again.
	/// </summary>
	public virtual void ChangeMaterial(Material newMat)
	{
		DestroyImmediate(_cachedMaterial);
		_cachedMaterial = (Material)Instantiate(newMat);
		bodyRenderer.material = _cachedMaterial;
		Colorize(color);
	}

	public virtual void SetCloak(bool value)
	{
		_cloaked=value;
	}
	
	protected virtual void DestroyMaterials()
	{
		DestroyImmediate(_cachedMaterial);
	}

	public virtual void MustacheOn()
	{

	}

	[RPC]
	public virtual void Teleport(Vector3 newPosition)
	{
		//self particle system
        GameObject go = (GameObject)Instantiate(PrefabContainer.instance.getParticle(ParticleIndex.Teleparticles), transform.position, Quaternion.identity);
        Teleparticles tp = go.GetComponent(typeof(Teleparticles)) as Teleparticles;
        if (tp)
            tp.Setup(GetColor(), transform);

		//zero velocity
		_rigidbody.velocity=Vector3.zero;
		_rigidbody.angularVelocity=Vector3.zero;

		//move
		((NetworkSyncPosition)GetComponent(typeof(NetworkSyncPosition))).TeleportImmediately(newPosition);

		//rpc from master
		if(photonView.isMine)
			photonView.RPC("Teleport", PhotonTargets.Others, newPosition);
	}

	/// <summary>
	/// Moves only where a sphere of this enemy's radius touches nothing but sensor layers.
	/// Non-owners ask the owner, who relays the move to everyone.
	/// </summary>
	public virtual void TryTeleport(Vector3 newPosition)
	{
		LayerMask mask=~LayerMask.GetMask("Sensors","EnemySensors");
		if(!Physics.CheckSphere(newPosition, GetRadius(), mask))
		{
			if(photonView.isMine)
				Teleport(newPosition);
			else
				photonView.RPC("Teleport", photonView.owner, newPosition);
		}
	}

	/// <summary>
	/// Retries the setup request after 2 s.
	/// </summary>
	protected virtual IEnumerator SetupLater()
	{
		yield return new WaitForSeconds(2);
		photonView.RPC("SetupRequest", photonView.owner);
	}

	public virtual bool HasSetup()
	{
		return _haveSetup;
	}
	
	/// <summary>
	/// With a building origin, orig must not be null. A building origin sets health and damage from
	/// level and size; a minion origin takes health from its item. XP = size × 0.5 × level^1.6, at
	/// least 1, so level 10 and size 1 give 19.
	/// </summary>
	public virtual void SetupEnemy(Transform orig, Transform targ, int level, float size, Color col, int ramConsumed, Minion minionItem)
	{
		//record setup
		_haveSetup=true;

		//setup internals
		_level=level;
		_size=size;
		target=targ;
        _ramConsumed = ramConsumed;
		
		if(minionItem==null)
		{
			//setup normally
			_originatorBuilding = orig;
            BuildingManager manager = orig.GetComponent(typeof(BuildingManager)) as BuildingManager;
            if (manager)
                _originatorBuildingID = manager.getID();
            _originatorPlayer = null;
			SetupMaxHealth(level, size);
			SetupDamage(level, size);
		}
		else
		{
			//setup from minion
			_originatorBuilding=null;
			_originatorPlayer=orig;
			SetMinionItem(minionItem);
			SetupMaxHealthMinion(1f);
			SetupDamage(level, size);
		}

		//determine xp amount
        _xp = (int)Mathf.Max(1, size * 0.5f * Mathf.Pow(level, 1.6f));

		//setup colors
		SetColor(col);
	
		//setup movement 
		if(targ)
		{
			// A given target gets a two-point path from here, and the enemy starts aggroed.
			_path=new List<Vector3>();
			_path.Add(transform.position);
			_path.Add(targ.position);
			_currentWaypoint=0;
            SetState(EnemyState.Aggroed);
		}
		
		//enable visuals
		EnableVisuals();
		
		//setup dimensions
		SetupDimensions();
	}
	
	/// <summary>
	/// Runs after the size scaling so that radius and half height match it. Anything that is not a
	/// sphere is read as a capsule with a fixed radius of 0.85.
	/// </summary>
	protected virtual void SetupDimensions()
	{
		//get sizes for true size
        if (_mainCollider as SphereCollider)
        {
            _halfHeight = (_mainCollider as SphereCollider).radius * transform.localScale.y;
            _colliderRadius = (_mainCollider as SphereCollider).radius * transform.localScale.x;
        }
        else
        {
            _halfHeight = (_mainCollider as CapsuleCollider).height * 0.5f * transform.localScale.y;
            _colliderRadius = 0.85f;
        }
	}

	public virtual IEnumerator WaitThenSetDying(float time)
	{
		yield return new WaitForSeconds(time);
		
		SetDying(true, Vector3.zero,0);
	}

	public virtual IEnumerator WaitThenDie(float time)
	{
		yield return new WaitForSeconds(time);
		
		Die();
	}

	/// <summary>
	/// Inactive children are included.
	/// </summary>
	protected virtual void DisableVisuals()
	{
		foreach(Component rend in GetComponentsInChildren(typeof(Renderer),true))
			((Renderer)rend).enabled=false;
		
		foreach(Component col in GetComponentsInChildren(typeof(Collider),true))
			((Collider)col).enabled=false;
	}
	
	protected virtual void EnableVisuals()
	{
		foreach(Component rend in GetComponentsInChildren(typeof(Renderer),true))
			((Renderer)rend).enabled=true;
		
		foreach(Component col in GetComponentsInChildren(typeof(Collider),true))
			((Collider)col).enabled=true;
	}
	
	/// <summary>
	/// Called by the animation's strike event. It returns to Aggroed before the range check, so a
	/// strike out of range still ends the attack. The hit reaches 0.5 past the attack range.
	/// </summary>
	protected virtual void Attack()
	{
		//nobody aggroed
        if (!target)
        {
            SetState(EnemyState.Idle);
            return;
        }
	
		//dont attack if not server
		if(!photonView.isMine)
			return;

		//keep
        SetState(EnemyState.Aggroed);

		//check distance
		float targetDistance=Vector3.Distance(target.position, transform.position);
		if(targetDistance>_attackRange+0.5f)
			return;

		//do damage
		DamagePacket damage = GetDamage();
		damage.Location=transform.position;
		target.SendMessage("TakeDamage", damage, SendMessageOptions.DontRequireReceiver);

		//particle support
		OnAttack();

		//buff attack
		_buffs.SendMessage("OnAttack", target, SendMessageOptions.DontRequireReceiver);

		//send to affixes
        foreach (EnemyAffix affix in _affixes)
        {
            if (affix)
            {
                affix.OnAttack(target);
                affix.OnHit(target);
            }
        }

		//sound
		SoundManager.Play(_audio,Sounds[(int)SoundIndex.Attack],pitchVariance());
	}

	protected virtual void OnAttack()
	{
		
	}

	/// <summary>
	/// Pushes from its own originator player are ignored, as are pushes while immobilized. Downward
	/// pushes are turned upward, and the force is scaled to 0.3, so 10 gives an impulse of 3.
	/// </summary>
	public virtual void AddImpact(ImpactPacket packet)
	{
		//get originator transform
		Transform trans=PhotonViewHelper.GetTransform(packet.originator);

		//dont push self with originator, other stuff can though, too complicated to figure out why didnt happen. just not applying it solves it
		if(_originatorPlayer && trans == _originatorPlayer)
			return;

		//cant move if immobilized
		if(_buffManager && _buffManager.IsImmobilized())
			return;

		//play sound
		SoundManager.Play(_audio,Sounds[(int)SoundIndex.Damage],pitchVariance());

		//apply force
		Vector3 direction=packet.direction;
		direction.Normalize();
		if(direction.y<0)
			direction.y=-direction.y;
		_rigidbody.AddForce(direction.normalized*packet.force*0.3f, ForceMode.Impulse);
	}

	/// <summary>
	/// With a real target it scans every 2 s, otherwise every 0.25 s. The sphere grows by 5 per
	/// scan up to 100 and falls to 0 when a real target is taken, so the next scan is at 5. An idle
	/// enemy reaches 100 after 20 scans, 5 s.
	/// </summary>
	protected virtual void CheckSensor()
	{
		//update refresh rate
        if (target && target != _originatorPlayer)
            _sensorUpdateRate = 2;
        else
            _sensorUpdateRate = 0.25f;
		
		//only do cyclic updates
		if(Time.time < _nextSensorUpdateTime)
			return;
		
		//update timer
		_nextSensorUpdateTime=Time.time+_sensorUpdateRate;
		
		//look for players, enemies (including red minions because they are expensive)
        int layerMask = LayerMask.GetMask("Players", "Enemies", "EnemySecondary");

        //grab all found targets
        Collider[] targets = Physics.OverlapSphere(transform.position, _sensorRadius, layerMask);

        //go through all found targets and determine who we want to target if anyone
		for(int i=0; i<targets.Length; i++)
		{
			//skip self
			if(targets[i].transform == transform)
				continue;
			
            if (TryTarget(targets[i]) && target != _originatorPlayer)
				_sensorRadius=0;
		}
		
		//increase sensor size for next time
		_sensorRadius+=5;
		
		//cap the sensor radius
		if(_sensorRadius>_maxSensorRadius)
			_sensorRadius=_maxSensorRadius;
	}

	public virtual void OnFootstep()
	{
		//footsteps
		float pitch = Random.Range(0.98f, 1.02f);
		float volume=1f;
		if(_cloaked)
			volume=0.2f;
		// Picks Footstep1 or Footstep2, since the upper bound is excluded. Cloaked steps play at
		// 20% volume.
		SoundManager.Play(_audio, Sounds[Random.Range(0,2)], pitch, volume);
	}

	/// <summary>
	/// ±20% around pitchScale, so 0.5 gives 0.4 to 0.6.
	/// </summary>
	protected virtual float pitchVariance()
	{
		return Random.Range(0.8f * pitchScale,1.2f*pitchScale);
	}

	/// <summary>
	/// Friendship is judged from this enemy's own damage packet, that is, from its owners.
	/// </summary>
	public virtual bool isFriendly(Transform other)
	{
		return FactionManager.instance.isFriendly(other, GetDamage());
	}

	/// <summary>
	/// Enemies only; every RGBA channel must be within 0.1.
	/// </summary>
	public virtual bool CompareColor(Transform other)
	{
        if (!other.CompareTag("Enemy"))
            return false;

        //get color script
        EnemyAI otherEnemy=other.GetComponent(typeof(EnemyAI)) as EnemyAI;
        if(!otherEnemy)
			return false;
		
		Color otherColor=otherEnemy.GetColor();
		float tolerance=0.1f;
        if (Mathf.Abs(color.r - otherColor.r) < tolerance && Mathf.Abs(color.g - otherColor.g) < tolerance && Mathf.Abs(color.b - otherColor.b) < tolerance && Mathf.Abs(color.a - otherColor.a) < tolerance)
            return true;
        return false;
	}

	/// <summary>
	/// Counts only when the first thing the 200-unit ray hits is the target's own transform. Sensor
	/// layers are ignored.
	/// </summary>
	protected virtual bool IsInLineOfSight(Transform target, Vector3 firingPosition)
	{
        if (!target)
			return false;

        //find the point where I am going to attack the target, try to aim for the collider center
        RaycastHit hit = new RaycastHit();
        Vector3 targetPoint = target.position;
        Collider targetCollider = target.GetComponent(typeof(Collider)) as Collider;
        if (targetCollider)
            targetPoint = targetCollider.bounds.center;

        //do raycast
        Vector3 targetDir = (targetPoint - firingPosition);
        LayerMask layer = ~LayerMask.GetMask("Sensors", "EnemySensors","EnemySecondary");
        if (Physics.Raycast(firingPosition, targetDir, out hit, 200, layer) && hit.transform == target)
            return true;
        return false;
	}

	protected virtual Vector3 GetFiringPosition()
	{
		return _mainCollider.bounds.center;
	}
	
	/// <summary>
	/// Runs at most once a second, owner only. It copies the path of a nearby enemy (within 10)
	/// with the same target and climbing ability when that one is closer to the target, starting
	/// two waypoints behind it. Otherwise A* runs from the ground under it to the target, with
	/// ranged enemies aiming up to 5 off on x and z.
	/// </summary>
	public virtual void UpdatePath()
	{
		//if no target, dont update path
		if(!target)
			return;
		
		//dont update too soon to last time update call
		if(Time.time - _lastUpdatePathTime < 1)
			return;
		
		//dont update path if not server
		if(!photonView.isMine)
			return;
		
		//record call timestamp
		_lastUpdatePathTime=Time.time;
		
		//clear old path
		_path=null;
		_currentWaypoint=0;

		//see if I can share the path of someone else's path
        Collider[] colliders = Physics.OverlapSphere(transform.position, _groupingDistance);
        for (int i = 0; i < colliders.Length; i++)
        {
            //ignore self
            if (colliders[i].transform == transform)
                continue;

            //check if enemeny
            if (colliders[i].CompareTag("Enemy"))
            {
                //fetch enemy script. sometimes finds something thats one level above the element in the hierarchy, so add null check
                EnemyAI script = colliders[i].transform.GetComponent("EnemyAI") as EnemyAI;
                if (!script)
                    script = colliders[i].transform.parent.GetComponent("EnemyAI") as EnemyAI;

                //ignore self
                if (script == this)
                    continue;

                //if they destination is the same as mine and were both either climbers or not, we can share paths
                if (target == script.GetTarget() && CanClimb == script.CanClimb)
                {
                    //make sure my path attempt is longer. helps us to merge paths instead of messing around
                    if (Vector3.Distance(transform.position, target.position) < Vector3.Distance(colliders[i].transform.position, target.position))
                        continue;

                    //populate path
                    List<Vector3> otherPath = script.GetPath();
                    if (otherPath == null)
                        continue;
                    _path = new List<Vector3>(otherPath);
                    _currentWaypoint = Mathf.Max(0, script.GetWaypoint() - 2);

                    //succeeded so break
                    break;
                }
            }
        }

		//if failed, make a path
        if (_path == null)
        {
            Vector3 start = transform.position;
            RaycastHit hit = new RaycastHit();
            if (Physics.Raycast(transform.position, Vector3.down, out hit, 1000))
                start = hit.point;

            Vector3 end = target.position;

            //randomly jitter end target for non-melee
            if (!_melee)
            {
                Vector2 jitterCircle = UnityEngine.Random.insideUnitCircle * 5;
                end += new Vector3(jitterCircle.x, 0, jitterCircle.y);
            }
            _path = AStar.instance.GetPath(start, end, CanClimb);
        }
	}
	
	public virtual void VisualizePath()
	{
		//null check
		if (_path==null || _path.Count<2)
			return;
		
		//debug
        Gizmos.color = Color.red;

		//calculate pairs
        for (int i = 1; i < _path.Count; i++)
        {
			//get varibles
            Vector3 start = _path[i - 1];
			start.y=0.1f+GetHeight();
            Vector3 end = _path[i];
            end.y = 0.1f + GetHeight();
			
			//debug gizmos
            Gizmos.DrawLine(start, end);
        }
	}

	public virtual void AddAffix(EnemyAffix affix)
	{
		_affixes.Add(affix);
	}

	/// <summary>
	/// Sends the raw originators, ignoring conversion, plus the owner's health, colour, intended
	/// health and name to whoever asked.
	/// </summary>
	[RPC]
	public virtual void SetupRequest(PhotonMessageInfo info)
	{
		//setup just sends stuff off, so always fire
		if(photonView.isMine)
			photonView.RPC("InitializeFromNetwork", info.sender, GetOriginatorPlayerViewIDRaw(), GetOriginatorBuildingIDRaw(), GetCurrentHealth(), GetColor(), _intendedHealth, gameObject.name);
	}
	
	/// <summary>
	/// Retries every 2 s until the originator exists here. SetupEnemy runs with level 1 and size 1,
	/// then the owner's health replaces the result. SetMaxHealth resets current health, so the
	/// current value is set after it.
	/// </summary>
	[RPC]
	protected virtual void InitializeFromNetwork(int origPlayerViewID, BuildingID origBuildingID, int currentHealth, Color col, int intendedHealth, string name)
	{
		//setup packet
		Transform orig=null;
		//try player
		if(origPlayerViewID!=-1)
		{
			orig=PhotonViewHelper.GetTransform(origPlayerViewID);
			if(!orig)
			{
				Debug.Log("Need to wait to setup!");
				StartCoroutine(SetupLater());
				return;
			}
		}
		//try building
		else
		{
			orig=TileManager.instance.GetBuilding(origBuildingID);
			if(!orig)
			{
				Debug.Log("Need to wait to setup!");
				StartCoroutine(SetupLater());
				return;
			}
		}

		//setup
		SetupEnemy(orig, null, 1, 1, col, 0, null);
		
		//cheat hp
		this._intendedHealth=intendedHealth;
		SetMaxHealth(intendedHealth);
		SimpleSetCurrentHealth(currentHealth);
		SetName(name);
	}

	/// <summary>
	/// Non-owners forward to the owner.
	/// </summary>
	public virtual void KilledPlayer(int playerViewID)
	{
		//send to player
		if(photonView.isMine)
			KilledPlayerActual(playerViewID);
		else
			EnemyNetworkDamage.instance.photonView.RPC("KilledPlayer", photonView.owner, photonView.viewID, playerViewID);
	}

	/// <summary>
	/// Tells both originators, and drops the target if it was that player.
	/// </summary>
	public virtual void KilledPlayerActual(int playerViewID)
	{
		Transform player=PhotonViewHelper.GetTransform(playerViewID);
		if(_originatorBuilding)
			_originatorBuilding.SendMessage("KilledPlayer",player,SendMessageOptions.DontRequireReceiver);
		if(_originatorPlayer)
			_originatorPlayer.SendMessage("KilledPlayer",player,SendMessageOptions.DontRequireReceiver);
		
		//unaggro if targeting that player
		if(target==player)
			target=null;
	}

}
