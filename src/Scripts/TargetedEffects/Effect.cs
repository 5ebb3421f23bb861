/*
 * Base for timed, networked effects. Start parents the object under the scene's temporary-objects
 * root and starts a timer that calls Die after _duration, recording the start time that
 * GetProgress divides by. Subclasses override the hooks: SetEnemy feeds the Setup hook, and
 * isFriendly decides whom the effect may harm.
 */
using UnityScript.Lang;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Effect : Photon.MonoBehaviour
{
	public bool DrawGizmos;
	protected DamagePacket _damage;
	protected float _cooldown;
	protected float _duration;
	protected Color _color;
	protected float _ramConsumed;
	protected float _radius;
	protected Transform Originator;
	protected Transform Enemy;
	protected float _nextEffectTime;
	protected float _startTime;
	public Effect()
	{
		_damage = new DamagePacket(0f, -1);
		_cooldown = 1;
		// Five minutes, unless a subclass sets _duration before base.Start runs.
		_duration = 5 * 60f;
		_color = Color.red;
		_radius = 3;
	}
	public virtual void Start()
	{
		transform.parent = GameObject.Find("Temporary Objects").transform;
		StartCoroutine(WaitThenDie());
	}
	public virtual Color GetColor()
	{
		return _color;
	}
	public virtual Transform GetOriginator()
	{
		return Originator;
	}
	public virtual void SetOriginator(Transform value)
	{
		Originator = value;
	}
	public virtual void SetEnemy(Transform value)
	{
		Enemy = value;
		Setup();
	}
	public virtual float GetProgress()
	{
		// Elapsed share of the life; for example, 0.375 s into a 0.75 s effect gives 0.5.
		return (Time.time - _startTime) / _duration;
	}
	public virtual void TakeDamage(DamagePacket packet)
	{
	}
	protected virtual IEnumerator WaitThenDie()
	{
		_startTime = Time.time;
		yield return new WaitForSeconds(_duration);
		Die();
	}
	protected virtual bool isFriendly(Transform other)
	{
		// Non-owners, and effects with no originator (-1), treat everyone as friendly, so only the
		// owner's attributed effects pick targets.
		if (!photonView.isMine)
		{
			return true;
		}
		if (_damage.Originator != -1)
		{
			return FactionManager.instance.isFriendly(other, _damage);
		}
		return true;
	}
	protected virtual void Setup()
	{
	}
	public virtual void Die()
	{
		UnityEngine.Object.Destroy(gameObject);
	}
	public virtual string Description()
	{
		return string.Empty;
	}
	// Bases for effects that lie in wait and go off (mines); a plain effect just lasts its duration
	public virtual void Awake() { }
	public virtual void FixedUpdate() { }
	public virtual void CheckTrigger() { }
	protected virtual IEnumerator WaitThenExplode() { yield return new WaitForSeconds(_duration); Explode(); }
	public virtual void SetTriggerRadius(float radius) { _radius = radius; }
	/// <summary>
	/// Overwrites damage, color, duration and RAM in one call; it must run before Start for the new
	/// duration to set the timer.
	/// </summary>
	public virtual void SetupMine(DamagePacket damage, Color col, float duration, int ram) { _damage = damage; _color = col; _duration = duration; _ramConsumed = ram; }
	protected virtual void ColorizeCube() { }
	public virtual void SetMineItem(Mine mine) { }
	protected virtual void UpdateSphere() { }
	public virtual void Explode() { Die(); }
	protected virtual void TryKnockback(Collider other) { }
	public virtual void OnDrawGizmos() { }
}
