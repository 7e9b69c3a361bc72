using System;
using UnityEngine;

/// <summary>
/// Starts the game and reads the player's commands from standard input, one a line.
/// Arguments: --prefs FILE (PlayerPrefs, default game.prefs) and --seed N (default 1).
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		string prefs = "game.prefs";
		int seed = 1;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--prefs")
			{
				prefs = args[i + 1];
			}
			else if (args[i] == "--seed")
			{
				seed = int.Parse(args[i + 1]);
			}
		}
		Host host = new Host(Console.WriteLine, prefs, seed);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!host.Run(line))
			{
				return;
			}
		}
		PlayerPrefs.Save();
	}
}
