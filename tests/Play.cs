// Drives the example as a player would: a fresh PlayerPrefs file, the start, then host commands; returns what was printed.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// A new player's machine: an empty prefs file that later runs of the same folder keep.
	public static string NewMachine()
	{
		// A new GUID folder per call, so no test sees another test's prefs.
		var dir = Path.Combine(Path.GetTempPath(), "blackice-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// Past the tutorial (the main menu's options skip it), into the world by Quick Start.
	public static readonly string[] City = { "key Space", "click Options", "click Skip Tutorial", "click Return", "click Quick Start", "frames 30" };

	/// Like Run, with the offline city on seed 7, so its buildings and names repeat.
	public static string Seeded(string machine, params object[] commands)
	{
		// Cleared in finally, even when Run throws, so a later run is not left on seed 7.
		Environment.SetEnvironmentVariable("BLACKICE_SEED", "7");
		try { return Run(machine, commands); }
		finally { Environment.SetEnvironmentVariable("BLACKICE_SEED", null); }
	}

	/// Runs the commands; an Action among them looks at the world at that point.
	public static string Run(string machine, params object[] commands)
	{
		Environment.SetEnvironmentVariable("BLACKICE_PREFS", Path.Combine(machine, "prefs.txt"));
		var output = new StringWriter();
		Shell.Out = output;
		UnityEngine.Random.InitState(1); // the same throws each run, so a run can be checked
		InputSwitcher.UsingController = false; // as in a new process
		Shell.Boot();
		foreach (var c in commands)
		{
			if (c is Action a) { a(); continue; }
			output.WriteLine("> " + c);
			// A command the shell refuses ends the run, and the rest are never sent.
			if (!Shell.Run((string)c)) break;
		}
		// Skipped when the commands already quit, so Quit is not called twice.
		if (!Host.QuitRequested) Host.Quit();
		return output.ToString();
	}

	/// What each `show` printed, in order.
	public static string[] Shows(string output)
	{
		// The leading newline lets a first "> show" split like the rest, and dropping "\r" keeps
		// Windows line ends from hiding the marker.
		var parts = ("\n" + output.Replace("\r", "")).Split("\n> ");
		var shows = new System.Collections.Generic.List<string>();
		foreach (var p in parts)
			if (p.StartsWith("show\n") || p == "show") shows.Add(p.Substring(4));
		return shows.ToArray();
	}
}
