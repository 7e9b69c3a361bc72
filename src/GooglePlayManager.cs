/*
 * Wraps Google Play Games sign-in, achievements and leaderboards in a lazily created singleton.
 * Init looks up the Google Play icon objects in the scene and signs in again if the account
 * records an earlier login. Login and SignOut keep LoggedIn, the stored Account flag, the button
 * text and the icon visibility in step. Every reporting method returns early while LoggedIn is
 * false, and the success values passed to the platform callbacks are ignored.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

public class GooglePlayManager
{
	private static GooglePlayManager   s_Instance;
	
	public bool   LoggedIn;
	 
	private tk2dTextMesh   m_IconText;
	public GameObject   PlayIcon;
	public GameObject   LeaderboardIcon;
	public GameObject   AchievementIcon;
	
	public int   NumOfGoals;
	public int   NumOfLivesWon;
	public int   NumOfBombsWon;
	public int   NumOfBombsUsed;
	public int   NumOfCoinFlipsWon;
	
	/// <summary>
	/// Created on first access. The class is not a MonoBehaviour, so it has no Unity lifecycle and
	/// relies on GameManager calling Init.
	/// </summary>
	public static GooglePlayManager   Instance
	{
		get
		{
			if (s_Instance == null)
			{ s_Instance = new GooglePlayManager(); }
			return s_Instance;
		}
	}
	
	public const string   ONE_UP = "ACHIEVEMENT_ONE_UP_ID";
	public const string   LA_BOMBA = "ACHIEVEMENT_LA_BOMBA_ID";
	public const string   THE_HEART_COLLECTOR = "ACHIEVEMENT_THE_HEART_COLLECTOR_ID";
	public const string   BOMBASTIC = "ACHIEVEMENT_BOMBASTIC_ID";
	public const string   STARSTRUCK = "ACHIEVEMENT_STARSTRUCK_ID";
	public const string   THUNDERSTRUCK = "ACHIEVEMENT_THUNDERSTRUCK_ID";
	public const string   MAD_BOMBER = "ACHIEVEMENT_MAD_BOMBER_ID";
	public const string   GAMBLER = "ACHIEVEMENT_GAMBLER_ID";
	public const string   HITMAN = "ACHIEVEMENT_HITMAN_ID";
	public const string   EYE_OF_THE_TIGER = "ACHIEVEMENT_EYE_OF_THE_TIGER_ID";
	
	public const string   LEADERBOARD = "LEADERBOARD_MAIN_ID";
	
	/// <summary>
	/// GameManager calls this after Account.Instance.Init, and it reads the stored login flag from
	/// Account. The leaderboard and achievement icons start hidden and appear only once sign-in
	/// succeeds.
	/// </summary>
	public void Init()
	{
		PlayIcon = GameObject.Find("/CONSTANTS/SUBMENU/TOP100/PlayIcon");
		LeaderboardIcon = GameObject.Find("/CONSTANTS/SUBMENU/TOP100/PlayIcon/GoogleLb");
		AchievementIcon = GameObject.Find("/CONSTANTS/SUBMENU/TOP100/PlayIcon/GoogleAchiev");
		m_IconText = GameObject.Find("/CONSTANTS/SUBMENU/TOP100/PlayIcon/PlayText").GetComponent<tk2dTextMesh>();
		LeaderboardIcon.SetActive(false);
		AchievementIcon.SetActive(false);
		
		if (Account.Instance.HasLoggedIn() == 1)
		{
			Login();
		}
	}
	
	public void Login()
	{
		// Activate makes Play Games the active Social platform, so the Social calls in this class
		// go to Google Play.
		PlayGamesPlatform.Activate();
		
		// Authentication is asynchronous: LoggedIn stays false until this callback reports
		// success, so reports made before then return early. A failed attempt changes no state.
		Social.localUser.Authenticate((bool success) =>
		{
			if (success)
			{
				Account.Instance.SetLoggedIn(1);
				
				LoggedIn = true;
				
				// Posting here uploads the stored Highscore as soon as sign-in completes.
				PostScore();
				
				m_IconText.text = "SIGN OUT";
				LeaderboardIcon.SetActive(true);
				AchievementIcon.SetActive(true);
			}
		});
	}
	
	public void SignOut()
	{
		PlayGamesPlatform.Instance.SignOut();
		
		m_IconText.text = "GOOGLE\nPLAY";
		LeaderboardIcon.SetActive(false);
		AchievementIcon.SetActive(false);
		
		// Clearing the stored flag stops Init from signing in automatically on the next launch.
		Account.Instance.SetLoggedIn(0);
		LoggedIn = false;
	}
	
	public void UnlockAchievement(string ID)
	{
		if (!LoggedIn) { return; }
		
		// Progress 100 marks the achievement as fully unlocked in a single report.
		Social.ReportProgress(ID, 100, (bool success) => {
		});
	}
	
	public void IncrementAchievement(string ID, int steps)
	{
		if (!LoggedIn) { return; }
		
		// An incremental achievement adds steps to its running count instead of taking a
		// percentage.
		PlayGamesPlatform.Instance.IncrementAchievement(ID, steps,
			(bool success) => {
			});
	}
	
	public void PostScore()
	{
		if (!LoggedIn) { return; }
		
		// A highscore of 999 or more is withheld when lives plus bombs at stage 8 total zero.
		// Otherwise the overall Highscore goes to the main leaderboard.
		if (Account.Instance.Highscore >= 999 && (Account.Instance.GetLivesAtStage(8)+Account.Instance.GetBombsAtStage(8)) == 0)
		{
			return;
		}
		
		Social.ReportScore(Account.Instance.Highscore, LEADERBOARD, (bool success) => {
		});
	}
	
	public void ShowFtLeaderboard()
	{
		// Login only starts sign-in. The score report and UI call below still run at once, before
		// the callback sets LoggedIn.
		if (!LoggedIn)
		{ Login (); }
		
		// Levels are numbered from 1, five per world: world 1, level 4 gives 1*5+4+1 = 10. Only
		// multiples of 5 up to 100 map to a leaderboard ID. Any other number leaves leaderboardID
		// empty.
		int   levelID = ((TigerManager.Instance.CurrentWorld*5)+TigerManager.Instance.CurrentLevel)+1;
		int   score = Account.Instance.GetLevelScore(TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel);
		string   leaderboardID = string.Empty;
		switch (levelID)
		{
		case 5: leaderboardID = "LEADERBOARD_LEVEL_5_ID"; break;
		case 10: leaderboardID = "LEADERBOARD_LEVEL_10_ID"; break;
		case 15: leaderboardID = "LEADERBOARD_LEVEL_15_ID"; break;
		case 20: leaderboardID = "LEADERBOARD_LEVEL_20_ID"; break;
		case 25: leaderboardID = "LEADERBOARD_LEVEL_25_ID"; break;
		case 30: leaderboardID = "LEADERBOARD_LEVEL_30_ID"; break;
		case 35: leaderboardID = "LEADERBOARD_LEVEL_35_ID"; break;
		case 40: leaderboardID = "LEADERBOARD_LEVEL_40_ID"; break;
		case 45: leaderboardID = "LEADERBOARD_LEVEL_45_ID"; break;
		case 50: leaderboardID = "LEADERBOARD_LEVEL_50_ID"; break;
		case 55: leaderboardID = "LEADERBOARD_LEVEL_55_ID"; break;
		case 60: leaderboardID = "LEADERBOARD_LEVEL_60_ID"; break;
		case 65: leaderboardID = "LEADERBOARD_LEVEL_65_ID"; break;
		case 70: leaderboardID = "LEADERBOARD_LEVEL_70_ID"; break;
		case 75: leaderboardID = "LEADERBOARD_LEVEL_75_ID"; break;
		case 80: leaderboardID = "LEADERBOARD_LEVEL_80_ID"; break;
		case 85: leaderboardID = "LEADERBOARD_LEVEL_85_ID"; break;
		case 90: leaderboardID = "LEADERBOARD_LEVEL_90_ID"; break;
		case 95: leaderboardID = "LEADERBOARD_LEVEL_95_ID"; break;
		case 100: leaderboardID = "LEADERBOARD_LEVEL_100_ID"; break;
		}
		
		// The current level's saved score is reported first, and then that level's board is
		// opened.
		Social.ReportScore(score, leaderboardID, (bool success) => {
		});
		
		PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardID);
	}
}
