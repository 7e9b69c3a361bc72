/*
 * Starts up the game's singleton managers once, then drives them each frame from one static state.
 * Only the managers that matter for the menu, the checkpoint screen or gameplay get their Update
 * calls. GlobalPause stops all of them except the camera and transition managers.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
	public enum GameState
	{
		Menu,
		Checkpoints,
		MainGame,
		GlobalPause,
	}
	public static GameState   CurrentGameState;
	
	public static bool   HudDone;
	public static bool   ShopDone;
	public static bool   MenuDone;
	public static bool   CameraDone;
	public static bool   StageDone;
	public static bool   TigerDone;
	public static bool   LevelsLoaded;
	
	public static ButtonPositions   ButtonPosition;
	
	void Start()
	{
		// A sleep timeout of -1 (Unity's SleepTimeout.NeverSleep) keeps the device screen from
		// dimming during play.
		Screen.sleepTimeout = -1;
		Application.targetFrameRate = 0;
		
		ButtonPosition = new ButtonPositions();
		AudioManager.Instance.Init();
		Account.Instance.Init();
		TransitionManager.Instance.Init();
		StageManager.Instance.Init();
		GooglePlayManager.Instance.Init();
		MenuManager.Instance.Init();
		TutorialManager.Instance.Init();
		ShopManager.Instance.Init();
		CameraManager.Instance.Init();
		
		// CurrentGameState is static, so a GlobalPause set before this Start runs is kept rather
		// than reset to Menu.
		if (CurrentGameState != GameState.GlobalPause)
		{
			CurrentGameState = GameState.Menu;
		}
	}
	
	void Update()
	{
		// Camera and transition advance in every state, GlobalPause included, so their motion
		// keeps running while the other managers are frozen.
		CameraManager.Instance.Update();
		TransitionManager.Instance.Update();
		
		switch (CurrentGameState)
		{
		case GameState.MainGame:
			// Back is honoured only while no transition is running. It pauses gameplay and starts
			// the camera move back to the menu.
			if ((Input.GetKeyDown(KeyCode.Escape)) && (TransitionManager.Instance.CurrentState == TransitionManager.State.Idle))
			{
				//play click
				AudioManager.Instance.PlayClick();
				TigerManager.Instance.PauseGame();
				// set camera
				CameraManager.Instance.SetState(CameraManager.State.GoToMenu);
			}
			if (Input.GetKeyDown(KeyCode.Space))
			{
			}
			AudioManager.Instance.Update();
		TutorialManager.Instance.Update();
			HUDManager.Instance.Update();
			LerpButtonManager.Instance.Update();
			break;
		case GameState.Menu:
			TutorialManager.Instance.Update();
			MenuManager.Instance.Update();
			ShopManager.Instance.Update();
			LerpButtonManager.Instance.Update();
			break;
		case GameState.Checkpoints:
			StageManager.Instance.Update();
			MenuManager.Instance.Update();
			break;
		case GameState.GlobalPause:
			break;
		}
	}
}
