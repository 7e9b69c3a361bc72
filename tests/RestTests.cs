/*
 * Covers the scenery, the level objects, saved progress and the popups. Each test starts one or
 * more Play games and steps frames, then reads transforms, physics settings, PlayerPrefs and
 * singletons. The Level helper opens a given world and level in free-throw mode, so each level
 * object can be reached directly.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RestTests
{
	[Fact]
	public void TheSoundtrackShufflesWithoutRepeatsAndItsValuesMoveTheSceneryAndTheButtons()
	{
		Play play = new Play();
		play.Run("tap OptionsButton", "tap MusicOn");
		// The first track plus six skips give seven names, and all seven must differ, so no track
		// repeats within that run.
		List<string> songs = new List<string> { Analysis.Soundtrack.clip.name };
		for (int skip = 0; skip < 6; skip++)
		{
			play.Run("tap SkipTrack", "frames 5");
			songs.Add(Analysis.Soundtrack.clip.name);
		}
		Assert.Equal(7, songs.Distinct().Count());
		// Without any skip, a new track starts within 31 seconds.
		Assert.Contains("sound: Music Sounds/Soundtracks/", play.Run("wait 31"));

		Transform dancer = GameObject.Find("Dancer").transform, wheel = GameObject.Find("Wheel").transform;
		HashSet<string> scales = new HashSet<string>(), places = new HashSet<string>(), turns = new HashSet<string>();
		float away = 0f;
		// Over 60 frames, the dancer's scale, the dancer's place and the wheel's turn must each
		// take more than two values. The dancer must never stray 2 units from (-8, -3, 5).
		for (int frame = 0; frame < 60; frame++)
		{
			play.Run("frames 1");
			scales.Add(dancer.localScale.ToString());
			places.Add(dancer.position.ToString());
			turns.Add(wheel.rotation.eulerAngles.ToString());
			away = Mathf.Max(away, (dancer.position - new Vector3(-8f, -3f, 5f)).magnitude);
		}
		Assert.True(scales.Count > 2 && places.Count > 2 && turns.Count > 2);
		Assert.True(away < 2f);

		// A drag beside the options closes them. One frame after a tap, the leaderboard icon is
		// pressed below scale 1.
		play.Run("drag -40 -6 -40 -6 1", "tap LeaderboardIcon", "frames 1");
		Assert.True(GameObject.Find("LeaderboardIcon").transform.localScale.x < 1f);

		Play coins = new Play();
		coins.Start();
		Transform counter = GameObject.Find("CoinIcon").transform;
		coins.Shoot();
		coins.Run("enter The_Tiger(Clone) Basket");
		bool pulsed = false;
		// After a basket, the coin counter's scale must leave one within 120 frames.
		for (int frame = 0; frame < 120 && !pulsed; frame++)
		{
			coins.Run("frames 1");
			pulsed = counter.localScale != Vector3.one;
		}
		Assert.True(pulsed);
	}

	/// <summary>
	/// Free throws in world 0 (or in stage 1's first world, 5) at the given level, every level
	/// of those worlds at three stars so the level switch shows.
	/// </summary>
	static Play Level(int world, int level)
	{
		// Every level of the world is saved at three stars, so the level arrows appear. Cover 1 is
		// used for world 5, since stage 1 holds that world.
		List<string> prefs = new List<string> { "HIGHSCORE=60" };
		for (int l = 0; l < 5; l++)
		{
			prefs.Add("WORLD" + world + "LEVEL_SCORE" + l + "=3");
		}
		Play play = Play.Saved(prefs.ToArray());
		play.Run("tap ChangeMode", "wait 1", "tap PLAY", "wait 0.5", "tap COVER_" + (world == 0 ? 0 : 1), "wait 0.5");
		for (int l = 0; l < level; l++)
		{
			play.Run("tap NEXT_LEVEL", "frames 2");
		}
		play.Land();
		play.Run("frames 2");
		Assert.Equal(new[] { world, level }, new[] { TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel });
		return play;
	}

	static Collider BallCollider { get { return TigerManager.Instance.Ball.GetComponent<Collider>(); } }

	[Fact]
	public void TheLevelObjectsActOnTheBall()
	{
		Play weightless = new Play();
		weightless.Start();
		// Setting the score to 34 and scoring a goal leads to world 7, level 0. There gravity is
		// zero, so a missed shot still floats above -5 after 1.5 seconds.
		HUDManager.Instance.CurrentScore = 34;
		weightless.Goal();
		Assert.Equal(new[] { 7, 0 }, new[] { TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel });
		weightless.Shoot();
		weightless.Run("tap Front", "wait 1.5");
		Assert.Equal(Vector3.zero, Physics.gravity);
		Assert.True(weightless.Ball.y > -5f);

		Play vacuum = Level(0, 2);
		vacuum.Shoot();
		Vector3 before = TigerManager.Instance.Ball.GetComponent<Rigidbody>().velocity;
		// Inside the vacuum zone, the ball's bounciness drops to 0.3 and one frame pulls its
		// vertical speed down by more than 3. Leaving restores a bounciness of 1.
		vacuum.Run("stay The_Tiger(Clone) VacuumZone", "frames 1");
		Assert.Equal(0.3f, BallCollider.material.bounciness);
		Assert.True(TigerManager.Instance.Ball.GetComponent<Rigidbody>().velocity.y < before.y - 3f);
		vacuum.Run("exit The_Tiger(Clone) VacuumZone");
		Assert.Equal(1f, BallCollider.material.bounciness);

		Play slow = Level(0, 3);
		// The slow-time zone lowers the time scale below 1 and weakens gravity to above -40.
		// Leaving restores both 1 and -40.
		slow.Run("stay The_Tiger(Clone) SlowTimeZone");
		Assert.True(Time.timeScale < 1f && Physics.gravity.y > -40f);
		slow.Run("exit The_Tiger(Clone) SlowTimeZone");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(-40f, Physics.gravity.y);

		Play shrink = Level(0, 4);
		shrink.Run("enter The_Tiger(Clone) ShrinkZone");
		// The shrink zone takes the ball's scale to 1.15 / 1.25, about 0.92, and the time scale to
		// 1.05, checked to four places.
		Assert.Equal(1.15f / 1.25f, TigerManager.Instance.Ball.transform.localScale.x, 4);
		Assert.Equal(1.05f, Time.timeScale, 4);

		Play antiBounce = Level(5, 0);
		antiBounce.Run("enter The_Tiger(Clone) AntiBounceZone");
		Assert.Equal(0.8f, BallCollider.material.bounciness);
		antiBounce.Run("exit The_Tiger(Clone) AntiBounceZone");
		Assert.Equal(1f, BallCollider.material.bounciness);

		Play locked = Level(5, 1);
		Rigidbody lockedBall = GameObject.Find("LockedBall").GetComponent<Rigidbody>();
		// The locked ball is frozen on x until a shot, and on z after it.
		Assert.Equal(RigidbodyConstraints.FreezePositionX, lockedBall.constraints);
		locked.Shoot();
		Assert.Equal(RigidbodyConstraints.FreezePositionZ, lockedBall.constraints);

		Play arkanoid = Level(5, 2);
		Transform platform = GameObject.Find("Platform").transform;
		Assert.Equal(0.5f, platform.GetComponent<Move>().Speed);
		arkanoid.Run("wait 1", "stay The_Tiger(Clone) ArkanoidZone");
		// Staying in the Arkanoid zone puts the ball's x on the platform's x.
		Assert.Equal(platform.position.x, arkanoid.Ball.x);

		Play clone = Level(5, 3);
		clone.Shoot();
		Assert.True(GameObject.Find("CloneBall").GetComponent<Rigidbody>().velocity.magnitude > 1f);

		Level(5, 4);
		Transform crate = GameObject.Find("Crate").transform;
		// The newest ball shadow sits at the crate's x and is drawn.
		GameObject shadow = Engine.Objects.Last(o => o.name == "BallShadow(Clone)");
		Assert.Equal(crate.position.x, shadow.transform.position.x);
		Assert.True(shadow.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void ProgressIsSavedComesBackAndResetMakesANewPlayerAndEachEventIsSentOnce()
	{
		// Level scores of 6, 3 and 2 give 8 stars and 1 thunder. This fits a 6 counting as three
		// stars plus a thunder: 3 + 3 + 2 = 8. Loading a best of 120 sends Reached100 once.
		Play play = Play.Saved("HIGHSCORE=120", "WORLD0LEVEL_SCORE0=6", "WORLD0LEVEL_SCORE1=3", "WORLD3LEVEL_SCORE2=2");
		Assert.Equal(1, play.Lines.Count(l => l == "analytics: Reached100"));
		Assert.Equal(8f, Account.Instance.GetTotalStars());
		Assert.Equal(1f, Account.Instance.GetTotalThunders());
		play.Start();
		play.Goal();
		play.MissUntilOver();
		play.Start();
		Assert.True(Account.Instance.GetBestCoins() > 0);
		Assert.Equal(Account.Instance.GetBestCoins(), Account.Instance.GetTotalCoins());
		Assert.Equal(1, Account.Instance.GetBestCombo());
		Assert.True(PlayerPrefs.GetInt("TIME_PLAYED") > 5);
		int money = Account.Instance.Money;
		play.Run("quit");

		// Ten levels at three stars, across worlds 0 and 1, make thirty stars, and that event is
		// sent once over three mode changes.
		Play stars = Play.Saved(Enumerable.Range(0, 10).Select(l => "WORLD" + l / 5 + "LEVEL_SCORE" + l % 5 + "=3").ToArray());
		stars.Run("tap ChangeMode", "wait 1", "tap ChangeMode", "wait 1", "tap ChangeMode", "wait 1");
		Assert.Equal(1, stars.Lines.Count(l => l == "analytics: ThirtyStars"));

		// Reopening the same prefs file keeps the coins and the best, and does not send Reached100
		// again.
		Play again = new Play(play.Prefs);
		Assert.DoesNotContain("analytics: Reached100", again.Lines);
		Assert.Equal(money, Account.Instance.Money);
		Assert.Equal("Best : 120", again.Text("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE"));
		// Reset and Save return the account to a new player's values. That means no coins, best or
		// stars, 5 permanent lives, no bombs, 50 luck, 5 start lives at stage 0 and an empty id.
		Account.Instance.Reset();
		Account.Instance.Save();
		Assert.Equal(0, Account.Instance.TotalMoney());
		Assert.Equal(new[] { 0, 5, 0, 50, 5 }, new[] { Account.Instance.Highscore, Account.Instance.PermanentLives(), Account.Instance.PermanentBombs(), Account.Instance.CoinflipLuck(), StageManager.Instance.Stage[0].StartLives });
		Assert.Equal(0f, Account.Instance.GetTotalStars());
		Assert.Equal(string.Empty, Account.Instance.GetId());
		again.Start();
		again.Goal();
		again.MissUntilOver();
		again.Start();
		Assert.Equal(1, Account.Instance.GetBestCombo());
	}

	[Fact]
	public void IAPHandlerPrintsTheTimeAtStartAndEachSecondForThreeSeconds()
	{
		Play play = new Play();
		// Over five seconds the handler logs four times: 0 at the start, then the fourth entry
		// near 3, within 1.
		play.Run("wait 5");
		string[] times = play.Lines.Where(l => l.StartsWith("log: ")).ToArray();
		Assert.Equal(4, times.Length);
		Assert.Equal("log: 0", times[0]);
		Assert.Equal(3f, float.Parse(times[3].Substring(5), System.Globalization.CultureInfo.InvariantCulture), 1);
	}

	[Fact]
	public void TheDialogsAndPopupsShowAndAnswerOnTheRunningGame()
	{
		Play play = new Play();
		PopUpHandler handler = MenuManager.Instance.PopUp.GetComponent<PopUpHandler>();
		// Each dialog's printed line shows its title, text and buttons. YES on the pro dialog does
		// not quit, while YES on the exit dialog does.
		handler.SetupProDialogue("Pro", "Unlock every checkpoint?");
		Assert.Contains("dialog: dialog \"Pro\" \"Unlock every checkpoint?\" [YES NO]", play.Lines);
		play.Run("answer YES");
		Assert.False(play.Host.Quit);

		// The preloader hides itself after about three seconds.
		handler.SetupPreloader("Store", "Loading...");
		Assert.Contains("dialog: preloader hidden", play.Run("wait 3.1"));

		TutorialManager.Instance.SetupPopUp(TutorialManager.Type.ReachBest, string.Empty, 1f);
		play.Run("wait 1");
		Assert.Equal(" | Discover in main mode!", play.Text("/PopUp(Clone)/Text"));
		play.Run("drag -40 -6 -40 -6 1", "wait 1");
		Assert.Null(play.Text("/PopUp(Clone)/Text"));

		play.Start();
		// With world 19 current, the world-discovered popup reads FINAL WORLD.
		TigerManager.Instance.CurrentWorld = 19;
		TutorialManager.Instance.SetupPopUp(TutorialManager.Type.WorldDiscovered, string.Empty, 1f);
		play.Run("wait 1");
		Assert.Equal(" | FINAL WORLD |  | DISCOVERED!!", play.Text("/PopUp(Clone)/Text"));
		play.Run("tap PopUp(Clone)", "wait 1");
		Assert.Null(play.Text("/PopUp(Clone)/Text"));
		TutorialManager.Instance.SetupPopUp(TutorialManager.Type.Paused, string.Empty, 1f);
		play.Run("wait 1");
		Assert.Equal("PAUSED |  | Enter Fullscreen | To Resume", play.Text("/PopUp(Clone)/Text"));
		play.Run("tap PopUp(Clone)", "wait 1");

		// The finished-levels popup has four pages, each tap moving to the next, and it closes
		// after the fourth.
		TutorialManager.Instance.SetupPopUp(TutorialManager.Type.FinishedLevels, string.Empty, 1f);
		List<string> pages = new List<string>();
		for (int page = 0; page < 4; page++)
		{
			play.Run("wait 1");
			pages.Add(play.Text("/PopUp(Clone)/Text"));
			play.Run("tap PopUp(Clone)");
		}
		Assert.Equal(new[] { " |  | EASY TIGER!! | ", " | You Finished |  | All The Levels!", " | Next Checkpoint |  | At 150...", " |  | GOOD LUCK!" }, pages);
		play.Run("wait 1");
		Assert.Null(play.Text("/PopUp(Clone)/Text"));

		handler.SetupExitDialogue("Exit", "Leave the game?");
		play.Run("answer YES");
		Assert.True(play.Host.Quit);
	}
}
