// The host's hand: one command a line, as a player would give it, read back as the screen shows it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Shell turns text commands into simulated input and prints what is on screen.
/// </summary>
public static class Shell
{
	/// <summary>
	/// All command output and host logs go to this writer.
	/// </summary>
	public static TextWriter Out = Console.Out;

	/// Registers the scenes and prefabs and loads the first scene.
	public static void Boot()
	{
		// Reset comes first. Removing Print before adding it keeps a second Boot from printing
		// every log line twice.
		Host.Reset();
		Host.Logged -= Print;
		Host.Logged += Print;
		Scenes.Register();
		Application.LoadLevel("Intro");
		// A single step runs after loading Intro, so the first scene is built before any command
		// is read.
		Host.Step();
	}

	static void Print(string line) { Out.WriteLine(line); }

	/// Runs one command; false once the game has quit.
	public static bool Run(string line)
	{
		// The line splits at its first space: "axis Mouse X 0.5" gives the command "axis" and the
		// rest "Mouse X 0.5".
		var parts = line.Trim().Split(new[] { ' ' }, 2);
		var cmd = parts[0];
		var rest = parts.Length > 1 ? parts[1].Trim() : "";
		switch (cmd)
		{
			// A comment line needs a space after '#'. "#note" arrives as an unknown command.
			case "": case "#": break;
			// The frame count defaults to 1. int.Parse throws on text that is not a number.
			case "frames": Host.Frames(rest.Length > 0 ? int.Parse(rest) : 1); break;
			// Each input command advances 2 frames so that the game can react before the next
			// command.
			case "key": Host.Press(rest); Host.Frames(2); break;
			case "hold": Host.Hold(rest); Host.Frames(2); break;
			case "release": Host.Release(rest); Host.Frames(2); break;
			case "click": Click(rest); break;
			case "type": Type(rest); break;
			case "send": Send(rest); break;
			case "pad": Pad(rest.Split(' ')); break;
			// The last space separates the axis name from its value, so names may contain spaces:
			// "Mouse X 0.5" sets "Mouse X" to 0.5. The line needs at least one space.
			case "axis": { int sp = rest.LastIndexOf(' '); Host.SetAxis(rest.Substring(0, sp), float.Parse(rest.Substring(sp + 1), System.Globalization.CultureInfo.InvariantCulture)); Host.Frames(2); break; }
			case "show": Show(); break;
			case "quit": Host.Quit(); break;
			default: Out.WriteLine("unknown command: " + cmd); break;
		}
		// This returns false once a quit has been requested, which ends Program's read loop.
		return !Host.QuitRequested;
	}

	/// "N:LABEL" picks the Nth of several buttons with that label, in the order `show` lists them.
	static void Click(string target)
	{
		// "2:Back" selects the second shown button labelled Back. A failed TryParse writes 0 to
		// nth, so the else branch puts it back to 1.
		int nth = 1, colon = target.IndexOf(':');
		if (colon > 0 && int.TryParse(target.Substring(0, colon), out nth)) target = target.Substring(colon + 1);
		else nth = 1;
		// Since && binds tighter than ||, the path is used when the target contains a slash, or
		// when it is a first pick that matches no shown button's label.
		var byPath = target.Contains("/") || nth == 1 && !Shown<Button>().Any(b => Label(b.transform) == target) ? Find(target) : null;
		var button = byPath?.GetComponent(typeof(Button)) as Button
			?? Shown<Button>().Where(b => Label(b.transform) == target).Skip(nth - 1).FirstOrDefault();
		if (button)
		{
			// A button that refuses the press is reported, and frames still advance.
			if (!button.HostPress()) Out.WriteLine("not clickable: " + target);
			Host.Frames(2);
			return;
		}
		// If no button matches, a toggle is tried: first by path, then the first active toggle
		// whose label text matches.
		var toggle = byPath?.GetComponent(typeof(Toggle)) as Toggle
			?? Live<Toggle>().FirstOrDefault(t => Label(t.transform) == target);
		if (toggle) { toggle.isOn = !toggle.isOn; Host.Frames(2); return; }
		// IMGUI: the control answers on the next pass.
		GUI.HostClick(target, nth - 1);
		Host.Frames(2);
	}

	static void Type(string args)
	{
		// The first word is an object path, and everything after it is the text, spaces included.
		var parts = args.Split(new[] { ' ' }, 2);
		var text = parts.Length > 1 ? parts[1] : "";
		var go = Find(parts[0]);
		var field = go ? go.GetComponent(typeof(InputField)) as InputField : null;
		var slider = go ? go.GetComponent(typeof(Slider)) as Slider : null;
		// Setting the text does not submit it, so onEndEdit is invoked explicitly with the same
		// text, as when the chat line sends it.
		if (field) { field.text = text; field.onEndEdit.Invoke(text); }
		else if (slider) slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
		else GUI.HostType(parts[0], text);
		Host.Frames(2);
	}

	/// A UI event bound in the scene: calls METHOD on the object's scripts, the argument converted to its parameter.
	static void Send(string args)
	{
		// Only the first two spaces split the line, so an argument may contain spaces.
		var parts = args.Split(new[] { ' ' }, 3);
		var go = Find(parts[0]);
		// A missing method name is reported the same way as a missing object.
		if (!go || parts.Length < 2) { Out.WriteLine("no such object: " + parts[0]); return; }
		bool called = false;
		foreach (var c in go.GetComponents(typeof(MonoBehaviour)))
		{
			// The first MonoBehaviour that has a public instance method with that name and 0 or 1
			// parameters (1 when an argument is given) is called, and the search stops there.
			var m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length == (parts.Length > 2 ? 1 : 0));
			if (m == null) continue;
			var p = m.GetParameters();
			object[] a = p.Length == 0 ? new object[0] : new[] { Convert(parts[2], p[0].ParameterType) };
			m.Invoke(c, a);
			called = true;
			break;
		}
		if (!called) Out.WriteLine("no receiver: " + parts[1]);
		Host.Frames(2);
	}

	/// A controller: presses a control for a frame, or holds it at VALUE (0 lets it go).
	static void Pad(string[] p)
	{
		var control = (InControl.InputControlType)Enum.Parse(typeof(InControl.InputControlType), p[0]);
		if (p.Length > 1) InControl.InputManager.HostSetControl(control, float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture));
		else InControl.InputManager.HostPressControl(control);
		Host.Frames(2);
	}

	static object Convert(string s, System.Type t)
	{
		// Enums are parsed by member name. Other types use ChangeType with the invariant culture,
		// so "0.5" becomes 0.5f for a float.
		if (t.IsEnum) return Enum.Parse(t, s);
		return System.Convert.ChangeType(s, t, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// The screen: the IMGUI text of the last pass, then every open uGUI panel with its texts and widgets.
	public static void Show()
	{
		// Output order: IMGUI lines, the world line, then crosshair, music and sound when present,
		// then open panels, then state-driven children.
		foreach (var l in GUI.ScreenLines) Out.WriteLine(l);
		var world = Scenes.WorldLine();
		if (world != null) Out.WriteLine(world);
		// The crosshair is printed only while the world line reports Running, and it is read from
		// MouseoverGUI's private _crosshair field.
		var mouseover = Object.FindObjectOfType(typeof(MouseoverGUI)); if (world != null && world.StartsWith("[world] Running") && mouseover) Out.WriteLine("[crosshair] " + typeof(MouseoverGUI).GetField("_crosshair", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mouseover));
		var music = MusicPlayer.instance ? (AudioSource)MusicPlayer.instance.GetComponent(typeof(AudioSource)) : null; if (music && music.isPlaying) Out.WriteLine("[music] " + music.clip.name + " " + music.volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		var player = GameStateMachine.instance ? GameStateMachine.instance.GetPlayer() : null;
		// Among the player's audio sources with a last one-shot, the one with the highest
		// lastOneShotOrder, meaning the newest, is printed.
		var sound = player ? player.GetComponentsInChildren(typeof(AudioSource)).Cast<AudioSource>().Where(a => a.lastOneShot).OrderBy(a => a.lastOneShotOrder).LastOrDefault() : null; if (sound) Out.WriteLine("[sound] " + sound.lastOneShot.name + " " + sound.lastOneShotVolume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		// Only active panels whose Animator has "Open" set are listed, each followed by its
		// widgets indented.
		foreach (var a in Live<Animator>().Where(a => a.GetBool("Open")))
		{
			Out.WriteLine("[panel] " + Path(a.transform));
			Widgets(a.transform, "  ");
		}
		foreach (var e in Live<EnableChildIfGameState>().Where(e => e.Child.gameObject.activeSelf))
		{
			Out.WriteLine("[shown] " + Path(e.Child));
			Widgets(e.Child, "  ");
		}
	}

	static void Widgets(Transform t, string indent)
	{
		foreach (Transform c in t)
		{
			// Inactive children are skipped together with their subtrees, and so are nested
			// Animators, which are panels of their own.
			if (!c.gameObject.activeSelf) continue;
			if (c.GetComponent(typeof(Animator))) continue;
			string line = Widget(c);
			if (line != null) Out.WriteLine(indent + line);
			// The search does not go into Selectables, so a button's caption Text is not printed
			// again as a plain text line.
			if (!(c.GetComponent(typeof(Selectable)))) Widgets(c, indent);
		}
	}

	static string Widget(Transform t)
	{
		var b = t.GetComponent(typeof(Button)) as Button;
		// The checks run in order, so an object holding both a Button and a Text prints as a
		// button.
		if (b) return "[button" + (b.interactable ? "" : " off") + "] " + Label(t);
		var f = t.GetComponent(typeof(InputField)) as InputField;
		if (f) return "[input " + t.name + "] " + f.text;
		var tg = t.GetComponent(typeof(Toggle)) as Toggle;
		if (tg) return "[toggle " + (tg.isOn ? "x" : " ") + "] " + Label(t);
		var s = t.GetComponent(typeof(Slider)) as Slider;
		if (s) return "[slider " + t.name + "] " + s.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
		var tx = t.GetComponent(typeof(Text)) as Text;
		if (tx && !string.IsNullOrEmpty(tx.text)) return tx.text;
		return null;
	}

	static string Label(Transform t)
	{
		// The first Text in the children, including the object itself, is used, and the object's
		// name when there is none.
		var tx = t.GetComponentInChildren(typeof(Text)) as Text;
		return tx ? tx.text : t.name;
	}

	/// Widgets in the order `show` lists them: the open panels' trees, depth first.
	static IEnumerable<T> Shown<T>() where T : Component
	{
		// Live already drops inactive objects, and sorting by Order matches the depth-first order
		// in which `show` prints.
		return Live<T>().OrderBy(c => Order(c.transform));
	}

	static string Order(Transform t)
	{
		// Each level is padded to 4 digits so that string order equals tree order: "0002/0010"
		// sorts after "0002/0009".
		return t.parent ? Order(t.parent) + "/" + t.GetSiblingIndex().ToString("D4") : t.GetSiblingIndex().ToString("D4");
	}

	static IEnumerable<T> Live<T>() where T : Component
	{
		// Objects that are inactive in the hierarchy, such as closed panels' widgets, are
		// excluded.
		return Object.FindObjectsOfType(typeof(T)).Cast<T>().Where(c => c.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// An empty path gives null without calling GameObject.Find.
	/// </summary>
	static GameObject Find(string path) { return path.Length == 0 ? null : GameObject.Find(path); }

	static string Path(Transform t) { return t.parent ? Path(t.parent) + "/" + t.name : t.name; }
}
