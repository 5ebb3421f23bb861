using Xunit;

public class MetaTests
{
	[Fact]
	public void AnUnlockedAchievementIsToastedKeptAndListedAfterARestartButACheatersIsRefused()
	{
		var machine = Play.NewMachine();
		var first = Play.Run(machine, "key Space", "click Achievements", "show", "click Return",
			"click Multiplayer", "click Quick Create", "type GUIMain/MainPanels/SelectCharacter/CharacterCreator/Handle Neo", "click Create",
			"frames 60", "show", "send Players/Neo SetCheater", "send AchievementManager Achieve Boosh");
		var s = Play.Shows(first);
		Assert.Contains("Locked</color> - Jacking In: Enter the city", s[0]);
		Assert.DoesNotContain("Humble Beginnings", s[0]);
		Assert.Contains("Achievement Unlocked: Jacking In", s[1]);
		Assert.DoesNotContain("Achieved Boosh", first);
		var after = Play.Shows(Play.Run(machine, "key Space", "click Achievements", "show"))[0];
		Assert.Contains("Unlocked</color> - Jacking In", after);
		Assert.Contains("Locked</color> - Boosh", after);
	}

	[Fact]
	public void TheTrackFollowsTheStateAtTheSetMusicVolume()
	{
		var s = Play.Shows(Play.Run(Play.NewMachine(), "key Space", "frames 120", "show",
			"click Options", "type Music 0.4", "click Return", "click Quick Start", "frames 200", "show",
			"send MusicPlayer PlaySharkMusic", "send MusicPlayer PlayGameOverMusic", "frames 30", "show"));
		Assert.Contains("[music] Menu Theme 1\n", s[0] + "\n");
		Assert.Contains("[music] Standard 0.4\n", s[1] + "\n");
		Assert.Contains("[music] Game Over 0.26\n", s[2] + "\n");
	}
}
