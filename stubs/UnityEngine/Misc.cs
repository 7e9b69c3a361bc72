// Stand-in for Unity's time, input, preferences, log, application, screen, resources and social
// API (UnityEngine). Time runs 1/60 s a frame; input is what the host sets for the frame;
// PlayerPrefs live in memory and are written to the host's file by Save and at quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode
	{
		None,
		Escape,
		Space
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Engine.PointerPoint; } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.MouseDown; }
		public static bool GetMouseButton(int button) { return button == 0 && Engine.MouseHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && Engine.MouseUp; }
		public static bool GetKeyDown(KeyCode key) { return Engine.KeysDown.Contains(key); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_Values = new Dictionary<string, string>();

		public static int GetInt(string key) { string v; return s_Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : 0; }
		public static void SetInt(string key, int value) { s_Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static string GetString(string key) { string v; return s_Values.TryGetValue(key, out v) ? v : string.Empty; }
		public static void SetString(string key, string value) { s_Values[key] = value; }
		public static void DeleteAll() { s_Values.Clear(); }

		/// <summary>
		/// Writes every key to the host's file, one "key=value" a line.
		/// </summary>
		public static void Save()
		{
			if (string.IsNullOrEmpty(Engine.PrefsPath))
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in s_Values)
			{
				lines.Add(pair.Key + "=" + pair.Value);
			}
			File.WriteAllLines(Engine.PrefsPath, lines);
		}

		internal static void Load()
		{
			s_Values.Clear();
			if (string.IsNullOrEmpty(Engine.PrefsPath) || !File.Exists(Engine.PrefsPath))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(Engine.PrefsPath))
			{
				int eq = line.IndexOf('=');
				if (eq > 0)
				{
					s_Values[line.Substring(0, eq)] = line.Substring(eq + 1);
				}
			}
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Print("log: " + message); }
		public static void LogError(object message) { Engine.Print("error: " + message); }
	}

	public static class Application
	{
		public static int targetFrameRate;

		/// <summary>
		/// Saves PlayerPrefs and ends the host.
		/// </summary>
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.QuitRequested = true;
			Engine.Print("quit");
		}
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Resources
	{
		/// <summary>
		/// What the host registered under the path, or null.
		/// </summary>
		public static Object Load(string path)
		{
			Object o;
			return Engine.Resources.TryGetValue(path, out o) ? o : null;
		}
	}

	/// <summary>
	/// Forwards to the active social platform (GooglePlayGames' Activate sets it).
	/// </summary>
	public static class Social
	{
		public static ISocialPlatform Active;

		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}
}
