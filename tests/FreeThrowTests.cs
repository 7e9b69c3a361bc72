/*
 * Checks the free-throw mode. Each test saves progress with a best of 60, switches mode from the
 * menu, opens checkpoint 0 and lands the ball. It then scores goals through Play and reads the
 * HUD, the saved level scores and TigerManager's current level. Level scores are kept in
 * PlayerPrefs under WORLD0LEVEL_SCORE<level>.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FreeThrowTests
{
	const string SCORE = "/CONSTANTS/HUD/SCORESIGN/SIGN/SCORE";

	static Play FreeThrows(params string[] prefs)
	{
		Play play = Play.Saved(new[] { "HIGHSCORE=60" }.Concat(prefs).ToArray());
		play.Run("tap ChangeMode", "wait 1", "tap PLAY", "wait 0.5", "tap COVER_0", "wait 0.5");
		play.Land();
		return play;
	}

	[Fact]
	public void FreeThrowsStartAWorldFromTheMapAndThreeStarsMoveOnToTheNextLevel()
	{
		Play play = FreeThrows();
		Assert.Equal("Lvl", play.Text("/CONSTANTS/HUD/SCORESIGN/SIGN/LevelNum"));
		// The score sign shows the level's number counting from 1, so level 0 reads "1" and, once
		// three goals move on to level 1, it reads "2".
		Assert.Equal("1", play.Text(SCORE));
		Assert.Equal("0", play.Text("/CONSTANTS/HUD/GEAR/HIGHSCORE"));
		for (int goal = 1; goal <= 3; goal++)
		{
			play.Goal();
		}
		Assert.Equal(3, PlayerPrefs.GetInt("WORLD0LEVEL_SCORE0"));
		Assert.Equal(1, TigerManager.Instance.CurrentLevel);
		Assert.Equal("2", play.Text(SCORE));
	}

	[Fact]
	public void SixInARowGiveAThunderTheLevelsSwitchAndTheFifthLevelsLeaderboardShows()
	{
		// Level 4 is saved at 6 and the others at 3. Six goals in a row lift level 0 from 3 to 6,
		// which plays the high-score sound and gives level 0 its thunder mark.
		Play play = FreeThrows("WORLD0LEVEL_SCORE0=3", "WORLD0LEVEL_SCORE1=3", "WORLD0LEVEL_SCORE2=3", "WORLD0LEVEL_SCORE3=3", "WORLD0LEVEL_SCORE4=6");
		Assert.Equal(0, TigerManager.Instance.CurrentLevel);
		string printed = string.Empty;
		for (int goal = 1; goal <= 6; goal++)
		{
			printed += play.Goal();
		}
		Assert.Contains("sound: HighScoreSound", printed);
		Assert.Equal(6, PlayerPrefs.GetInt("WORLD0LEVEL_SCORE0"));
		Assert.Equal(1, TigerManager.Instance.CurrentLevel);
		play.Run("tap PREVIOUS_LEVEL", "wait 0.5");
		Assert.NotNull(GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/STARS/THUNDER_HUD"));
		// From level 0 the previous arrow wraps round to level 4, whose leaderboard id counts from
		// 1 (LEVEL_5). The next arrow then wraps back to 0, where no leaderboard button is
		// offered.
		play.Run("tap PREVIOUS_LEVEL", "wait 0.5");
		Assert.Equal(4, TigerManager.Instance.CurrentLevel);
		Assert.Contains("social: leaderboard UI LEADERBOARD_LEVEL_5_ID", play.Run("tap FT_LEADERBOARD"));
		play.Run("tap NEXT_LEVEL", "wait 0.5");
		Assert.Equal(0, TigerManager.Instance.CurrentLevel);
		Assert.DoesNotContain("FT_LEADERBOARD", play.Tappable());

		play.Run("tap GEAR", "wait 0.5");
		Assert.Contains("state: Checkpoints", play.Run("show"));
		play.Run("tap BACKBUTTON", "wait 0.5", "tap ChangeMode", "wait 1");
		Assert.Equal("Best : 60", play.Text("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE"));
		Assert.Equal(TigerManager.GameMode.HighScore, TigerManager.Instance.CurrentMode);
	}
}
