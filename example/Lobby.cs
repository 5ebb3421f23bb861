// J5: the multiplayer lobby on the Multiplayer panel: Cloud/LAN, a custom or quick server to create, the list of rooms, the disconnect popup.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static DisconnectingPopupUGUI DisconnectPopup;

	static partial void MenuLobby()
	{
		var mp = Selector.Multiplayer.transform;

		// Cloud or LAN (the LAN address fields show in LAN mode); a swap lists the other mode's rooms
		var lanSwap = Button(mp, "CloudLAN");
		var swap = Add<CloudLANSwap>(lanSwap.gameObject);
		swap.ButtonText = (Text)lanSwap.transform.Find("Text").GetComponent(typeof(Text));
		var ip = Field(mp, "LANIP", v => PlayerPrefs.SetString("LAN IP", v));
		var port = Field(mp, "LANPort", v => PlayerPrefs.SetString("LAN Port", v));
		ip.text = PlayerPrefs.GetString("LAN IP", "127.0.0.1");
		port.text = PlayerPrefs.GetString("LAN Port", "5055");
		swap.ObjectsToToggle = new[] { ip.gameObject, port.gameObject };

		Button(mp, "Quick Create", () => MainMenuUGUI.instance.QuickCreateMultiplayerGame(), () => MainMenuUGUI.instance.SetMultiplayer(true), () => MainMenuGUISelector.instance.setstate_selectcharacter());

		// a named server: name, password, PVP, difficulty and size, then the character select
		var custom = Add<CustomServerNameUGUI>(Obj("CustomServer", mp, typeof(RectTransform)));
		var cs = custom.transform;
		var name = Field(cs, "ServerName", null);
		name.onValueChanged.AddListener(custom.UpdateServerName);
		var randomize = Add<RandomizeServerNameText>(name.gameObject);
		Button(cs, "Randomize", randomize.RandomizeServerName);
		Field(cs, "Password", null).onValueChanged.AddListener(custom.UpdateServerPassword);
		var pvp = (Toggle)Obj("PVP", cs, typeof(RectTransform), typeof(Toggle)).GetComponent(typeof(Toggle));
		Label(pvp.transform, "Label", "PVP");
		pvp.isOn = false;
		var difficulty = (Slider)Obj("Difficulty", cs, typeof(RectTransform), typeof(Slider)).GetComponent(typeof(Slider));
		difficulty.maxValue = 10;
		var size = (Slider)Obj("RoomSize", cs, typeof(RectTransform), typeof(Slider)).GetComponent(typeof(Slider));
		size.minValue = 2; size.maxValue = 8; size.value = 5;
		Button(cs, "Create", () =>
		{
			PlayerPrefsX.SetBool("PVP", pvp.isOn);
			PlayerPrefs.SetInt("HackDifficultyIncrease", (int)difficulty.value);
			PlayerPrefs.SetInt("RoomSize", (int)size.value);
		}, () => MainMenuUGUI.instance.SetMultiplayer(true), () => MainMenuGUISelector.instance.setstate_selectcharacter());

		// the rooms, listed again when they change: one row a room (a prefab, so its Join is wired to the copy's script)
		var slot = Obj("ServerSlot", null, typeof(RectTransform));
		var row = Add<ServerSlotUGUI>(slot);
		row.NameText = Label(slot.transform, "Name", "");
		Button(slot.transform, "Join").onClick.AddPersistentListener(row, "JoinServer");
		Host.RegisterPrefab("ServerSlot", slot);
		var servers = Add<ServerSelectUGUI>(Obj("Servers", mp, typeof(RectTransform)));
		servers.ServerSlot = slot;
		lanSwap.onClick.AddListener(swap.Swap);
		lanSwap.onClick.AddListener(servers.Connect);

		// Back leaves the server: the popup shows the connection until it is closed, then the main panel
		var popup = Panel("Disconnecting", Selector.PopupPanels.transform);
		Label(popup.transform, "Title", "Disconnecting");
		DisconnectPopup = Add<DisconnectingPopupUGUI>(popup.gameObject);
		DisconnectPopup.ConnectionText = Label(popup.transform, "State", "");
		var back = (Button)mp.Find("Back").GetComponent(typeof(Button));
		back.onClick.RemoveAllListeners();
		back.onClick.AddListener(() => { Selector.MainPanels.CloseCurrent(); Selector.PopupPanels.OpenPanel(popup); servers.Disconnect(); });
		back.transform.SetAsLastSibling();
	}
}
