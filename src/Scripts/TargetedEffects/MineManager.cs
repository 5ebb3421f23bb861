/*
 * Proximity mine effect synchronized over Photon. Only the owning client can explode it, either
 * from its fuse, a periodic trigger check or forwarded damage. Other clients receive the
 * originator and color through SetupMineNetwork and the visual and audio burst through
 * ExplodeFluff. After the arming time, a pulsing sphere appears and the trigger check goes live.
 * Die refunds any consumed RAM to the originator's inventory and then network-destroys the mine.
 */
using UnityEngine;
using System;
using System.Collections;
using ExitGames.Client.Photon;

[Serializable]
public class MineManager : Effect
{
	protected float _triggerRadius = 1.5f;
	protected float _explosionRadius = 5;
	protected bool _isCrit;
	/// <summary>
	/// Holds a delay until Awake adds Time.time, turning it into an absolute time. With the default
	/// of 0, the mine is armed immediately.
	/// </summary>
	protected float _armTime;
	/// <summary>
	/// Ensures the explosion runs only once, even when the fuse coroutines, the trigger check and
	/// incoming damage all call Explode.
	/// </summary>
	protected bool _haveExploded;
	protected bool _haveSetup;
	protected bool _ramBeingUsed;
	
	protected Transform Cube;
	protected Transform Sphere;
	
	protected Mine _mineItem;
	
	public GameObject ExplosionParticle;


	override public void Awake()
	{
		Cube = transform.FindChild("Cube");
		Sphere = transform.FindChild("Sphere");
		// The sphere stays hidden until UpdateSphere sees that the arming time has passed.
		Sphere.gameObject.SetActive(false);
		
		SetTriggerRadius(_triggerRadius);
		_armTime += Time.time;

        if (GameStateMachine.instance) 
        {
            Transform tempObj = GameStateMachine.instance.GetTemporaryObjectsCategory();
            if (tempObj)
                transform.parent = tempObj;
        }
	}

	override public void	Start()
	{
		if (Cube)
			ColorizeCube();

		// The owner starts the fuse and polls the trigger every 0.25 s, with the first check at
		// 0.25 s.
		if (photonView.isMine)
		{
			StartCoroutine(WaitThenExplode());
			InvokeRepeating("CheckTrigger", 0.25F, 0.25F);
		}
	}

	override public void	FixedUpdate()
	{
		UpdateSphere();
	}


	
	override public	void	CheckTrigger()
	{
		if(!photonView.isMine)
			return;
		
		if(Time.time < _armTime)
			return;
		
		// If those layers were 8, 9 and 10, this mask would be 0x700.
		int layerMask = (1 << (LayerMask.NameToLayer("Enemies"))) | (1 << (LayerMask.NameToLayer("EnemySecondary"))) | (1 << (LayerMask.NameToLayer("Players")));
		
		Collider[]	hitColliders = Physics.OverlapSphere(transform.position, _triggerRadius, layerMask);
		
		for(int i = 0; i < hitColliders.Length; i++)
		{
			// The first non-friendly collider found in range explodes the mine.
			if(!isFriendly(hitColliders[i].transform))
			{
				Explode();
				break;
			}
		}
	}
	
	override protected IEnumerator WaitThenExplode()
	{
		// _duration is read when the coroutine starts, so it must already be set at that point.
		yield return new WaitForSeconds(_duration);
		Explode();
	}
	
	override public void	SetTriggerRadius(float radius)
	{
		_triggerRadius = radius;
	}
	
	override public void	TakeDamage(DamagePacket packet)
	{
		if(packet.Damage <= 0)
			return;
		
		// Non-owners forward only the originator's ID to the owner, who decides whether to
		// explode.
		if(!photonView.isMine)
			photonView.RPC("TakeDamageNetwork", photonView.owner, packet.Originator);
		else
			TakeDamageNetwork(packet.Originator);
	}
	
	[RPC]
	void TakeDamageNetwork(int damageOriginator)
	{
		if(!photonView.isMine)
			return;
		
		
		// Hits from friendly sources never detonate the mine.
		if(isFriendly(PhotonViewHelper.GetTransform(damageOriginator)))
			return;
		
		Explode();
	}
	
	override public void	SetupMine(DamagePacket damage, Color col, float duration, int ram)
	{
		_haveSetup = true;
		
		_damage = damage;
		_color = col;
		_duration = duration;
		
		// Originator resolves to OwnerPlayer when that is not -1, and otherwise to the damage's
		// own originator. Die refunds RAM to this transform, and knockback credits it.
		int orig = _damage.Originator;
		if(_damage.OwnerPlayer != -1)
			orig = _damage.OwnerPlayer;
		Originator = PhotonViewHelper.GetTransform(orig);
		
		_ramConsumed = ram;
		if(ram > 0)
			_ramBeingUsed = true;
		
		StartCoroutine(WaitThenExplode());
		
		// Other clients receive only the originator and color; damage, duration and RAM stay with
		// the caller.
		if(photonView.isMine)
			photonView.RPC("SetupMineNetwork", PhotonTargets.Others, orig, col);
	}
	
	[RPC]
	void	SetupMineNetwork(int orig, Color col)
	{
		_haveSetup = true;
		Originator = PhotonViewHelper.GetTransform(orig);
		
		_color = col;
		
		// Start colored the cube with whatever _color held at that time, so the received color is
		// applied here.
		ColorizeCube();
	}
	
	override protected void	ColorizeCube()
	{
		if(Cube)
		{
			Renderer rend = (Renderer)Cube.GetComponent(typeof(Renderer));
			if(!rend)
				return;
			
			rend.material.SetColor("_EmissionColor", _color);
			rend.material.SetColor("_DiffuseColor", _color);
		}
	}
	
	override public void	SetMineItem(Mine mine)
	{
		_mineItem = mine;
	}
	
	override protected void UpdateSphere()
	{
		// Once armed, the sphere is activated and its texture tiling is animated every physics
		// step.
		if(Time.time < _armTime)
			return;
		
		if(!Sphere.gameObject.activeSelf)
			Sphere.gameObject.SetActive(true);
		
		Renderer rend = (Renderer)Sphere.GetComponent(typeof(Renderer));

		Vector2 textureScale = rend.material.mainTextureScale;
		// Tiling grows by 0.1 per step and wraps back to 0.2 once it passes 5. For example, 4.95
		// becomes 5.05 and then resets to 0.2.
		textureScale.x += 0.1F;
		textureScale.y += 0.1F;
		if(textureScale.x > 5)
			textureScale.x = 0.2F;
		if(textureScale.y > 5)
			textureScale.y = 0.2F;
		rend.material.mainTextureScale = textureScale;
	}
	
	override public void	Explode()
	{
		if(_haveExploded || !photonView.isMine)
			return;
		
		// The flag is set before damage is sent, so any call back into Explode during the loop
		// returns early.
		_haveExploded = true;
		
		// There is no layer mask here: every collider in range is knocked back, but only
		// non-friendly ones take damage and count.
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, _explosionRadius);
		int count = 0;
		for(int i = 0; i < hitColliders.Length; i++)
		{
			TryKnockback(hitColliders[i]);
			if(isFriendly(hitColliders[i].transform))
				continue;
			
			_damage.Location = transform.position;
			
			
			hitColliders[i].transform.SendMessage("TakeDamage", _damage, SendMessageOptions.DontRequireReceiver);
			count++;
		}
		
		// Counts damaged colliders rather than distinct objects.
		if(count >= 10)
			AchievementManager.instance.Achieve(AchievementIndex.Boosh);
		
		ExplodeFluff();
		photonView.RPC("ExplodeFluff", PhotonTargets.Others);
		
		Die();
	}
	
	[RPC]
	void	ExplodeFluff()
	{	
		GameObject newObj = (GameObject)Instantiate(ExplosionParticle, transform.position, Quaternion.identity);
		newObj.transform.parent = GameObject.Find("Temporary Objects").transform;
		Destroy(newObj, 0.5F);

		GameObject newWind = SpawnManager.LocalSpawn(PrefabContainer.instance.getExplosionWindzone(), transform.position, Quaternion.identity);
		Destroy(newWind, 0.1F);
		
		SoundManager.PlayClipAtPoint(PrefabContainer.instance.getExplosionSound(), transform.position);
        SoundManager.PlayClipAtPoint(PrefabContainer.instance.getClickSound(), transform.position);
		
		// Players within three times the explosion radius get a roll shake of 5; a radius of 5
		// reaches 15 units.
		LayerMask layerMask = 1 << (LayerMask.NameToLayer("Players")); 
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, _explosionRadius * 3, layerMask);
		for(int i = 0; i < hitColliders.Length; i++)
			hitColliders[i].transform.BroadcastMessage("RollShake", 5, SendMessageOptions.DontRequireReceiver);
	}
	
	override public void Die()
	{
		// The RAM refund and unregistering from the Mine item happen only when setup received
		// positive RAM.
		if(_ramBeingUsed)
		{
			InventoryControl ctrl = (InventoryControl)Originator.GetComponent(typeof(InventoryControl));
			if(ctrl)
				ctrl.AddRAM(_ramConsumed);
			_ramBeingUsed = false;
			if(_mineItem != null)
				_mineItem.RemoveThisMine(gameObject);
		}
		PhotonNetwork.Destroy(gameObject);
	}


	
	override protected void TryKnockback(Collider other)
	{
		// Pushes away from the mine, tilted upward, with a fixed force of 50 credited to the
		// originator's view.
		Vector3 direction = other.transform.position - transform.position;
		direction.Normalize();
		direction += new Vector3(0.0F, 0.5F, 0.0F);
		direction.Normalize();
		
		other.SendMessage("AddImpact", new ImpactPacket(direction, 50, PhotonViewHelper.GetViewID(Originator)), SendMessageOptions.DontRequireReceiver);
	}
	
	override public string Description()
	{
		return "Proximity Mine";
	}
	
	override public void	OnDrawGizmos()
	{
		// Draws the trigger radius, not the explosion radius.
		if(DrawGizmos)
		{
			Gizmos.DrawSphere(transform.position, _triggerRadius);
		}
	}
}
