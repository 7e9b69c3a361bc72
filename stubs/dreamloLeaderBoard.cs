// Stand-in for the dreamlo online leaderboard plug-in (dreamloLeaderBoard), a game server: one in
// the scene, keeping the scores on this machine (in PlayerPrefs, under its own key). SetScore
// keeps this player's best (Account's Id and Highscore); ShowTopScores ranks the player among the
// kept scores and hands the position to MenuManager.SetRank.
using System.Collections.Generic;
using UnityEngine;

public class dreamloLeaderBoard : MonoBehaviour
{
	const string SCORES = "dreamlo_scores";

	public static dreamloLeaderBoard GetSceneDreamloLeaderboard()
	{
		foreach (GameObject go in Engine.Objects)
		{
			dreamloLeaderBoard board = go.GetComponent<dreamloLeaderBoard>();
			if (board != null)
			{
				return board;
			}
		}
		return null;
	}

	public void Begin()
	{
	}

	Dictionary<string, int> Kept()
	{
		Dictionary<string, int> kept = new Dictionary<string, int>();
		foreach (string entry in PlayerPrefs.GetString(SCORES).Split(';'))
		{
			int colon = entry.LastIndexOf(':');
			if (colon > 0)
			{
				kept[entry.Substring(0, colon)] = int.Parse(entry.Substring(colon + 1));
			}
		}
		return kept;
	}

	public void SetScore()
	{
		Dictionary<string, int> kept = Kept();
		int best;
		kept.TryGetValue(Account.Instance.Id, out best);
		kept[Account.Instance.Id] = Mathf.Max(best, Account.Instance.Highscore);
		List<string> entries = new List<string>();
		foreach (KeyValuePair<string, int> pair in kept)
		{
			entries.Add(pair.Key + ":" + pair.Value);
		}
		PlayerPrefs.SetString(SCORES, string.Join(";", entries.ToArray()));
		Engine.Print("leaderboard: kept " + kept[Account.Instance.Id]);
	}

	/// <summary>
	/// The position is 1 plus the number of kept scores above this player's; 0 when the player
	/// has none kept.
	/// </summary>
	public void ShowTopScores()
	{
		Dictionary<string, int> kept = Kept();
		int mine;
		int position = 0;
		if (kept.TryGetValue(Account.Instance.Id, out mine))
		{
			position = 1;
			foreach (int score in kept.Values)
			{
				if (score > mine)
				{
					position++;
				}
			}
		}
		MenuManager.Instance.SetRank(position);
	}
}
