// Stand-in for the Google Play Games plug-in (GooglePlayGames), a sign-in and achievements
// service: Activate makes it the social platform, Authenticate signs in a local player, reported
// progress, increments and scores are kept and printed, the leaderboard and achievements UIs print
// what is kept, SignOut signs out.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		static PlayGamesPlatform s_Instance;
		bool m_SignedIn;
		Dictionary<string, double> m_Progress = new Dictionary<string, double>();
		Dictionary<string, long> m_Scores = new Dictionary<string, long>();

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (s_Instance == null)
				{
					s_Instance = new PlayGamesPlatform();
				}
				return s_Instance;
			}
		}

		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return this; } }

		public void Authenticate(Action<bool> callback)
		{
			m_SignedIn = true;
			Engine.Print("social: signed in");
			callback(true);
		}

		public void SignOut()
		{
			m_SignedIn = false;
			Engine.Print("social: signed out");
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (m_SignedIn)
			{
				m_Progress[achievementID] = Math.Max(progress, Kept(achievementID));
				Engine.Print("social: achievement " + achievementID + " at " + m_Progress[achievementID]);
			}
			callback(m_SignedIn);
		}

		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
		{
			if (m_SignedIn)
			{
				m_Progress[achievementID] = Kept(achievementID) + steps;
				Engine.Print("social: achievement " + achievementID + " +" + steps + " = " + m_Progress[achievementID]);
			}
			callback(m_SignedIn);
		}

		double Kept(string achievementID)
		{
			double kept;
			return m_Progress.TryGetValue(achievementID, out kept) ? kept : 0;
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (m_SignedIn)
			{
				long kept;
				m_Scores[board] = m_Scores.TryGetValue(board, out kept) ? Math.Max(kept, score) : score;
				Engine.Print("social: score " + score + " posted to " + board);
			}
			callback(m_SignedIn);
		}

		public void ShowAchievementsUI()
		{
			Engine.Print("social: achievements UI: " + (m_Progress.Count == 0 ? "none" : string.Join(", ", Describe(m_Progress))));
		}

		public void ShowLeaderboardUI(string board)
		{
			long kept;
			Engine.Print("social: leaderboard UI " + board + ": " + (m_Scores.TryGetValue(board, out kept) ? kept.ToString() : "no score"));
		}

		static IEnumerable<string> Describe<T>(Dictionary<string, T> kept)
		{
			foreach (KeyValuePair<string, T> pair in kept)
			{
				yield return pair.Key + " " + pair.Value;
			}
		}
	}
}

// The game names these namespaces in its using lines and uses nothing from them.
namespace GooglePlayGames.BasicApi
{
	internal static class Namespace
	{
	}
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
	internal static class Namespace
	{
	}
}
