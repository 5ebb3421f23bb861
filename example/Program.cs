// The start: Unity's part, played in code. Reads host events from standard input, one a line (see README).
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Shell.Boot();
		string line;
		while ((line = Console.ReadLine()) != null)
			if (!Shell.Run(line))
				break;
		if (!UnityEngine.Host.QuitRequested)
			UnityEngine.Host.Quit();
	}
}
