using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MetaTests
{
	[Fact]
	public void AnAchievementUnlockedInPlayIsToastedAndListedAfterARestartButAGodModeCheatersIsRefused()
	{
		var machine = Play.NewMachine();
		// first[0] is the achievements list before any play, first[1] the city after entering it.
		var first = Play.Shows(Play.Run(machine, "key Space", "click Achievements", "show", "click Return",
			"click Multiplayer", "click Quick Create", "type GUIMain/MainPanels/SelectCharacter/CharacterCreator/Handle Neo", "click Create",
			"frames 60", "show"));
		Assert.Contains("Locked</color> - Jacking In: Enter the city", first[0]);
		Assert.DoesNotContain("Humble Beginnings", first[0]);
		Assert.Contains("Achievement Unlocked: Jacking In", first[1]);
		// God Mode (offline only) makes the character a cheater, whose unlocks are refused
		var again = Play.Run(machine, "key Space", "click Options", "click God Mode (Invulnerability)", "click Return", "click Quick Start",
			"frames 60", "send AchievementManager Achieve Boosh", "key J", "frames 2", "show", "key J", "frames 2", "show",
			"frames 15", "key J", "frames 2", "show", "key Escape", "frames 2", "show");
		// Shows: the list J opened, after J again, after J once more 15 frames later, then after
		// Escape.
		var s = Play.Shows(again);
		// Checked on the whole output: the refused unlock must not be logged anywhere.
		Assert.DoesNotContain("Achieved Boosh", again);
		Assert.Contains("Unlocked</color> - Jacking In", s[0]);
		Assert.Contains("Locked</color> - Boosh", s[0]);
		Assert.Contains("[world] Running: ", s[1]); // J closes the list it opened
		Assert.DoesNotContain("[panel]", s[1]);
		Assert.Contains("[panel] GUIMain/Achievements", s[2]);
		Assert.Contains("[world] Running: ", s[3]);
		Assert.DoesNotContain("[panel]", s[3]);
	}

	[Fact]
	public void TheTrackFollowsTheStateAtTheSetMusicVolumeAndSoundsPlayAtTheSoundVolume()
	{
		var s = Play.Shows(Play.Seeded(Play.NewMachine(), "key Space", "click Options", "type Music 0.4", "type Sound 0.5", "click Return", "frames 120", "show", // set while the track fades in
			"click Options", "click Skip Tutorial", "click Return", "click Quick Start", "frames 260", "show", // the jacking-in track fades out, then this in
			"hold D", "frames 20", "release D", "hold W", "frames 200", "release W", "show", "key Q", "show",
			"frames 1200", "show", "click Continue", "frames 260", "show", "send Debug Give Jetpack:Space", "hold Space", "frames 5"));
		// A newline is appended so a track line that ends the show still matches with its trailing
		// \n.
		Assert.Contains("[music] Menu Theme 0.4\n", s[0] + "\n");
		Assert.Contains("[music] Standard 0.4\n", s[1] + "\n");
		Assert.Matches("\\[sound\\] Footstep\\d 0.5\n", s[2] + "\n"); // the body's footsteps while walking
		Assert.Contains("[music] Hack ", s[3]);
		Assert.Contains("[world] GameOver: ", s[4]); // the crawlers the hack called flatlined the player
		// Game Over plays at 0.26, not at the 0.4 that was set.
		Assert.Contains("[music] Game Over 0.26\n", s[4] + "\n");
		Assert.Contains("[music] Standard 0.4\n", s[5] + "\n");
		// the player's sounds (the icebreaker's, the hints') play on the head at the sound volume
		var head = (AudioSource)typeof(SoundManager).GetField("_playerAudio", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		Assert.Equal("Head", head.name);
		Assert.Equal(0.5f, head.lastOneShotVolume, 3);
		Assert.InRange(head.pitch, 1.25f, 1.5f); // the jetpack's sound keeps its pitch while it plays: a one-shot plays at its source's pitch
	}

	[Fact]
	public void TheSharkHuntingThePlayerHasItsOwnTrackUntilItIsGone()
	{
		// After Debug Kill 20 and 150 frames, the shark's track gives way to Standard.
		var s = Play.Shows(Play.Run(Play.NewMachine(), Play.City.Concat(new[] { "send Debug Spawn Shark:8", "frames 150", "show", "send Debug Kill 20", "frames 150", "show" }).ToArray()));
		Assert.Contains("[enemy] TF-147/J S.H.A.R.K. health", s[0]);
		Assert.Contains("[music] Shark ", s[0]);
		Assert.Contains("[music] Standard ", s[1]);
	}
}
