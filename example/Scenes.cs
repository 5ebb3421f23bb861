// The scenes and prefabs Unity's editor held, built in code: only the objects the scripts look up, with their
// components and inspector references; the art is blank. The UI events a scene binds are added as listeners.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// These are the names Application.LoadLevel uses. The scene "main" is built by World.
	/// </summary>
	public static void Register()
	{
		Host.RegisterScene("Intro", Intro);
		Host.RegisterScene("MainMenu", MainMenu);
		Host.RegisterScene("main", World);
	}

	// The parts each topic adds to a scene (defined in the other files of this folder).
	static partial void MenuCharacters();
	/// <summary>
	/// A partial method that has no implementing part is dropped together with its calls, so a
	/// scene builds even if a topic file is absent.
	/// </summary>
	static partial void MenuOptions();
	static partial void MenuLobby();
	static partial void MenuMeta();
	static partial void WorldScene();
	/// <summary>
	/// A delegate cannot be made from a partial method that has no implementation, so Register is
	/// handed this ordinary wrapper instead of WorldScene.
	/// </summary>
	static void World() { WorldScene(); }

	// The main menu's objects the parts join to.
	public static MainMenuGUISelector Selector;
	/// <summary>
	/// These are assigned at the end of MainMenu, just before the Menu* parts run and read them.
	/// </summary>
	public static MainMenuUGUI Menu;
	public static GameObject MenuState;

	// ---- building blocks ----
	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name, components);
		// SetParent with false keeps the new object's local position, rotation and scale as they
		// are, instead of preserving its world pose.
		if (parent) go.transform.SetParent(parent, false);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }

	public static Animator Panel(string name, Transform parent)
	{
		var go = Obj(name, parent, typeof(RectTransform), typeof(Animator));
		// Panels start inactive and are returned as their Animator, the component that
		// PanelManager and GUISelector open and that Shell.Show checks for an "Open" bool.
		go.SetActive(false);
		return (Animator)go.GetComponent(typeof(Animator));
	}

	public static Text Label(Transform parent, string name, string text)
	{
		var t = (Text)Obj(name, parent, typeof(RectTransform), typeof(Text)).GetComponent(typeof(Text));
		t.text = text;
		return t;
	}

	public static Button Button(Transform parent, string label, params UnityAction[] onClick)
	{
		var go = Obj(label, parent, typeof(RectTransform), typeof(Image), typeof(Button));
		// Every button's caption is a child named "Text", which KeyBindingRows and Shell.Label
		// rely on.
		Label(go.transform, "Text", label);
		var b = (Button)go.GetComponent(typeof(Button));
		// Listeners are added in array order, which matters for buttons given several actions,
		// such as Single Player or Reset To Defaults.
		foreach (var a in onClick) b.onClick.AddListener(a);
		return b;
	}

	public static InputField Field(Transform parent, string name, UnityAction<string> onEndEdit)
	{
		var f = (InputField)Obj(name, parent, typeof(RectTransform), typeof(Image), typeof(InputField)).GetComponent(typeof(InputField));
		// A null onEndEdit means no listener is added, as for the password field, which is read
		// through its Join button instead.
		if (onEndEdit != null) f.onEndEdit.AddListener(onEndEdit);
		return f;
	}

	/// The objects every scene keeps once made (SpawnSceneObjects makes them when missing).
	static GameObject[] _persistent;
	/// <summary>
	/// The objects are built only once and cached, so every scene's SpawnSceneObjects and
	/// TerrainManager receive the same array, and each prefab is registered only once.
	/// </summary>
	static GameObject[] Persistent()
	{
		if (_persistent != null) return _persistent;
		var control = Obj("ControlManager", null, typeof(ControlManager), typeof(InputSwitcher));
		var music = Obj("MusicPlayer", null, typeof(AudioSource), typeof(MusicPlayer));
		var mp = (MusicPlayer)music.GetComponent(typeof(MusicPlayer));
		mp.MenuMusic = new[] { new AudioClip("Menu Theme", 120) };
		mp.JackingInMusic = new[] { new AudioClip("Jacking In", 120) };
		mp.StandardGameMusic = new[] { new AudioClip("Standard", 120) };
		mp.HackMusic = new[] { new AudioClip("Hack", 120) };
		mp.SharkMusic = new[] { new AudioClip("Shark", 120) };
		mp.Klaxons = new[] { new AudioClip("Klaxon", 3) };
		mp.GameOverMusic = new[] { new AudioClip("Game Over", 120) };
		var saves = Obj("PlayerSaveManager", null, typeof(PlayerSaveManager));
		// MetaPersistent comes from another part and is included as the fourth kept object.
		_persistent = new[] { control, music, saves, MetaPersistent() };
		// Each object is registered as a prefab under its own object name, for example
		// ControlManager.
		foreach (var p in _persistent) Host.RegisterPrefab(p.name, p);
		return _persistent;
	}

	static void SceneObjects()
	{
		var spawn = Add<SpawnSceneObjects>(Obj("SceneObjects", null));
		spawn.MainMenuObjectsToInstantiate = Persistent();
	}

	// ---- the intro: a video, skipped by a key ----
	static void Intro()
	{
		// Intro builds SceneObjects first, like the other scenes, so the kept objects can be
		// spawned in it.
		SceneObjects();
		var intro = Obj("Intro", null, typeof(MeshRenderer), typeof(AudioSource));
		((AudioSource)intro.GetComponent(typeof(AudioSource))).clip = new AudioClip("Intro", 10);
		Add<VideoAutoPlay>(intro).movieTexture = new MovieTexture { name = "Intro", duration = 10 };
	}

	// ---- the main menu ----
	static void MainMenu()
	{
		SceneObjects();
		var state = Obj("MainMenuGameState", null, typeof(MainMenuGameStateMachine), typeof(AboutGUI));
		var menu = Add<MainMenuUGUI>(Obj("MainMenuUGUI", null));
		menu.MenuSound = new AudioClip("Click", 0.2f);
		// The EventSystem carries the InControl input module, and MenuOptions later finds it by
		// this exact name.
		Obj("EventSystem", null, typeof(EventSystem), typeof(InControl.InControlInputModule));
		var listener = Obj("AudioListener", null, typeof(AudioSource));
		Obj("SoundManager", listener.transform, typeof(SoundManager));

		var gui = Obj("GUIMain", null, typeof(RectTransform), typeof(Canvas));
		var selector = Add<MainMenuGUISelector>(gui);
		var demo = Add<DemoBranchPanelOpen>(gui);
		selector.MainPanels = Add<PanelManager>(Obj("MainPanels", gui.transform, typeof(RectTransform)));
		selector.LeftPanels = Add<PanelManager>(Obj("LeftPanels", gui.transform, typeof(RectTransform)));
		selector.PopupPanels = Add<PanelManager>(Obj("PopupPanels", gui.transform, typeof(RectTransform)));
		// The demo panel controller shares the selector's main and popup panel managers.
		demo.MainPanelManager = selector.MainPanels;
		demo.PopupPanelManager = selector.PopupPanels;
		var mains = selector.MainPanels.transform;
		var popups = selector.PopupPanels.transform;
		// Both lambdas look up instance only when clicked, not while the scene is being built.
		UnityAction main = () => MainMenuGUISelector.instance.setstate_main();
		UnityAction<MainMenuGameState> window = s => MainMenuGameStateMachine.instance.setState(s);

		// main panel
		selector.MainMenu = Panel("Main", mains);
		var m = selector.MainMenu.transform;
		Label(m, "Title", "BLACK ICE");
		// The multiplayer flag is set before the state changes, because the listeners run in the
		// order given.
		Button(m, "Single Player", () => MainMenuUGUI.instance.SetMultiplayer(false), () => MainMenuGUISelector.instance.setstate_selectcharacter());
		Button(m, "Quick Start", () => MainMenuUGUI.instance.QuickStart());
		Button(m, "Multiplayer", () => MainMenuUGUI.instance.SetMultiplayer(true), () => MainMenuGUISelector.instance.setstate_Multiplayer());
		// Key Bindings also opens the keyboard tab, so one tab is always open when the panel
		// appears.
		Button(m, "Key Bindings", () => MainMenuGUISelector.instance.setstate_keybindings(), OpenFirstTab);
		Button(m, "About", () => window(MainMenuGameState.About));
		Button(m, "Full Version", () => demo.OpenPanel());
		Button(m, "Quit", () => MainMenuUGUI.instance.Quit());

		// select character
		selector.SelectCharacter = Panel("SelectCharacter", mains);
		var sc = selector.SelectCharacter.transform;
		var select = Add<SelectCharacterUGUI>(sc.gameObject);
		select.MainMenuGUI = menu;
		select.TitleText = Label(sc, "Title", "");
		var advanced = Panel("AdvancedOptions", selector.LeftPanels.transform);
		select.AdvancedOptionsButton = Button(sc, "Advanced Options", () => selector.LeftPanels.OpenPanel(advanced)).gameObject;
		// beside it: the city's size in tiles of buildings (TerrainManager's "City Size"), "Infinite" at the top
		Label(advanced.transform, "Title", "City Size");
		var city = (Slider)Obj("CitySize", advanced.transform, typeof(RectTransform), typeof(Slider)).GetComponent(typeof(Slider));
		// The value is set before any listener is attached, so the starting 9 is not written
		// through cityLink.
		city.minValue = 1; city.maxValue = 25; city.value = 9;
		var cityLink = Add<UIPlayerPrefsLink>(city.gameObject);
		cityLink.PrefsString = "City Size";
		cityLink.PrefsType = ValueType.Int;
		var citySize = Add<LabelCitySize>(Label(advanced.transform, "City Size Value", "").gameObject);
		citySize.slider = city;
		city.onValueChanged.AddListener(_ => cityLink.UpdateValue());
		city.onValueChanged.AddListener(_ => citySize.UpdateValue());
		Button(sc, "Back", () => select.GoBack());

		// multiplayer
		selector.Multiplayer = Panel("Multiplayer", mains);
		var mp = selector.Multiplayer.transform;
		Label(mp, "Title", "Multiplayer");

		// key bindings, with a keyboard and a controller tab switched by TabLeft/TabRight
		selector.KeyBindings = Panel("KeyBindings", mains);
		var kb = selector.KeyBindings.transform;
		Label(kb, "Title", "Key Bindings");
		// _tabs and _keyboardTab are kept in statics for OpenFirstTab and for KeyBindingRows.
		_tabs = Add<PanelManager>(Obj("Tabs", kb, typeof(RectTransform)));
		_keyboardTab = Panel("Keyboard", _tabs.transform);
		var controllerTab = Panel("Controller", _tabs.transform);
		Label(_keyboardTab.transform, "Title", "Keyboard and Mouse");
		Label(controllerTab.transform, "Title", "Controller");
		foreach (var (tab, other) in new[] { (_keyboardTab, controllerTab), (controllerTab, _keyboardTab) })
		{
			var tc = Add<TabControllerUGUI>(tab.gameObject);
			// With only two tabs, both TabLeft and TabRight lead to the other tab.
			tc.ScreenToLeft = other;
			tc.ScreenToRight = other;
			tc.ThisPanelManager = _tabs;
		}
		Button(kb, "Back", main);

		// the full version's page and the demo's popup
		demo.FullVersionPanel = Panel("FullVersion", mains);
		Label(demo.FullVersionPanel.transform, "Title", "Thanks for playing the full version of Black Ice!");
		Button(demo.FullVersionPanel.transform, "Back", main);
		demo.DemoVersionPanel = Panel("DemoVersion", popups);
		Label(demo.DemoVersionPanel.transform, "Title", "Get the full version of Black Ice!");
		Button(demo.DemoVersionPanel.transform, "Back", main);

		// popups
		selector.DeleteConfirm = Panel("DeleteConfirm", popups);
		var dc = selector.DeleteConfirm.transform;
		var delete = Add<DeleteConfirmUGUI>(dc.gameObject);
		Label(dc, "Title", "Delete this character?");
		delete.NameText = Label(dc, "Name", "");
		// The save is deleted first, then the character selection is shown again.
		Button(dc, "Delete", () => delete.DeleteSave(), () => MainMenuGUISelector.instance.setstate_selectcharacter());
		Button(dc, "Cancel", () => MainMenuGUISelector.instance.setstate_selectcharacter());

		selector.Password = Panel("Password", popups);
		var pw = selector.Password.transform;
		var check = Add<PasswordCheck>(pw.gameObject);
		Label(pw, "Title", "This server needs a password");
		// The field is given no onEndEdit listener. Join calls Submit, which reads the text from
		// the field.
		check.PasswordInput = Field(pw, "PasswordInput", null);
		check.ErrorText = Label(pw, "Error", "");
		Button(pw, "Join", () => check.Submit());
		Button(pw, "Cancel", () => MainMenuGUISelector.instance.setstate_Multiplayer());

		// The statics are filled only after every panel exists, because the parts called next
		// attach to these panels.
		Selector = selector;
		Menu = menu;
		MenuState = state;
		MenuCharacters();
		MenuOptions();
		MenuLobby();
		MenuMeta();
	}

	static PanelManager _tabs;
	static Animator _keyboardTab;
	/// <summary>
	/// This opens the keyboard tab.
	/// </summary>
	static void OpenFirstTab() { _tabs.OpenPanel(_keyboardTab); }
}
