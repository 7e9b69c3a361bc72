/*
 * Keeps the player's persistent progress in PlayerPrefs behind a lazily created singleton: shop
 * stock and prices, per-stage starting lives and bombs, level scores, play statistics, settings
 * and one-shot analytics events. Init must run before shop or money calls, because it fills the
 * price tables, seeds or migrates the starting stock, loads Highscore and Money into fields and
 * starts the leaderboard. Most getters read PlayerPrefs on each call. Highscore, Money and the
 * best combo and coin values are cached in fields and reach storage only through their setters or
 * Save. Buying updates both PlayerPrefs and the StageManager's stage start values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class Account
{
	/// <summary>
	/// Name is both the Analytics event name and the PlayerPrefs key whose value 1 marks the event
	/// as sent.
	/// </summary>
	public struct Event
	{
		public string Name;
		public bool Sent;
	};
	public Event Reached100;
	public Event Reached200;
	public Event Reached300;
	public Event Reached500;
	public Event ThirtyStars;
	public Event HundredStars;
	public Event AllStars;
	public Event TenThunders;
	public Event TwentyThunders;
	public Event FiftyThunders;

	public enum Ball
	{
		Wasp,
		Thunder
	};

	const string UPDATED = "UPDATED";
	const string SELECTED_BALL = "SELECTED_BALL";
	const string UNLOCKED_BALLS = "UNLOCKED_BALLS";
	const string TOTAL_MONEY = "TOTAL_MONEY";
	const string PERMANENT_LIVES = "PERMANENT_LIVES";
	const string PERMANENT_BOMBS = "PERMANENT_BOMBS";
	const string COINFLIP_LUCK = "COINFLIP_LUCK";
	const string HIGHSCORE = "HIGHSCORE";
	const string LEVEL_SCORE = "LEVEL_SCORE";
	const string HAS_REVIEWED = "HAS_REVIEWED";
	const string SOUND_OFF = "SOUND_OFF";
	const string MUSIC_OFF = "MUSIC_OFF";
	const string PLAYER_ID = "PLAYER_ID";
	const string LIVES_AT_STAGE_ = "LIVES_AT_STAGE_";
	const string BOMBS_AT_STAGE_ = "BOMBS_AT_STAGE_";
	const string CHECKPOINTS_UNLOCKED = "CHECKPOINTS_UNLOCKED";
	const string HAS_PRO = "HAS_PRO";
	const string OLD_FREE_WP8_PLAYER = "OLD_FREE_WP8_PLAYER";
	const string WP_PLAYER_CHECKED = "WP_PLAYER_CHECKED";
	const string HAS_SEEN_STAGE_MAP = "HAS_SEEN_STAGE_MAP";
	const string HAS_SEEN_STAGE_ARROW = "HAS_SEEN_STAGE_ARROW";
	const string HAS_SWITCHED_MODE = "HAS_SWITCHED_MODE";
	const string HAS_USED_BOMB = "HAS_USED_BOMB";
	const string HAS_LOGGED_IN = "HAS_LOGGED_IN";
	const string FIRST_LOGIN = "FIRST_LOGIN";

	const string SHUFFLE_PREF = "SHUFFLE_PREF";

	const string COINS_BEST = "COINS_BEST";
	const string COINS_TOTAL = "COINS_TOTAL";
	const string COMBO_BEST = "COMBO_BEST";

	const string SHOTS = "SHOTS";
	const string SHOTS_MISSED = "SHOTS_MISSED";

	const string TIME_PLAYED = "TIME_PLAYED";

	const string SPOTS_NUM = "SPOTS_NUM";
	const string HAS_SEEN_STATS = "HAS_SEEN_STATS";

	/// <summary>
	/// Created on first access. Creation only restores the chosen ball and does not run Init.
	/// </summary>
	public static Account Instance
	{
		get
		{
			if(s_Instance == null)
			{
				s_Instance = new Account();
			}
			return s_Instance;
		}
	}
	
	static Account s_Instance;

	/// <summary>
	/// The cached bests let SetBestCombo and SetBestCoins compare without reading storage; Init and
	/// Reset reload them.
	/// </summary>
	int m_BestCombo;
	int m_BestCoins;
	dreamloLeaderBoard dl;

	public Account()
	{
		// A missing key reads as 0, which maps to Wasp.
		ChosenBall = (Ball)PlayerPrefs.GetInt(SELECTED_BALL);
	}
	
	public string Id;
	public int Highscore;
	/// <summary>
	/// AddMoney and RemoveMoney change only this field; it is written to TOTAL_MONEY only by Save.
	/// </summary>
	public int Money;
	int[] m_LifePrices;
	int[] m_BombPrices;
	int[] m_LuckPrices;
	float m_Time;

	public void Init()
	{
		// One-time step guarded by UPDATED: the review flag (0 or 1) is added to the stored lives,
		// then the flag is set so this never repeats. GetPrice subtracts the same flag, so that
		// life does not raise the price.
		if(PlayerPrefs.GetInt(UPDATED) == 0)
		{
			PlayerPrefs.SetInt(PERMANENT_LIVES, PermanentLives() + Instance.HasReviewed());
			PlayerPrefs.SetInt(UPDATED, 1);
		}

		Highscore = PlayerPrefs.GetInt(HIGHSCORE);
		m_Time = Time.time;
		m_BestCombo = GetBestCombo();
		m_BestCoins = GetBestCoins();

		// Indexed by how many of each item were already bought. GetPrice clamps the index, so the
		// last entry is reused for every later purchase.
		m_LifePrices = new int[15] {200, 400, 600, 800, 1000, 1500, 2000, 2500, 3000, 4000, 5000, 6000, 7500, 10000, 0};
		m_BombPrices = new int[10] {500, 800, 1000, 1500, 2000, 3000, 4000, 5000, 7500, 10000};
		// Doubles from 20, so the entries are 20, 40, 80 and so on up to 20·2^24 at index 24;
		// GetPrice caps them with a linear formula.
		m_LuckPrices = new int[25];
		int t = 20;
		for(int x = 0; x < m_LuckPrices.Length; x++)
		{
			m_LuckPrices[x] = t;
			t += t;
		}

		// Lives never start below 5, the base stock GetPrice subtracts before indexing the life
		// table.
		if(PermanentLives() < 5)
		{
			PlayerPrefs.SetInt(PERMANENT_LIVES, 5);
		}

		// No stored id means a fresh install or a wiped store. A GUID is generated and the
		// starting stock written, including 5 lives for stage 0.
		if(GetId() == string.Empty)
		{
			SetId();
			PlayerPrefs.SetInt(PERMANENT_LIVES, 5);
			PlayerPrefs.SetInt(PERMANENT_BOMBS, 0);
			PlayerPrefs.SetInt(COINFLIP_LUCK, 50);
			PlayerPrefs.SetInt(LIVES_AT_STAGE_ + 0, 5);
		}
		Id = GetId();

		Money = TotalMoney();

		SetupEvents();

		DlBegin();

		if(Highscore >= 500)
		{
			GooglePlayManager.Instance.UnlockAchievement("CgkIluXk7t0bEAIQBg");
		}
	}

	public void DlBegin()
	{
		dl = dreamloLeaderBoard.GetSceneDreamloLeaderboard();
		dl.Begin();
	}

	void SetupEvents()
	{
		Reached100.Name = "Reached100";
		Reached100.Sent = PlayerPrefs.GetInt(Reached100.Name) == 1;
		Reached200.Name = "Reached200";
		Reached200.Sent = PlayerPrefs.GetInt(Reached200.Name) == 1;
		Reached300.Name = "Reached300";
		Reached300.Sent = PlayerPrefs.GetInt(Reached300.Name) == 1;
		Reached500.Name = "Reached500";
		Reached500.Sent = PlayerPrefs.GetInt(Reached500.Name) == 1;


		// Only the highest tier reached is sent by one call: a player first seen at 350 sends
		// Reached300, and this call does not send Reached100 or Reached200.
		if(Highscore >= 500)
		{
			SendCustomEvent(Reached500);
		}
		else if(Highscore >= 300)
		{
			SendCustomEvent(Reached300);
		}
		else if(Highscore >= 200)
		{
			SendCustomEvent(Reached200);
		}
		else if(Highscore >= 100)
		{
			SendCustomEvent(Reached100);
		}


		ThirtyStars.Name = "ThirtyStars";
		ThirtyStars.Sent = PlayerPrefs.GetInt(ThirtyStars.Name) == 1;
		HundredStars.Name = "HundredStars";
		HundredStars.Sent = PlayerPrefs.GetInt(HundredStars.Name) == 1;
		AllStars.Name = "AllStars";
		AllStars.Sent = PlayerPrefs.GetInt(AllStars.Name) == 1;

		TenThunders.Name = "TenThunders";
		TenThunders.Sent = PlayerPrefs.GetInt(TenThunders.Name) == 1;
		TwentyThunders.Name = "TwentyThunders";
		TwentyThunders.Sent = PlayerPrefs.GetInt(TwentyThunders.Name) == 1;
		FiftyThunders.Name = "FiftyThunders";
		FiftyThunders.Sent = PlayerPrefs.GetInt(FiftyThunders.Name) == 1;
	}

	public void AddSpot()
	{
		// Builds on the capped count, so the stored value stops at 101 and reads back as at most
		// 100.
		PlayerPrefs.SetInt(SPOTS_NUM, GetSpots() + 1);
	}

	public int GetSpots()
	{
		return Mathf.Min(100, PlayerPrefs.GetInt(SPOTS_NUM));
	}

	public int HasLoggedIn()
	{
		return PlayerPrefs.GetInt(HAS_LOGGED_IN);
	}

	public void SetLoggedIn(int set)
	{
		PlayerPrefs.SetInt(HAS_LOGGED_IN, set);
	}

	public int GetShufflePref()
	{
		return PlayerPrefs.GetInt(SHUFFLE_PREF);
	}

	public void SetShufflePref(int pref)
	{
		PlayerPrefs.SetInt(SHUFFLE_PREF, pref);
	}
	
	public void SetFirstLogin(int set)
	{
		PlayerPrefs.SetInt(FIRST_LOGIN, set);
	}

	public int GetFirstLogin()
	{
		return PlayerPrefs.GetInt(FIRST_LOGIN);
	}
	
	public string GetId()
	{
		return PlayerPrefs.GetString(PLAYER_ID);
	}

	public void SetId()
	{
		PlayerPrefs.SetString(PLAYER_ID, Guid.NewGuid().ToString());
	}

	public int HasPro()
	{
		return PlayerPrefs.GetInt(HAS_PRO);
	}

	public void UnlockPro()
	{
		// Written to disk at once rather than waiting for a later Save, before the HUD swaps the
		// aid kit.
		PlayerPrefs.SetInt(HAS_PRO, 1);
		PlayerPrefs.Save();
		HUDManager.Instance.ReplaceAidKit();
	}

	public int GetCheckpointsUnlocked()
	{
		return PlayerPrefs.GetInt(CHECKPOINTS_UNLOCKED);
	}

	public void SetStageMapViewed()
	{
		PlayerPrefs.SetInt(HAS_SEEN_STAGE_MAP, 1);
	}

	public void SetSwitchedMode()
	{
		PlayerPrefs.SetInt(HAS_SWITCHED_MODE, 1);
	}
	
	public int HasSwitchedMode()
	{
		return PlayerPrefs.GetInt(HAS_SWITCHED_MODE);
	}

	public int HasSeenStageMap()
	{
		return PlayerPrefs.GetInt(HAS_SEEN_STAGE_MAP);
	}

	public void SetStageArrowViewed()
	{
		PlayerPrefs.SetInt(HAS_SEEN_STAGE_ARROW, 1);
	}

	public int HasSeenStageArrow()
	{
		return PlayerPrefs.GetInt(HAS_SEEN_STAGE_ARROW);
	}

	public void SetStatsViewed()
	{
		PlayerPrefs.SetInt(HAS_SEEN_STATS, 1);
	}

	public int HasSeenStats()
	{
		return PlayerPrefs.GetInt(HAS_SEEN_STATS);
	}

	public void SetUsedBomb()
	{
		PlayerPrefs.SetInt(HAS_USED_BOMB, 1);
	}

	public int HasUsedBomb()
	{
		return PlayerPrefs.GetInt(HAS_USED_BOMB);
	}

	public void Buy(ShopManager.ShopType type)
	{
		// The price is read before the stock changes, so it is the price of the item being bought.
		RemoveMoney(GetPrice(type));

		// stage ends as the highest index whose StartScore the highscore reaches, or 0 if there is
		// none. The bought life or bomb is then added to every stage from 0 through it.
		int stage = 0;
		for(int x = 0; x < StageManager.Instance.Stage.Length; x++)
		{
			if(Highscore >= StageManager.Instance.Stage[x].StartScore)
			{
				stage = x;
			}
		}
		
		switch(type)
		{
		case ShopManager.ShopType.Life:
			PlayerPrefs.SetInt(PERMANENT_LIVES, PlayerPrefs.GetInt(PERMANENT_LIVES) + 1);

			for(int x = 0; x <= stage; x++)
			{
				AddPermanentsAtStage(x, 1, 0);
			}
			break;
		case ShopManager.ShopType.Bomb:
			PlayerPrefs.SetInt(PERMANENT_BOMBS, PlayerPrefs.GetInt(PERMANENT_BOMBS) + 1);

			for(int x = 0; x <= stage; x++)
			{
				AddPermanentsAtStage(x, 0, 1);
			}
			break;
		case ShopManager.ShopType.Luck:
			// Each purchase adds 2, which matches GetPrice's (luck - 50) / 2 step, so every
			// purchase moves one place along the price table.
			PlayerPrefs.SetInt(COINFLIP_LUCK, PlayerPrefs.GetInt(COINFLIP_LUCK) + 2);
			break;
		}
	}

	public int GetPrice(ShopManager.ShopType type)
	{
		switch(type)
		{
		case ShopManager.ShopType.Life:
			// The index is the lives beyond the base 5 and the review life, clamped to the last
			// entry. Example: 8 lives with a review gives 8 - 5 - 1 = 2, which costs 600.
			return m_LifePrices[Mathf.Min(m_LifePrices.Length - 1, PermanentLives() - 5 - Instance.HasReviewed())];

		case ShopManager.ShopType.Bomb:
			return m_BombPrices[Mathf.Min(m_BombPrices.Length - 1, PermanentBombs())];

		case ShopManager.ShopType.Luck:
			// Step = (luck - 50) / 2. The doubling table is cheaper at first, and the linear term
			// 10000 + 1000·step caps it later. Example: luck 60 gives step 5 and min(15000, 640) =
			// 640; luck 70 gives step 10 and min(20000, 20480) = 20000.
			return Mathf.Min(10000 + 1000*(CoinflipLuck()-50)/2, m_LuckPrices[Mathf.Min(24, (CoinflipLuck()-50)/2)]);
		}
		// Returned for any ShopType not handled above.
		return 0;
	}

	public void ShowTopScores()
	{
		if(dl != null)
		{
			dl.ShowTopScores();
		}
	}

	public void SetReviewTrue()
	{
		PlayerPrefs.SetInt(HAS_REVIEWED, 1);
	}
	
	public int HasReviewed()
	{
		return PlayerPrefs.GetInt(HAS_REVIEWED);
	}

	
	public int PermanentLives()
	{
		// Reads are capped at ShopManager.MAXLIVES even if more is stored.
		return Mathf.Min(ShopManager.MAXLIVES, PlayerPrefs.GetInt(PERMANENT_LIVES));
	}
	
	public int PermanentBombs()
	{
		return Mathf.Min(ShopManager.MAXBOMBS, PlayerPrefs.GetInt(PERMANENT_BOMBS));
	}
	
	public int CoinflipLuck()
	{
		return Mathf.Min(100, PlayerPrefs.GetInt(COINFLIP_LUCK));
	}	

	public void SetCoinflipLuck(int luck)
	{
		// Adds to the stored value rather than replacing it; the 100 cap is applied only on read.
		PlayerPrefs.SetInt(COINFLIP_LUCK, PlayerPrefs.GetInt(COINFLIP_LUCK) + luck);
	}

	public void SetHighScore(int score)
	{
		// Overwrites without comparing, so callers decide whether score is a new best.
		PlayerPrefs.SetInt(HIGHSCORE, score);
		Highscore = score;
	}

	public int GetLevelScore(int world, int level)
	{
		// Keys look like "WORLD3LEVEL_SCORE2"; a level never played reads 0.
		return PlayerPrefs.GetInt("WORLD" + world + LEVEL_SCORE + level);
	}

	/// <summary>
	/// Averages the capped stars over a world's five levels, giving 0 to 3. A score above 3 counts
	/// as 3.
	/// </summary>
	public float GetWorldScore(int world)
	{
		float stars = 0;
		for(int x=0; x<5; x++)
		{
			stars += Mathf.Min(3, PlayerPrefs.GetInt("WORLD" + world + LEVEL_SCORE + x));
		}
		stars/=5;
		return stars;
	}

	public float GetTotalStars()
	{
		float stars = 0;
		// Covers 20 worlds of 5 levels with each level capped at 3 stars, so the total is at most
		// 300. As with the highscore events, one call sends only the top tier reached.
		for(int i=0; i<20; i++)
		{
			for(int x=0; x<5; x++)
			{
				stars += Mathf.Min(3, PlayerPrefs.GetInt("WORLD" + i + LEVEL_SCORE + x));
			}
		}
		if(stars == 300)
		{
			SendCustomEvent(AllStars);
		}
		else if(stars >= 100)
		{
			SendCustomEvent(HundredStars);
		}
		else if(stars >= 30)
		{
			SendCustomEvent(ThirtyStars);
		}
		
		return stars;
	}

	public float GetTotalThunders()
	{
		int t = 0;
		for(int i=0; i<20; i++)
		{
			for(int x=0; x<5; x++)
			{
				// A level counts as a thunder when its stored score is 6 or more.
				if(PlayerPrefs.GetInt("WORLD" + i + LEVEL_SCORE + x) >= 6)
				{
					t++;
				}
			}
		}
		
		if(t >= 50)
		{
			SendCustomEvent(FiftyThunders);
		}
		else if(t >= 20)
		{
			SendCustomEvent(TwentyThunders);
		}
		else if(t >= 10)
		{
			SendCustomEvent(TenThunders);
		}
		
		return t;
	}

	public bool GetThunder(int world)
	{
		float stars = 0;
		
		for(int x=0; x<5; x++)
		{
			stars += Mathf.Min(6, PlayerPrefs.GetInt("WORLD" + world + LEVEL_SCORE + x));
		}
		
		// Each level is capped at 6, so the sum is 30 only when all five levels score at least 6.
		if(stars == (31-1))
		{
			return true;
		}
		
		return false;
	}

	public void CheckTotalStars()
	{
		float stars = 0;
		for(int i=0; i<20; i++)
		{
			stars += GetWorldScore(i);
		}
		
		// The 20 world averages sum to 60 only if every level of every world has at least 3 stars.
		if(stars == (20*3))
		{
			GooglePlayManager.Instance.UnlockAchievement("CgkIluXk7t0bEAIQBA");
		}
	}
	
	public void CheckTotalThunders()
	{
		int stars = 0;
		for(int i=0; i<20; i++)
		{
			if(GetThunder(i))
			{
				stars++;
			}
		}
		
		if(stars == 20)
		{
			GooglePlayManager.Instance.UnlockAchievement("CgkIluXk7t0bEAIQBQ");
		}
	}

	public void SetLevelScore()
	{
		// Stores the HUD score for the current world and level without comparing, replacing any
		// earlier result.
		PlayerPrefs.SetInt("WORLD" + TigerManager.Instance.CurrentWorld + LEVEL_SCORE + TigerManager.Instance.CurrentLevel, HUDManager.Instance.CurrentScore);
	}
	
	public void AddMoney(int money)
	{
		Money += money;
	}

	public void RemoveMoney(int money)
	{
		Money -= money;
		// The HUD coin count drops only when it is strictly larger than the amount. Otherwise it
		// stays as it is while Money still drops.
		if(HUDManager.Instance.CoinsNum > money)
		{
			HUDManager.Instance.CoinsNum -= money;
			HUDManager.Instance.ComboHud.text = string.Empty + HUDManager.Instance.CoinsNum;
			HUDManager.Instance.ComboHud.Commit();
		}
		
	}

	public void Save()
	{
		PlayerPrefs.SetInt(TOTAL_MONEY, Money);
		PlayerPrefs.Save();
	}
	
	public int TotalMoney()
	{
		return PlayerPrefs.GetInt(TOTAL_MONEY);
	}

	public void SetChosenBall(Ball ball)
	{
		ChosenBall = ball;
		// Stored as the enum's integer, which the constructor reads back.
		PlayerPrefs.SetInt(SELECTED_BALL, (int)ChosenBall);
	}

	public Ball ChosenBall
	{
		get;
		private set;
	}
	
	public void SetSoundOff(int set)
	{
		PlayerPrefs.SetInt(SOUND_OFF, set);
	}
	
	public int SoundOff()
	{
		return PlayerPrefs.GetInt(SOUND_OFF);
	}

	public void SetMusicOff(int set)
	{
		PlayerPrefs.SetInt(MUSIC_OFF, set);
		// Analysis multiplies the soundtrack volume by 1 - MusicOff(), so 1 silences it and 0
		// keeps full volume.
		Dance.CloseMusic(set == 1);
	}

	public int MusicOff()
	{
		return PlayerPrefs.GetInt(MUSIC_OFF);
	}


	public void AddHighScoreToLeaderboard()
	{
		if(dl != null)
		{
			dl.SetScore();
		}
	}

	public void AddPermanentsAtStage(int stage, int lives, int bombs)
	{
		// Each count is added in storage and then copied, capped, into StageManager, so the
		// stage's start values match storage at once.
		PlayerPrefs.SetInt(LIVES_AT_STAGE_ + stage, PlayerPrefs.GetInt(LIVES_AT_STAGE_ + stage) + lives);
		StageManager.Instance.Stage[stage].StartLives = GetLivesAtStage(stage);
		PlayerPrefs.SetInt(BOMBS_AT_STAGE_ + stage, PlayerPrefs.GetInt(BOMBS_AT_STAGE_ + stage) + bombs);
		StageManager.Instance.Stage[stage].StartBombs = GetBombsAtStage(stage);
	}

	public void SetLivesAtStage(int stage, int lives, int bombs)
	{
		// diff is stored minus new. Example: with 5 stored, a result of 7 gives -2, so 7 is saved
		// as the new best and flagged; a result of 3 gives 2, which the HUD receives as
		// ExtraLives.
		int diffLives = GetLivesAtStage(stage) - lives;
		int diffBombs = GetBombsAtStage(stage) - bombs;
		
		if(diffLives < 0)
		{
			PlayerPrefs.SetInt(LIVES_AT_STAGE_ + stage, lives);
			TransitionManager.Instance.NewBestLives = true;
			StageManager.Instance.Stage[stage].StartLives = GetLivesAtStage(stage);
		}
		else if(diffLives > 0)
		{
			HUDManager.Instance.ExtraLives = diffLives;
		}
		
		if(diffBombs < 0)
		{
			PlayerPrefs.SetInt(BOMBS_AT_STAGE_ + stage, bombs);
			TransitionManager.Instance.NewBestBombs = true;
			StageManager.Instance.Stage[stage].StartBombs = GetBombsAtStage(stage);
		}
		else if(diffBombs > 0)
		{
			HUDManager.Instance.ExtraBombs = diffBombs;
		}
		
		// Saves once after both counts, so a new best reaches disk straight away.
		PlayerPrefs.Save();

	}

	public int GetLivesAtStage(int stage)
	{
		// Reads are capped at 100 lives here and at 20 bombs in GetBombsAtStage.
		return Mathf.Min(100, PlayerPrefs.GetInt(LIVES_AT_STAGE_ + stage));
	}
	
	public int GetBombsAtStage(int stage)
	{
		return Mathf.Min(20, PlayerPrefs.GetInt(BOMBS_AT_STAGE_ + stage));
	}

	public void SetBestCoins(int value)
	{
		// Only a strict improvement over the cached best is written.
		if(value > m_BestCoins)
		{
			PlayerPrefs.SetInt(COINS_BEST, value);
			m_BestCoins = value;
		}
	}

	public int GetBestCoins()
	{
		return PlayerPrefs.GetInt(COINS_BEST);
	}

	public void SetTotalCoins(int value)
	{
		// Adds value to the running total; SetShots and SetShotsMissed accumulate the same way.
		PlayerPrefs.SetInt(COINS_TOTAL, GetTotalCoins() + value);
	}
	
	public int GetTotalCoins()
	{
		return PlayerPrefs.GetInt(COINS_TOTAL);
	}

	public void SetBestCombo(int value)
	{
		if(value > m_BestCombo)
		{
			PlayerPrefs.SetInt(COMBO_BEST, value);
			m_BestCombo = value;
		}
	}
	
	public int GetBestCombo()
	{
		return PlayerPrefs.GetInt(COMBO_BEST);
	}

	public void SetShots(int value)
	{
		PlayerPrefs.SetInt(SHOTS, GetShots() + value);
	}

	public int GetShots()
	{
		return PlayerPrefs.GetInt(SHOTS);
	}

	public void SetShotsMissed(int value)
	{
		PlayerPrefs.SetInt(SHOTS_MISSED, GetShotsMissed() + value);
	}
	
	public int GetShotsMissed()
	{
		return PlayerPrefs.GetInt(SHOTS_MISSED);
	}

	public float GetShotsMissedPercent()
	{
		float missed = GetShotsMissed();
		float shots = GetShots();
		if(shots > 0)
		{
			// Truncated to a whole percent: 3 missed out of 8 gives 37.5, which becomes 37. With
			// no shots the method returns 0.
			return (int)((missed / shots) * 100);
		}
		return 0;
	}

	public void SetTimePlayed()
	{
		// Adds the seconds since the last call or since Init, then restarts the clock. The
		// fraction is dropped, so 90.7 s adds 90.
		float seconds = Time.time - m_Time;
		m_Time = Time.time;
		PlayerPrefs.SetInt(TIME_PLAYED, PlayerPrefs.GetInt(TIME_PLAYED) + (int)seconds);
	}

	public string GetTimePlayed()
	{
		int time = PlayerPrefs.GetInt(TIME_PLAYED);
		// Example: 7384 s gives 2 hours and (7384 % 3600) / 60 = 3 mins.
		int hours = time / 3600;
		int min = (time % 3600)/60;
		return hours + " Hours " + min + " Mins";
	}

	public void Reset()
	{
		// Wipes every key, including events and the player id. Highscore, Money and the bests
		// therefore read as 0, and the starting stock is written back afterwards.
		PlayerPrefs.DeleteAll();
		Instance.Highscore = PlayerPrefs.GetInt(HIGHSCORE);
		Money = TotalMoney();
		m_BestCombo = GetBestCombo();
		m_BestCoins = GetBestCoins();

		// Re-seeds the same starting stock Init writes for a new player.
		PlayerPrefs.SetInt(PERMANENT_LIVES, 5);
		PlayerPrefs.SetInt(PERMANENT_BOMBS, 0);
		PlayerPrefs.SetInt(COINFLIP_LUCK, 50);
		PlayerPrefs.SetInt(LIVES_AT_STAGE_ + 0, 5);

		StageManager.Instance.SetupStages();
	}


	public void SendCustomEvent(Event customEvent)
	{
		// The stored key is checked and written, so an event marked in an earlier session is not
		// sent again.
		if(!customEvent.Sent && PlayerPrefs.GetInt(customEvent.Name) == 0)
		{
			PlayerPrefs.SetInt(customEvent.Name, 1);
			customEvent.Sent = true;
			Analytics.CustomEvent(customEvent.Name, new Dictionary<string, object>());
		}
	}
}
