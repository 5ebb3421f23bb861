/*
 * Draws the About window as an immediate-mode Unity GUI, but only while the main-menu state
 * machine reports its About state. Each OnGUI pass checks that state, sets the skin, and lays out
 * a draggable window whose contents come from AboutWindow. Buttons in the window open external
 * links through OpenURL. Return sends the main menu back to Main and puts the game state machine
 * back into its running state.
 */
using UnityEngine;

[System.Serializable]
public class AboutGUI : MonoBehaviour {
	public GUISkin skin;
	
	private int WINDOW_ID;
	/// <summary>
	/// Carries the window position between frames, because GUILayout.Window returns the moved or
	/// resized rect each call.
	/// </summary>
	private Rect windowRect;
	
	public AboutGUI() {
		WINDOW_ID = 1;
		// Centres a 500-wide box from the screen size at construction time, so on 1280x720 x = 640
		// - 250 = 390 and y = 360 - 200 = 160. The height of 100 only acts as a minimum, since
		// layout grows the window to fit its contents.
		windowRect = new Rect((Screen.width * 0.5f) - 250,(Screen.height * 0.5f) - 200,500,100 );	
	}
	
	public virtual void OnGUI() {		
		var show = false;
		// With no state machine instance, show stays false and nothing is drawn.
		if (MainMenuGameStateMachine.instance) {	
			show = show || (MainMenuGameStateMachine.instance.getstate() == MainMenuGameState.About);
		}
		if (show) {
			// The skin is fetched at most once and then cached in the field for later frames.
			if (!skin && PrefabContainer.instance) 
				skin = PrefabContainer.instance.getSolidSkin();
			if (skin)
				GUI.skin = skin;
			// Clamping each frame and storing the result back keeps a dragged window from leaving
			// the screen.
			windowRect = GUIHelper.ClampToScreen(GUILayout.Window(WINDOW_ID,windowRect,AboutWindow,"About"));
		}
	}
	
	public virtual void AboutWindow (int id) {
		GUI.backgroundColor=Color.cyan;
		GUI.depth=6;
		GUILayout.Label("Black Ice is an indie game made by Galvilin Hollis in his free time after his day job.  He would like to thank his wife for being so patient while he codes.");
		GUILayout.Space(12);
		GUILayout.BeginHorizontal();
		GUILayout.Label("Need more info?");
		if (GUILayout.Button("Click Here"))
			OpenURL.open("http://www.ixtevio.com/wiki");
		GUILayout.Label("to visit the Black Ice Wiki!");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();	
		GUILayout.Space(12);
		GUILayout.BeginHorizontal();
		GUILayout.Label("Original Soundtrack by ");
		if (GUILayout.Button("Neon Drift"))
			OpenURL.open("http://neondrift.example/");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();	
		GUILayout.BeginHorizontal();
		GUILayout.Label("Many models by ");
		if (GUILayout.Button("Evan Marsh"))
			OpenURL.open("http://evanmarsh.example/");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();		
		GUILayout.BeginHorizontal();
		GUILayout.Label("Intro video created by ");
		if (GUILayout.Button("Jonah Reeve"))
			OpenURL.open("http://jonahreeve.example");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();		
		GUILayout.Space(12);
		GUILayout.Label("Black Ice uses a few pieces of third part components, whose developers deserve much credit.  Many of these are packages from the Unity Asset Store.");
		GUILayout.Label("Scorpion model by Dale Porter");
		GUILayout.Label("Unity Serializer - whydoidoit.com");
		GUILayout.Label("8 Bit Retro Rampage - Red Button Audio");
		GUILayout.Label("8 Bit Sounds - Electrodynamics");
		GUILayout.Label("Pseudo Spider - Gargore");
		GUILayout.Label("Crosshairs - fluxord");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Neuropol x - ");
		if (GUILayout.Button("Typodermic"))
			OpenURL.open("http://typodermicfonts.com/");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();	
		GUILayout.Label("Rebel Probe - Tiger Shark Studios");
		GUILayout.BeginHorizontal();
		GUILayout.Label("MeshMerger - ");
		if (GUILayout.Button("Human Powered Games"))
			OpenURL.open("http://humanpoweredgames.com/");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();	
		GUILayout.Space(12);
		GUILayout.Label("I'd love to hear your feedback - you can contact me through the following:");

		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (GUILayout.Button("Black Ice on Twitter"))
				OpenURL.open("https://social.example/BlackIceTheGame");
			if (GUILayout.Button("Black Ice on Steam"))
					OpenURL.open("http://store.steampowered.com/app/STEAM_APP_ID");
			if (GUILayout.Button("Black Ice Wiki"))
				OpenURL.open("http://wiki.ixtevio.com");
			if (GUILayout.Button("Email the Developer"))
				OpenURL.open("mailto:galvilin@ixtevio.com");
		GUILayout.EndHorizontal();
		GUILayout.Space(12);
		// The popup-blocker note appears only on web player platforms.
		if (Application.platform == RuntimePlatform.WindowsWebPlayer ||  Application.platform == RuntimePlatform.OSXWebPlayer )
			GUILayout.Label("These links may be blocked by your popup blocker. You can trust me! I'm not really a hacker.");
		if (GUILayout.Button("Return")) {
			// Each state machine is guarded separately because either one may be absent from the
			// scene.
			if (MainMenuGameStateMachine.instance)
				MainMenuGameStateMachine.instance.setState(MainMenuGameState.Main);			
			if (GameStateMachine.instance)
				GameStateMachine.instance.setstate_running();
		}
		// The 100000 width makes the top 20 pixels draggable however wide the window grows.
		GUI.DragWindow(new Rect(0,0,100000,20));
	}
}
