// Achievements and music: the persistent AchievementManager (names and descriptions by AchievementIndex) and
// the main menu's "Achievements" button, which opens the IMGUI AchievementsGUI; in the world, the player's sound (SoundManager
// on the camera, its AudioSource on the head; the body's footsteps), the one-shot sound prefab and Finality's roof trigger.
using UnityEngine;

public static partial class Scenes
{
	// "Name|Description", in AchievementIndex order.
	static readonly string[] AchievementTexts =
	{
		"Boosh|Hit 10 enemies with one mine", "Corporate Ladder|Reach the top of the corporate tower",
		"Corporate Warfare|Have an enemy killed by another enemy", "Edgerunner|Finish a hack while paused",
		"Fin|Finish the game", "Fin Fin|Finish the game at loot level 650", "Flatline|Finish a hack under 5% health",
		"Deeply Violated x50|Hack a level 5 server", "Deeply Violated x100|Hack a level 10 server",
		"Deeply Violated x250|Hack a level 25 server", "Deeply Violated x400|Hack a level 40 server",
		"Deeply Violated x750|Hack a level 75 server", "Deeply Violated x1000|Hack a level 100 server",
		"Deeply Violated x2000|Hack a level 200 server", "Deeply Violated x3000|Hack a level 300 server",
		"Deeply Violated x4000|Hack a level 400 server", "Deeply Violated x5000|Hack a level 500 server",
		"Humble Beginnings|Solve the sliding puzzle", "Impossible|Reach over 9000 DPS",
		"Jacking In|Enter the city", "Jumping the Shark|Escape a shark", "Millionaire|Hold a million credits",
		"PayPal|Buy something", "Pipelining|Hack 5 servers at once", "Punchthrough|Hit 7 targets with one railgun shot",
		"SCRED|Find the secret", "Script Kiddie|Hack a server", "Shocking|EMP 25 enemies at once",
		"Smash the State|Destroy a store", "Spam|Destroy a swarm server", "Total Dominance|Hack every server",
		"Unique|Find a unique item",
	};

	/// <summary>
	/// Builds the achievement object and fills its name and description arrays from
	/// AchievementTexts, returning it for the caller to keep; the three arrays are sized to the
	/// text count, so index i in each refers to the same achievement.
	/// </summary>
	static GameObject MetaPersistent()
	{
		var go = Obj("AchievementManager", null, typeof(AchievementSaveManager), typeof(AchievementManager));
		var am = (AchievementManager)go.GetComponent(typeof(AchievementManager));
		int n = AchievementTexts.Length;
		am.AchievementNames = new string[n];
		am.AchievementDescriptions = new string[n];
		am.AchievementIcons = new Texture2D[n];
		// Each entry must contain a '|', or t[1] does not exist and the indexing throws; for
		// example "Fin|Finish the game" gives the name "Fin" and the description "Finish the
		// game".
		for (int i = 0; i < n; i++)
		{
			var t = AchievementTexts[i].Split('|');
			am.AchievementNames[i] = t[0];
			am.AchievementDescriptions[i] = t[1];
		}
		return go;
	}

	static partial void MenuMeta()
	{
		// The IMGUI achievements screen sits on the menu's state object, and the button below only
		// switches the menu state to Achievements.
		Add<AchievementsGUI>(MenuState);
		Button(Selector.MainMenu.transform, "Achievements", () => MainMenuGameStateMachine.instance.setState(MainMenuGameState.Achievements));
	}

	static partial void WorldMeta()
	{
		// Everything here edits the registered Player prefab, so every player spawned from it
		// carries these components; Transform.Find returns null if "Head" or "Main Camera" is
		// missing, and the next calls would then throw.
		var head = Host.GetPrefab("Player").transform.Find("Head");
		head.gameObject.AddComponent(typeof(AudioSource));
		head.Find("Main Camera").gameObject.AddComponent(typeof(SoundManager));
		// head.parent is the prefab's root, so "Graphics" is looked up as a sibling of Head rather
		// than inside it.
		var body = head.parent.Find("Graphics").gameObject; // the body, whose walk sends OnFootstep
		body.AddComponent(typeof(AudioSource));
		Add<FootstepHandler>(body).FootStepSounds = new[] { new AudioClip("Footstep1", 0.3f), new AudioClip("Footstep2", 0.3f) };
		var oneShot = Prefab("OneShotAudio", typeof(AudioSource), typeof(DestroyWhenStopPlaying));
		((PrefabContainer)GameObject.Find("PrefabContainer").GetComponent(typeof(PrefabContainer))).OneShotAudio = oneShot;
		// The EndBuilding prefab needs an "AchievementTrigger" child; without it Find returns null
		// and AddComponent throws.
		Host.GetPrefab("EndBuilding").transform.Find("AchievementTrigger").gameObject.AddComponent(typeof(AchievementTriggerZone));
	}
}
