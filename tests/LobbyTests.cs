using System.IO;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	[Fact]
	public void ACreatedPrivateRoomIsListedByAnotherRunAndGuardedAndCloudLanIsKept()
	{
		// the first run names a private PVP server with difficulty +3 and enters it
		var machine = Play.NewMachine();
		const string cs = "GUIMain/MainPanels/Multiplayer/CustomServer/", cc = "GUIMain/MainPanels/SelectCharacter/CharacterCreator/";
		// that run goes on elsewhere: its room stays in the file the second run reads
		var rooms = Path.Combine(machine, "photon-rooms.json");
		string kept = null;
		// The first run creates and enters the room; the rooms file is read inside it, while the
		// room exists.
		Play.Run(machine, "key Space", "click Multiplayer", "type " + cs + "ServerName Neon Den", "type " + cs + "Password hunter2", "click PVP",
			"type " + cs + "HackDifficultyIncrease 3", "click Create", "type " + cc + "Handle Zero", "click " + cc + "Create", "frames 30",
			(System.Action)(() => { Assert.Equal("Neon Den", PhotonNetwork.room.name); kept = File.ReadAllText(rooms); }));
		// Written back as it was read during the room's life, whatever the end of that run did to
		// the file.
		File.WriteAllText(rooms, kept);
		Assert.DoesNotContain("hunter2", kept); // the lobby lists the room, not its password

		const string pw = "type GUIMain/PopupPanels/Password/PasswordInput ", join = "click GUIMain/PopupPanels/Password/Join";
		// Shows: the lobby, after a wrong password, after the right one, LAN mode, back at the
		// main panel.
		var output = Play.Run(machine, "key Space", "click Multiplayer", "show", "click Join", pw + "nope", join, "show",
			pw + "hunter2", join, "show", "click Back", "click CloudLAN", "show", "click Back", "show");
		var s = Play.Shows(output);
		// 1/5 is the creator alone in the room.
		Assert.Contains("Neon Den 1/5 <PRIVATE> <color=red>[PVP]</color> <color=cyan>[+3]</color>", s[0]);
		Assert.Contains("PopupPanels/Password", s[1]);
		Assert.Contains("Wrong password", s[1]);
		Assert.Contains("MainPanels/SelectCharacter", s[2]);
		Assert.Contains("Joining this server: Neon Den", output);
		Assert.Contains("LAN Mode", s[3]);
		Assert.DoesNotContain("Neon Den", s[3]);
		Assert.Contains("MainPanels/Main\n", s[4]);
		Assert.Equal("Disconnected", Scenes.DisconnectPopup.ConnectionText.text);
		// LAN mode, chosen in the run before, is still on in a new one.
		Assert.Contains("LAN Mode", Play.Shows(Play.Run(machine, "key Space", "click Multiplayer", "show"))[0]);

		// back on the cloud, a second player joins and plays: its RAM comes back, and the chat greets it and sends its line
		var joined = Play.Run(machine, "key Space", "click Multiplayer", "click CloudLAN", "click Join", pw + "hunter2", join, "type " + cc + "Handle One",
			"click " + cc + "Create", "frames 30", "hold LeftShift", "frames 30", "release LeftShift", "send Leveling Report", "frames 120", "send Leveling Report",
			"key Return", "type GUIMain/Chat/Line/ChatInput glhf", "show");
		var ram = System.Text.RegularExpressions.Regex.Matches(joined, @"\[player\] level.*RAM (\d+)/30");
		// Sprinting takes RAM to 25; 120 frames later it is back at 30.
		Assert.Equal(("25", "30"), (ram[0].Groups[1].Value, ram[1].Groups[1].Value));
		Assert.Contains("One jacked in. The Ice strengthens.\nOne: glhf\n", Play.Shows(joined)[0]);
	}
}
