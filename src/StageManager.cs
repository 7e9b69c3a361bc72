using UnityEngine;

/// <summary>
/// Plain singleton for the ten stages of score mode and their stage map; Init must run before the
/// menu reads the stages, and Update is called every frame while the map is shown.
/// </summary>
public class StageManager
{
	public struct StageData
	{
		public int StartScore;
		public int FinishScore;
		public int[] Worlds;
		public int StartLives;
		public int StartBombs;
		public bool Shuffled;
		public bool ExtraShuffled;
		public tk2dTextMesh LivesTextMesh;
		public tk2dTextMesh BombsTextMesh;
		public tk2dTextMesh ScoreTextMesh;
	}

	private static StageManager s_Instance;

	public static StageManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new StageManager();
			}
			return s_Instance;
		}
	}

	private const int NUM_OF_STAGES = 10;

	public StageData[] Stage;
	public bool ClickedOnCover;

	private GameObject m_Checkpoints;

	public void Init()
	{
		SetupStages();

		// The covers are looked up before the map is hidden, since Find sees active objects only.
		m_Checkpoints = GameObject.Find("/CONSTANTS/CHECKPOINTS");
		for (int i = 0; i < Stage.Length; i++)
		{
			Stage[i].ScoreTextMesh = GameObject.Find("/CONSTANTS/CHECKPOINTS/COVER_" + i + "/Score").GetComponent<tk2dTextMesh>();
			Stage[i].LivesTextMesh = GameObject.Find("/CONSTANTS/CHECKPOINTS/COVER_" + i + "/Lives").GetComponent<tk2dTextMesh>();
			Stage[i].BombsTextMesh = GameObject.Find("/CONSTANTS/CHECKPOINTS/COVER_" + i + "/Bombs").GetComponent<tk2dTextMesh>();
		}
		m_Checkpoints.SetActive(false);

		GameManager.StageDone = true;
	}

	/// <summary>
	/// Builds the stage table in its base order. The first four stages take a quarter of the
	/// hundred levels each, the next two half each, and the last four all of them; each stage starts
	/// where the one before finishes, and the last one never finishes.
	/// </summary>
	public void SetupStages()
	{
		int[] startScores = new int[NUM_OF_STAGES] {0, 25, 50, 75, 100, 150, 200, 300, 400, 500};
		int[] firstWorlds = new int[NUM_OF_STAGES] {0, 5, 10, 15, 0, 10, 0, 0, 0, 0};
		int[] numWorlds = new int[NUM_OF_STAGES] {5, 5, 5, 5, 10, 10, 20, 20, 20, 20};

		if (Stage == null)
		{
			Stage = new StageData[NUM_OF_STAGES];
		}
		for (int i = 0; i < Stage.Length; i++)
		{
			Stage[i].StartScore = startScores[i];
			Stage[i].FinishScore = i + 1 < Stage.Length ? startScores[i + 1] : int.MaxValue;
			Stage[i].Worlds = new int[numWorlds[i]];
			for (int w = 0; w < numWorlds[i]; w++)
			{
				Stage[i].Worlds[w] = firstWorlds[i] + w;
			}
			Stage[i].StartLives = Account.Instance.GetLivesAtStage(i);
			Stage[i].StartBombs = Account.Instance.GetBombsAtStage(i);
			Stage[i].Shuffled = false;
			Stage[i].ExtraShuffled = false;
		}
	}

	public void RestoreWorldOrder()
	{
		for (int i = 0; i < Stage.Length; i++)
		{
			System.Array.Sort(Stage[i].Worlds);
		}
	}

	public void ShuffleStage(int stage)
	{
		int[] worlds = Stage[stage].Worlds;
		for (int w = worlds.Length - 1; w > 0; w--)
		{
			int other = Random.Range(0, w + 1);
			int swap = worlds[w];
			worlds[w] = worlds[other];
			worlds[other] = swap;
		}
	}

	/// <summary>
	/// Shows or hides the stage map: a cover per stage with its start score and its best lives and
	/// bombs. Showing it marks the map as seen and brings the back button.
	/// </summary>
	public void ActivateCheckpoints(bool active)
	{
		m_Checkpoints.SetActive(active);
		MenuManager.Instance.ActivateBackButton(active);
		if (!active)
		{
			return;
		}
		for (int i = 0; i < Stage.Length; i++)
		{
			Stage[i].ScoreTextMesh.text = string.Empty + Stage[i].StartScore;
			Stage[i].LivesTextMesh.text = string.Empty + Stage[i].StartLives;
			Stage[i].BombsTextMesh.text = string.Empty + Stage[i].StartBombs;
			Stage[i].LivesTextMesh.color = TransitionManager.Instance.GetColor();
			Stage[i].BombsTextMesh.color = TransitionManager.Instance.GetColor();
		}
		Account.Instance.SetStageMapViewed();
		MenuManager.Instance.StageMapSeen = true;
		MenuManager.Instance.CurrentMenu = MenuManager.OpenMenu.Checkpoints;
	}

	/// <summary>
	/// A tap on the cover of a stage already reached picks it: score mode selects that checkpoint
	/// and goes back to the menu, free throws starts the stage's first world. Other taps do
	/// nothing.
	/// </summary>
	public void Update()
	{
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (!Physics.Raycast(ray, out hit, 100f) || !hit.collider.name.StartsWith("COVER_"))
		{
			return;
		}
		int stage = int.Parse(hit.collider.name.Substring("COVER_".Length));
		if (stage > MenuManager.Instance.CheckpointsAvailable)
		{
			return;
		}
		AudioManager.Instance.PlayClick();
		if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows)
		{
			TigerManager.Instance.CurrentWorld = Stage[stage].Worlds[0];
			TigerManager.Instance.CurrentLevel = 0;
			TigerManager.Instance.Paused = false;
			HUDManager.Instance.WentToCheckpoints = false;
			CameraManager.Instance.SetState(CameraManager.State.GoToGame);
			return;
		}
		MenuManager.Instance.SelectedCheckpoint = stage;
		MenuManager.Instance.CheckpointPosition = stage;
		ClickedOnCover = true;
		if (HUDManager.Instance.WentToCheckpoints)
		{
			HUDManager.Instance.WentToCheckpoints = false;
			ActivateCheckpoints(false);
			CameraManager.Instance.SetState(CameraManager.State.GoToMenu);
		}
		else
		{
			MenuManager.Instance.CurrentAction = MenuManager.MenuAction.ReturnFromCheckpoints;
		}
	}
}
