/*
 * Draws the achievements list as a draggable window, shown only while the main-menu or in-game
 * state machine is in its achievements state. Each OnGUI pass checks input first. The menu,
 * achievements or jump controls close the window by saving PlayerPrefs and then going to the main
 * menu or resuming play. In game, the talents and inventory controls switch to those screens.
 * Otherwise the window is drawn, and its callback lists entries from AchievementManager and offers
 * a Return button that closes the window the same way.
 */
using System;
using InControl;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class AchievementsGUI : MonoBehaviour
{
	private int ACHIEVEMENTS_WINDOW_ID;
	private Rect achievementsWindowRect;
	public GUISkin skin;
	private bool _demo;
	
	/// <summary>
	/// Set by the most recent Awake and cleared when the application quits.
	/// </summary>
	[NonSerialized]
	public static AchievementsGUI instance;
	
	private Vector2 _achievementScroll;
	
	public AchievementsGUI()
	{
		ACHIEVEMENTS_WINDOW_ID = 2;
		_achievementScroll = Vector2.zero;
	}
	
	static AchievementsGUI()
	{
	}

	public virtual void Awake()
	{
		instance = this;
		// Centres a 500 by 100 window, so on a 1280x720 screen the top-left corner is (390, 160).
		achievementsWindowRect = new Rect(Screen.width*0.5f - 250, Screen.height*0.5f - 200, 500, 100);
	}

	public virtual void OnApplicationQuit()
	{
		instance = null;
	}

	public virtual void OnGUI()
	{
		if (!CanDisplay()) return;
		InputDevice inputDevice = InputManager.ActiveDevice;
		// With no GameStateMachine present, the window is treated as opened from the main menu.
		bool inMainMenu = true;
		if (GameStateMachine.instance)
		{
			inMainMenu = false;
		}
		// Any of these controls closes the window, saving PlayerPrefs before the state change and
		// skipping drawing for this pass.
		if (Input.GetButtonDown("Menu") || inputDevice.GetControl(InputControlType.DPadDown).WasPressed
			|| Input.GetButtonDown("Achievements") || inputDevice.GetControl(InputControlType.DPadRight).WasPressed
			|| Input.GetButtonDown("Jump") || inputDevice.GetControl(InputControlType.RightTrigger).WasPressed)
		{
			PlayerPrefs.Save();
			if (inMainMenu)
			{
				MainMenuGameStateMachine.instance.setState(MainMenuGameState.Main);
			}
			else
			{
				GUISelector.instance.CloseCurrent();
				GameStateMachine.instance.setstate_running();
			}
			return;
		}
		// Talents and inventory shortcuts apply only in game, and each returns before the window
		// is drawn.
		if (!inMainMenu)
		{
			if (Input.GetButtonDown("Talents") || inputDevice.GetControl(InputControlType.DPadUp).WasPressed)
			{
				PlayerPrefs.Save();
				GameStateMachine.instance.setstate_leveling();
				return;
			}
		}
		if (!inMainMenu)
		{
			if (Input.GetButtonDown("Inventory") || inputDevice.GetControl(InputControlType.DPadLeft).WasPressed)
			{
				PlayerPrefs.Save();
				GameStateMachine.instance.setstate_inventory();
				return;
			}
		}
		if (skin)
		{
			GUI.skin = skin;
		}
		// The returned rect carries any drag movement into the next frame, after passing through
		// GUIHelper.ClampToScreen.
		achievementsWindowRect = GUIHelper.ClampToScreen(GUILayout.Window(ACHIEVEMENTS_WINDOW_ID, achievementsWindowRect, new GUI.WindowFunction(this.AchievementsWindow), "Achievements", new GUILayoutOption[0]));
		_demo = PlayerPrefsX.GetBool("Demo", false);
	}

	public virtual bool CanDisplay()
	{
		// True if an existing state machine is in its achievements state, and false when neither
		// exists.
		bool canDisplay = false;
		if (MainMenuGameStateMachine.instance)
		{
			if (!canDisplay)
			{
				canDisplay = MainMenuGameStateMachine.instance.getstate() == MainMenuGameState.Achievements;
			}
		}
		if (GameStateMachine.instance)
		{
			if (!canDisplay)
			{
				canDisplay = GameStateMachine.instance.getstate() == GameState.Achievements;
			}
		}
		return canDisplay;
	}

	public virtual void AchievementsWindow(int id)
	{
		GUI.backgroundColor = Color.cyan;
		GUI.depth = 6;
		AchievementsWindow();
		GUILayout.BeginHorizontal(new GUILayoutOption[0]);
		GUILayout.FlexibleSpace();
		// When Return is not clicked, close the group and let the top 20-pixel strip drag the
		// window.
		if (!GUILayout.Button("Return", new GUILayoutOption[0]))
		{
			GUILayout.EndHorizontal();
			GUI.DragWindow(new Rect(0, 0, 100000, 20));
			return;
		}
		

		PlayerPrefs.Save();
		// Both machines are checked independently, so if both exist, both are switched.
		if (MainMenuGameStateMachine.instance)
		{
			MainMenuGameStateMachine.instance.setState(MainMenuGameState.Main);
		}
		if (GameStateMachine.instance)
		{
			GUISelector.instance.CloseCurrent();
			GameStateMachine.instance.setstate_running();
		}
		GUILayout.EndHorizontal();
		GUI.DragWindow(new Rect(0, 0, 100000, 20));
	}
	public virtual void AchievementsWindow()
	{
		var achievements = AchievementManager.instance.Achievements;
		var names = AchievementManager.instance.AchievementNames;
		var descriptions = AchievementManager.instance.AchievementDescriptions;
		var icons = AchievementManager.instance.AchievementIcons;

		// An empty list only logs, and the window then shows just the Return button.
		if (achievements.Count == 0)
		{
			Debug.Log("Error! No Achievements found!");
		}
		else
		{
			_achievementScroll = GUILayout.BeginScrollView(_achievementScroll, GUILayout.Width(485), GUILayout.Height(400));

			for (int i = 0; i < achievements.Count; i++)
			{
				var achievement = achievements[i];
				var achievementIndex = achievement.index;
				string text = String.Empty;

				// Hidden achievements appear only once they are achieved.
				if (!achievement.achieved && AchievementManager.IsHidden(achievementIndex))
				{
					continue;
				}

				// Rich-text colour tags mark the unlocked or locked status.
				if (achievement.achieved) {
					text = text + "<color=lime>Unlocked</color> - ";
				} else {
					text = text + "<color=magenta>Locked</color> - ";
				}

				// Names and descriptions are looked up by the achievement's own index, not by its
				// list position i.
				text = text + (names[(int)achievementIndex] + ": ");
				text = text + descriptions[(int)achievementIndex];


				GUILayout.Label(text, new GUILayoutOption[0]);
			}

			GUILayout.EndScrollView();
		}
	}

	public virtual void Main()
	{
	}
}
