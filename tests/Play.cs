using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's singletons live as long as the process, so the tests run one at a time, each on a
// fresh world (Engine.Start).
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game started from GameManager through the example host, as a player runs it, with its own
/// PlayerPrefs file; Run gives what the commands printed.
/// </summary>
public class Play
{
	public readonly List<string> Lines = new List<string>();
	public readonly string Prefs;
	public Host Host;

	public Play(string prefs = null, int seed = 1)
	{
		Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");
		Host = new Host(Lines.Add, Prefs, seed);
	}

	/// <summary>
	/// A player whose saved progress holds these PlayerPrefs lines ("KEY=value").
	/// </summary>
	public static Play Saved(params string[] prefs)
	{
		string path = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");
		File.WriteAllLines(path, new[] { "UPDATED=1", "PLAYER_ID=test-player", "PERMANENT_LIVES=5", "COINFLIP_LUCK=50", "LIVES_AT_STAGE_0=5" }.Concat(prefs));
		return new Play(path);
	}

	public string Run(params string[] commands)
	{
		int start = Lines.Count;
		foreach (string command in commands)
		{
			Host.Run(command);
		}
		return string.Join("\n", Lines.Skip(start));
	}

	/// <summary>
	/// The text shown at a path, or null.
	/// </summary>
	public string Text(string path)
	{
		string prefix = path + ": ";
		string line = Run("show").Split('\n').LastOrDefault(l => l.StartsWith(prefix));
		return line == null ? null : line.Substring(prefix.Length);
	}

	public string[] Tappable()
	{
		return Run("show").Split('\n').Last(l => l.StartsWith("tap:")).Split(' ').Skip(1).ToArray();
	}

	/// <summary>
	/// PLAY from the menu; the ball lands on its spot as soon as the level is in.
	/// </summary>
	public void Start()
	{
		Run("tap PLAY", "frames 12");
		Land();
	}

	public void Land()
	{
		Run("collide The_Tiger(Clone) Floor");
	}

	/// <summary>
	/// Misses until no lives are left.
	/// </summary>
	public void MissUntilNoLives()
	{
		while (TigerManager.Instance.Lives > 0)
		{
			Shoot();
			Run("tap Front");
			Land();
			Run("wait 1");
		}
	}

	/// <summary>
	/// Misses until the run is over and the menu is back.
	/// </summary>
	public string MissUntilOver()
	{
		string printed = string.Empty;
		for (int miss = 0; miss < 30 && GameManager.CurrentGameState == GameManager.GameState.MainGame; miss++)
		{
			printed += Shoot() + Run("tap Front");
			Land();
			printed += Run("wait 3");
		}
		return printed + Run("wait 3");
	}

	public Vector3 Ball { get { return TigerManager.Instance.Ball.transform.position; } }

	/// <summary>
	/// A shot from the ball, up and to the right, counted as launched half a second later.
	/// </summary>
	public string Shoot()
	{
		Vector3 b = Ball;
		return Run(string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1} {2} {3} 10", b.x, b.y, b.x + 6, b.y + 5), "wait 0.6");
	}

	/// <summary>
	/// A shot that goes in, then the level's change until the next ball lands.
	/// </summary>
	public string Goal()
	{
		string printed = Shoot() + Run("enter The_Tiger(Clone) Basket");
		for (int frame = 0; frame < 900 && (GoalScript.Goal || !TransitionManager.Instance.LevelLanded || TransitionManager.Instance.CurrentState != TransitionManager.State.Idle); frame++)
		{
			printed += Run("frames 1");
		}
		Land();
		return printed + Run("wait 1");
	}
}
