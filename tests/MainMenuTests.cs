/*
 * The menu is run from intro to quit in a single session, and the checks confirm that each panel
 * opens and that Back or Return brings back the main panel. They also confirm that R switches the
 * key-binding tab and that the About link is written to the output as an OpenURL line.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests
{
	[Fact]
	public void IntroSkipsToTheMenuWhosePanelsOpenAndCloseAndQuitEnds()
	{
		var output = Play.Run(Play.NewMachine(),
			"show", "key Space", "show",
			"click Multiplayer", "show", "click Back", "show",
			"click Key Bindings", "show", "key R", "show", "click Back",
			"click About", "show", "click Neon Drift", "click Return", "show",
			"click Full Version", "show", "click Back", "click Quit", "show");
		var s = Play.Shows(output);
		// The script has ten show steps, but only nine dumps come back because the run stops at
		// Quit, as the EndsWith check confirms.
		Assert.Equal(9, s.Length);
		Assert.DoesNotContain("[panel]", s[0]);
		Assert.Contains("[panel] GUIMain/MainPanels/Main\n", s[1]);
		Assert.Contains("[button] Single Player", s[1]);
		Assert.Contains("[panel] GUIMain/MainPanels/Multiplayer", s[2]);
		Assert.DoesNotContain("MainPanels/Main\n", s[2]);
		Assert.Contains("[panel] GUIMain/MainPanels/Main\n", s[3]);
		Assert.Contains("KeyBindings/Tabs/Keyboard", s[4]);
		Assert.Contains("KeyBindings/Tabs/Controller", s[5]);
		Assert.DoesNotContain("Tabs/Keyboard", s[5]);
		Assert.Contains("[window] About", s[6]);
		Assert.Contains("OpenURL: http://neondrift.example/", output);
		Assert.DoesNotContain("[window] About", s[7]);
		Assert.Contains("MainPanels/FullVersion", s[8]);
		Assert.True(Host.QuitRequested);
		Assert.EndsWith("> click Quit", output.TrimEnd());
	}
}
