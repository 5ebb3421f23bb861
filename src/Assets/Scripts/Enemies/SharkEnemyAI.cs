using UnityEngine;
using System;

// The shark that guards Finality: GameStateMachine.ResetShark finds it by its name, and the music is the shark's
// while it hunts the local player (MusicPlayer.PlaySharkMusic and StopPlayingSharkMusic).
[Serializable]
public class SharkEnemyAI : EnemyAI 
{
	private bool _huntingMe;

	override public void Awake()
	{
		base.Awake();
		gameObject.name = "TF-147/J S.H.A.R.K.";
	}

	override public void SetState(EnemyState newState)
	{
		base.SetState(newState);
		// The base state change always happens. The music part is skipped, and _huntingMe left as
		// it was, while either singleton is missing.
		if (!MusicPlayer.instance || !GameStateMachine.instance)
			return;
		bool hunting = (newState == EnemyState.Aggroed || newState == EnemyState.Attacking) && target && target == GameStateMachine.instance.GetPlayer();
		if (hunting)
			MusicPlayer.instance.PlaySharkMusic();
		else if (_huntingMe)
			MusicPlayer.instance.StopPlayingSharkMusic();
		_huntingMe = hunting;
	}
}
