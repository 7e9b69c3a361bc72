/*
 * Runs the animated hand-over between levels as a per-frame state machine. A caller sets
 * CurrentState and calls Update each frame. Each state method advances the shared m_Timer from 0
 * to 1 while it moves the floor, level, backprint or walls, then resets the timer and picks the
 * next state. Init must run first, since it finds the scene objects and loads world materials.
 * LoadLevels must run before any level is instantiated. A normal pass runs OpenFloor, DropLevel,
 * CloseFloor, then LoadNextLevel picks RemoveBackPrint, PlaceBackPrint or BringLevel. Colour fades
 * and the checkpoint banner use their own timers and flags, so they run alongside whichever state
 * is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class TransitionManager {
	/// <summary>
	/// Created on first access through Instance. The class is not a MonoBehaviour, so Unity never
	/// calls its Update; the owner must call it every frame.
	/// </summary>
	private static TransitionManager s_Instance;

	public static TransitionManager Instance {
		get {
			if (s_Instance == null) {
				s_Instance = new TransitionManager();
			}

			return s_Instance;
		}
	}

	/// <summary>
	/// Update maps every value except Idle to one step method; Idle does nothing, and the
	/// checkpoint and colour fades still run.
	/// </summary>
	public enum State {
		Idle,
		OpenFloor,
		DropLevel,
		CloseFloor,
		BringLevel,
		RemoveBackPrint,
		PlaceBackPrint,
		GameOver
	}

	/// <summary>
	/// One entry per world: three materials loaded by Init and five level prefabs loaded by
	/// LoadLevels.
	/// </summary>
	public struct World {
		public Material Background;
		public Material Backprint;
		public Material Floor;

		public GameObject[] Level;
	}

	private GameObject m_Level;
	private GameObject m_Backprint;
	private GameObject m_ObjectsParent;
	private GameObject m_Floor;
	private Renderer m_FloorRenderer;
	
	public State CurrentState;

	/// <summary>
	/// Shared by all state methods. Each state expects it at 0 on entry, does one-time setup when
	/// it reads exactly 0, and sets it back to 0 before switching state.
	/// </summary>
	private float m_Timer;
	/// <summary>
	/// Separate from m_Timer so a colour fade can run during any state.
	/// </summary>
	private float m_MaterialsTimer;
	/// <summary>
	/// Runs through phases from 0 to 4; values such as 1.1, 2.01, 3.01 and 3.1 act as markers that
	/// stop a phase's one-shot block from repeating.
	/// </summary>
	private float m_CheckpointTimer;

	private Vector3 m_FloorPos;
	/// <summary>
	/// Open position of the floor, 40 units left of its closed position m_FloorPos.
	/// </summary>
	private Vector3 m_FloorTargetPos;
	private Vector3 m_WallsStartPos;

	private Color m_CurrentBackColor;
	private Color m_NextBackColor;
	private Color m_CurrentFloorColor;
	private Color m_NextFloorColor;

	/// <summary>
	/// Holds every rigidbody of the current level. m_Bodies keeps only those that were
	/// non-kinematic when the level loaded; these are the ones frozen and released.
	/// </summary>
	private Rigidbody[] m_RigidBodies;
	private List<Rigidbody> m_Bodies;
	private Dance[] m_Dancers;

	private GameObject m_PlayButton;
	private GameObject m_PlayButtonClone;

	private GameObject m_Walls;
	
	private bool m_ChangeMaterials;
	private bool m_ShowCheckpoint;

	public bool LevelLanded;
	
	/// <summary>
	/// Filled by Pause in the same order as m_Bodies; Resume indexes it by that order.
	/// </summary>
	private Vector3[] m_SavedObjectVelocities;

	public World[] Worlds;

	private GameObject m_Checkpoint;
	private GameObject[] m_CheckpointClones;

	public bool NewBestLives;
	public bool NewBestBombs;
	public bool Reset;

	private tk2dTextMesh m_LivesHud;
	private tk2dTextMesh m_BombsHud;

	public ParticleSystem BonusParticles;

	private float m_Speed;
	/// <summary>
	/// Copied from the current and previous stage by LoadNextLevel; an extra-shuffled stage skips
	/// repainting the backprint.
	/// </summary>
	private bool m_IsExtraShuffled;
	private bool m_WasExtraShuffled;
	
	private GameObject m_GoalShadow;

	private Material m_Skybox;

	/// <summary>
	/// Must run once before Update, LoadLevels or any public method, because it caches every scene
	/// object the other methods use.
	/// </summary>
	public void Init() {
		m_CheckpointClones = new GameObject[3];
		
		
		m_Floor = GameObject.Find("/CONSTANTS/OTHER/Floor");
		m_FloorRenderer = m_Floor.GetComponent<Renderer>();
		m_FloorPos = m_Floor.transform.position;
		// The floor opens by sliding 40 units along -x, and y and z are kept.
		m_FloorTargetPos = new Vector3(m_Floor.transform.position.x - 40, m_Floor.transform.position.y, m_Floor.transform.position.z);
		m_Skybox = GameObject.FindWithTag("SkyboxCam").GetComponent<Skybox>().material;
		
		m_Backprint = GameObject.Find("/CONSTANTS/HUD/BackPrint");

		m_PlayButton = GameObject.Find("/CONSTANTS/OTHER/PLAY_Clone");
		// The clone and the original stay hidden until SetGameOver slides them in from below and
		// above.
		m_PlayButtonClone = Object.Instantiate(m_PlayButton);
		m_Walls = GameObject.Find("/CONSTANTS/WALLS");
		m_WallsStartPos = m_Walls.transform.position;

		m_Checkpoint = GameObject.Find("/CONSTANTS/HUD/CHECKPOINT_TEXT");
		m_Checkpoint.SetActive(false);

		BonusParticles = GameObject.Find("/CONSTANTS/PARTICLES/BonusParticles").GetComponentInChildren<ParticleSystem>();

		if (m_PlayButtonClone != null) {
			m_PlayButtonClone.SetActive(false);
		}
		m_PlayButton.SetActive(false);

		LevelLanded = true;
		// Fixed at 20 worlds. The resource paths use the world index, so world w reads from
		// "Levels/World w/...".
		Worlds = new World[20];
		
		for (int w = 0; w < Worlds.Length; w++) {
			Worlds[w].Background = Resources.Load("Levels/World " + w + "/Materials/BackGround") as Material;
			Worlds[w].Backprint = Resources.Load("Levels/World " + w + "/Materials/BackPrint") as Material;
			Worlds[w].Floor = Resources.Load("Levels/World " + w + "/Materials/LevelFloor") as Material;
		}
		
		// The starting colours come from one of the first few worlds, and a higher highscore
		// unlocks more. With Highscore 7 the value is 7/5+1 = 2, so Random.Range(0, 2) picks world
		// 0 or 1. From Highscore 15 on it is capped at 4, giving worlds 0 to 3, because the
		// integer Random.Range excludes its upper bound.
		int extra = (Account.Instance.Highscore / 5) + 1;
		extra = Mathf.Min(4, extra);
		int random = Random.Range(0, extra);
		
		m_Skybox.SetColor("_Tint", Worlds[random].Background.color);
		m_FloorRenderer.material = Worlds[random].Floor;

		m_LivesHud = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/LIVES").GetComponent<tk2dTextMesh>();
		m_BombsHud = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/BOMBS").GetComponent<tk2dTextMesh>();
		
		// HUD counters take the skybox tint so they match the background; ChangeMaterials keeps
		// them in step during fades.
		m_LivesHud.color = m_Skybox.GetColor("_Tint");
		m_BombsHud.color = m_Skybox.GetColor("_Tint");
	}

	/// <summary>
	/// Loads five level prefabs per world. Resources.Load gives null for a missing path, so such a
	/// slot stays null until ReloadLevel tries to instantiate it.
	/// </summary>
	public void LoadLevels() {
		for (int w = 0; w < Worlds.Length; w++) {
			Worlds[w].Level = new GameObject[5];
			
			for (int l = 0; l < 5; l++) {
				Worlds[w].Level[l] = Resources.Load("Levels/World " + w + "/" + l + "/Level") as GameObject;
			}
		}

		GameManager.LevelsLoaded = true;
	}

	/// <summary>
	/// An out-of-range world is logged, then clamped: 25 becomes 19 and -3 becomes 0. Only the
	/// target colours are set here; ChangeMaterials captures the start colours on its first frame,
	/// because m_MaterialsTimer is reset to 0.
	/// </summary>
	public void ChangeColours(int world) {
		if (world < 0 || world > 19) {
			Debug.LogError("Index Out Of Range , called for world " + world);
		}

		world = Mathf.Max(0, world);
		world = Mathf.Min(Worlds.Length - 1, world);

		m_MaterialsTimer = 0;
		m_ChangeMaterials = true;

		m_NextBackColor = Worlds[world].Background.color;
		m_NextFloorColor = Worlds[world].Floor.color;
	}

	/// <summary>
	/// The state step runs before the checkpoint and colour updates, so a state that sets
	/// m_ShowCheckpoint or m_ChangeMaterials has it acted on in the same frame.
	/// </summary>
	public void Update() {
		switch (CurrentState) {
			case State.Idle:
				break;
			case State.OpenFloor:
				OpenFloor();
				break;
			case State.DropLevel:
				DropLevel();
				break;
			case State.CloseFloor:
				CloseFloor();
				break;
			case State.BringLevel:
				BringLevel();
				break;
			case State.RemoveBackPrint:
				RemoveBackPrint();
				break;
			case State.PlaceBackPrint:
				PlaceBackPrint();
				break;
			case State.GameOver:
				SetGameOver();
				break;
		}

		if (m_ShowCheckpoint) {
			ShowCheckpoint();
		}

		if (m_ChangeMaterials) {
			ChangeMaterials();
		}
	}
	
	/// <summary>
	/// Reads the live skybox tint, so during a fade it gives the in-between colour and not the
	/// target.
	/// </summary>
	public Color GetColor() {
		return m_Skybox.GetColor("_Tint");
	}
	
	public Color GetColor(int world) {
		return Worlds[world].Background.color;
	}
	
	/// <summary>
	/// Fades skybox, floor and the text tints from their captured start colours to the targets over
	/// about 1.25 s (rate 0.8). Mathf.Min clamps the timer so it lands exactly on 1.0, which the
	/// equality check below needs to end the fade.
	/// </summary>
	private void ChangeMaterials() {
		if (m_MaterialsTimer == 0) {
			m_CurrentBackColor = GetColor();
			m_CurrentFloorColor = m_FloorRenderer.material.color;
		}

		if (m_MaterialsTimer < 1.0f) {
			m_MaterialsTimer = Mathf.Min(1.0f, m_MaterialsTimer + (Time.deltaTime * 0.8f));
			
			m_Skybox.SetColor("_Tint", Color.Lerp(m_CurrentBackColor, m_NextBackColor, m_MaterialsTimer));
			m_FloorRenderer.material.SetColor("_Color", Color.Lerp(m_CurrentFloorColor, m_NextFloorColor, m_MaterialsTimer));

			// Which text follows the fade depends on the game screen: in-game lives and bombs,
			// each stage's counters plus the unlock text on the checkpoint screen, or only the
			// unlock text in the menu.
			if (GameManager.CurrentGameState == GameManager.GameState.MainGame) {
				m_LivesHud.color = Color.Lerp(m_CurrentBackColor, m_NextBackColor, m_MaterialsTimer);
				m_BombsHud.color = m_LivesHud.color;
			} else if (GameManager.CurrentGameState == GameManager.GameState.Checkpoints) {
				for (int s = 0; s < StageManager.Instance.Stage.Length; s++) {
					StageManager.Instance.Stage[s].LivesTextMesh.color = Color.Lerp(m_CurrentBackColor, m_NextBackColor, m_MaterialsTimer);
					StageManager.Instance.Stage[s].BombsTextMesh.color = Color.Lerp(m_CurrentBackColor, m_NextBackColor, m_MaterialsTimer);
					MenuManager.Instance.UnlockText.color = Color.Lerp(m_CurrentBackColor, m_NextBackColor, m_MaterialsTimer);
				}
			} else if (GameManager.CurrentGameState == GameManager.GameState.Menu) {
				MenuManager.Instance.UnlockText.color = Color.Lerp(m_CurrentBackColor, m_NextBackColor, m_MaterialsTimer);
			}
		}
		
		if (m_MaterialsTimer == 1.0f) {
			m_MaterialsTimer = 0;
			m_ChangeMaterials = false;
		}
	}

	/// <summary>
	/// First frame: releases the ball, removes the floor collider so objects fall through, hides
	/// the goal shadow and sets normal time and strong gravity. Sound pitch rises with combo: with
	/// Combo 5 and GoalPitch 0 it is 1 + 0 + 0.5 = 1.5; in-game challenges drop the combo part.
	/// </summary>
	private void OpenFloor() {
		if (m_Timer == 0) {
			TigerManager.Instance.WakeUpBall();
			
			m_Floor.GetComponent<Collider>().enabled = false;

			m_GoalShadow = GameObject.FindWithTag("GoalShadow");
			if (m_GoalShadow != null) {
				m_GoalShadow.GetComponent<Renderer>().enabled = false;
			}

			m_Speed = TigerManager.Instance.Combo * 0.1f;
			if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.InGameChallenge) {
				m_Speed = 0;
			}

			AudioManager.Instance.Play(AudioManager.GameAudio.OpenFloor, 1 + (RubberScript.GoalPitch * 0.1f) + m_Speed);
			TigerManager.Instance.ActivateShadow(false);
			LevelLanded = false;

			Time.timeScale = 1;
			Physics.gravity = new Vector3(0, -40, 0);
		}
		
		if (m_Timer < 1.0f) {
			// Rate 4 makes the floor slide open in about 0.25 s.
			m_Timer = Mathf.Min(1.0f, m_Timer + (Time.deltaTime * 4.0f));
			m_Floor.transform.position = Vector3.Lerp(m_FloorPos, m_FloorTargetPos, m_Timer);
		}
		
		if (m_Timer == 1.0f) {
			m_Timer = 0;

			// Kinematic level pieces are gathered under a fresh parent so DropLevel can move them
			// down as one group. Non-kinematic bodies are released to fall under physics.
			// m_RigidBodies must already be filled by ReloadLevel.
			m_ObjectsParent = new GameObject("ObjectsParent");

			for (int r = 0; r < m_RigidBodies.Length; r++) {
				if (m_RigidBodies[r].isKinematic) {
					m_RigidBodies[r].transform.parent = m_ObjectsParent.transform;
				}
			}

			if (m_Bodies != null) {
				foreach (Rigidbody body in m_Bodies) {
					body.isKinematic = false;
					body.WakeUp();
				}
			}
			
			CurrentState = State.DropLevel;
		}
	}
	
	/// <summary>
	/// Moves the gathered kinematic pieces 20 units down over about 0.6 s (rate 1.65).
	/// </summary>
	private void DropLevel() {
		if (m_Timer < 1.0f) {
			m_Timer = Mathf.Min(1.0f, m_Timer + (Time.deltaTime * 1.65f));
			m_ObjectsParent.transform.position = Vector3.Lerp(Vector3.zero, new Vector3(0, -20, 0), m_Timer);			
		}
		
		if (m_Timer == 1.0f) {
			m_Timer = 0;

			HUDManager.Instance.DanceDude.transform.parent = null;

			// During game over the manager goes Idle instead, so the drop does not restart, and
			// Restart puts the floor back.
			if (TigerManager.Instance.GameOver == false) {
				CurrentState = State.CloseFloor;
			} else {
				CurrentState = State.Idle;
			}
		}
	}
	
	/// <summary>
	/// Closes the floor in about 0.25 s, or about 0.33 s after game over. The collider comes back
	/// only once the floor is fully shut. CurrentState is set to Idle before LoadNextLevel, which
	/// may replace it with the next state.
	/// </summary>
	private void CloseFloor() {
		if (m_Timer == 0) {
			AudioManager.Instance.Play(AudioManager.GameAudio.OpenFloor, 1 + (RubberScript.GoalPitch * 0.1f) + m_Speed);
		}

		if (m_Timer < 1.0f) {
			if (TigerManager.Instance.GameOver) {
				m_Timer = Mathf.Min(1.0f, m_Timer + (Time.deltaTime * 3.0f));
				m_Floor.transform.position = Vector3.Lerp(m_FloorTargetPos, m_FloorPos, m_Timer);
			} else {
				m_Timer = Mathf.Min(1.0f, m_Timer + (Time.deltaTime * 4.0f));
				m_Floor.transform.position = Vector3.Lerp(m_FloorTargetPos, m_FloorPos, m_Timer);
			}
		}
		
		if (m_Timer == 1.0f) {
			m_Floor.GetComponent<Collider>().enabled = true;

			m_Timer = 0;

			CurrentState = State.Idle;

			if (TigerManager.Instance.GameOver == false) {
				LoadNextLevel();
			}
		}
	}
	
	/// <summary>
	/// Shrinks the backprint from full size (5, 5, 0.01) to nothing over about 0.67 s. The next
	/// step depends on the flags: a new stage idles and starts the checkpoint banner, which picks
	/// the next state later. An extra-shuffled stage skips repainting. Any other case repaints.
	/// </summary>
	private void RemoveBackPrint() {
		if (m_Timer == 0) {
			AudioManager.Instance.Play(AudioManager.GameAudio.RemoveBackprint, 0);
		}

		if (m_Timer < 1.0f) {
			m_Timer = Mathf.Min(1.0f, m_Timer + (Time.deltaTime * 1.5f));
			m_Backprint.transform.localScale = Vector3.Lerp(new Vector3(5.0f, 5.0f, 0.01f), Vector3.zero, m_Timer);
		}
		
		if (m_Timer == 1.0f) {
			m_Timer = 0;

			if (TigerManager.Instance.NewStage) {
				CurrentState = State.Idle;
				m_ShowCheckpoint = true;
			} else if (m_IsExtraShuffled) {
				CurrentState = State.BringLevel;
			} else {
				CurrentState = State.PlaceBackPrint;
			}
		}
	}

	/// <summary>
	/// First frame: swaps in the current world's backprint material, plays the bonus burst at the
	/// origin and starts from zero scale. The backprint then grows back to full size over about
	/// 1.33 s (rate 0.75).
	/// </summary>
	private void PlaceBackPrint() {
		if (m_Timer == 0) {
			m_Backprint.GetComponent<Renderer>().material = Worlds[TigerManager.Instance.CurrentWorld].Backprint;
			
			BonusParticles.transform.position = Vector3.zero;
			BonusParticles.Play();
			
			AudioManager.Instance.Play(AudioManager.GameAudio.Paint, 0);
			
			m_Backprint.transform.localScale = Vector3.zero;
			m_Backprint.transform.position = Vector3.zero;
		}

		if (m_Timer < 1.0f) {
			m_Timer = Mathf.Min(1.0f, m_Timer + (Time.deltaTime * 0.75f));
			m_Backprint.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(5.0f, 5.0f, 0.01f), m_Timer);
		}
		
		if (m_Timer == 1.0f) {
			m_Timer = 0;
			
			CurrentState = State.BringLevel;
		}
	}
	
	/// <summary>
	/// The level falls from y = 8 to the origin while scaling up from zero. Analysis.ScalingValue
	/// multiplies the speed; at value 1 this takes 0.5 s. Bodies and dancers stay frozen until the
	/// level has fully landed.
	/// </summary>
	private void BringLevel() {
		if (m_Timer == 0) {
			AudioManager.Instance.Play(AudioManager.GameAudio.BringLevel, 0);

			m_GoalShadow = GameObject.FindWithTag("GoalShadow");
			if (m_GoalShadow != null) {
				m_GoalShadow.GetComponent<Renderer>().enabled = false;
			}
		}

		if (m_Timer < 1.0f) {
			m_Timer = Mathf.Min(1.0f, m_Timer + (Time.deltaTime * 2.0f * Analysis.ScalingValue));
			m_Level.transform.position = Vector3.Lerp(new Vector3(0, 8, 0), Vector3.zero, m_Timer);
			m_Level.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_Timer);
		}

		if (m_Timer == 1.0f) {
			int currentWorld = TigerManager.Instance.CurrentWorld;
			
			m_Timer = 0;
			
			if (m_Bodies != null) {
				foreach (Rigidbody body in m_Bodies) {
					body.isKinematic = false;
					body.WakeUp();
				}
			}

			if (m_Dancers != null && m_Dancers.Length > 0) {
				foreach (Dance dancer in m_Dancers) {
					dancer.enabled = true;
				}
			}
			
			LevelLanded = true;
			
			CurrentState = State.Idle;

			// Unpausing and showing the goal shadow happen only here, after LevelLanded is set.
			TigerManager.Instance.Paused = false;

			if (m_GoalShadow != null) {
				m_GoalShadow.GetComponent<Renderer>().enabled = true;
			}

			// In these listed worlds the ball is reloaded once more after the level lands.
			if (currentWorld == 11 || currentWorld == 12 || currentWorld == 17 || currentWorld == 6 || currentWorld == 13 || currentWorld == 2 || currentWorld == 19 || currentWorld == 16) {
				TigerManager.Instance.ReloadBall();
			}
		}
	}

	/// <summary>
	/// Phase 0 to 1: the banner and a copy fly in from far away. The copy runs at 1.1 times the
	/// timer and arrives first, because Lerp clamps t at 1. Phase 1.1 to 2 holds the banner for
	/// about 0.45 s.
	/// </summary>
	private void ShowCheckpoint() {
		if (m_CheckpointTimer == 0) {
			TigerManager.Instance.NewStage = false;
			
			AudioManager.Instance.Play(AudioManager.GameAudio.Checkpoint, 1);
			
			m_Checkpoint.SetActive(true);
			m_CheckpointClones[0] = Object.Instantiate(m_Checkpoint);
		}

		if (m_CheckpointTimer < 1.0f) {
			m_CheckpointTimer = Mathf.Min(1.0f, m_CheckpointTimer + (Time.deltaTime * 0.85f));

			m_Checkpoint.transform.position = Vector3.Lerp(new Vector3(0, 0, 100), new Vector3(0, 2, -10), m_CheckpointTimer);
			m_CheckpointClones[0].transform.position = Vector3.Lerp(new Vector3(0, 0, 100), new Vector3(0, 2, -10), m_CheckpointTimer * 1.1f);
		}

		if (m_CheckpointTimer == 1.0f) {
			m_CheckpointTimer = 1.1f;
		}

		if (m_CheckpointTimer > 1.0f && m_CheckpointTimer < 2.0f) {
			m_CheckpointTimer = Mathf.Min(2.0f, m_CheckpointTimer + (Time.deltaTime * 2.0f));
		}

		// Reached once, since the timer is moved to 2.01 at once. It sets the next transition
		// state, shows the finish popup when the score is exactly 100 and beats the previous
		// highscore, and either reuses the copy as a "New Best !" label or awards a bonus and
		// destroys the copy.
		if (m_CheckpointTimer == 2.0f) {
			if (m_IsExtraShuffled) {
				CurrentState = State.BringLevel;
			} else {
				CurrentState = State.PlaceBackPrint;
			}

			if (HUDManager.Instance.CurrentScore == 100 && HUDManager.Instance.CurrentScore > TigerManager.Instance.PreviousHighscore) {
				TutorialManager.Instance.SetupPopUp(TutorialManager.Type.FinishedLevels, string.Empty, 1);
			}
			m_CheckpointTimer = 2.01f;
			
			// NEW BEST EXTRA LIVES/BOMBS
			if (NewBestLives || NewBestBombs) {
				AudioManager.Instance.Play(AudioManager.GameAudio.AddLife, 0.5f);

				m_CheckpointClones[0].transform.localScale = Vector3.zero;
				m_CheckpointClones[0].GetComponent<tk2dTextMesh>().text = "New Best !";

				// The label's colour and x position show which record was set: red for lives only,
				// black for bombs only, green for both.
				if (NewBestLives && !NewBestBombs) {
					m_CheckpointClones[0].transform.position = new Vector3(-4.5f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain).y - 1.2f, -10);
					m_CheckpointClones[0].GetComponent<tk2dTextMesh>().color = Color.red;
				} else if (NewBestBombs && !NewBestLives) {
					m_CheckpointClones[0].transform.position = new Vector3(-3, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain).y - 1.2f, -10);
					m_CheckpointClones[0].GetComponent<tk2dTextMesh>().color = Color.black;
				} else {
					m_CheckpointClones[0].transform.position = new Vector3(-3.5f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain).y - 1, -10);
					m_CheckpointClones[0].GetComponent<tk2dTextMesh>().color = new Color(0, 0.7f, 0);
				}
			// NO NEW BEST EXTRA LIVES/BOMBS
			} else {
				// With no record, at most one bonus is given per checkpoint, and lives are checked
				// before bombs.
				if (HUDManager.Instance.ExtraLives > 0) {
					HUDManager.Instance.AddLifes();
				} else if (HUDManager.Instance.ExtraBombs > 0) {
					HUDManager.Instance.AddBombs();
				}

				Object.Destroy(m_CheckpointClones[0]);
			}
		}

		// Phase 2 to 3: the banner rises 8 units and shrinks away, while the "New Best !" label
		// and the record counters grow.
		if (m_CheckpointTimer > 2.0f && m_CheckpointTimer < 3.0f) {
			m_CheckpointTimer = Mathf.Min(3.0f, m_CheckpointTimer + (Time.deltaTime * 1.0f));

			m_Checkpoint.transform.position = Vector3.Lerp(new Vector3(0, 2, -10), new Vector3(0, 10, -10), m_CheckpointTimer - 2);
			m_Checkpoint.transform.localScale = Vector3.Lerp(new Vector3(2.5f, 2.5f, 1.0f), Vector3.zero, m_CheckpointTimer - 2);

			// NEW BEST EXTRA LIVES/BOMBS
			if (NewBestLives || NewBestBombs) {
				m_CheckpointClones[0].transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2.5f, 2.5f, 1.0f), m_CheckpointTimer - 2);

				if (NewBestLives) {
					HUDManager.Instance.Lives.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.4f, 1.4f, 1f), (m_CheckpointTimer - 2));
				}

				if (NewBestBombs) {
					HUDManager.Instance.Bombs.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.3f, 1.3f, 1f), (m_CheckpointTimer - 2));
				}
			}
		}

		// The banner is reset to its size and parked far off screen for the next use. With a
		// record the timer moves past 3 to run the shrink-back phase. A single record awards the
		// other bonus here. With no record the sequence ends at once.
		if (m_CheckpointTimer == 3.0f) {
			m_Checkpoint.transform.localScale = new Vector3(2.5f, 2.5f, 1.0f);
			m_Checkpoint.transform.position = new Vector3(0, 10, 50);

			// NEW BEST EXTRA LIVES/BOMBS
			if (NewBestLives && NewBestBombs) {
				BonusParticles.transform.position = new Vector3(-5, 3, 0);
				BonusParticles.Play();
				
				m_CheckpointTimer = 3.1f;
			} else if (NewBestLives) {
				BonusParticles.transform.position = new Vector3(-6, 4.5f, 0);
				BonusParticles.Play();
				
				m_CheckpointTimer = 3.1f;

				if (HUDManager.Instance.ExtraBombs > 0) {
					HUDManager.Instance.AddBombs();
				}
			} else if (NewBestBombs) {
				BonusParticles.transform.position = new Vector3(-3.5f, 4.5f, 0);
				BonusParticles.Play();
				
				m_CheckpointTimer = 3.01f;

				if (HUDManager.Instance.ExtraLives > 0) {
					HUDManager.Instance.AddLifes();
				}
			}
			// NO NEW BEST EXTRA LIVES/BOMBS
			else {
				m_Checkpoint.SetActive(false);
				m_CheckpointTimer = 0;
				m_ShowCheckpoint = false;

				if (TigerManager.Instance.Lives == 0) { // Giving the player gear ups at the checkpoints
					HUDManager.Instance.ActivateGearUp();
				}
			}
		}

		// Phase 3 to 4 shrinks the label and counters back. Starting from 3.01 gives t - 3.1 a
		// small negative value, which Lerp clamps to 0, so the label stays full size for its first
		// moment.
		if (m_CheckpointTimer > 3.0f) {
			m_CheckpointTimer = Mathf.Min(4.0f, m_CheckpointTimer + (Time.deltaTime * 1.0f));
			m_CheckpointClones[0].transform.localScale = Vector3.Lerp(new Vector3(2.5f, 2.5f, 1.0f), Vector3.zero, m_CheckpointTimer - 3.1f);

			if (NewBestLives) {
				HUDManager.Instance.Lives.transform.localScale = Vector3.Lerp(new Vector3(1.4f, 1.4f, 1f), Vector3.one, m_CheckpointTimer - 3.0f);
			}
			if (NewBestBombs) {
				HUDManager.Instance.Bombs.transform.localScale = Vector3.Lerp(new Vector3(1.3f, 1.3f, 1f), Vector3.one, m_CheckpointTimer - 3.0f);
			}
		}

		// Final cleanup. The New Best flags clear only here, so the next checkpoint starts without
		// them.
		if (m_CheckpointTimer == 4.0f) {
			if (TigerManager.Instance.Lives == 0) { // Giving the player gear ups at the checkpoints
				HUDManager.Instance.ActivateGearUp();
			}
			
			m_CheckpointTimer = 0;

			Object.Destroy(m_CheckpointClones[0]);
			m_Checkpoint.SetActive(false);
			NewBestLives = false;
			NewBestBombs = false;
			m_ShowCheckpoint = false;
		}
	}

	/// <summary>
	/// First frame: freezes the level bodies, stops the dancers, starts removing the HUD and turns
	/// on both play buttons.
	/// </summary>
	private void SetGameOver() {
		if (m_Timer == 0) {
			Physics.gravity = new Vector3(0, -40.0f, 0);

			LevelLanded = false;

			AudioManager.Instance.Play(AudioManager.GameAudio.OpenFloor, 0);

			TigerManager.Instance.WakeUpBall();
			HUDManager.Instance.CurrentState = HUDManager.State.RemoveHud;

			if (m_Bodies != null) {
				foreach (Rigidbody body in m_Bodies) {
					body.Sleep();
					body.isKinematic = true;
				}
			}

			m_Dancers = m_Level.GetComponentsInChildren<Dance>();
			if (m_Dancers != null && m_Dancers.Length > 0) {
				foreach (Dance dancer in m_Dancers) {
					dancer.enabled = false;
				}
			}
			
			m_PlayButton.SetActive(true);
			m_PlayButtonClone.SetActive(true);

			TigerManager.Instance.ActivateShadow(false);
		}

		if (m_Timer < 1.0f) {
			// Rate 1.5 gives about 0.67 s. The floor uses twice the timer, so it is fully open
			// halfway through while the level and walls sink away. Both play buttons meet at a
			// point just above the MenuMain button, one coming from below and one from above.
			m_Timer = Mathf.Min(1.0f, m_Timer + (Time.deltaTime * 1.5f));
			
			m_Level.transform.position = Vector3.Lerp(Vector3.zero, new Vector3(0, -5.5f, -30), m_Timer);
			m_Floor.transform.position = Vector3.Lerp(m_FloorPos, m_FloorTargetPos, m_Timer * 2);
			m_Walls.transform.position = Vector3.Lerp(m_WallsStartPos, new Vector3(0, -5.5f, -150), m_Timer);

			if (m_IsExtraShuffled == false) {
				// Extra-shuffled stages leave the backprint as it is.
				m_Backprint.transform.localScale = Vector3.Lerp(new Vector3(5.0f, 5.0f, 0.01f), Vector3.zero, m_Timer);
				m_Backprint.transform.position = Vector3.Lerp(Vector3.zero, new Vector3(0, -3, 0), m_Timer);
			}

			m_PlayButton.transform.position = Vector3.Lerp(new Vector3(0, -30, 0), new Vector3(0.5f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuMain).y + 0.5f, 0), m_Timer);
			m_PlayButtonClone.transform.position = Vector3.Lerp(new Vector3(0, 30, 0), new Vector3(0.5f, GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuMain).y + 0.5f, 0), m_Timer);
		}
		
		if (m_Timer == 1.0f) {
			AudioManager.Instance.Play(AudioManager.GameAudio.GameOver, 0);
			
			// Jumping to 1.1 makes the sound play once; the timer then waits until 2 (about 1.1 s
			// at rate 0.8).
			m_Timer = 1.1f;
		}

		if (m_Timer > 1.0f) {
			m_Timer = Mathf.Min(2.0f, m_Timer + (Time.deltaTime * 0.8f));
		}
		
		if (m_Timer == 2.0f) {
			m_Timer = 0;
			TigerManager.Instance.GameOver = true;
			
			// GameOver is set before CloseFloor, so the floor closes at the slower rate and no
			// next level is loaded.
			CurrentState = State.CloseFloor;
		}
	}

	/// <summary>
	/// Stores each dynamic body's velocity, then makes it kinematic so it stops moving.
	/// </summary>
	public void Pause() {
		if (m_Bodies != null) {
			m_SavedObjectVelocities = new Vector3[m_Bodies.Count];
			
			for (int o = 0; o < m_Bodies.Count; o++) {
				m_SavedObjectVelocities[o] = m_Bodies[o].GetComponent<Rigidbody>().velocity;
				m_Bodies[o].Sleep();
				m_Bodies[o].isKinematic = true;
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless TigerManager is paused and Pause has saved velocities, and does nothing
	/// in world 16. Destroyed bodies are skipped by Unity's null check. The saved velocity is given
	/// back as an instant velocity change. Index o must match the order Pause used, so m_Bodies
	/// must not have been rebuilt in between.
	/// </summary>
	public void Resume() {
		if (TigerManager.Instance.Paused == true && m_SavedObjectVelocities != null) {
			if (TigerManager.Instance.CurrentWorld == 16) {
				return;
			}
			
			for (int o = 0; o < m_Bodies.Count; o++) {
				if (m_Bodies[o]) {
					m_Bodies[o].isKinematic = false;
					m_Bodies[o].WakeUp();
					m_Bodies[o].GetComponent<Rigidbody>().AddForce(m_SavedObjectVelocities[o], ForceMode.VelocityChange);
				}
			}
		}
	}
	
	/// <summary>
	/// The level index is advanced first, so the stage flags and ReloadLevel read the new position.
	/// The previous stage index is clamped at 0 for the first stage.
	/// </summary>
	public void LoadNextLevel() {
		TigerManager.Instance.SetNextLevel();

		m_IsExtraShuffled = StageManager.Instance.Stage[TigerManager.Instance.CurrentStage].ExtraShuffled;
		m_WasExtraShuffled = StageManager.Instance.Stage[Mathf.Max(0, TigerManager.Instance.CurrentStage - 1)].ExtraShuffled;
		
		// The old dropped pieces go under the old level, and ReloadLevel then destroys both.
		m_ObjectsParent.transform.parent = m_Level.transform;
		if (ReloadLevel()) {
			// The new level starts frozen with its dancers off; BringLevel releases them once it
			// has landed.
			if (m_Bodies != null && m_Bodies.Count > 0) {
				foreach (Rigidbody body in m_Bodies) {
					body.Sleep();
					body.isKinematic = true;
				}
			}
			
			m_Dancers = m_Level.GetComponentsInChildren<Dance>();
			if (m_Dancers != null && m_Dancers.Length > 0) {
				foreach (Dance dancer in m_Dancers) {
					dancer.enabled = false;
				}
			}
		}
		
		m_Timer = 0;
		
		// A new world starts a colour fade. If the stage also changed and the previous stage was
		// extra-shuffled, only the checkpoint starts and the state is left for ShowCheckpoint to
		// set. Otherwise the backprint is removed, or skipped for extra-shuffled stages. Staying
		// in the same world goes straight to BringLevel.
		if (TigerManager.Instance.NewWorld) {
			TigerManager.Instance.NewWorld = false;

			m_CurrentBackColor = GetColor();
			m_CurrentFloorColor = m_FloorRenderer.material.color;
			
			m_NextBackColor = Worlds[TigerManager.Instance.CurrentWorld].Background.color;
			m_NextFloorColor = Worlds[TigerManager.Instance.CurrentWorld].Floor.color;
			
			m_ChangeMaterials = true;
			
			if (TigerManager.Instance.NewStage) {

				if (m_WasExtraShuffled) {
					m_ShowCheckpoint = true;
				} else {
					CurrentState = State.RemoveBackPrint;
				}
			
			} else {
				CurrentState = m_IsExtraShuffled ? State.BringLevel : State.RemoveBackPrint;
			}
		} else {
			CurrentState = State.BringLevel;
		}

		if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.InGameChallenge) {
			TigerManager.Instance.GenerateRandomChallenge();
		}
	}
	
	/// <summary>
	/// Destroys the current level and the dropped-object group, then instantiates the prefab for
	/// TigerManager's current world and level. Only bodies that were non-kinematic in the prefab
	/// are collected into m_Bodies. Returns whether a level instance exists.
	/// </summary>
	private bool ReloadLevel() {
		Object.Destroy(m_Level);
		Object.Destroy(m_ObjectsParent);
		
		m_Level = Object.Instantiate(Worlds[TigerManager.Instance.CurrentWorld].Level[TigerManager.Instance.CurrentLevel]);
		m_RigidBodies = m_Level.GetComponentsInChildren<Rigidbody>();
		m_Bodies = new List<Rigidbody>();
		for (int r = 0; r < m_RigidBodies.Length; r++) {
			if (m_RigidBodies[r].isKinematic == false) {
				m_Bodies.Add(m_RigidBodies[r]);
			}
		}

		return m_Level != null;
	}

	/// <summary>
	/// Resets the current level in place. The level is rebuilt only when it has dynamic bodies or
	/// is one of the listed worlds; otherwise the existing instance is kept. Walls, floor and ball
	/// are always reset.
	/// </summary>
	public void Reload() {
		if (m_Bodies != null) {
			if (m_Bodies.Count > 0 || TigerManager.Instance.CurrentWorld == 16 || TigerManager.Instance.CurrentWorld == 5 || TigerManager.Instance.CurrentWorld == 11 || TigerManager.Instance.CurrentWorld == 7) {
				ReloadLevel();
				m_Level.transform.position = Vector3.zero;
			}
		}
		
		m_Walls.transform.position = m_WallsStartPos;
		
		CurrentState = State.Idle;
		LevelLanded = true;
		
		m_Floor.transform.position = m_FloorPos;
		
		TigerManager.Instance.ReloadBall();
	}
	
	/// <summary>
	/// Swaps in the current level and ball at once, without moving the floor or walls.
	/// </summary>
	public void SwitchLevel() {
		TigerManager.Instance.ReloadBall();
		ReloadLevel();
		
		CurrentState = State.Idle;
		LevelLanded = true;
	}
	
	/// <summary>
	/// Full reset after game over. Materials for the current world are applied directly with no
	/// fade, the level is rebuilt at the origin, and the play buttons are parked off screen.
	/// </summary>
	public void Restart() {
		m_Floor.GetComponent<Collider>().enabled = true;
		
		int currentWorld = TigerManager.Instance.CurrentWorld;

		m_PlayButton.SetActive(false);
		m_PlayButtonClone.SetActive(false);
		
		m_Skybox.SetColor("_Tint", Worlds[currentWorld].Background.color);
		m_FloorRenderer.material = Worlds[currentWorld].Floor;
		m_Backprint.GetComponent<Renderer>().material = Worlds[currentWorld].Backprint;
		m_Backprint.transform.position = Vector3.zero;
		m_Timer = 0;
		ReloadLevel();
		m_Level.transform.position = Vector3.zero;
		TigerManager.Instance.ReloadBall();
		
		m_PlayButton.transform.position = new Vector3(-21, 0, 0);
		m_PlayButtonClone.transform.position = new Vector3(0, -50, 0);
		
		m_Walls.transform.position = m_WallsStartPos;
		
		m_Floor.transform.position = m_FloorPos;
		
		CurrentState = State.Idle;
		LevelLanded = true;
	}

	/// <summary>
	/// Full size is (5, 5, 0.01), the same size the backprint animations use.
	/// </summary>
	public void ShowBackPrint(bool show) {
		m_Backprint.transform.localScale = show ? new Vector3(5.0f, 5.0f, 0.01f) : Vector3.zero;
	}
}
