/*
 * Drives the game through Play command scripts on one machine: it creates two characters,
 * restarts, checks that both are listed with their Delete buttons, then deletes the second and
 * checks it is gone.
 */
using Xunit;

public class CharactersTests
{
	const string Handle = "type GUIMain/MainPanels/SelectCharacter/CharacterCreator/Handle ";

	static string[] Create(string handle)
	{
		// Each character is made, then Escape and the menu buttons return to the main menu, so the
		// next Create starts from the same place.
		return new[] { "click Single Player", Handle + handle, "click Create", "frames 30", "key Escape", "frames 5",
			"click Main Menu", "click Return to Main Menu", "frames 5" };
	}

	[Fact]
	public void CreatedCharactersAreListedAfterARestartAndOneCanBeDeleted()
	{
		var machine = Play.NewMachine();
		// The "show" comes before any character exists, so that view has no Delete button.
		var first = new System.Collections.Generic.List<string> { "key Space", "click Single Player", "click Create", "show" };
		first.AddRange(Create("Mako"));
		first.AddRange(Create("Zed"));
		var s = Play.Shows(Play.Run(machine, first.ToArray()));
		Assert.Contains("[panel] GUIMain/MainPanels/SelectCharacter", s[0]);
		Assert.DoesNotContain("[button] Delete", s[0]);

		// The prompt in the second view names Zed, so "2:Delete" picks the second Delete button,
		// the one under Zed.
		s = Play.Shows(Play.Run(machine, "key Space", "click Single Player", "show", "click 2:Delete", "show", "click Delete", "show"));
		Assert.Contains("[button] Mako\n  [button] Delete\n  [button] Zed\n  [button] Delete", s[0]);
		Assert.Contains("[panel] GUIMain/PopupPanels/DeleteConfirm\n  Delete this character?\n  Zed", s[1]);
		Assert.Contains("[button] Mako", s[2]);
		Assert.DoesNotContain("Zed", s[2]);
	}
}
