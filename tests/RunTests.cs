/*
 * These xUnit tests drive the game through a Play harness. Each test builds a Play, seeded where
 * random outcomes matter, and calls Start. It then feeds text commands such as drag, tap, wait,
 * key, frames and show through Run, and checks the printed "sound:", "state:", "ad:" and "shown:"
 * lines. HUD texts are read by path with Text, and the tests also read the TigerManager,
 * HUDManager, Account and PlayerPrefs instances directly. Goal, Shoot, Land and the Miss helpers
 * bundle common steps.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
	/// <summary>
	/// The LIVES and BOMBS texts read "X" when the count is zero, as the assertions below expect.
	/// </summary>
	const string LIVES = "/CONSTANTS/HUD/MAIN_HUD/LIVES";
	const string BOMBS = "/CONSTANTS/HUD/MAIN_HUD/BOMBS";
	const string SCORE = "/CONSTANTS/HUD/SCORESIGN/SIGN/SCORE";

	[Fact]
	public void PlayStartsLevelZeroOfTheFirstWorldWithTheCheckpointsLivesAndBombs()
	{
		Play play = new Play();
		play.Start();
		Assert.Contains("state: MainGame", play.Run("show"));
		Assert.Equal(new[] { 0, 0 }, new[] { TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel });
		Assert.Equal("5", play.Text(LIVES));
		Assert.Equal("X", play.Text(BOMBS));
		Assert.Equal("0", play.Text(SCORE));
		// The ball starts at the level's spot from LevelSettings, with z fixed at -4.5.
		Vector2 spot = LevelSettings.GetBallPosition(0, 0);
		Assert.Equal(new Vector3(spot.x, spot.y, -4.5f), play.Ball);
	}

	[Fact]
	public void ADragFromTheBallShootsWithTheSoundRisingWithTheForceAndLaunchesHalfASecondLater()
	{
		Play play = new Play();
		play.Start();
		Vector3 b = play.Ball;
		// A half-unit drag from the ball, and a drag that does not start at the ball, both leave
		// it unshot: no BallSound is printed and the ball does not move.
		Assert.DoesNotContain("BallSound", play.Run("drag " + b.x + " " + b.y + " " + (b.x + 0.5f) + " " + b.y + " 10"));
		Assert.DoesNotContain("BallSound", play.Run("drag 5 3 9 6 10"));
		Assert.Equal(b, play.Ball);

		string shortShot = play.Run("drag " + b.x + " " + b.y + " " + (b.x + 2) + " " + (b.y + 2) + " 10");
		// The launch waits about half a second after the drag, so Launched is still false right
		// after it and true after 0.6 seconds.
		Assert.False(RubberScript.Launched);
		play.Run("wait 0.6");
		Assert.True(RubberScript.Launched);
		Assert.True(play.Ball.y > b.y);
		// The first shot is ended before the longer (8, 8) drag, whose BallSound pitch must be
		// higher than the (2, 2) drag's.
		play.Run("tap Front");
		play.Land();
		string longShot = play.Run("drag " + b.x + " " + b.y + " " + (b.x + 8) + " " + (b.y + 8) + " 10");
		Assert.True(Pitch(longShot) > Pitch(shortShot));
	}

	static float Pitch(string printed)
	{
		// Single throws unless exactly one BallSound line was printed, and the pitch is the fifth
		// space-separated word, parsed with the invariant culture.
		string line = printed.Split('\n').Single(l => l.StartsWith("sound: BallSound"));
		return float.Parse(line.Split(' ')[4], System.Globalization.CultureInfo.InvariantCulture);
	}

	[Fact]
	public void AGoalScoresSavesTheBestPaysCoinsAndBringsTheNextLevelAndWorld()
	{
		Play play = new Play();
		play.Start();
		string printed = play.Goal();
		Assert.Contains("sound: EnterBasket", printed);
		Assert.Contains("sound: CoinSound", printed);
		Assert.Equal("1", play.Text(SCORE));
		Assert.Equal(1, PlayerPrefs.GetInt("HIGHSCORE"));
		Assert.True(Account.Instance.Money > 0);
		Assert.Equal(1, TigerManager.Instance.CurrentLevel);
		// The transition colour is recorded before scoring on to 5. Moving to the second world of
		// stage 0 must change that colour.
		Color first = TransitionManager.Instance.GetColor();
		while (HUDManager.Instance.CurrentScore < 5)
		{
			play.Goal();
		}
		Assert.Equal(StageManager.Instance.Stage[0].Worlds[1], TigerManager.Instance.CurrentWorld);
		Assert.NotEqual(first, TransitionManager.Instance.GetColor());
	}

	[Fact]
	public void MissesTakeTheLivesThenTheCoinFlipThenGameOverBringsTheMenuBack()
	{
		Play play = new Play(seed: 3);
		play.Start();
		// With the score set to 34, the goal makes it 35 before the misses begin.
		HUDManager.Instance.CurrentScore = 34;
		play.Goal();
		Vector3 b = play.Ball;
		play.Run("drag " + b.x + " " + b.y + " " + (b.x + 1.5f) + " " + (b.y + 1) + " 100", "wait 0.6");
		Assert.DoesNotContain("Skull(Clone)", play.Run("wait 6", "show"));
		Assert.Contains("Skull(Clone)", play.Run("wait 2", "show").Split('\n').Single(l => l.StartsWith("shown:")));
		// The first pass misses with the shot already in flight, and each later pass shoots again.
		// The five misses take the lives from 5 down to 0, and 0 shows as "X".
		for (int life = 4; life >= 0; life--)
		{
			if (life < 4)
			{
				play.Shoot();
			}
			play.Run("tap Front");
			play.Land();
			play.Run("wait 1");
			Assert.Equal(life == 0 ? "X" : life.ToString(), play.Text(LIVES));
		}
		// With no lives left, the next miss plays the coin flip's spin sounds. The miss after it
		// ends the run and opens the menu, which shows NEW! and the account's coins.
		play.Shoot();
		string flip = play.Run("tap Front", "wait 2");
		Assert.Contains("sound: SpinSound", flip);
		Assert.Contains("sound: EndSpinSound", flip);
		play.Land();
		play.Shoot();
		string over = play.Run("tap Front", "wait 6");
		Assert.Contains("sound: GameOverSound", over);
		Assert.Contains("state: Menu", play.Run("show"));
		Assert.Equal("NEW!", play.Text("/CONSTANTS/MENU/MAIN_HEADLINE/NEW_BEST"));
		Assert.Equal(Account.Instance.Money.ToString(), play.Text("/CONSTANTS/MENU/MAIN_SHOP/Coins"));
		// The 7 matches the misses made here: the first drag, four loop shots, and the two last
		// shots.
		Assert.Equal(7, PlayerPrefs.GetInt("SHOTS"));
	}

	/// <summary>
	/// Goals until the bonus round has been played to its end.
	/// </summary>
	static string PlayBonusRound(Play play)
	{
		string printed = string.Empty;
		// If the challenge mode is never entered or never left, these loops do not end.
		while (TigerManager.Instance.CurrentMode != TigerManager.GameMode.InGameChallenge)
		{
			printed += play.Goal();
		}
		while (TigerManager.Instance.CurrentMode == TigerManager.GameMode.InGameChallenge)
		{
			printed += play.Goal();
		}
		return printed;
	}

	[Fact]
	public void TheBonusRoundGivesALifeForEnteringAndEachBonusGoalsRewardThenTheDrumroll()
	{
		Play play = new Play(seed: 5);
		play.Start();
		int target = TigerManager.Instance.CurrentChallenge.TargetScore;
		// Combo is brought one short of the challenge's TargetScore, so the next goal enters the
		// bonus round.
		while (TigerManager.Instance.Combo < target - 1)
		{
			play.Goal();
		}
		string entering = play.Goal();
		Assert.Contains("sound: BonusRoundSound", entering);
		Assert.Equal(TigerManager.GameMode.InGameChallenge, TigerManager.Instance.CurrentMode);
		// Entering adds one life to the five. Each bonus goal after the first adds another, so 3
		// bonus shots would end at 8 lives.
		Assert.Equal("6", play.Text(LIVES));
		int shots = TigerManager.Instance.CurrentChallenge.BonusShots;
		string round = string.Empty;
		for (int shot = 1; shot <= shots; shot++)
		{
			round += play.Goal();
		}
		Assert.Contains("sound: Drumroll", round);
		Assert.Equal((6 + shots - 1).ToString(), play.Text(LIVES));
		Assert.Equal("1", play.Text(BOMBS));
		Assert.Equal(TigerManager.GameMode.HighScore, TigerManager.Instance.CurrentMode);
	}

	[Fact]
	public void ABombCountsAsAGoalWithoutComboAndSlowsTimeAndWithoutBombsNothingHappens()
	{
		Play play = new Play(seed: 5);
		play.Start();
		// With no bombs, tapping bombastic scores nothing. The bonus round below supplies the
		// bomb.
		play.Run("tap bombastic", "wait 1");
		Assert.Equal("0", play.Text(SCORE));
		PlayBonusRound(play);
		int score = HUDManager.Instance.CurrentScore;
		int combo = TigerManager.Instance.Combo;
		play.Run("tap bombastic", "frames 10");
		// Within 10 frames of the tap, time slows. It returns to 1 within 3 seconds, the bomb is
		// spent, and the score rises by one while the combo stays the same.
		Assert.True(Time.timeScale < 1f);
		play.Run("wait 3");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("X", play.Text(BOMBS));
		Assert.Equal((score + 1).ToString(), play.Text(SCORE));
		Assert.Equal(combo, TigerManager.Instance.Combo);
	}

	/// <summary>
	/// A run with a best of 9, one goal, then misses until no lives are left.
	/// </summary>
	static Play AtNoLives(int seed)
	{
		Play play = new Play(seed: seed);
		// The saved best and the account best are both set to 9 before Start.
		PlayerPrefs.SetInt("HIGHSCORE", 9);
		Account.Instance.Highscore = 9;
		play.Start();
		play.Goal();
		play.MissUntilNoLives();
		return play;
	}

	[Fact]
	public void AtNoLivesTheGearUpSignAndTheAidKitShowAndTheKitsAdBringsLives()
	{
		Play play = AtNoLives(5);
		string[] tappable = play.Tappable();
		Assert.Contains("GearUp", tappable);
		Assert.Contains("BonusAidVid(Clone)", tappable);
		Assert.Contains("ad: rewardedVideo", play.Run("tap BonusAidVid(Clone)", "wait 4"));
		// With seed 5, the kit's ad gives 3 lives and no bomb, and the kit is then gone.
		Assert.Equal(new[] { 3, 0 }, new[] { TigerManager.Instance.Lives, TigerManager.Instance.Bombs });
		Assert.DoesNotContain("BonusAidVid(Clone)", play.Tappable());

		play.MissUntilOver();
		// A second run in the same Play that reaches no lives shows GearUp but no kit.
		play.Start();
		play.Goal();
		play.MissUntilNoLives();
		Assert.Contains("GearUp", play.Tappable());
		Assert.DoesNotContain("BonusAidVid(Clone)", play.Tappable());

		// Seed 7 rolls the bomb with no lives.
		AtNoLives(7).Run("tap BonusAidVid(Clone)", "wait 4");
		Assert.Equal(new[] { 0, 1 }, new[] { TigerManager.Instance.Lives, TigerManager.Instance.Bombs });
	}

	[Fact]
	public void EscapePausesToTheMenuWherePlayResumesTheRunAndRestartStartsAfresh()
	{
		Play play = new Play();
		play.Start();
		play.Goal();
		play.Shoot();
		// The velocity is sampled mid-flight so that resuming can be checked to keep at least 80%
		// of the x speed.
		Vector3 flying = TigerManager.Instance.Ball.GetComponent<Rigidbody>().velocity;
		play.Run("key Escape", "wait 1");
		Assert.Contains("state: Menu", play.Run("show"));
		Assert.Contains("RESTART", play.Tappable());
		Assert.Equal("1", play.Text("/CONSTANTS/MENU/MAIN_SIGN/SIGN/Score"));
		play.Run("tap PLAY", "wait 0.5");
		Assert.Contains("state: MainGame", play.Run("show"));
		Assert.InRange(TigerManager.Instance.Ball.GetComponent<Rigidbody>().velocity.x, flying.x * 0.8f, flying.x);
		Assert.Equal("1", play.Text(SCORE));
		play.Run("tap Front");
		play.Land();
		// GEAR opens the menu, and RESTART resets the score to 0 and the lives to 5.
		play.Run("wait 1", "tap GEAR", "wait 1", "tap RESTART", "frames 12");
		Assert.Equal("0", play.Text(SCORE));
		Assert.Equal("5", play.Text(LIVES));
	}

	[Fact]
	public void AStagesFinishShowsTheCheckpointAndKeepsTheBestLivesAndAtAHundredTheFinishedPages()
	{
		Play play = new Play();
		play.Start();
		// A score of 24 plus one goal reaches 25, which finishes stage 0. The next stage then
		// starts at its first world with 5 lives saved for it.
		HUDManager.Instance.CurrentScore = 24;
		string printed = play.Goal();
		Assert.Contains("sound: Checkpoint", printed);
		Assert.Equal(1, TigerManager.Instance.CurrentStage);
		Assert.Equal(StageManager.Instance.Stage[1].Worlds[0], TigerManager.Instance.CurrentWorld);
		Assert.Equal(5, Account.Instance.GetLivesAtStage(1));
		Assert.Equal(5, StageManager.Instance.Stage[1].StartLives);

		// A goal from 99 reaches 100, and the popup then shows the all-levels-finished text.
		HUDManager.Instance.CurrentScore = 99;
		play.Goal();
		Assert.Equal(" | You Finished |  | All The Levels!", play.Run("tap PopUp(Clone)", "wait 1", "show").Split('\n').Single(l => l.StartsWith("/PopUp(Clone)/Text")).Substring("/PopUp(Clone)/Text: ".Length));
	}
}
