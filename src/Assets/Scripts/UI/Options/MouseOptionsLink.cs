/*
 * Applies mouse options through the current player's MouseOptions component, and returns silently
 * when there is no game or player.
 */
using UnityEngine;

public class MouseOptionsLink : MonoBehaviour
{
	public  void  SetMouseOptions (){
		if (!GameStateMachine.instance)
			return;
		if (!GameStateMachine.instance.GetPlayer())
			return;
		MouseOptions MO = (MouseOptions) GameStateMachine.instance.GetPlayer().GetComponent(typeof(MouseOptions));
		if (MO)
			MO.ApplyMouseOptions();
		else
			Debug.Log("Couldn't find Mouse options");
	}
}
