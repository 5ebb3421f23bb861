/*
 * Draws a centered "Jacking in..." box on every GUI pass while the game state is Loading.
 */
using UnityEngine;

[System.Serializable]
public class LoadingLevel : MonoBehaviour {
	public LoadingLevel(){
	}
	
	public virtual void OnGUI() {
		if (GameStateMachine.instance.getstate() == GameState.Loading)
			DisplayLoadingScreen();
	}

	public virtual void DisplayLoadingScreen() {
		var vcenter=Screen.height * 0.5f - 15f;
		var hcenter=Screen.width * 0.5f - 50f;
		GUI.Box(new Rect(hcenter, vcenter, 100, 30), "Jacking in...");
	}

}
