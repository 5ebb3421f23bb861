/*
 * Tracks the enemy's current move by name and times one event per move. Play sets Current and a
 * deadline, and Update acts once Time.time reaches it. Death is final: Play ignores every later
 * request, and Update has no branch for it. While paused, the deadline moves forward each frame,
 * so the remaining delay is kept.
 */
using UnityEngine;

// Plays an enemy's moves and sends their events: "Attack" at the strike of an attack, "OnFootstep" while walking
[System.Serializable]
public class AnimationHelper : MonoBehaviour
{
	public string Current = "Idle";
	public float AttackHitTime = 0.4f;
	public float StepInterval = 0.35f;
	public float StaggerTime = 0.2f;
	protected bool _paused;
	protected float _eventTime;

	protected virtual void Play(string name, float eventDelay)
	{
		if (Current == "Death")
			return;
		Current = name;
		_eventTime = Time.time + eventDelay;
	}

	public virtual void StopAnimation() { _paused = true; }
	public virtual void ResumeAnimation() { _paused = false; }
	/// <summary>
	/// Idle and Walk never cut an Attack short; Update returns it to Idle after its strike.
	/// </summary>
	public virtual void IdleAnimation() { if (Current != "Attack" && Current != "Idle") Play("Idle", 0); }
	public virtual void WalkAnimation() { if (Current != "Attack" && Current != "Walk") Play("Walk", StepInterval); }
	public virtual void AttackAnimation() { Play("Attack", AttackHitTime); }
	public virtual void TryStaggerAnimation() { if (Current != "Attack") Play("Stagger", StaggerTime); }
	public virtual void DeathAnimation() { Current = "Death"; }

	public virtual void Update()
	{
		if (_paused)
		{
			_eventTime += Time.deltaTime;
			return;
		}
		if (Time.time < _eventTime)
			return;
		if (Current == "Attack")
		{
			Current = "Idle";
			SendMessage("Attack", SendMessageOptions.DontRequireReceiver);
		}
		else if (Current == "Walk")
		{
			// Rearms the deadline, so footsteps repeat every StepInterval for as long as Walk
			// lasts.
			_eventTime = Time.time + StepInterval;
			SendMessage("OnFootstep", SendMessageOptions.DontRequireReceiver);
		}
		else if (Current == "Stagger")
			Current = "Idle";
	}
}
