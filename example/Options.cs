// The main menu's options: the IMGUI OptionsGUI window ("Options"), the uGUI settings panel ("Settings") with its
// prefs-linked widgets, a menu camera the camera options apply to, and the key-binding rows with the controller helpers.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	// The actions the key-binding screen lists (BlackIceCharacterActions' names).
	static readonly string[] BoundActions = { "Confirm", "Confirm And Exit", "Back", "Menu", "Inventory", "Talents", "Achievements",
		"Compare", "Tab Left", "Tab Right", "Menu Up", "Menu Down", "Menu Left", "Menu Right" };

	static partial void MenuOptions()
	{
		// The IMGUI options window sits on the same object as MainMenuGameStateMachine and
		// AboutGUI, which MainMenu stores in MenuState before it calls this part.
		Add<OptionsGUI>(MenuState);

		// The menu camera: a rig like the player's (audio on the parent, the camera scripts on the child), with no network view.
		var rig = Obj("MenuCamera", null, typeof(AudioSource));
		// The camera child carries Camera, SoundManager and Vignetting, while its parent carries
		// only the AudioSource.
		var cam = Obj("Main Camera", rig.transform, typeof(Camera), typeof(SoundManager), typeof(Vignetting));
		cam.tag = "MainCamera";
		// CameraOptions goes on the camera object itself, beside the Camera it is meant to adjust.
		Add<CameraOptions>(cam);
		// This finds the EventSystem object that MainMenu creates before it calls this part, so
		// this part has to run after it.
		var events = GameObject.Find("EventSystem");
		Add<DisableMouseForControllerMode>(events);

		var m = Selector.MainMenu.transform;
		// sp is the slot just after Multiplayer. If Multiplayer sits at sibling index 3, sp is 4:
		// Options moves to 4, Settings to 5, and the buttons after them shift down by two.
		var sp = m.Find("Multiplayer").GetSiblingIndex() + 1;
		// Options goes through the menu's game state machine, while Settings below opens a uGUI
		// panel through MainPanels.
		Button(m, "Options", () => MainMenuGameStateMachine.instance.setState(MainMenuGameState.Options)).transform.SetSiblingIndex(sp);

		// the settings panel
		var panel = Panel("Settings", Selector.MainPanels.transform);
		// This placement has to come after Options has taken sp, so that Settings ends up right
		// behind it.
		Button(m, "Settings", () => Selector.MainPanels.OpenPanel(panel)).transform.SetSiblingIndex(sp + 1);
		var p = panel.transform;
		// The panel's OptionsUGUI supplies ReturnToRunning, which the Back button below calls.
		var options = Add<OptionsUGUI>(p.gameObject);
		Label(p, "Title", "Settings");

		// The world's Options panel builds the same rows, so both panels show identical widget
		// names.
		SettingsRows(p);
		Button(p, "Back", options.ReturnToRunning);

		// KeyBindingRows reads Selector.KeyBindings, _tabs and _keyboardTab, which MainMenu has
		// already filled by this point.
		KeyBindingRows();
	}

	/// The settings' rows, in the menu's Settings panel and the world's Options panel.
	static void SettingsRows(Transform p)
	{
		// Each cycling row is an empty RectTransform holding the script, a caption, a Value text
		// that the script rewrites, and the step buttons.
		var quality = Add<SetQuality>(Obj("Quality", p, typeof(RectTransform)));
		Label(quality.transform, "Label", "Quality");
		quality.ListText = Label(quality.transform, "Value", "");
		Button(quality.transform, "Lower Quality", quality.TryDecreaseIndex);
		// SelectFirst is attached only to the Higher Quality button.
		Button(quality.transform, "Higher Quality", quality.TryIncreaseIndex).gameObject.AddComponent<SelectFirst>();

		var resolution = Add<SetResolution>(Obj("Resolution", p, typeof(RectTransform)));
		Label(resolution.transform, "Label", "Resolution");
		resolution.ResolutionText = Label(resolution.transform, "Value", "");
		Button(resolution.transform, "Previous Resolution", resolution.TryDecreaseResolutionIndex);
		Button(resolution.transform, "Next Resolution", resolution.TryIncreaseResolutionIndex);
		Button(resolution.transform, "Apply Resolution", resolution.ApplyResolution);
		// PrefToggle defaults to on, so Windowed Mode shows as ticked until a saved value says
		// otherwise.
		PrefToggle(p, "Windowed Mode", "Windowed Mode");
		// SetVsync is added after PrefToggle's own prefs listener, so on a change the prefs link's
		// listener runs before SetVsync is called.
		var vsync = PrefToggle(p, "Vertical Sync", "VSync");
		var setVsync = Add<SetVSync>(vsync.gameObject);
		setVsync.toggle = vsync;
		vsync.onValueChanged.AddListener(_ => setVsync.SetVsync());

		// The frame rate row is the only PrefSlider here stored as Int. Its range is 10 to 240.
		var framerate = PrefSlider(p, "Max Frame Rate", "Target Framerate", 10, 240, 1, ValueType.Int);
		var setFramerate = Add<SetFramerate>(framerate.gameObject);
		framerate.onValueChanged.AddListener(_ => setFramerate.UpdateValue());

		// A single CameraOptionsLink, the one on the FOV slider, serves both the field of view and
		// the view distance sliders.
		var fov = PrefSlider(p, "Field of View", "Camera Field Of View", 45, 120, 1, ValueType.Float);
		var fovLink = Add<CameraOptionsLink>(fov.gameObject);
		fov.onValueChanged.AddListener(_ => fovLink.SetCameraOptions());
		var distance = PrefSlider(p, "View Distance", "Camera Far Clip Plane", 100, 2000, 1, ValueType.Float);
		// The view distance slider has no link of its own and reuses fovLink.
		distance.onValueChanged.AddListener(_ => fovLink.SetCameraOptions());

		var reflections = PrefSlider(p, "Reflections", "Reflections", 0, 2, 1, ValueType.Float);
		// Reflections gets a separate ReflectionsValue text watched by ReflectionsLabel, in
		// addition to the numeric label PrefSlider already makes.
		var reflectionsLabel = Add<ReflectionsLabel>(Obj("ReflectionsValue", p, typeof(RectTransform), typeof(Text)));
		reflectionsLabel.slider = reflections;
		reflections.onValueChanged.AddListener(_ => reflectionsLabel.UpdateValue());

		// In this file, only the two volume rows pass a multiplier other than 1 (100), on a 0 to
		// 100 slider.
		foreach (var (label, pref) in new[] { ("Sound Volume", "Sound Volume"), ("Music Volume", "Music Volume") })
		{
			var volume = PrefSlider(p, label, pref, 0, 100, 100, ValueType.Float);
			// Each pass creates its own AudioOptionsLink, and because the foreach variable is per
			// iteration, each lambda calls its own slider's link.
			var audio = Add<AudioOptionsLink>(volume.gameObject);
			volume.onValueChanged.AddListener(_ => audio.SetAudioOptions());
		}

		var mouse = PrefSlider(p, "Mouse Sensitivity X", "Mouse Sensitivity X", 5, 30, 1, ValueType.Float);
		// The sensitivity slider and the invert toggle share one MouseOptionsLink, so a change to
		// either one calls SetMouseOptions.
		var mouseLink = Add<MouseOptionsLink>(mouse.gameObject);
		mouse.onValueChanged.AddListener(_ => mouseLink.SetMouseOptions());
		var invert = PrefToggle(p, "Invert Mouse Vertical", "Invert Mouse Vertical");
		invert.onValueChanged.AddListener(_ => mouseLink.SetMouseOptions());
	}

	/// A slider whose value a UIPlayerPrefsLink keeps in PlayerPrefs, with a label showing its value.
	static Slider PrefSlider(Transform parent, string label, string pref, float min, float max, float multiplier, ValueType type, float? start = null)
	{
		// The caption is named label + " Label". The slider is named after the pref with its
		// spaces removed: "Camera Far Clip Plane" becomes CameraFarClipPlane, which is the name
		// `show` prints and `type` finds.
		Label(parent, label + " Label", label);
		var slider = (Slider)Obj(pref.Replace(" ", ""), parent, typeof(RectTransform), typeof(Slider)).GetComponent(typeof(Slider));
		slider.minValue = min;
		slider.maxValue = max;
		// No call in these files passes start.
		if (start.HasValue) slider.value = start.Value; // shown until a value is saved
		var link = Add<UIPlayerPrefsLink>(slider.gameObject);
		link.PrefsString = pref;
		link.PrefsType = type;
		link.Multiplier = multiplier;
		// The numeric label is a sibling of the slider, named label + " Value", and
		// SliderValueLabel watches the slider.
		var value = Add<SliderValueLabel>(Obj(label + " Value", parent, typeof(RectTransform), typeof(Text)));
		value.SliderToWatch = slider;
		// The prefs link is registered before the label update, and callers attach their own
		// listeners after these two.
		slider.onValueChanged.AddListener(_ => link.UpdateValue());
		slider.onValueChanged.AddListener(_ => value.UpdateSliderLabel());
		return slider;
	}

	/// <summary>
	/// Unlike a slider, a toggle's object is named after its label, not its pref, and its first
	/// child Text holds that label, which Shell matches when clicking.
	/// </summary>
	static Toggle PrefToggle(Transform parent, string label, string pref, bool on = true)
	{
		var go = Obj(label, parent, typeof(RectTransform), typeof(Toggle));
		Label(go.transform, "Label", label);
		var link = Add<UIPlayerPrefsLink>(go);
		link.PrefsString = pref;
		link.PrefsType = ValueType.Bool;
		var toggle = (Toggle)go.GetComponent(typeof(Toggle));
		// isOn is set before the prefs listener is attached, so this default does not pass through
		// link.UpdateValue.
		toggle.isOn = on; // shown until a value is saved
		toggle.onValueChanged.AddListener(_ => link.UpdateValue());
		return toggle;
	}

	// ---- the key-binding rows: one per action on each tab, a reset, and hints that follow the input in use ----
	static void KeyBindingRows()
	{
		// Back is a direct child of the KeyBindings panel. It is looked up before any rows exist,
		// and the rows go under the tabs, so the per-action "Back" rows are never matched here.
		var kb = Selector.KeyBindings.transform;
		var back = (Button)kb.Find("Back").GetComponent(typeof(Button));
		var relabel = Add<RelabelAllKeybindings>(kb.gameObject);
		var reset = Add<ResetKeyBindings>(kb.gameObject);
		var rows = new System.Collections.Generic.List<RebindKey>();
		// The controller tab is found by name under _tabs, and the same lookup is repeated for the
		// tab heads below.
		foreach (var tab in new[] { _keyboardTab, (Animator)_tabs.transform.Find("Controller").GetComponent(typeof(Animator)) })
		{
			// Rows on any tab other than the keyboard tab are marked as controller bindings.
			bool controller = tab != _keyboardTab;
			foreach (var action in BoundActions)
			{
				// With 14 actions on 2 tabs, this builds 28 RebindKey rows, each named after its
				// action.
				var row = Add<RebindKey>(Obj(action, tab.transform, typeof(RectTransform)));
				row.ActionName = action;
				row.IsController = controller;
				row.BackButton = back;
				row.NameText = Label(row.transform, "Name", "");
				// row is declared inside the loop, so each pair of buttons rebinds its own row,
				// with 1 and 2 naming the binding slot.
				var b1 = Button(row.transform, "Binding1", () => row.RebindBinding(1));
				var b2 = Button(row.transform, "Binding2", () => row.RebindBinding(2));
				// These are the "Text" children that Button creates for its caption.
				row.Binding1Text = (Text)b1.transform.Find("Text").GetComponent(typeof(Text));
				row.Binding2Text = (Text)b2.transform.Find("Text").GetComponent(typeof(Text));
				// Keyboard keys can't be given from a controller.
				if (!controller)
					foreach (var b in new[] { b1, b2 }) Add<DisableButtonForController>(b.gameObject).disableThisButton = b;
				// Keyboard rows are added first, so relabel.keys lists the 14 keyboard rows before
				// the 14 controller rows.
				rows.Add(row);
			}
		}
		relabel.keys = rows.ToArray();

		// Tab headers coloured by the tab in use.
		var heads = Obj("TabHeads", kb, typeof(RectTransform));
		// Index 1 puts the tab heads just after the panel's Title, which was the first child
		// created.
		heads.transform.SetSiblingIndex(1);
		var keyHead = Add<SetColorIfClicked>(Button(heads.transform, "Keyboard").gameObject);
		var padHead = Add<SetColorIfClicked>(Button(heads.transform, "Controller").gameObject);
		// Each tuple pairs a head with the other head and with its tab, so a click opens that tab,
		// colours itself cyan and the other head white.
		foreach (var (head, other, tab) in new[] { (keyHead, padHead, _keyboardTab), (padHead, keyHead, (Animator)_tabs.transform.Find("Controller").GetComponent(typeof(Animator))) })
		{
			head.ActiveColor = Color.cyan;
			head.InactiveColor = Color.white;
			((Button)head.GetComponent(typeof(Button))).onClick.AddListener(() => { _tabs.OpenPanel(tab); head.SetActiveColor(); other.SetInactiveColor(); });
		}

		var hint = Add<EnableChildOnControlType>(Obj("Hint", kb, typeof(RectTransform)));
		hint.EnableOnKeyboard = Label(hint.transform, "KeyboardHint", "Click a binding, then press the new key (Escape cancels)").gameObject;
		hint.EnableOnController = Label(hint.transform, "ControllerHint", "Select a binding, then press the new button (Start cancels)").gameObject;
		// The controller hint starts hidden, so the keyboard hint is the one shown at first.
		hint.EnableOnController.SetActive(false);
		hint.FirstSelectedOnController = back.gameObject;
		// Button adds listeners in the order given, so the bindings are reset before the rows are
		// relabelled to show the defaults.
		var resetButton = Button(kb, "Reset To Defaults", reset.ResetAllBindings, relabel.RelabelAllKeys);
		// The button takes Back's current index, which pushes Back down one slot and leaves Reset
		// just before it.
		resetButton.transform.SetSiblingIndex(back.transform.GetSiblingIndex());

		// Typing needs a keyboard: the password field can't be edited in controller mode.
		Add<SelectElseIfController>(Selector.Password.transform.Find("PasswordInput").gameObject);
	}
}
