/*
 * Settings chosen in the main menu's Options and Settings windows are checked after a fresh run on
 * the same machine, both in the windows' labels and in the live engine values. In-game Options
 * must show the same rows and act on the camera and mouse. A keyboard rebind must survive a
 * restart, while Escape cancels a capture and Reset restores the defaults.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class OptionsTests
{
	/// <summary>
	/// Reads a private field through reflection: pass null for a static field, or the owning object
	/// for an instance field. The value is unboxed as float, so a field of any other type throws.
	/// </summary>
	static float Field(System.Type t, string name, object o = null)
	{
		return (float)t.GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(o);
	}

	[Fact]
	public void OptionsSetInBothWindowsAreAppliedAgainAfterARestart()
	{
		var machine = Play.NewMachine();
		Play.Run(machine, "key Space", "click Options", "click Vertical Sync", "type Sound 0.5", "click Windowed Mode",
			"click Set Screen Resolution", "click 1280x720", "click Return",
			"click Settings", "click Lower Quality", "type TargetFramerate 90", "type CameraFieldOfView 70", "type MusicVolume 60", "click Back");
		// This second run only reads what the first one saved; the engine checks below also run
		// after it.
		var s = Play.Shows(Play.Run(machine, "key Space", "click Settings", "show", "click Back", "click Options", "show"));
		Assert.Contains("Beautiful\n", s[0]);
		Assert.Contains("1280x720\n", s[0]);
		Assert.Contains("[slider CameraFieldOfView] 70\n", s[0]);
		Assert.Contains("[slider MusicVolume] 60\n", s[0]);
		Assert.Contains("Max Frame Rate: 90\n", s[1]);
		Assert.Contains("Sound Volume: 50\n", s[1]);
		Assert.Equal(4, QualitySettings.GetQualityLevel());
		Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
		Assert.Equal((90, 0), (Application.targetFrameRate, QualitySettings.vSyncCount));
		Assert.Equal(70f, Camera.main.fieldOfView);
		Assert.Equal(0.5f, Field(typeof(SoundManager), "_soundVolume"));
		// The music slider's 60 is stored as 0.6, compared to three decimal places.
		Assert.Equal(0.6f, Field(typeof(MusicPlayer), "_musicVolume", Object.FindObjectOfType(typeof(MusicPlayer))), 3);

		// in a game, the escape menu's Options has the same rows, and they act on the player's camera and mouse
		var w = Play.Shows(Play.Run(machine, "key Space", "click Quick Start", "frames 30", "key Escape", "click Options", "show",
			"type CameraFieldOfView 95", "type MouseSensitivityX 20", "click Back"));
		// The in-game window starts from the values the menu saved.
		Assert.Contains("[slider CameraFieldOfView] 70\n", w[0]);
		Assert.Contains("[slider MusicVolume] 60\n", w[0]);
		Assert.Equal(95f, Camera.main.fieldOfView);
		Assert.Equal(20f, ((MouseLook)((Component)Object.FindObjectOfType(typeof(MouseOptions))).GetComponent(typeof(MouseLook))).sensitivityX);
		// the sound volume reaches the player's sounds: a footstep
		var f = Play.Shows(Play.Run(machine, Play.City.Concat(new[] { "hold W", "frames 30", "release W", "show" }).ToArray()));
		Assert.Matches("\\[sound\\] Footstep\\d 0.5\n", f[0] + "\n");
	}

	[Fact]
	public void ARebindDrivesTheActionAfterARestartEscapeCancelsResetRestoresAndAControllerSwitchesModes()
	{
		var machine = Play.NewMachine();
		// Y is bound to Tab Right, then the capture started for Tab Left is cancelled with Escape,
		// which leaves that binding empty.
		Play.Run(machine, "key Space", "click Key Bindings", "click Keyboard/Tab Right/Binding1", "key Y",
			"click Keyboard/Tab Left/Binding1", "key Escape");
		// After the restart, R no longer switches tabs because its binding moved to Y, and Y now
		// switches to the Controller tab.
		var s = Play.Shows(Play.Run(machine, "key Space", "click Key Bindings", "key R", "show", "key Y", "show",
			"pad Action3", "click Keyboard", "show", "key DownArrow", "show", "click Reset To Defaults", "show", "click Controller", "key R", "show"));
		Assert.Contains("Tabs/Keyboard", s[0]);
		Assert.Contains("Tab Right\n  [button] Y\n", s[0]);
		Assert.Contains("Tab Left\n  [button] \n", s[0]);
		Assert.DoesNotContain("Escape cancels", s[2]);
		Assert.Contains("Tab Right\n  [button off] Y\n", s[2]);
		Assert.Contains("Tabs/Controller", s[1]);
		Assert.Contains("Escape cancels", s[3]);
		Assert.Contains("Tab Right\n  [button] Y\n", s[3]);
		// Reset to Defaults puts Q and R back on the two tab actions.
		Assert.Contains("Tab Left\n  [button] Q\n", s[4]);
		Assert.Contains("Tab Right\n  [button] R\n", s[4]);
		Assert.Contains("Tabs/Keyboard", s[5]);
	}
}
