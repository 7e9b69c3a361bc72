/*
 * Fits the main camera to the screen's aspect ratio and moves it through a per-frame state
 * machine. CheckRatio blends the field of view, height and pitch for each ratio from m_Camera and
 * places the camera. Update reruns CheckRatio when the pixel size changes, chooses between MoveUp
 * and MoveDown by comparing the ball's height with m_UpperPoint, and steps the active state. The
 * GoTo states share m_LerpToMenuTimer: each fades CameraTexture to black, swaps screens and moves
 * the camera at full black, then fades back. Init must run first, because CheckRatio and the
 * states read m_Camera and CameraTexture.
 */
using System;
using UnityEngine;

public class CameraManager
{
	public struct CameraStruct
	{
		public float MinRatio;

		/// <summary>
		/// Packs three settings: x is the field of view, y is the camera height used for both the
		/// menu and game positions, and z is the pitch angle in degrees.
		/// </summary>
		public Vector3 View;
	}

	public enum State
	{
		Idle,
		GoToMenu,
		GoToGame,
		MoveUp,
		MoveDown,
		GoToCheckpoints,
		GoToShop
	}

	private static CameraManager s_Instance;

	/// <summary>
	/// Runs from 0 to 2 over MoveUp's two phases; MoveDown resets it so the next rise starts over.
	/// </summary>
	private float m_LerpUpTimer;

	private float m_LerpDownTimer;

	/// <summary>
	/// Shared progress of the GoTo fades: 0 to 1 fades to black and 1 to 2 fades back; SetState
	/// resets it.
	/// </summary>
	private float m_LerpToMenuTimer;

	private Vector3 m_CameraStartRotation;

	private Vector3 m_CameraTargetRotation;

	private Vector3 m_CameraStartPosition;

	private Vector3 m_CameraTargetPosition;

	private Vector3 m_CameraMenuPosition;

	/// <summary>
	/// Pose where MoveUp left the camera; MoveDown eases back from here to the start pose.
	/// </summary>
	private Vector3 m_SavedPosition;

	private Vector3 m_SavedRotation;

	private State m_CurrentState;

	private float m_Fov;

	public Material CameraTexture;

	private float m_BlinkSpeed;

	private int m_CurrentWidth;

	private int m_CurrentHeight;

	private CameraStruct[] m_Camera;

	public static float AspectRatio;

	public static float RatioPercent;

	public static int RatioIndex;

	/// <summary>
	/// Ball height above which the camera rises: the HudMain button's y plus 0.5.
	/// </summary>
	private float m_UpperPoint;

	/// <summary>
	/// True from the first MoveUp frame until MoveDown completes; SetState also clears it.
	/// </summary>
	public static bool IsMoving;

	/// <summary>
	/// This field initializer reads Camera.main, so the first access to Instance needs a main
	/// camera in the scene.
	/// </summary>
	private Quaternion m_Rotation = Camera.main.transform.rotation;

	public static CameraManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new CameraManager();
			}
			return s_Instance;
		}
	}

	/// <summary>
	/// SetupCameras must come before CheckRatio, which reads m_Camera. Init then forces the camera
	/// to the menu position whatever CheckRatio chose.
	/// </summary>
	public void Init()
	{
		SetupCameras();
		m_BlinkSpeed = 5.5f;
		CameraTexture = GameObject.Find("CameraSprite").GetComponent<Renderer>().material;
		m_CameraTargetRotation = new Vector3(0f, 0f, 0f);
		m_CurrentWidth = Camera.main.pixelWidth;
		m_CurrentHeight = Camera.main.pixelHeight;
		CheckRatio();
		Camera.main.transform.position = m_CameraMenuPosition;
		GameManager.CameraDone = true;
		Splash.Hide();
	}

	private void SetupCameras()
	{
		// MinRatio values must stay in ascending order, because CheckRatio scans adjacent pairs.
		// Ratios above 2 match no band and keep the previous fov and position, which start as the
		// widest band's.
		m_Camera = new CameraStruct[7];
		m_Camera[0].MinRatio = 1f;
		m_Camera[1].MinRatio = 1.25f;
		m_Camera[2].MinRatio = 1.43f;
		m_Camera[3].MinRatio = 1.6f;
		m_Camera[4].MinRatio = 1.666f;
		m_Camera[5].MinRatio = 1.77777f;
		m_Camera[6].MinRatio = 2f;
		m_Camera[0].View = new Vector3(28f, 6.5f, 5f);
		m_Camera[1].View = new Vector3(22f, 4.5f, 5f);
		m_Camera[2].View = new Vector3(20f, 7f, 10f);
		m_Camera[3].View = new Vector3(18f, 6.5f, 10f);
		m_Camera[4].View = new Vector3(17.5f, 6.2f, 10f);
		m_Camera[5].View = new Vector3(16.5f, 6f, 10f);
		m_Camera[6].View = new Vector3(17f, 6f, 10f);
		// Until CheckRatio picks a band, these start values are in force: a field of view of 17, a
		// menu height of 6 and a pitch of 10.
		m_Fov = m_Camera[6].View.x;
		m_CameraMenuPosition = new Vector3(-21f, m_Camera[6].View.y, -41f);
		m_CameraStartRotation = new Vector3(m_Camera[6].View.z, 0f, 0f);
	}

	private void CheckRatio()
	{
		m_CurrentWidth = Camera.main.pixelWidth;
		m_CurrentHeight = Camera.main.pixelHeight;
		AspectRatio = (float)m_CurrentWidth / m_CurrentHeight;
		// A portrait screen pauses a running game, hides the menu once it is built, and skips
		// fitting until the ratio is 1 or more again.
		if (AspectRatio < 1f)
		{
			if (GameManager.CurrentGameState == GameManager.GameState.MainGame)
			{
				TigerManager.Instance.Paused = true;
			}
			GameManager.CurrentGameState = GameManager.GameState.GlobalPause;
			m_CameraMenuPosition = new Vector3(-21f, 6.5f, -41f);
			Camera.main.transform.position = m_CameraMenuPosition;
			if (GameManager.MenuDone)
			{
				MenuManager.Instance.ActivateMenu(activate: false);
			}
			return;
		}
		// Coming back from portrait always lands in the Menu state with the menu shown, even if a
		// game was running, and TigerManager stays paused.
		if (GameManager.CurrentGameState == GameManager.GameState.GlobalPause)
		{
			GameManager.CurrentGameState = GameManager.GameState.Menu;
			MenuManager.Instance.ActivateMenu(activate: true);
		}
		// Takes the first adjacent pair that brackets the ratio, so a ratio exactly on a MinRatio
		// uses the lower pair. Each distance is relative: the gap to a bound divided by the mean
		// of the ratio and that bound.
		for (int i = 0; i < m_Camera.Length - 1; i++)
		{
			if (AspectRatio >= m_Camera[i].MinRatio && AspectRatio <= m_Camera[i + 1].MinRatio)
			{
				RatioIndex = i;
				float lowerDistance = Mathf.Abs(AspectRatio - m_Camera[i].MinRatio) / ((AspectRatio + m_Camera[i].MinRatio) / 2f);
				float upperDistance = Mathf.Abs(AspectRatio - m_Camera[i + 1].MinRatio) / ((AspectRatio + m_Camera[i + 1].MinRatio) / 2f);
				// The nearer bound sets the blend weight. At 1.5 in the 1.43 to 1.6 band, the
				// lower distance is 0.07/1.465 ≈ 0.048, so the field of view is 20 − 2×0.048 ≈
				// 19.90. At 1.58 the upper distance is 0.02/1.59 ≈ 0.013, the weight is 0.987, and
				// the field of view is ≈ 18.03.
				if (upperDistance < lowerDistance)
				{
					Vector3 view = Vector3.Lerp(m_Camera[i].View, m_Camera[i + 1].View, 1f - upperDistance);
					RatioPercent = 1f - upperDistance;
					m_CameraMenuPosition = new Vector3(-21f, view.y, -41f);
					m_Fov = view.x;
					m_CameraStartRotation = new Vector3(view.z, 0f, 0f);
				}
				else
				{
					Vector3 view = Vector3.Lerp(m_Camera[i].View, m_Camera[i + 1].View, lowerDistance);
					RatioPercent = lowerDistance;
					m_CameraMenuPosition = new Vector3(-21f, view.y, -41f);
					m_Fov = view.x;
					m_CameraStartRotation = new Vector3(view.z, 0f, 0f);
				}
				break;
			}
		}
		// The game start pose shares the menu's height and z but sits at x 0.5; the rise target
		// keeps that pose but moves it to z −78.
		m_CameraStartPosition = new Vector3(0.5f, m_CameraMenuPosition.y, m_CameraMenuPosition.z);
		Camera.main.fieldOfView = m_Fov;
		m_Rotation.eulerAngles = m_CameraStartRotation;
		Camera.main.transform.rotation = m_Rotation;
		m_CameraTargetPosition = new Vector3(m_CameraStartPosition.x, m_CameraStartPosition.y, -78f);
		m_UpperPoint = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain).y + 0.5f;
		// The camera is placed for the current state. Menu and HUD layouts are refreshed only once
		// their managers report ready, so CheckRatio can run before they exist.
		if (GameManager.CurrentGameState == GameManager.GameState.MainGame)
		{
			Camera.main.transform.position = m_CameraStartPosition;
		}
		else
		{
			Camera.main.transform.position = m_CameraMenuPosition;
		}
		if (GameManager.MenuDone)
		{
			MenuManager.Instance.SetMenuPositions();
		}
		if (GameManager.HudDone)
		{
			HUDManager.Instance.SetHudPositions();
		}
	}

	public void Update()
	{
		// The screen is fitted again whenever its size changes, a global pause included.
		if (Camera.main.pixelWidth != m_CurrentWidth || Camera.main.pixelHeight != m_CurrentHeight)
		{
			CheckRatio();
		}
		// An unpaused ball above m_UpperPoint sets MoveUp on every frame, even partway through
		// MoveDown. A ball back at or below that height turns MoveUp into MoveDown.
		if (GameManager.CurrentGameState == GameManager.GameState.MainGame && TigerManager.Instance.Ball != null)
		{
			if (TigerManager.Instance.Ball.transform.position.y > m_UpperPoint && !TigerManager.Instance.Paused)
			{
				m_CurrentState = State.MoveUp;
			}
			if (TigerManager.Instance.Ball.transform.position.y <= m_UpperPoint && m_CurrentState == State.MoveUp)
			{
				m_CurrentState = State.MoveDown;
			}
		}
		switch (m_CurrentState)
		{
		case State.MoveUp:
			MoveUp();
			break;
		case State.MoveDown:
			MoveDown();
			break;
		case State.GoToMenu:
			GoToMenu();
			break;
		case State.GoToGame:
			GoToGame();
			break;
		case State.GoToCheckpoints:
			GoToCheckpoints();
			break;
		case State.GoToShop:
			GoToShop();
			break;
		}
	}

	/// <summary>
	/// Phase one (timer 0 to 1) moves from the start pose to the z −78 target while turning the
	/// pitch to zero. Phase two (1 to 2) climbs to the start height + 10 at z −88. Speed per second
	/// is min(3.5, VelocityY × 0.12): at VelocityY 20 that is 2.4, so a phase takes about 0.42 s.
	/// </summary>
	private void MoveUp()
	{
		// The first frame of a rise clears the down timer so the return starts fresh.
		if (m_LerpUpTimer == 0f)
		{
			IsMoving = true;
			m_LerpDownTimer = 0f;
		}
		if (m_LerpUpTimer < 1f)
		{
			m_LerpUpTimer = Mathf.Min(1f, m_LerpUpTimer + Time.deltaTime * Mathf.Min(3.5f, RubberScript.VelocityY * 0.12f));
			m_Rotation.eulerAngles = Vector3.Lerp(m_CameraStartRotation, m_CameraTargetRotation, m_LerpUpTimer);
			Camera.main.transform.position = Vector3.Lerp(m_CameraStartPosition, m_CameraTargetPosition, m_LerpUpTimer);
			Camera.main.transform.rotation = m_Rotation;
			// Recorded every frame so MoveDown returns from wherever the rise stopped.
			m_SavedPosition = Camera.main.transform.position;
			m_SavedRotation = m_Rotation.eulerAngles;
		}
		// Mathf.Min makes the timer land on exactly 1. Nudging it to 1.01 lets the phase-two
		// branch take over, since neither phase branch matches exactly 1.
		if (m_LerpUpTimer == 1f)
		{
			m_LerpUpTimer = 1.01f;
		}
		if (m_LerpUpTimer > 1f)
		{
			m_LerpUpTimer = Mathf.Min(2f, m_LerpUpTimer + Time.deltaTime * Mathf.Min(3.5f, RubberScript.VelocityY * 0.12f));
			Camera.main.transform.position = Vector3.Lerp(m_CameraTargetPosition, new Vector3(m_CameraTargetPosition.x, m_CameraStartPosition.y + 10f, -88f), m_LerpUpTimer - 1f);
			m_SavedPosition = Camera.main.transform.position;
		}
	}

	/// <summary>
	/// Speed per second is max(2, ball height), so a ball at y 5 brings the camera back in 0.2 s
	/// and any ball below y 2 takes 0.5 s.
	/// </summary>
	private void MoveDown()
	{
		// Clearing the up timer here means a new rise starts from phase one.
		if (m_LerpDownTimer == 0f)
		{
			m_LerpUpTimer = 0f;
		}
		if (m_LerpDownTimer < 1f)
		{
			m_LerpDownTimer = Mathf.Min(1f, m_LerpDownTimer + Time.deltaTime * Mathf.Max(2f, TigerManager.Instance.Ball.transform.position.y));
			m_Rotation.eulerAngles = Vector3.Lerp(m_SavedRotation, m_CameraStartRotation, m_LerpDownTimer);
			Camera.main.transform.position = Vector3.Lerp(m_SavedPosition, m_CameraStartPosition, m_LerpDownTimer);
			Camera.main.transform.rotation = m_Rotation;
		}
		if (m_LerpDownTimer == 1f)
		{
			IsMoving = false;
			m_LerpDownTimer = 0f;
			m_LerpUpTimer = 0f;
			m_CurrentState = State.Idle;
		}
	}

	/// <summary>
	/// Restarts the fade timer so a new transition always begins from transparent; the rise and
	/// return timers are left alone.
	/// </summary>
	public void SetState(State setState)
	{
		IsMoving = false;
		m_LerpToMenuTimer = 0f;
		m_CurrentState = setState;
	}

	/// <summary>
	/// Jumps straight to the menu pose with no fade, and changes neither the game state nor any
	/// timer.
	/// </summary>
	public void QuickSwitch()
	{
		Camera.main.transform.position = m_CameraMenuPosition;
		m_Rotation.eulerAngles = m_CameraStartRotation;
		Camera.main.transform.rotation = m_Rotation;
		m_CurrentState = State.Idle;
	}

	/// <summary>
	/// At m_BlinkSpeed 5.5 the fade to black takes about 0.18 s. At full black the menu is shown
	/// and the camera moved. The timer then jumps to 1.1, so that block runs once and the fade back
	/// takes about 0.16 s. The game state becomes Menu only when the fade has cleared.
	/// </summary>
	private void GoToMenu()
	{
		if (m_LerpToMenuTimer < 1f)
		{
			m_LerpToMenuTimer = Mathf.Min(1f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp(new Color(0f, 0f, 0f, 0f), Color.black, m_LerpToMenuTimer);
		}
		if (m_LerpToMenuTimer == 1f)
		{
			MenuManager.Instance.ActivateMenu(activate: true);
			Camera.main.transform.position = m_CameraMenuPosition;
			m_Rotation.eulerAngles = m_CameraStartRotation;
			Camera.main.transform.rotation = m_Rotation;
			m_LerpToMenuTimer = 1.1f;
		}
		if (m_LerpToMenuTimer > 1f)
		{
			m_LerpToMenuTimer = Mathf.Min(2f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp(Color.black, new Color(0f, 0f, 0f, 0f), m_LerpToMenuTimer - 1f);
		}
		if (m_LerpToMenuTimer == 2f)
		{
			GameManager.CurrentGameState = GameManager.GameState.Menu;
			m_LerpToMenuTimer = 0f;
			m_LerpUpTimer = 0f;
			m_LerpDownTimer = 0f;
			m_CurrentState = State.Idle;
		}
	}

	/// <summary>
	/// Runs the same fade sequence as GoToMenu, but shows the checkpoints at full black and leaves
	/// the game state unchanged.
	/// </summary>
	private void GoToCheckpoints()
	{
		if (m_LerpToMenuTimer < 1f)
		{
			m_LerpToMenuTimer = Mathf.Min(1f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp(new Color(0f, 0f, 0f, 0f), Color.black, m_LerpToMenuTimer);
		}
		if (m_LerpToMenuTimer == 1f)
		{
			StageManager.Instance.ActivateCheckpoints(active: true);
			Camera.main.transform.position = m_CameraMenuPosition;
			m_Rotation.eulerAngles = m_CameraStartRotation;
			Camera.main.transform.rotation = m_Rotation;
			m_LerpToMenuTimer = 1.1f;
		}
		if (m_LerpToMenuTimer > 1f)
		{
			m_LerpToMenuTimer = Mathf.Min(2f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp(Color.black, new Color(0f, 0f, 0f, 0f), m_LerpToMenuTimer - 1f);
		}
		if (m_LerpToMenuTimer == 2f)
		{
			m_LerpToMenuTimer = 0f;
			m_LerpUpTimer = 0f;
			m_LerpDownTimer = 0f;
			m_CurrentState = State.Idle;
		}
	}

	/// <summary>
	/// Runs the same fade sequence, but the state switches to Menu at full black rather than at the
	/// end.
	/// </summary>
	private void GoToShop()
	{
		if (m_LerpToMenuTimer < 1f)
		{
			m_LerpToMenuTimer = Mathf.Min(1f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp(new Color(0f, 0f, 0f, 0f), Color.black, m_LerpToMenuTimer);
		}
		if (m_LerpToMenuTimer == 1f)
		{
			ShopManager.Instance.ActivateShop(activate: true);
			Camera.main.transform.position = m_CameraMenuPosition;
			m_Rotation.eulerAngles = m_CameraStartRotation;
			Camera.main.transform.rotation = m_Rotation;
			m_LerpToMenuTimer = 1.1f;
			GameManager.CurrentGameState = GameManager.GameState.Menu;
		}
		if (m_LerpToMenuTimer > 1f)
		{
			m_LerpToMenuTimer = Mathf.Min(2f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp(Color.black, new Color(0f, 0f, 0f, 0f), m_LerpToMenuTimer - 1f);
		}
		if (m_LerpToMenuTimer == 2f)
		{
			m_LerpToMenuTimer = 0f;
			m_LerpUpTimer = 0f;
			m_LerpDownTimer = 0f;
			m_CurrentState = State.Idle;
		}
	}

	/// <summary>
	/// At full black every other screen is hidden and the camera moves to the game start position.
	/// TigerManager, the HUD and the levels are set up only if their GameManager flags say they are
	/// not done yet.
	/// </summary>
	private void GoToGame()
	{
		if (m_LerpToMenuTimer < 1f)
		{
			m_LerpToMenuTimer = Mathf.Min(1f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp(new Color(0f, 0f, 0f, 0f), Color.black, m_LerpToMenuTimer);
		}
		if (m_LerpToMenuTimer == 1f)
		{
			MenuManager.Instance.ActivateMenu(activate: false);
			StageManager.Instance.ActivateCheckpoints(active: false);
			ShopManager.Instance.ActivateShop(activate: false);
			CameraTexture.color = Color.black;
			Camera.main.transform.position = m_CameraStartPosition;
			if (!GameManager.TigerDone)
			{
				TigerManager.Instance.Init();
			}
			if (!GameManager.HudDone)
			{
				HUDManager.Instance.Init();
			}
			if (!GameManager.LevelsLoaded)
			{
				TransitionManager.Instance.LoadLevels();
			}
			m_LerpToMenuTimer = 1.1f;
			// An unpaused game restarts at once; a paused one resumes only after the fade has
			// cleared.
			if (!TigerManager.Instance.Paused)
			{
				TigerManager.Instance.StartAgain();
			}
		}
		if (m_LerpToMenuTimer > 1f)
		{
			m_LerpToMenuTimer = Mathf.Min(2f, m_LerpToMenuTimer + Time.deltaTime * m_BlinkSpeed);
			CameraTexture.color = Color.Lerp(Color.black, new Color(0f, 0f, 0f, 0f), m_LerpToMenuTimer - 1f);
		}
		if (m_LerpToMenuTimer == 2f)
		{
			m_LerpUpTimer = 0f;
			m_LerpDownTimer = 0f;
			m_LerpToMenuTimer = 0f;
			m_CurrentState = State.Idle;
			if (TigerManager.Instance.Paused)
			{
				TigerManager.Instance.ResumeGame();
			}
		}
	}
}
