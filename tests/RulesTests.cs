/*
 * Checks game rules directly on the singletons, mostly without tapping. It covers shop prices,
 * per-stage lives and bombs, stage bounds and world lists, level choice by score, goal pay, the
 * coin flip and the bonus challenge. A Play is created only to load a fresh game, and PlayerPrefs
 * are then changed in place between reads.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
	[Fact]
	public void PricesRiseWithWhatIsOwnedAndAReviewLifeIsNotCharged()
	{
		// Prices follow PlayerPrefs as they change. The saved 5 lives, no bombs and 50 luck price
		// at 200, 500 and 20. Then 6 lives, 3 bombs and 60 luck price at 400, 1500 and 640.
		Play.Saved();
		Assert.Equal(new[] { 200, 500, 20 }, new[] { ShopManager.ShopType.Life, ShopManager.ShopType.Bomb, ShopManager.ShopType.Luck }.Select(t => Account.Instance.GetPrice(t)));
		PlayerPrefs.SetInt("PERMANENT_LIVES", 6);
		PlayerPrefs.SetInt("PERMANENT_BOMBS", 3);
		PlayerPrefs.SetInt("COINFLIP_LUCK", 60);
		Assert.Equal(new[] { 400, 1500, 640 }, new[] { ShopManager.ShopType.Life, ShopManager.ShopType.Bomb, ShopManager.ShopType.Luck }.Select(t => Account.Instance.GetPrice(t)));
		// After a review one life is not charged, so 6 lives price as 5 did, at 200. Luck at 70
		// costs 20000, and at 20 lives the life price is 0.
		PlayerPrefs.SetInt("HAS_REVIEWED", 1);
		PlayerPrefs.SetInt("COINFLIP_LUCK", 70);
		Assert.Equal(200, Account.Instance.GetPrice(ShopManager.ShopType.Life));
		Assert.Equal(20000, Account.Instance.GetPrice(ShopManager.ShopType.Luck));
		PlayerPrefs.SetInt("PERMANENT_LIVES", 20);
		PlayerPrefs.SetInt("PERMANENT_BOMBS", 10);
		Assert.Equal(new[] { 0, 10000 }, new[] { Account.Instance.GetPrice(ShopManager.ShopType.Life), Account.Instance.GetPrice(ShopManager.ShopType.Bomb) });
	}

	[Fact]
	public void AStagesLivesAndBombsOnlyRiseAndFewerAreGivenBackAsExtras()
	{
		// The stored lives and bombs only rise. Giving 8 lives and 1 bomb against the saved 6 and
		// 2 keeps 8 and 2. The shortfall comes back as extras: 2 − 1 = 1 bomb here, and 8 − 3 = 5
		// lives at the next call.
		Play.Saved("LIVES_AT_STAGE_1=6", "BOMBS_AT_STAGE_1=2");
		Account.Instance.SetLivesAtStage(1, 8, 1);
		Assert.Equal(new[] { 8, 2, 8 }, new[] { Account.Instance.GetLivesAtStage(1), Account.Instance.GetBombsAtStage(1), StageManager.Instance.Stage[1].StartLives });
		Assert.True(TransitionManager.Instance.NewBestLives);
		Assert.False(TransitionManager.Instance.NewBestBombs);
		Assert.Equal(1, HUDManager.Instance.ExtraBombs);
		Account.Instance.SetLivesAtStage(1, 3, 4);
		Assert.Equal(new[] { 8, 4, 5 }, new[] { Account.Instance.GetLivesAtStage(1), Account.Instance.GetBombsAtStage(1), HUDManager.Instance.ExtraLives });
	}

	[Fact]
	public void TheStagesFollowOnAndHoldTheirWorldsAndAShuffleKeepsAStagesWorlds()
	{
		new Play();
		StageManager.StageData[] stages = StageManager.Instance.Stage;
		// Each stage finishes where the next starts, and the last stage never finishes.
		Assert.Equal(new[] { 0, 25, 50, 75, 100, 150, 200, 300, 400, 500 }, stages.Select(s => s.StartScore));
		Assert.Equal(stages.Skip(1).Select(s => s.StartScore), stages.Take(9).Select(s => s.FinishScore));
		Assert.Equal(int.MaxValue, stages[9].FinishScore);
		Assert.Equal(Enumerable.Range(15, 5), stages[3].Worlds);
		Assert.Equal(Enumerable.Range(0, 10), stages[4].Worlds);
		Assert.Equal(Enumerable.Range(10, 10), stages[5].Worlds);
		Assert.Equal(Enumerable.Range(0, 20), stages[8].Worlds);
		StageManager.Instance.ShuffleStage(8);
		Assert.NotEqual(Enumerable.Range(0, 20), stages[8].Worlds);
		Assert.Equal(Enumerable.Range(0, 20), stages[8].Worlds.OrderBy(w => w));
		StageManager.Instance.RestoreWorldOrder();
		Assert.Equal(Enumerable.Range(0, 20), stages[8].Worlds);
	}

	[Fact]
	public void TheScoreChoosesTheStageTheWorldAndTheLevel()
	{
		Play play = new Play();
		play.Start();
		// The cases fit (score − stage start) / 5 as the world's place in the stage's list, with
		// the remainder as the level. So 7 gives world 1, level 2. And 149, which is 49 into stage
		// 4 with worlds 0 to 9, gives world 9, level 4.
		foreach (int[] expected in new[] { new[] { 7, 0, 1, 2 }, new[] { 25, 1, 5, 0 }, new[] { 149, 4, 9, 4 }, new[] { 237, 6, 7, 2 }, new[] { 612, 9, 2, 2 } })
		{
			HUDManager.Instance.CurrentScore = expected[0];
			TigerManager.Instance.SetNextLevel();
			Assert.Equal(expected.Skip(1), new[] { TigerManager.Instance.CurrentStage, TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel });
		}
	}

	[Fact]
	public void AGoalPaysElevenLessItsBouncesPlusTheLevelTimesTheCombo()
	{
		Play play = new Play();
		play.Start();
		play.Shoot();
		play.Run("enter The_Tiger(Clone) Basket", "frames 1");
		Assert.Equal(10, HUDManager.Instance.CoinsToGive);
		play.Run("wait 6");
		play.Land();
		play.Shoot();
		// The second shot touches basket, floor and basket before going in, and is paid (11 − 2 +
		// 1) × 2 = 20.
		play.Run("collide The_Tiger(Clone) Basket", "collide The_Tiger(Clone) Floor", "collide The_Tiger(Clone) Basket", "enter The_Tiger(Clone) Basket", "frames 1");
		Assert.Equal((11 - 2 + 1) * 2, HUDManager.Instance.CoinsToGive);
	}

	[Fact]
	public void WithFullLuckTheCoinFlipWinsARetryOnceThenTheRunEnds()
	{
		Play play = Play.Saved("COINFLIP_LUCK=100");
		play.Start();
		play.Goal();
		// At full luck, once the lives run out the next miss wins one coin flip, heard as the
		// add-life sound, and the run goes on. The miss after that ends the run.
		play.MissUntilNoLives();
		play.Shoot();
		string flip = play.Run("tap Front", "wait 3");
		Assert.Contains("sound: AddLife Sounds/AddLife pitch 0.40", flip);
		Assert.Equal(1, HUDManager.Instance.CoinflipsWon);
		Assert.Equal(GameManager.GameState.MainGame, GameManager.CurrentGameState);
		play.Land();
		play.Shoot();
		Assert.Contains("sound: GameOverSound", play.Run("tap Front", "wait 3"));
	}

	[Fact]
	public void TheBonusChallengeGrowsWithTheScoreAndItsFirstShotGivesABomb()
	{
		new Play();
		// At a score of 30 the target is 4 or 5 shots, each a bonus shot: the first gives a bomb
		// and the rest give lives. At 450 the target rises to 12 or 13, while the bonus shots stay
		// at 5.
		HUDManager.Instance.CurrentScore = 30;
		TigerManager.Instance.GenerateRandomChallenge();
		TigerManager.RandomChallenge challenge = TigerManager.Instance.CurrentChallenge;
		Assert.InRange(challenge.TargetScore, 4, 5);
		Assert.Equal(challenge.TargetScore, challenge.BonusShots);
		Assert.Equal(new[] { TigerManager.BonusAction.Bomb }.Concat(Enumerable.Repeat(TigerManager.BonusAction.Life, challenge.BonusShots - 1)), challenge.Action);
		HUDManager.Instance.CurrentScore = 450;
		TigerManager.Instance.GenerateRandomChallenge();
		Assert.InRange(TigerManager.Instance.CurrentChallenge.TargetScore, 12, 13);
		Assert.Equal(5, TigerManager.Instance.CurrentChallenge.BonusShots);
	}
}
