/*
 * Drives the main menu and its sub-screens the way a player would. Each test builds a Play,
 * usually from saved PlayerPrefs lines, then taps named objects, waits and steps frames. It reads
 * the shown text, the tappable names, PlayerPrefs and the Account, StageManager or TigerManager
 * singletons. Sounds, dialogs, store and social calls come back as printed lines from Run, and the
 * asserts search these by substring.
 */
using System.Linq;
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

public class MenuTests
{
	const string STORE = "/CONSTANTS/SUBMENU/STORE/";
	/// <summary>
	/// The main menu's score sign, which shows the start score of the chosen checkpoint.
	/// </summary>
	const string SIGN = "/CONSTANTS/MENU/MAIN_SIGN/SIGN/Score";

	[Fact]
	public void TheShopSellsLivesBombsAndLuckForCoinsAndThePacksToAPausedRunWithNone()
	{
		Play play = Play.Saved("TOTAL_MONEY=2000", "HIGHSCORE=30");
		play.Run("tap SHOP", "wait 0.5");
		Assert.Equal("2,000", play.Text(STORE + "TOTALCOINS"));
		Assert.Equal(new[] { "200", "500", "20" }, new[] { play.Text(STORE + "BuyLife/Life_Price"), play.Text(STORE + "BuyBomb/Bomb_Price"), play.Text(STORE + "BuyLuck/Luck_Price") });

		// With 2000 coins, buying one life, bomb and luck at 200, 500 and 20 leaves 2000 − 720 =
		// 1280. It also raises permanent lives from 5 to 6, bombs to 1 and luck from 50 to 52
		// percent.
		Assert.Contains("sound: Purchase", play.Run("tap BuyLife", "tap BuyBomb", "tap BuyLuck"));
		Assert.Equal("1,280", play.Text(STORE + "TOTALCOINS"));
		Assert.Equal(new[] { "6/20", "1/10", "52%" }, new[] { play.Text(STORE + "PermaLives"), play.Text(STORE + "PermaBombs"), play.Text(STORE + "PermaLuck") });
		// A best of 30 reaches stages 0 and 1, which start at 0 and 25, but not stage 2 at 50. So
		// the bought life and bomb show at both reached stages, and stage 2 keeps no lives.
		Assert.Equal(new[] { 6, 1, 1, 1 }, new[] { Account.Instance.GetLivesAtStage(0), Account.Instance.GetLivesAtStage(1), Account.Instance.GetBombsAtStage(0), Account.Instance.GetBombsAtStage(1) });
		Assert.Equal(0, Account.Instance.GetLivesAtStage(2));

		// This game is paused mid-run with 500 coins. Its shop shows no count for a lives pack and
		// a bomb pack at 0/3. Buying the bomb pack costs 300 (500 to 200) and shows up as one bomb
		// on the HUD once the run resumes.
		Play paused = Play.Saved("TOTAL_MONEY=500");
		paused.Start();
		paused.Run("wait 1", "key Escape", "wait 1", "tap SHOP", "wait 0.5");
		Assert.Null(paused.Text(STORE + "CONSUMABLES/LivesPack/Open/Num"));
		Assert.Equal("0/3", paused.Text(STORE + "CONSUMABLES/BombPack/Open/Num"));
		paused.Run("tap BombPack");
		Assert.Equal("1/3", paused.Text(STORE + "CONSUMABLES/BombPack/Open/Num"));
		Assert.Equal(200, Account.Instance.Money);
		paused.Run("key Escape", "wait 0.5", "tap PLAY", "wait 3");
		Assert.Equal("1", paused.Text("/CONSTANTS/HUD/MAIN_HUD/BOMBS"));
	}

	[Fact]
	public void WithTooFewCoinsABuyClicksAndZoomsTheTotalAndBuysNothing()
	{
		Play play = Play.Saved("TOTAL_MONEY=150");
		play.Run("tap SHOP", "wait 0.5");
		// 150 coins is short of the 200 a life costs, so the tap only clicks and zooms the coin
		// total. Three frames let the zoom begin before the scale is read.
		string printed = play.Run("tap BuyLife", "frames 3");
		Assert.Contains("sound: ClickSound", printed);
		Assert.DoesNotContain("Purchase", printed);
		Assert.NotEqual(Vector3.one, GameObject.Find(STORE + "TOTALCOINS").transform.localScale);
		Assert.Equal(150, Account.Instance.Money);
		Assert.Equal("5/20", play.Text(STORE + "PermaLives"));
	}

	[Fact]
	public void TheCoinShopAndProGoToBillingWhichDoesNotPaySoOnlyCheckpointZeroPlays()
	{
		Play play = Play.Saved("TOTAL_MONEY=100", "HIGHSCORE=30");
		// SuperPack and Pro both go through the store, which reports each as unpaid, so the coins
		// stay at 100 and HasPro stays 0.
		play.Run("tap SHOP", "wait 0.5", "tap TOTALCOINS", "wait 0.5");
		Assert.Equal("0.99", play.Text("/CONSTANTS/SUBMENU/IN_APP_STORE/SuperPack/SuperPack/Price"));
		Assert.Contains("store: Super_Coin_Pack was not paid; nothing granted", play.Run("tap SuperPack"));
		Assert.Equal(100, Account.Instance.Money);
		// Two Escapes back out of the coin shop and the shop, and the arrow moves to checkpoint
		// 25, which needs Pro. PLAY there only swells the UNLOCK button and leaves the game on the
		// menu.
		play.Run("key Escape", "wait 0.5", "key Escape", "wait 0.5", "tap ARROW_NEXT", "wait 0.5");

		play.Run("tap PLAY", "frames 8");
		Assert.True(GameObject.Find("/CONSTANTS/MENU/MAIN/UNLOCK").transform.localScale.x > 1f);
		play.Run("wait 1");
		Assert.Contains("state: Menu", play.Run("show"));
		play.Run("tap UNLOCK", "wait 1");
		Assert.Contains("store: Pro_Upgrade was not paid; nothing granted", play.Run("tap GET_PRO"));
		Assert.Equal(0, Account.Instance.HasPro());
		play.Run("tap PLAY", "wait 1");
		Assert.Contains("state: Menu", play.Run("show"));

		// Raising the purchase event directly grants Pro. After that the same PLAY starts the game
		// at the checkpoint's score of 25.
		Assert.Contains("dialog: message \"Thank you for your purchase!\" \"Checkpoints are now unlocked!\"", Purchase(play));
		play.Run("answer OK", "tap PLAY", "wait 0.5");
		Assert.Contains("state: MainGame", play.Run("show"));
		Assert.Equal("25", play.Text("/CONSTANTS/HUD/SCORESIGN/SIGN/SCORE"));
	}

	/// <summary>
	/// The test's own call pays for Pro.
	/// </summary>
	static string Purchase(Play play)
	{
		// Only the lines printed after this count are returned, so earlier output from the same
		// Play cannot satisfy the assert.
		int start = play.Lines.Count;
		StoreEvents.OnItemPurchased(StoreItems.PRO_UPGRADE, string.Empty);
		return string.Join("\n", play.Lines.Skip(start));
	}

	[Fact]
	public void TheStageMapShowsEachStageAndAReachedCoverSelectsItButNotAStageAheadAndBackReturnsAndCoverZeroResumesAPausedRun()
	{
		// A best of 60 reaches covers 0 to 2. Cover 2 shows its start score 50 and the saved 7
		// lives and 1 bomb for stage 2, while cover 9 still shows its score of 500.
		Play play = Play.Saved("HIGHSCORE=60", "LIVES_AT_STAGE_2=7", "BOMBS_AT_STAGE_2=1");
		play.Run("tap SIGN", "wait 0.5");
		Assert.Contains("state: Checkpoints", play.Run("show"));
		Assert.Equal(new[] { "50", "7", "1" }, new[] { "Score", "Lives", "Bombs" }.Select(t => play.Text("/CONSTANTS/CHECKPOINTS/COVER_2/" + t)));
		Assert.Equal("500", play.Text("/CONSTANTS/CHECKPOINTS/COVER_9/Score"));
		Assert.Equal(1, PlayerPrefs.GetInt("HAS_SEEN_STAGE_MAP"));

		// Cover 3 starts at 75, above the best, so tapping it keeps the map open. Cover 2 is
		// reached and returns to the menu with 50 on the sign, and the back button keeps that
		// choice.
		play.Run("tap COVER_3", "wait 0.5");
		Assert.Contains("state: Checkpoints", play.Run("show"));
		play.Run("tap COVER_2", "wait 0.5");
		Assert.Contains("state: Menu", play.Run("show"));
		Assert.Equal("50", play.Text(SIGN));
		play.Run("tap SIGN", "wait 0.5", "tap BACKBUTTON", "wait 0.5");
		Assert.Contains("state: Menu", play.Run("show"));
		Assert.Equal("50", play.Text(SIGN));

		// One goal puts the paused run at 1. Cover 0 on the map then resumes it, showing 1 on the
		// sign and offering RESTART.
		Play paused = new Play();
		paused.Start();
		paused.Goal();
		paused.Run("key Escape", "wait 1", "tap SIGN", "wait 0.5", "tap COVER_0", "wait 1");
		Assert.Equal("1", paused.Text(SIGN));
		Assert.Contains("RESTART", paused.Tappable());
	}

	[Fact]
	public void TheArrowsSlideBetweenReachedCheckpointsFasterWhileHeldAndShowTheUnlockOnLockedOnes()
	{
		Play play = Play.Saved("HIGHSCORE=60");
		// Checkpoint 0 has no previous arrow, and checkpoint 25 shows UNLOCK while 0 does not. A
		// long hold carries the arrow two steps to 50, the last checkpoint at or under the best of
		// 60, where the next arrow goes away.
		Assert.DoesNotContain("ARROW_PREVIOUS", play.Tappable());
		play.Run("tap ARROW_NEXT", "wait 0.5");
		Assert.Equal("25", play.Text(SIGN));
		Assert.Contains("UNLOCK", play.Tappable());
		play.Run("tap ARROW_PREVIOUS", "wait 0.5");
		Assert.Equal("0", play.Text(SIGN));
		Assert.DoesNotContain("UNLOCK", play.Tappable());

		play.Run("hold ARROW_NEXT 30", "wait 0.5");
		Assert.Equal("50", play.Text(SIGN));
		Assert.DoesNotContain("ARROW_NEXT", play.Tappable());
		Assert.Equal(1, PlayerPrefs.GetInt("HAS_SEEN_STAGE_ARROW"));
	}

	[Fact]
	public void ShuffleShufflesTheWorldsExtraShuffleDrawsLevelsAtRandomBothSavedAndOffRestoresTheOrder()
	{
		// A best of 14 offers no shuffle button. With shuffle on (pref 1), stage 6's worlds leave
		// sorted order while stage 2's stay 10 to 14. Extra shuffle (pref 2) marks stage 0 once a
		// game starts, but not stage 2. A third tap, from the paused run, sets pref 0, sorts every
		// stage's worlds and clears every extra mark.
		Assert.DoesNotContain("SHUFFLE", Play.Saved("HIGHSCORE=14").Tappable());
		Play play = Play.Saved("HIGHSCORE=60");
		Assert.Contains("sound: ShuffleOn", play.Run("tap SHUFFLE"));
		Assert.Equal(1, PlayerPrefs.GetInt("SHUFFLE_PREF"));
		Assert.Equal(Color.green, GameObject.Find("/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/SHUFFLE/Symbol").GetComponent<Renderer>().material.color);
		Assert.NotEqual(StageManager.Instance.Stage[6].Worlds.OrderBy(w => w), StageManager.Instance.Stage[6].Worlds);
		Assert.Equal(new[] { 10, 11, 12, 13, 14 }, StageManager.Instance.Stage[2].Worlds);

		Assert.Contains("sound: ExtraOn", play.Run("tap EXTRA_SHUFFLE"));
		Assert.Equal(2, PlayerPrefs.GetInt("SHUFFLE_PREF"));
		play.Start();
		Assert.True(StageManager.Instance.Stage[0].ExtraShuffled);
		Assert.False(StageManager.Instance.Stage[2].ExtraShuffled);

		play.Run("key Escape", "wait 1", "tap SHUFFLE");
		Assert.Equal(0, PlayerPrefs.GetInt("SHUFFLE_PREF"));
		Assert.All(StageManager.Instance.Stage, s => Assert.Equal(s.Worlds.OrderBy(w => w), s.Worlds));
		Assert.All(StageManager.Instance.Stage, s => Assert.False(s.ExtraShuffled));
	}

	[Fact]
	public void OptionsMuteAndUnmuteSoundsAndMusicSkipATrackAreSavedAndATapBesideCloses()
	{
		Play play = new Play();
		play.Run("tap OptionsButton");
		Assert.Contains("SfxOn", play.Tappable());
		// SfxOn turns sound off: the click from the following SfxOff tap is printed at volume
		// 0.00, and SfxOff then clears SOUND_OFF. MusicOn and MusicOff likewise set and clear
		// MUSIC_OFF along with the soundtrack's volume.
		Assert.Contains("sound: ClickSound Sounds/ClickSound pitch 1.00 volume 0.00", play.Run("tap SfxOn", "tap SfxOff"));
		Assert.Equal(0, PlayerPrefs.GetInt("SOUND_OFF"));
		play.Run("tap SfxOn");
		Assert.Equal(1, PlayerPrefs.GetInt("SOUND_OFF"));
		play.Run("tap SfxOff", "tap MusicOn");
		Assert.Contains("SkipTrack", play.Tappable());
		Assert.Contains("sound: Music Sounds/Soundtracks/", play.Run("tap SkipTrack", "frames 5"));
		play.Run("tap MusicOn");
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC_OFF"));
		Assert.Equal(0f, Analysis.Soundtrack.volume);
		play.Run("tap MusicOff");
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC_OFF"));
		Assert.True(Analysis.Soundtrack.volume > 0f);
		// A zero-length drag at (-40, -6), beside the options, closes them.
		play.Run("drag -40 -6 -40 -6 1");
		Assert.DoesNotContain("SfxOn", play.Tappable());
	}

	[Fact]
	public void StatsShowTheRecordsCreditsAndTheTimePlayedAndBackGoesOneScreenUp()
	{
		// SHOTS_MISSED 3 out of SHOTS 10 reads as 30 percent. Taken as seconds, TIME_PLAYED 3725
		// is 1 hour and 125 seconds, shown as 1 Hours 2 Mins.
		Play play = Play.Saved("HIGHSCORE=12", "COMBO_BEST=4", "SHOTS=10", "SHOTS_MISSED=3", "TIME_PLAYED=3725");
		play.Run("tap OptionsButton", "tap StatsButton", "wait 0.5");
		Assert.Equal("BEST SCORE : 12 | SPOTS DISCOVERED : 0/100 | TOTAL COINS COLLECTED : 0 | MOST COINS IN A ROW : 0 | BEST COMBO : x4 | SHOTS THROWN : 10 | SHOTS MISSED : 30%", play.Text("/CONSTANTS/SUBMENU/STATS/StatsText"));
		play.Run("tap Clock");
		Assert.Equal("TIME PLAYED | 1 Hours 2 Mins", play.Text("/CONSTANTS/SUBMENU/STATS/Clock/Time"));
		play.Run("tap InfoButton");
		Assert.Equal("CREDITS", play.Text("/CONSTANTS/SUBMENU/CREDITS"));
		play.Run("tap SFX");
		Assert.Equal("SOUND CREDITS", play.Text("/CONSTANTS/SUBMENU/SFX_CREDITS"));
		// Back from the sound credits returns to the credits, and two more backs reach the main
		// menu's headline.
		play.Run("tap BACKBUTTON");
		Assert.Equal("CREDITS", play.Text("/CONSTANTS/SUBMENU/CREDITS"));
		play.Run("tap BACKBUTTON", "tap BACKBUTTON", "wait 0.5");
		Assert.Equal("Best : 12", play.Text("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE"));
	}

	[Fact]
	public void TheRankScreenShowsTheBestAndPositionAndGooglePlaySignsInPostsAndSignsOut()
	{
		// The kept scores, as id:score pairs, put one score (90) above this player's 60, so the
		// scene's leaderboard ranks the player 2.
		Play play = Play.Saved("HIGHSCORE=60", "dreamlo_scores=someone:90;test-player:60;other:20");
		play.Run("tap LeaderboardIcon", "wait 0.5");
		Assert.Equal("Your Best : 60", play.Text("/CONSTANTS/SUBMENU/TOP100/YourBest"));
		Assert.Equal("Your Position : 2", play.Text("/CONSTANTS/SUBMENU/TOP100/YourPosition"));
		Assert.Contains("social: score 60 posted to LEADERBOARD_MAIN_ID", play.Run("tap PlayIcon"));
		Assert.Equal("SIGN OUT", play.Text("/CONSTANTS/SUBMENU/TOP100/PlayIcon/PlayText"));
		Assert.Contains("social: leaderboard UI LEADERBOARD_MAIN_ID: 60", play.Run("tap GoogleLb"));
		Assert.Contains("social: achievements UI", play.Run("tap GoogleAchiev"));
		play.Run("tap PlayIcon");
		Assert.Equal("GOOGLE | PLAY", play.Text("/CONSTANTS/SUBMENU/TOP100/PlayIcon/PlayText"));
		Assert.DoesNotContain("GoogleLb", play.Tappable());

		// With a best of 9 alone on the board, the leaderboard's rank is 1, yet the screen shows a
		// dash.
		Play under10 = Play.Saved("HIGHSCORE=9", "dreamlo_scores=test-player:9");
		under10.Run("tap LeaderboardIcon", "wait 0.5");
		Assert.Equal("Your Position : -", under10.Text("/CONSTANTS/SUBMENU/TOP100/YourPosition"));

		// Logged in from the saved prefs, a run of one goal that ends posts 1 to the main
		// leaderboard and sends the shots-taken achievement.
		Play signedIn = Play.Saved("HAS_LOGGED_IN=1");
		signedIn.Start();
		signedIn.Goal();
		string over = signedIn.MissUntilOver();
		Assert.Contains("social: score 1 posted to LEADERBOARD_MAIN_ID", over);
		Assert.Contains("social: achievement ACHIEVEMENT_ID_SHOTS_TAKEN", over);
	}

	[Fact]
	public void RatingGivesAPermanentLifeAtEveryStageReachedAndHidesTheButtonRemindChangesNothing()
	{
		// A best of 14 shows no review button. With 60, REMIND changes no lives. RATED adds one
		// life at each reached stage: 0 (5 to 6), 1 (the saved 5 to 6) and 2 (0 to 1). It adds
		// none at stage 3 and hides the button.
		Assert.DoesNotContain("REVIEW_BUTTON", Play.Saved("HIGHSCORE=14").Tappable());
		Play play = Play.Saved("HIGHSCORE=60", "LIVES_AT_STAGE_1=5");
		Assert.Contains("dialog: rate", play.Run("tap REVIEW_BUTTON"));
		play.Run("answer REMIND");
		Assert.Equal(5, Account.Instance.GetLivesAtStage(0));
		play.Run("tap REVIEW_BUTTON", "answer RATED");
		Assert.Equal(new[] { 6, 6, 1, 0 }, new[] { Account.Instance.GetLivesAtStage(0), Account.Instance.GetLivesAtStage(1), Account.Instance.GetLivesAtStage(2), Account.Instance.GetLivesAtStage(3) });
		Assert.Equal(6, Account.Instance.PermanentLives());
		Assert.DoesNotContain("REVIEW_BUTTON", play.Tappable());
	}

	[Fact]
	public void EscapeOnTheMenuAsksToQuitAndEscapeOrATapOnThePopupQuitsATapElsewhereCloses()
	{
		// Escape on the menu opens the quit popup. A zero-length drag beside it closes it without
		// quitting, while a second Escape on the open popup quits.
		Play play = new Play();
		play.Run("key Escape", "wait 1");
		Assert.Equal(" | Quit? |  | Really...?", play.Text("/PopUp(Clone)/Text"));
		play.Run("drag -40 -6 -40 -6 1", "wait 1");
		Assert.Null(play.Text("/PopUp(Clone)/Text"));
		Assert.False(play.Host.Quit);
		play.Run("key Escape", "wait 1");
		Assert.Contains("quit", play.Run("key Escape"));
		Assert.True(play.Host.Quit);

		// A new Play over the same prefs file starts another game, where a tap on the popup itself
		// also quits.
		Play again = new Play(play.Prefs);
		again.Run("key Escape", "wait 1", "tap PopUp(Clone)");
		Assert.True(again.Host.Quit);
	}
}
