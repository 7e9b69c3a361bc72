/*
 * Holds one game session's state (mode, stage, world, level, lives, bombs, combo and streak) in a
 * lazily created singleton, and moves play forward by calling the HUD, transition, shop, stage,
 * account and audio singletons. Init must run before StartAgain or SetNextLevel, because it
 * creates the level pool that both of them clear. StartAgain sets up a run from the selected
 * checkpoint. SetNextLevel then picks the next stage, world and level from the HUD score, and
 * Retry handles a missed shot for each mode. PauseGame and ResumeGame save and restore the ball's
 * rigidbody motion and the time scale.
 */
using UnityEngine;
using System.Collections.Generic;

public class TigerManager
{
	private static TigerManager s_Instance;
	// Free throw scripts
	public	GameObject 		Ball;				// Which rubber we are using
		
	// Level designation
	public 	int				CurrentLevel;
	public 	int				CurrentWorld;
	public 	bool			GameOver;
	
	
	// Basic lives system
	public 	int				Lives;
	public 	int				Bombs;
	public 	int				CoinsTotal;
		
	public	GameMode		CurrentMode;
	public	RandomChallenge CurrentChallenge;
	
	public LevelSettings LevelSettings;
	
	
	/// <summary>
	/// Captured by PauseGame, applied again by ResumeGame, and zeroed by StartAgain.
	/// </summary>
	private Vector3 m_SavedVelocity;
	private Vector3 m_SavedAngularVelocity;
	/// <summary>
	/// Set when the coin offer is shown at zero lives; after that, the next miss at zero lives ends
	/// the game. StartAgain clears it.
	/// </summary>
	private bool m_CoinFlipGiven;
	/// <summary>
	/// At zero lives with bombs left, the first miss only plays the bomb warning and sets this, so
	/// the following miss goes on to the coin offer.
	/// </summary>
	public bool ZeroLivesShown;
	
	public enum GameMode{HighScore, FreeThrows, InGameChallenge};
	public enum BonusAction{Life, Bomb};
	
	public struct RandomChallenge 
	{
		public int BonusShots;
		public int TargetScore;
		public BonusAction[] Action;
	}
	
	public string BallName;
	public int Combo;
	public int Streak;
	public bool Paused;
	public int PreviousHighscore;
	
	public bool NewWorld;
	public bool NewStage;
	
	public int CurrentStage;
	/// <summary>
	/// SetNextLevel compares this with the newly chosen stage to detect a stage change.
	/// </summary>
	private int m_PreviousStage;
	private int m_PreviousWorld;
	
	private float m_CurrentTimeScale;
	
	public TigerManager (){}
	
	/// <summary>
	/// Pool of level indices, each encoding world*5+level. SetRandomLevels samples it without
	/// replacement and refills it when it is empty.
	/// </summary>
	private List<int> m_ListOfLevels; 
	
	private GameObject m_Cursor;
	
	public static TigerManager Instance
	{
		get{
			if(s_Instance == null)
			{
				s_Instance = new TigerManager();
			}
			return s_Instance;
		}
	}
	
	public void Init()
	{
		PreviousHighscore = Account.Instance.Highscore;
		BallName = "The_Tiger";
		LevelSettings = new LevelSettings();
		m_ListOfLevels= new List<int>();
		
		GameManager.TigerDone = true;
	}

	/// <summary>
	/// The time scale is reset first so a slowed shot does not carry into the retry.
	/// </summary>
	public void Retry()
	{
		Time.timeScale = 1f;
		switch(CurrentMode)
		{
			case GameMode.HighScore:
				ShotsMissed++;
				Streak = 0;
				// A miss while the score still equals the stage's start score reloads without
				// removing a life.
				if(HUDManager.Instance.CurrentScore == StageManager.Instance.Stage[CurrentStage].StartScore)
				{
					Combo = 0;
					TransitionManager.Instance.Reload();
				}
				else if(Lives> 0)
				{
					Combo = 0;
					TransitionManager.Instance.Reload();
					HUDManager.Instance.SetState(HUDManager.State.RemoveLife);
				}
				else if(Lives == 0)
				{
					// Zero lives: the bomb warning is shown once if bombs remain, then the coin
					// offer is shown once, then the game is over. With no bombs, play skips
					// straight to the coin offer.
					if(!ZeroLivesShown && Bombs > 0)
					{
						AudioManager.Instance.Play(AudioManager.GameAudio.BombLeft,1f);
						HUDManager.Instance.ScaleBomb();
						ZeroLivesShown = true;
					}
					else if(m_CoinFlipGiven)
						TransitionManager.Instance.CurrentState = TransitionManager.State.GameOver;
					else
					{
						Combo = 0;
						m_CoinFlipGiven = true;
						HUDManager.Instance.SetState(HUDManager.State.ShowCoin);
					}
				}
				break;
			case GameMode.FreeThrows:
				HUDManager.Instance.CurrentScore = 0;
				TransitionManager.Instance.Reload();
				HUDManager.Instance.Reset();
				break;
			// A challenge miss does not reload; it hides the bonus and opens the floor instead.
			case GameMode.InGameChallenge:
				ShotsMissed++;
				HUDManager.Instance.SetHideBonus();
				TransitionManager.Instance.CurrentState = TransitionManager.State.OpenFloor;
				break;
		}
	}
	
 	/// <summary>
 	/// Making the ball kinematic freezes it. The time scale is forced to 1 while paused, and the
 	/// old value is kept for ResumeGame.
 	/// </summary>
 	public void PauseGame()
	{
		TransitionManager.Instance.Pause();
		m_SavedVelocity = Ball.GetComponent<Rigidbody>().velocity;
		m_SavedAngularVelocity = Ball.GetComponent<Rigidbody>().angularVelocity;
		Ball.GetComponent<Rigidbody>().isKinematic = true;
		Paused = true;
		m_CurrentTimeScale = Time.timeScale;
		Time.timeScale = 1f;
	}
	
	public void ResumeGame()
	{
		Time.timeScale = m_CurrentTimeScale;
		TransitionManager.Instance.Resume();
		
		// The saved motion is added as an instant velocity change, on top of whatever velocity the
		// body has after leaving kinematic mode, and only if the ball is in flight.
		if(RubberScript.Launched || !RubberScript.Landed)
		{
			Ball.GetComponent<Rigidbody>().isKinematic = false;
			Ball.GetComponent<Rigidbody>().AddForce(m_SavedVelocity, ForceMode.VelocityChange);
			Ball.GetComponent<Rigidbody>().AddTorque(m_SavedAngularVelocity, ForceMode.VelocityChange);
		}
		GameManager.CurrentGameState = GameManager.GameState.MainGame;
		if(CurrentMode != GameMode.FreeThrows)
		{
			// Bought lives hand both the lives and bombs counts to the HUD through AddLifes; bombs
			// alone go through AddBombs. The shop counters are zeroed so a purchase is applied
			// only once.
			if(ShopManager.Instance.BoughtLives > 0)
			{
				HUDManager.Instance.ExtraLives = ShopManager.Instance.BoughtLives;
				HUDManager.Instance.ExtraBombs = ShopManager.Instance.BoughtBombs;
				HUDManager.Instance.AddLifes();
				ShopManager.Instance.BoughtBombs = 0;
				ShopManager.Instance.BoughtLives = 0;
			}
			else if(ShopManager.Instance.BoughtBombs > 0)
			{
				HUDManager.Instance.ExtraBombs =  ShopManager.Instance.BoughtBombs;
				HUDManager.Instance.AddBombs();
				ShopManager.Instance.BoughtBombs = 0;
			}
		}
		RubberScript.Landed = true;
		Paused = false;
	}
	
	/// <summary>
	/// Rebuilds a run from MenuManager's selected checkpoint: stage, world, score, lives and bombs
	/// all come from that stage's settings.
	/// </summary>
	public void StartAgain()
	{
		Streak = 0;
		CurrentStage = MenuManager.Instance.SelectedCheckpoint;
		
		m_PreviousStage = CurrentStage;
		m_CoinFlipGiven = false;
		ZeroLivesShown = false;
		
		if(CurrentMode != GameMode.FreeThrows)
		{
			ShopManager.Instance.ResetConsumables();
			HUDManager.Instance.ResetAid();

			m_ListOfLevels.Clear();
			// Shuffled stages draw a random world and level. Other stages start on the stage's
			// first world at level 0.
			if(StageManager.Instance.Stage[CurrentStage].ExtraShuffled)
			{
				TransitionManager.Instance.ShowBackPrint(false);
				SetRandomLevels();
				TransitionManager.Instance.ChangeColours(CurrentWorld);
			}
			else
			{
				TransitionManager.Instance.ShowBackPrint(true);
				CurrentWorld = StageManager.Instance.Stage[CurrentStage].Worlds[0];
				CurrentLevel = 0;
				TransitionManager.Instance.ChangeColours(CurrentWorld);
				m_PreviousWorld = CurrentWorld;
			}
			HUDManager.Instance.CurrentScore = StageManager.Instance.Stage[MenuManager.Instance.SelectedCheckpoint].StartScore;
			Lives =	StageManager.Instance.Stage[MenuManager.Instance.SelectedCheckpoint].StartLives;
			Bombs = StageManager.Instance.Stage[MenuManager.Instance.SelectedCheckpoint].StartBombs;
			if(ShopManager.Instance.BoughtLives == 0 && ShopManager.Instance.BoughtBombs == 0)
			{
					HUDManager.Instance.Reset();
			}
			
			// Bought amounts are first taken off the start values, then passed to the HUD as
			// extras. Example: StartLives 3 and 2 bought gives Lives 1 and ExtraLives 2.
			if(ShopManager.Instance.BoughtLives > 0)
			{
				Lives -= ShopManager.Instance.BoughtLives;
				Bombs -= ShopManager.Instance.BoughtBombs;
				
				HUDManager.Instance.Reset();
				HUDManager.Instance.ExtraLives = ShopManager.Instance.BoughtLives;
				HUDManager.Instance.ExtraBombs = ShopManager.Instance.BoughtBombs;
				HUDManager.Instance.AddLifes();
				ShopManager.Instance.BoughtBombs = 0;
				ShopManager.Instance.BoughtLives = 0;
			}
			else if(ShopManager.Instance.BoughtBombs > 0)
			{
				Bombs -= ShopManager.Instance.BoughtBombs;
				
				HUDManager.Instance.Reset();
				HUDManager.Instance.ExtraBombs =  ShopManager.Instance.BoughtBombs;
				HUDManager.Instance.AddBombs();
				ShopManager.Instance.BoughtBombs = 0;
			}
			
			PreviousHighscore = Account.Instance.Highscore;
			
			// The cursor prefab is created only when the account has no highscore and no cursor
			// exists yet.
			if(PreviousHighscore == 0 && m_Cursor == null)
	    		m_Cursor = Object.Instantiate(Resources.Load("Prefabs/CURSOR")) as GameObject;
			
			
	        GenerateRandomChallenge();     
		}
		else if(CurrentMode == GameMode.FreeThrows)
		{
			HUDManager.Instance.CurrentScore = 0;
			TransitionManager.Instance.ShowBackPrint(true);
			TransitionManager.Instance.ChangeColours(CurrentWorld);
			HUDManager.Instance.Reset();
		}
		
		Paused = false;
		m_SavedVelocity = m_SavedAngularVelocity = Vector3.zero;
		GameOver = false;
		
		TransitionManager.Instance.Restart();
		GameManager.CurrentGameState = GameManager.GameState.MainGame;
	}
	
	/// <summary>
	/// A switched ball is destroyed and rebuilt from Resources using BallName. A missing ball is
	/// created, and an existing one is reset in place.
	/// </summary>
	public void ReloadBall()
	{
		if(SwitchedBall)
		{
			Object.Destroy(Ball);
			Ball = Object.Instantiate(Resources.Load("Prefabs/RubberBalls/"+BallName)) as GameObject;
			SwitchedBall = false;
		}
		else if(Ball==null)
			Ball = Object.Instantiate(Resources.Load("Prefabs/RubberBalls/"+BallName)) as GameObject;
		else
			Ball.GetComponent<RubberScript>().Reset();
		
		GoalScript.Goal = false;
		Time.timeScale = 1f;
	}
	
	/// <summary>
	/// Returns the zero vector when there is no ball.
	/// </summary>
	public Vector3 GetBallPosition()
	{
		if(Ball == null)
			return Vector3.zero;
		
		return Ball.transform.position;
	}
	
	public void SetNextLevel()
	{	
		switch(CurrentMode)
		{
			case GameMode.HighScore:
			case GameMode.InGameChallenge:
				m_PreviousStage = CurrentStage;
				m_PreviousWorld = CurrentWorld;
				
				HUDManager.Instance.UsedBomb = false;
				// The new stage is the first one whose FinishScore is above the score. If no stage
				// qualifies, CurrentStage keeps its value.
				for(int i = 0; i < StageManager.Instance.Stage.Length; i++)
				{
					if(HUDManager.Instance.CurrentScore < StageManager.Instance.Stage[i].FinishScore)
					{
						CurrentStage = i;
						break;
					}
				}
				
				// On a stage change, consumables are reset, the level pool is emptied, and lives
				// and bombs are stored with the account for that stage.
				if(CurrentStage != m_PreviousStage)
				{
					ShopManager.Instance.ResetConsumables();
					HUDManager.Instance.ResetAid();					
					
					m_ListOfLevels.Clear();
					Account.Instance.SetLivesAtStage(CurrentStage, Lives,Bombs);
							
					NewStage = true;
					NewWorld = true;
				}
				
				
				if(StageManager.Instance.Stage[CurrentStage].ExtraShuffled)
					SetRandomLevels();
				else
				{
					// Whole hundreds are dropped from the score's offset into the stage, and each
					// 5 points then moves one world. Example: StartScore 100 and score 137 give
					// diff 37 and Worlds[7], and CurrentLevel is 137%5 = 2.
					int  diff = HUDManager.Instance.CurrentScore- StageManager.Instance.Stage[CurrentStage].StartScore;
					int quotient = diff/100;
					int level = (diff - 100*quotient)/5;
					CurrentWorld = StageManager.Instance.Stage[CurrentStage].Worlds[level];
					CurrentLevel =  HUDManager.Instance.CurrentScore% 5;
				}
			
				if(m_PreviousWorld != CurrentWorld)
					NewWorld = true;
			
				// The ball is reloaded for every world except the eight listed here.
				if(CurrentWorld != 11 && CurrentWorld != 12 && CurrentWorld != 17 && CurrentWorld != 6 
				   && CurrentWorld != 13 && CurrentWorld != 2 && CurrentWorld != 19 && CurrentWorld != 16)
				    ReloadBall();
			break;
		case GameMode.FreeThrows:
			if(CurrentWorld != 11 && CurrentWorld != 12 && CurrentWorld != 17 && CurrentWorld != 6 
			   && CurrentWorld != 13 && CurrentWorld != 2 && CurrentWorld != 19 && CurrentWorld != 16)
				    ReloadBall();
				
				Combo = 0;
				Streak = 0;
			
				HUDManager.Instance.CurrentScore = 0;
				HUDManager.Instance.Reset();
				
			break;
		}
	}
	
	public bool SwitchedBall;
	
	public bool SwitchedLevel;
	
	/// <summary>
	/// Wrapping only catches exactly 5 and values below 0, so it handles steps of one: 4+1 becomes
	/// 0 and 0-1 becomes 4. The run then restarts on the new level.
	/// </summary>
	public void SwitchLevel(int move)
	{
		SwitchedLevel = true;
		CurrentLevel+=move;
		
		if(CurrentLevel == 5)
			CurrentLevel = 0;
		
		if(CurrentLevel < 0)
			CurrentLevel = 4;
		
		StartAgain();
	}
	
	/// <summary>
	/// Each stage case sets a half-open range of pool indices. Stages 6 to 9 use all 100, and any
	/// stage without a case leaves the range empty.
	/// </summary>
	private void SetRandomLevels()
	{
		// Add cases as specific worlds or stages require
		int start = 0;
		int end = 0;
		switch(CurrentStage)
		{
		case 0: 
			start = 0;
			end = 25;
			break;
		case 1: 
			start = 25;
			end = 50;
			break;
		case 2: 
			start = 50;
			end = 75;
			break;
		case 3: 
			start = 75;
			end =100;
			break;
		case 4: 
			start = 0;
			end = 50;
			break;
		case 5: 
			start = 50;
			end = 100;
			break;
		case 6:
		case 7:
		case 8:
		case 9: 
			start = 0;
			end = 100;
			break;
		}
		
		if(m_ListOfLevels.Count == 0)
			for(int i = start; i < end; i++)
				m_ListOfLevels.Add(i);		// Create list from which we can sample
		
		// Example: drawing index 37 gives world 7, level 2. That index is then removed so it
		// cannot repeat until the pool refills.
		int level  = Random.Range(0,m_ListOfLevels.Count);
		CurrentWorld = m_ListOfLevels[level]/5;
		CurrentLevel = m_ListOfLevels[level]%5;
		
		m_ListOfLevels.RemoveAt(level);
	}
		
	/// <summary>
	/// Requires a ball with a RubberScript.
	/// </summary>
	public void ActivateShadow(bool activate)
	{
		Ball.GetComponent<RubberScript>().EnableShadow(activate);
	}

	/// <summary>
	/// Retry increments this in the HighScore and challenge modes.
	/// </summary>
	public int ShotsMissed;
	public int ShotsThrown;
	
	
	/// <summary>
	/// Also puts the mode back to HighScore and clears the combo.
	/// </summary>
	public void GenerateRandomChallenge()
	{
		CurrentMode = GameMode.HighScore;
		Combo = 0;
		
		//Levelise
		int level = HUDManager.Instance.CurrentScore/100;
		
		// Generate a random target score based on the starting score
	CurrentChallenge.TargetScore = Random.Range(4+2*level, 6+2*level);
		
	// This leaves 4 or 5 bonus shots at any tier; from tier 4 on, the count is fixed at 5.
	CurrentChallenge.BonusShots = CurrentChallenge.TargetScore-2*level;
		
		if(level >= 4)
			CurrentChallenge.BonusShots = 5;
		
	CurrentChallenge.Action = new BonusAction[CurrentChallenge.BonusShots];
		
		for(int i = 0; i < CurrentChallenge.BonusShots; i++)
				CurrentChallenge.Action[i] = BonusAction.Life;
		
		// Every bonus shot grants a life except the first, which grants a bomb.
		CurrentChallenge.Action[0] = BonusAction.Bomb;
	}
	
	/// <summary>
	/// Does nothing without a ball. Otherwise it sets drag to 0.5, makes the body dynamic again,
	/// wakes it, and marks it as landed.
	/// </summary>
	public void WakeUpBall()
	{
		if(Ball != null)
		{
			Rigidbody rigidbody = Ball.GetComponent<Rigidbody>();
			rigidbody.drag = 0.5f;
			rigidbody.isKinematic = false;
			rigidbody.WakeUp();
			RubberScript.Landed = true;
		}
	}
}
