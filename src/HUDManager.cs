/*
 * Runs the in-game heads-up display as a singleton that is created on first use. Init finds the
 * HUD objects by scene path, creates the prefabs it needs and works out their positions. Update
 * then advances the animation chosen by CurrentState, followed by any of a dozen flag-driven
 * animations. Each animation is a timer raised by Time.deltaTime and capped with Mathf.Min, so
 * exact tests against 1, 2 or 3 mark the end of a phase. Goals, bonus rounds, coin rewards, life
 * and bomb gains and losses, the coin flip and taps on HUD colliders all change TigerManager,
 * Account and TransitionManager state. Reset lays the HUD out again for the current game mode.
 */
using UnityEngine;
using System;
using UnityEngine.Advertisements;

/// <summary>
/// A plain class, not a MonoBehaviour, so Unity never calls Update or Reset on it. Whoever owns the
/// instance must call Init once, before any Update, because every object reference used here is
/// filled in by Init.
/// </summary>
public class HUDManager

{
    #region Singleton

    /// <summary>
    /// Created lazily by the Instance getter. The constructor does no setup, so Instance alone is
    /// not enough to use the HUD.
    /// </summary>
    private static HUDManager s_Instance;

    public static HUDManager Instance

    {
        get
        {
            if (s_Instance == null)

            {
                s_Instance = new HUDManager();
            }
            return s_Instance;
        }
    }

    #endregion Singleton

    /// <summary>
    /// Size of the reusable coin pool. SpawnCoins wraps CoinCounter back to 0 when it reaches this
    /// count, so no more than ten coin objects ever exist, however many coins are awarded.
    /// </summary>
    private const int COINS_CONST = 10;

    #region Components

    /// <summary>
    /// Lives and Bombs are the HUD counters. Their tk2dTextMesh components become LivesText and
    /// BombsText in SetupLivesAndBombs, and RemoveHud slides those same transforms off screen.
    /// </summary>
    public GameObject Lives;
    public GameObject Bombs;
    public GameObject FT_Leaderboard;
    /// <summary>
    /// m_ExtraLife and m_ExtraBomb are the single flying icons. They are reused for every life or
    /// bomb that is gained or lost, and they are hidden by switching off their Renderer rather than
    /// the GameObject.
    /// </summary>
    private GameObject m_ExtraLife;
    private GameObject m_ScoreSign;
    private GameObject m_CoinFlip;
    private GameObject m_ExtraBomb;
    private GameObject m_FreeThrowStars;
    private GameObject m_GearUpSign;
    private GameObject m_ComboHud;
    private GameObject m_Gear;
    private GameObject m_BonusIconsParent;
    private GameObject m_LevelSwitch;
    private GameObject m_Thunder;
    private GameObject m_MainHud;
    private GameObject m_MainSign;
    private GameObject m_BombCursor;
    private GameObject m_FreeHighscore;
    private GameObject m_SpotStamp;
    private GameObject m_BonusAid;
    /// <summary>
    /// Five icons loaded from Bonus_0 to Bonus_4. During a bonus round they are indexed by the
    /// challenge's remaining BonusShots count.
    /// </summary>
    private GameObject[] m_BonusIcons;

    /// <summary>
    /// m_ScoreClone copies m_Score's text and stays visible while the real score flies in, so the
    /// sign is never blank mid-animation.
    /// </summary>
    private tk2dTextMesh m_Score;
    private tk2dTextMesh m_HighScoreText;
    private tk2dTextMesh m_ScoreClone;
    private tk2dTextMesh m_ComboText;
    private tk2dTextMesh m_LevelNumText;
    private tk2dTextMesh m_MaxLives;
    private tk2dTextMesh m_MaxBombs;

    public tk2dTextMesh LivesText;
    public tk2dTextMesh BombsText;
    public tk2dTextMesh ComboHud;

    #endregion Components

    #region Positions

    /// <summary>
    /// Start, target and remove positions for the lerps. SetHudPositions, HandleGoal, SetCountdown
    /// and RemoveBomb fill them in before the animations that read them.
    /// </summary>
    private Vector3 m_ScoreStartPos;
    private Vector3 m_ScoreTargetPos;
    private Vector3 m_HandStartPos;
    private Vector3 m_HandTargetPos;
    private Vector3 m_ExtraLifeStartPos;
    private Vector3 m_ExtraLifeTargetPos;
    private Vector3 m_ExtraBombStartPos;
    private Vector3 m_ExtraBombTargetPos;
    /// <summary>
    /// Second leg of the bomb throw, three units above the basket. RemoveBomb sets it each throw.
    /// </summary>
    private Vector3 m_ExtraBombTargetPos2;
    /// <summary>
    /// Shared starting point for the life and the bomb fly-ins. AddLife and AddBomb reassign it at
    /// the start of each fly-in, and HandleGoal also sets it just below the basket.
    /// </summary>
    private Vector3 m_ExtraLifeWaitPos;
    private Vector3 m_HighscoreStartPos;
    private Vector3 m_LivesStartPos;
    private Vector3 m_ScoreSignStartPos;
    private Vector3 m_CoinFlipStartPos;
    private Vector3 m_CoinFlipTargetPos;
    private Vector3 m_CoinFlipStartRot;
    private Vector3 m_CoinFlipTargetRot;
    private Vector3 m_BombsStartPos;
    private Vector3 m_BombRemovePos;
    private Vector3 m_LivesRemovePos;
    private Vector3 m_GearStartPos;

    /// <summary>
    /// Scratch rotation. Its eulerAngles are assigned and the result is then copied onto the coin's
    /// transform.
    /// </summary>
    private Quaternion m_Rotation;

    #endregion Positions

    /// <summary>
    /// Shared by DisplayScore, RemoveLife, RemoveBomb, RemoveHud, ShowCoin and FlipCoin. Only one
    /// CurrentState runs per Update, so these never step it together, but whatever changes state
    /// must leave it at 0 (SetState does) so the next animation starts with its setup branch.
    /// </summary>
    private float m_LerpTimer;
    /// <summary>
    /// Wait between two spawned coins. It rises to 1 at m_SpawnSpeed per second.
    /// </summary>
    private float m_CoinsTimer;
    /// <summary>
    /// Shared by ShowCoinsHud and HideCoinsHud. SpawnCoins clears m_ShowCoinsHud as it sets
    /// m_HideCoins, so the hide starts with the timer that the show left at 0.
    /// </summary>
    private float m_ShowComboTimer;
    /// <summary>
    /// Drives ShowBonus. SetCountdown presets it to 1 when a bonus shot scores, so that run skips
    /// the fly-in phase.
    /// </summary>
    private float m_CountdownTimer;
    private float m_HideBonusTimer;
    /// <summary>
    /// Shared by ShowGearUp and HideGearUp. Both return it to 0 when they finish.
    /// </summary>
    private float m_ConsuTimer;
    /// <summary>
    /// Pitch offset added to the AddLife sound. Bonus-round bombs add 0.05 per collected item.
    /// AddLifes, AddBombs, Reset and the end of each sequence set it back to 0.
    /// </summary>
    private float m_Pitch;

    /// <summary>
    /// Coins per second while spawning, kept between 6 and 15 by SetCoinsToGive.
    /// </summary>
    private float m_SpawnSpeed;

    /// <summary>
    /// Shared by AddLife and AddBomb. Update runs AddLife first, so when a life finishes and sets
    /// m_AddBomb, the bomb fly-in starts in the same Update from a timer of 0.
    /// </summary>
    private float m_LifeAddTimer;
    /// <summary>
    /// Drives only the bomb-counter pulse in LerpBomb.
    /// </summary>
    private float m_LerpLifeTimer;

    private ParticleSystem m_CoinParticles;
    private ParticleSystem m_CountdownParticles;
    private ParticleSystem m_HeartParticles;
    private ParticleSystem m_BombParticles;
    private ParticleSystem m_BasketParticles;

    /// <summary>
    /// Lives and bombs still queued for AddLife and AddBomb. They are drawn down in batches as each
    /// icon lands.
    /// </summary>
    public int ExtraLives;
    public int ExtraBombs;
    /// <summary>
    /// Coins shown on the combo HUD for the current run. Reset adds them to the Account totals and
    /// sets them back to 0.
    /// </summary>
    public int CoinsNum;
    /// <summary>
    /// Index of the next pooled coin to switch on. SpawnCoins also uses it as a count when deciding
    /// whether to stop.
    /// </summary>
    public int CoinCounter;
    /// <summary>
    /// Coins that each spawned coin is worth. It is at least 1, and AddCoin passes it to
    /// Account.AddMoney.
    /// </summary>
    public int CoinsMultiplier;
    public int CurrentScore;
    /// <summary>
    /// Coins still to be paid out. AddCoin lowers it as coins arrive and never lets it go below 0.
    /// </summary>
    public int CoinsToGive;
    public int HeartsCollected;
    public int BombsCollected;
    public int BombsThrown;
    public int CoinflipsWon;

    /// <summary>
    /// Number of half turns for the coin flip, chosen in ShowCoin. An even value is a win and an
    /// odd value a loss.
    /// </summary>
    private int m_Rand;

    private GameObject[] m_Coins;

    private bool m_ShowCoinsHud;
    private bool m_HideCoins;
    /// <summary>
    /// Once set, nothing in this class clears it, so CoinflipsWon rises on the first won flip of an
    /// instance only.
    /// </summary>
    private bool m_WonCoinFlip;
    private bool m_IsSpawning;
    private bool m_AddLife;
    private bool m_AddBomb;
    /// <summary>
    /// Mirrors Account.HasUsedBomb. AddBomb reads it to spawn the BombCursor prefab once for a
    /// player who has never thrown a bomb.
    /// </summary>
    private bool m_HasUsedBomb;

    /// <summary>
    /// Set to 11 minus m_Rand in ShowCoin, so flips with more half turns spin at a lower timer
    /// rate.
    /// </summary>
    private float m_CoinFlipSpeed;

    /// <summary>
    /// Three-phase timer for the spot stamp: grow, hold, then shrink.
    /// </summary>
    private float m_SpotTimer;
    private float m_AidTimer;
    /// <summary>
    /// Time and count of aid-kit uses that HideAid records. ShowGearUp uses them to withhold the
    /// aid kit from non-Pro accounts for a while.
    /// </summary>
    private float m_TimeAdPlayed;
    /// <summary>
    /// Rate of the life fly-in. It is 2 normally and 1.5 when the first bonus life starts or when a
    /// transition is running, and AddLife sets it back to 2 after each life lands.
    /// </summary>
    private float m_LifeSpeed;

    /// <summary>
    /// Filled by SetupCoinFlip. Winning counts are even and losing counts odd, so FlipCoin can tell
    /// the outcome from m_Rand % 2.
    /// </summary>
    private int[] m_WinningFlips;
    private int[] m_LosingFlips;

    private bool m_LerpBombs;
    private bool m_ShowGearUp;
    private bool m_HideGearUp;
    private bool m_ShowBonus;
    private bool m_HideBonus;
    /// <summary>
    /// Set by SetFreeThrowStars when a free-throw level reaches three stars or the thunder mark.
    /// DisplayScore reads them to choose between reloading and moving to another level, then clears
    /// them.
    /// </summary>
    private bool m_ThreeStared;
    private bool m_Thundered;
    /// <summary>
    /// While set, life and bomb fly-ins start from the aid kit and grow from a tenth of full size.
    /// </summary>
    private bool m_AddingAid;
    /// <summary>
    /// Keeps HideAid running each Update until its timer completes.
    /// </summary>
    private bool m_PressedAid;
    /// <summary>
    /// While set, ShowGearUp does not offer the aid kit again. Only ResetAid clears it.
    /// </summary>
    private bool m_TookAid;
    /// <summary>
    /// Set by ShowGearUp when the shop has nothing left to buy. While it is set, the gear-up sign
    /// is not grown.
    /// </summary>
    private bool m_NothingToShop;
    private bool m_CanShowAd;

    private int m_AdsViewed;

    /// <summary>
    /// Update handles Idle, DisplayScore, RemoveLife, RemoveBomb, ShowCoin, FlipCoin and RemoveHud.
    /// In any other state only the flag-driven animations run.
    /// </summary>
    public enum State

    {
        Idle,
        DisplayScore,
        RemoveLife,
        RemoveBomb,
        LevelUnlocked,
        WorldUnlocked,
        Achievement,
        RemoveHud,
        ShowCoin,
        FlipCoin,
        HandleGameOver,
    }

    /// <summary>
    /// Assigning this directly leaves m_LerpTimer alone. SetState zeroes the timer first, and the
    /// code here that switches state resets the timer itself.
    /// </summary>
    public State CurrentState;

    public bool BestBombs;
    public bool BestLives;
    /// <summary>
    /// Set by taps in CheckMouse. Nothing in this class clears them.
    /// </summary>
    public bool WentToCheckpoints;
    public bool WentToShop;
    /// <summary>
    /// Set when a bomb is thrown. In HighScore mode it stops a goal from raising Combo and Streak
    /// and leaves the combo text unchanged. An InGameChallenge goal clears it.
    /// </summary>
    public bool UsedBomb;

    /// <summary>
    /// Private copies of the Bomb, Life and Tick materials, assigned to bonus icons to show what
    /// each remaining shot awards and which shots are done.
    /// </summary>
    private Material m_BombMat;
    private Material m_LifeMat;
    private Material m_TickMat;
    /// <summary>
    /// Built from the path "Prefabs/0+". It stays hidden until ShowBonus shows it at the basket
    /// after the last bonus shot.
    /// </summary>
    public GameObject DanceDude;

    /// <summary>
    /// Public trigger for the spot stamp. ShowSpot runs while it is true and clears it when the
    /// stamp has shrunk away.
    /// </summary>
    public bool NewSpot;

    /// <summary>
    /// Runs once at start-up. All scene lookups come first, because SetHudPositions and the Setup
    /// methods read the objects found here. GameManager.HudDone is set last, once everything is in
    /// place.
    /// </summary>
    public void Init()

    {
        CurrentState = State.Idle;

        // GameObject.Find returns only active objects, so STARS, THUNDER_HUD and FT_LEADERBOARD
        // are hidden only after every lookup has finished. A chained GetComponent throws if its
        // path is missing.
        m_MainHud = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/");
        m_FreeHighscore = GameObject.Find("/CONSTANTS/HUD/GEAR/HIGHSCORE");

        Lives = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/LIVES");
        m_MaxLives = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/LIVES/MAXLIVES").GetComponent<tk2dTextMesh>();
        Bombs = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/BOMBS");
        m_MaxBombs = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/BOMBS/MAXBOMBS").GetComponent<tk2dTextMesh>();
        m_FreeThrowStars = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/STARS");
        m_GearUpSign = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/GearUp");
        m_ExtraLife = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/ExtraLife");
        m_LevelSwitch = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/Level_Switch");
        m_Thunder = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/STARS/THUNDER_HUD");
        m_ExtraBomb = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/ExtraBomb");
        m_ComboHud = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/COMBOHUD");
        m_ComboText = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/COMBOHUD/ComboText").GetComponent<tk2dTextMesh>();
        FT_Leaderboard = GameObject.Find("/CONSTANTS/HUD/MAIN_HUD/FT_LEADERBOARD");

        m_MainSign = GameObject.Find("/CONSTANTS/HUD/SCORESIGN/");
        m_Score = GameObject.Find("/CONSTANTS/HUD/SCORESIGN/SIGN/SCORE").GetComponent<tk2dTextMesh>();
        m_ScoreClone = GameObject.Find("/CONSTANTS/HUD/SCORESIGN/SIGN/SCORECLONE").GetComponent<tk2dTextMesh>();
        m_ScoreSign = GameObject.Find("/CONSTANTS/HUD/SCORESIGN/SIGN");
        m_HighScoreText = GameObject.Find("/CONSTANTS/HUD/GEAR/HIGHSCORE").GetComponent<tk2dTextMesh>();
        m_LevelNumText = GameObject.Find("/CONSTANTS/HUD/SCORESIGN/SIGN/LevelNum").GetComponent<tk2dTextMesh>();

        m_CoinFlip = GameObject.Find("/CONSTANTS/HUD/COINFLIP");

        m_Gear = GameObject.Find("/CONSTANTS/HUD/GEAR");
        m_BasketParticles = GameObject.Find("/CONSTANTS/PARTICLES/GoalParticles").GetComponentInChildren<ParticleSystem>();
        m_CountdownParticles = GameObject.Find("/CONSTANTS/PARTICLES/BONUSROUND").GetComponentInChildren<ParticleSystem>();

        // The spot stamp starts inactive at zero scale, and ShowSpot enables and grows it.
        m_SpotStamp = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Spot")) as GameObject;
        if (m_SpotStamp != null)

        {
            m_SpotStamp.transform.localScale = Vector3.zero;
            m_SpotStamp.SetActive(false);
        }

        // Pro accounts get the BonusAidPro prefab, which CheckMouse rewards straight away. Others
        // get BonusAidVid, which plays a rewarded ad first. The null checks keep an aid kit that
        // already exists.
        if (Account.Instance.HasPro() == 1 && m_BonusAid == null)
        {
            m_BonusAid = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BonusAidPro")) as GameObject;
        }
        else if (m_BonusAid == null)
        {
            m_BonusAid = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BonusAidVid")) as GameObject;
        }

        if (m_BonusAid != null)

        {
            // Parented under the main HUD so it moves with the HUD.
            m_BonusAid.transform.parent = m_MainHud.transform;
        }

        m_GearUpSign.transform.localScale = Vector3.zero;
        m_FreeThrowStars.SetActive(false);
        m_Thunder.SetActive(false);
        FT_Leaderboard.SetActive(false);
        m_LevelNumText.text = string.Empty;
        // Adding an int to string.Empty turns it into text. On a first Init CurrentScore is still
        // 0.
        m_Score.text = string.Empty + CurrentScore;

        // SetHudPositions reads m_Score's placed position, SetupComboHud builds the coin pool and
        // SetupLivesAndBombs reads the counts from TigerManager, so TigerManager must be ready
        // before Init.
        SetHudPositions();
        SetupCoinFlip();
        SetupComboHud();
        SetupLivesAndBombs();
        SetupBonus();
        m_LifeSpeed = 2f;

        GameManager.HudDone = true;
    }

    /// <summary>
    /// Places the main HUD, gear and score sign from ButtonPositions and works out every start,
    /// target and remove position the lerps use. aidHeight, the y of the HudMain position, is
    /// shared by the combo HUD and the lives and bombs rows.
    /// </summary>
    public void SetHudPositions()

    {
        var aidHeight = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain).y;

        m_MainHud.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudMain);

        m_Gear.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudGear);
        m_GearStartPos = m_Gear.transform.position;

        m_ComboHud.transform.position = new Vector3(0.0f, aidHeight, -7.0f);

        m_ScoreSignStartPos = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.HudSign);
        m_MainSign.transform.position = m_ScoreSignStartPos;

        // m_Score is a child of the sign, so it is read only after the sign is placed.
        // DisplayScore flies the score back to this spot.
        m_ScoreTargetPos = m_Score.transform.position;

        m_LivesStartPos = new Vector3(-5.0f, aidHeight, -7.0f);
        m_ExtraLifeStartPos = new Vector3(-5.1f, aidHeight, -6.0f);
        // Twenty units below the heart's start, so RemoveLife drops the lost heart off screen.
        m_ExtraLifeTargetPos = new Vector3(m_ExtraLifeStartPos.x, m_ExtraLifeStartPos.y - 20f, m_ExtraLifeStartPos.z);

        // Ten units above the lives and bombs rows. RemoveHud slides them up to these positions.
        m_LivesRemovePos = new Vector3(m_LivesStartPos.x, m_LivesStartPos.y + 10.0f, m_LivesStartPos.z);
        // A placeholder. HandleGoal, AddLife and AddBomb assign a real value before any fly-in
        // reads it.
        m_ExtraLifeWaitPos = new Vector3(0.0f, 100.0f, 0.0f);

        m_BombsStartPos = new Vector3(-3.3f, aidHeight, -7.0f);
        // The bomb icon's start comes from its placement in the scene, while the heart's start is
        // a fixed number.
        m_ExtraBombStartPos = m_ExtraBomb.transform.position;
        m_ExtraBombTargetPos = new Vector3(0.0f, 5.0f, -20.0f);

        m_BombRemovePos = new Vector3(m_BombsStartPos.x, m_BombsStartPos.y + 10.0f, m_BombsStartPos.z);
    }

    /// <summary>
    /// Parks the coin far back at z 81 with its renderer off. ShowCoin moves it forward to the
    /// target. FlipCoin turns it to 100 + 180n degrees about x: n = 4 gives 820, the same face as
    /// the 100-degree start, while n = 3 gives 640, which is 280 after a full turn, the other face.
    /// </summary>
    private void SetupCoinFlip()

    {
        m_CoinFlipTargetPos = new Vector3(-1.5f, 3.0f, -7.0f);
        m_CoinFlipStartPos = new Vector3(0.0f, 1.0f, 81.0f);
        m_CoinFlip.transform.position = m_CoinFlipStartPos;

        m_CoinFlipStartRot = new Vector3(100.0f, 0.0f, 0.0f);
        m_CoinFlip.GetComponent<Renderer>().enabled = false;

        m_WinningFlips = new[] { 2, 4, 6 };
        m_LosingFlips = new[] { 3, 5, 7 };
    }

    /// <summary>
    /// Hooks up the combo HUD text and particles and fills the coin pool. The ten coins start
    /// inactive under a new "CoinsParent" object until SpawnCoins switches them on one by one.
    /// </summary>
    private void SetupComboHud()

    {
        ComboHud = m_ComboHud.GetComponent<tk2dTextMesh>();
        ComboHud.text = string.Empty + CoinsNum;

        m_CoinParticles = m_ComboHud.GetComponentInChildren<ParticleSystem>();
        m_ComboText.text = string.Empty;

        m_Coins = new GameObject[COINS_CONST];

        var go = new GameObject("CoinsParent");
        for (int i = 0; i < COINS_CONST; i++)
        {
            m_Coins[i] = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Coin")) as GameObject;
            if (m_Coins[i] != null)

            {
                m_Coins[i].SetActive(false);
                m_Coins[i].transform.parent = go.transform;
            }
        }
    }

    /// <summary>
    /// Shows the current life and bomb counts from TigerManager and hides both flying icons. The
    /// particles found here play whenever a life or bomb lands.
    /// </summary>
    private void SetupLivesAndBombs()

    {
        LivesText = Lives.GetComponent<tk2dTextMesh>();
        BombsText = Bombs.GetComponent<tk2dTextMesh>();

        LivesText.text = string.Empty + TigerManager.Instance.Lives;
        m_ExtraLife.GetComponent<Renderer>().enabled = false;
        m_HeartParticles = Lives.GetComponentInChildren<ParticleSystem>();

        BombsText.text = string.Empty + TigerManager.Instance.Bombs;
        m_ExtraBomb.GetComponent<Renderer>().enabled = false;
        m_BombParticles = Bombs.GetComponentInChildren<ParticleSystem>();

        m_HasUsedBomb = Account.Instance.HasUsedBomb() == 1;
    }

    /// <summary>
    /// Creates the five bonus icons under an inactive "BonusIcons" parent that SetCountdown
    /// reveals. It also makes the material copies and the hidden DanceDude.
    /// </summary>
    private void SetupBonus()

    {
        m_BonusIconsParent = new GameObject("BonusIcons");
        m_BonusIcons = new GameObject[5];
        for (int i = 0; i < m_BonusIcons.Length; i++)
        {
            m_BonusIcons[i] = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Bonus_" + i)) as GameObject;
            if (m_BonusIcons[i] != null)

            {
                m_BonusIcons[i].transform.parent = m_BonusIconsParent.transform;
            }
        }

        if (m_BonusIconsParent != null)

        {
            m_BonusIconsParent.SetActive(false);
        }

        m_BombMat = UnityEngine.Object.Instantiate(Resources.Load("Materials/Bomb")) as Material;
        m_LifeMat = UnityEngine.Object.Instantiate(Resources.Load("Materials/Life")) as Material;
        m_TickMat = UnityEngine.Object.Instantiate(Resources.Load("Materials/Tick")) as Material;

        DanceDude = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/" + 0 + "+")) as GameObject;
        if (DanceDude != null)

        {
            DanceDude.SetActive(false);
        }
    }

    /// <summary>
    /// The state animation runs first, then each flag animation in a fixed order. Several flags can
    /// be set at once, and each of them advances once per call.
    /// </summary>
    public void Update()

    {
        switch (CurrentState)

        {
            case State.Idle:
                // Taps are read only when not both a life and a bomb are being added, and only
                // while no transition is running. The Front case also refuses a retry while either
                // is being added.
                if (!m_AddLife || !m_AddBomb)

                {
                    if (TransitionManager.Instance.CurrentState == TransitionManager.State.Idle)

                    {
                        CheckMouse();
                    }
                }
                break;

            case State.DisplayScore:
                DisplayScore();
                break;

            case State.RemoveLife:
                RemoveLife();
                break;

            case State.RemoveBomb:
                RemoveBomb();
                break;

            case State.ShowCoin:
                ShowCoin();
                break;

            case State.FlipCoin:
                FlipCoin();
                break;

            case State.RemoveHud:
                RemoveHud();
                break;
        }

        if (m_IsSpawning)

        {
            SpawnCoins();
        }

        if (m_ShowCoinsHud)

        {
            ShowCoinsHud();
        }

        if (m_HideCoins)

        {
            HideCoinsHud();
        }

        if (m_AddLife)

        {
            AddLife();
        }

        if (m_AddBomb)

        {
            AddBomb();
        }

        if (m_ShowGearUp)

        {
            ShowGearUp();
        }

        if (m_HideGearUp)

        {
            HideGearUp();
        }

        if (m_LerpBombs)

        {
            LerpBomb();
        }

        if (m_ShowBonus)

        {
            ShowBonus();
        }

        if (m_HideBonus)

        {
            HideBonus();
        }

        if (NewSpot)

        {
            ShowSpot();
        }

        if (m_PressedAid)

        {
            HideAid();
        }
    }

    /// <summary>
    /// Stops the aid kit's spin and sets its resting rotation: upright for the video kit, or turned
    /// 21.5 degrees about z for the Pro kit. It also clears all three aid flags, so ShowGearUp will
    /// offer the kit again.
    /// </summary>
    public void ResetAid()

    {
        m_BonusAid.GetComponent<RotateScript>().Speed = 0.0f;
        var quat = Quaternion.identity;
        if (Account.Instance.HasPro() == 1)

        {
            quat = new Quaternion();
            quat.eulerAngles = new Vector3(0.0f, 0.0f, 21.5f);
        }
        m_BonusAid.transform.rotation = quat;

        m_TookAid = false;
        m_PressedAid = false;
        m_AddingAid = false;
    }

    /// <summary>
    /// Runs after the aid kit is pressed. The timer goes from 0 to 1 at 4 per second (0.25 s of
    /// spin at 1.2 scale), hands out the reward at exactly 1, then goes from 1.01 to 2 at 0.7 per
    /// second while the kit shrinks, and at 2 hides the kit and resets. The first step records the
    /// ad time and count, even for Pro accounts.
    /// </summary>
    private void HideAid()

    {
        if (m_AidTimer == 0.0f)

        {
            m_TimeAdPlayed = Time.time;
            m_AdsViewed++;
            m_BonusAid.GetComponent<RotateScript>().Speed = 600.0f;
            m_BonusAid.transform.localScale = new Vector3(1.2f, 1.2f, 1.0f);
        }

        // Random.Range with ints excludes its upper bound. A roll of 0 gives 2 or 3 lives and no
        // bomb, and a roll of 1 gives 0 to 2 lives and one bomb, since ExtraBombs takes the roll
        // itself.
        if (m_AidTimer < 1.0f)

        {
            m_AidTimer = Mathf.Min(1.0f, m_AidTimer + Time.deltaTime * 4.0f);
        }
        if (m_AidTimer == 1.0f)

        {
            // Moving just past 1 makes the reward branch run once. The shrink phase then starts
            // from 1.01.
            m_AidTimer = 1.01f;
            var rand = UnityEngine.Random.Range(0, 2);
            int live = 0;
            switch (rand)

            {
                case 0:
                    live = UnityEngine.Random.Range(2, 4);
                    break;

                case 1:
                    live = UnityEngine.Random.Range(0, 3);
                    break;
            }
            ExtraLives = live;
            ExtraBombs = rand;
            // Lives are queued here, and AddLife starts the bomb once the lives are done, because
            // it sees ExtraBombs > 0. With no lives the bomb is queued at once, since a pass of
            // AddLife always gives a life.
            if (live > 0)

            {
                AddLifes();
            }
            else

            {
                AddBombs();
            }
        }

        if (m_AidTimer > 1.0f)

        {
            // The scale lerp uses the timer minus 1, so the kit shrinks from 1.2 to 0 over about
            // 1.4 seconds.
            m_AidTimer = Mathf.Min(2.0f, m_AidTimer + Time.deltaTime * 0.7f);
            m_BonusAid.transform.localScale = Vector3.Lerp(
                new Vector3(1.2f, 1.2f, 0.1f),
                Vector3.zero,
                m_AidTimer - 1.0f);
        }

        if (m_AidTimer == 2.0f)

        {
            m_BonusAid.SetActive(false);
            m_BonusAid.GetComponent<RotateScript>().Speed = 0.0f;
            // Time.timeScale goes back to 1 when the kit is put away.
            Time.timeScale = 1.0f;
            m_AidTimer = 0.0f;
            m_PressedAid = false;
            m_AddingAid = false;
        }
    }

    /// <summary>
    /// Shows a stamp one unit above the ball at z 0. It grows over 0.5 s, holds for about 1 s and
    /// shrinks over 0.5 s, and each exact boundary is skipped by 0.01 so its branch runs once. At 3
    /// the stamp is hidden and NewSpot is cleared.
    /// </summary>
    private void ShowSpot()

    {
        if (m_SpotTimer == 0.0f)

        {
            var newSpot = TigerManager.Instance.Ball.transform.position;
            m_SpotStamp.transform.position = new Vector3(newSpot.x, newSpot.y + 1.0f, 0.0f);
            m_SpotStamp.transform.localScale = Vector3.zero;
            m_SpotStamp.SetActive(true);
        }
        if (m_SpotTimer < 1.0f)

        {
            m_SpotTimer = Mathf.Min(1.0f, m_SpotTimer + Time.deltaTime * 2.0f);
            m_SpotStamp.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_SpotTimer);
        }
        if (m_SpotTimer == 1.0f)

        {
            m_SpotTimer = 1.01f;
        }

        if (m_SpotTimer > 1.0f && m_SpotTimer < 2.0f)

        {
            m_SpotTimer = Mathf.Min(2.0f, m_SpotTimer + Time.deltaTime * 1.0f);
        }
        if (m_SpotTimer == 2.0f)

        {
            m_SpotTimer = 2.01f;
        }

        if (m_SpotTimer > 2.0f)

        {
            m_SpotTimer = Mathf.Min(3.0f, m_SpotTimer + Time.deltaTime * 2.0f);
            m_SpotStamp.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_SpotTimer - 2.0f);
        }
        if (m_SpotTimer == 3.0f)

        {
            m_SpotTimer = 0.0f;
            NewSpot = false;
            m_SpotStamp.SetActive(false);
        }
    }

    /// <summary>
    /// Grows the gear-up sign and the aid kit over 0.5 s. The first step decides what to show: with
    /// bombs left, only maxed extra lives empties the shop, and with no bombs both shop items must
    /// be maxed. The aid kit is withheld below a highscore of 9, and for non-Pro accounts within
    /// 300 s of the last ad, or within 900 s once more than 10 ads have been seen.
    /// </summary>
    private void ShowGearUp()

    {
        if (m_ConsuTimer == 0.0f)

        {
            m_NothingToShop = false;

            if (TigerManager.Instance.Bombs > 0)

            {
                if (ShopManager.Instance.ExtraLives.Maxed)

                {
                    m_NothingToShop = true;
                }
            }
            else if (ShopManager.Instance.ExtraLives.Maxed && ShopManager.Instance.ExtraBombs.Maxed)

            {
                m_NothingToShop = true;
            }

            // The aid checks run only while the kit has not been taken. Otherwise m_CanShowAd
            // keeps its last value.
            if (!m_TookAid)

            {
                ResetAid();
                m_BonusAid.SetActive(true);

                m_CanShowAd = true;

                if (Account.Instance.Highscore < 9)

                {
                    m_CanShowAd = false;
                    m_BonusAid.SetActive(false);
                }

                if (Account.Instance.HasPro() == 0)

                {
                    if (m_AdsViewed > 0 && Time.time - m_TimeAdPlayed < 300.0f)

                    {
                        m_CanShowAd = false;
                        m_BonusAid.SetActive(false);
                        Debug.Log("played ad less than 5 mins ago");
                    }

                    if (m_AdsViewed > 10 && Time.time - m_TimeAdPlayed < 900.0f)

                    {
                        m_CanShowAd = false;
                        m_BonusAid.SetActive(false);
                        Debug.Log("has seen 10 ads and less than 15 mins have passed since last one");
                    }
                }
            }
        }

        if (m_ConsuTimer < 1.0f)

        {
            m_ConsuTimer = Mathf.Min(1.0f, m_ConsuTimer + Time.deltaTime * 2.0f);
            if (!m_NothingToShop)

            {
                m_GearUpSign.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_ConsuTimer);
            }

            if (m_CanShowAd)

            {
                m_BonusAid.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(1.2f, 1.2f, 0.1f), m_ConsuTimer);
            }
        }

        if (m_ConsuTimer == 1.0f)

        {
            m_ConsuTimer = 0.0f;
            m_ShowGearUp = false;
        }
    }

    /// <summary>
    /// Shrinks the gear-up sign over 0.5 s. It shares m_ConsuTimer with ShowGearUp, so if both
    /// flags are set in one Update they both advance that timer.
    /// </summary>
    private void HideGearUp()

    {
        if (m_ConsuTimer < 1.0f)

        {
            m_ConsuTimer = Mathf.Min(1.0f, m_ConsuTimer + Time.deltaTime * 2.0f);
            m_GearUpSign.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_ConsuTimer);
        }

        if (m_ConsuTimer == 1.0f)

        {
            m_ConsuTimer = 0.0f;
            m_HideGearUp = false;
        }
    }

    /// <summary>
    /// Public trigger for LerpBomb's pulse of the bomb counter.
    /// </summary>
    public void ScaleBomb()

    {
        m_LerpBombs = true;
    }

    /// <summary>
    /// Grows the Bombs counter to 1.5 over 0.4 s (rate 2.5), then shrinks it back. Jumping to 1.1
    /// means the shrink starts a tenth of the way in and lasts about 0.45 s at rate 2.
    /// </summary>
    private void LerpBomb()

    {
        if (m_LerpLifeTimer < 1.0f)

        {
            m_LerpLifeTimer = Mathf.Min(1.0f, m_LerpLifeTimer + Time.deltaTime * 2.5f);
            Bombs.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.5f, 1.5f, 1.0f), m_LerpLifeTimer);
        }

        if (m_LerpLifeTimer == 1.0f)

        {
            m_LerpLifeTimer = 1.1f;
        }

        if (m_LerpLifeTimer > 1.0f)

        {
            m_LerpLifeTimer = Mathf.Min(2.0f, m_LerpLifeTimer + Time.deltaTime * 2.0f);
            Bombs.transform.localScale = Vector3.Lerp(new Vector3(1.5f, 1.5f, 1.0f), Vector3.one, m_LerpLifeTimer - 1.0f);
        }

        if (m_LerpLifeTimer == 2.0f)

        {
            m_LerpLifeTimer = 0.0f;
            m_LerpBombs = false;
        }
    }

    #region Coins stuffs

    /// <summary>
    /// On its first step it sets the combo text: blank for a combo of 1, "xN" otherwise, and
    /// unchanged after a bomb. If the HUD is already at full size it stops without replaying.
    /// Otherwise the HUD drops from two units above while growing over 0.5 s.
    /// </summary>
    private void ShowCoinsHud()

    {
        if (m_ShowComboTimer == 0.0f)

        {
            if (TigerManager.Instance.Combo == 1)

            {
                m_ComboText.text = string.Empty;
            }
            else

            if (!UsedBomb)

            {
                m_ComboText.text = "x" + TigerManager.Instance.Combo;
            }

            if (m_ComboHud.transform.localScale == Vector3.one)

            {
                m_ShowCoinsHud = false;
                return;
            }

            m_ComboHud.transform.localScale = Vector3.zero;
        }

        if (m_ShowComboTimer < 1.0f)

        {
            m_ShowComboTimer = Mathf.Min(1.0f, m_ShowComboTimer + Time.deltaTime * 2.0f);
            m_ComboHud.transform.localPosition = Vector3.Lerp(new Vector3(0.0f, 2.0f, 0.0f), Vector3.zero, m_ShowComboTimer);
            m_ComboHud.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_ShowComboTimer);
        }

        if (m_ShowComboTimer == 1.0f)

        {
            m_ShowComboTimer = 0.0f;
            m_ShowCoinsHud = false;
        }
    }

    /// <summary>
    /// Stops at once if the HUD is already hidden and idle. Otherwise it holds for about 1.33 s
    /// (rate 0.75), then shrinks the HUD and lifts it two units over the remaining timer. Jumping
    /// to 1.1 skips the first tenth of that exit.
    /// </summary>
    private void HideCoinsHud()

    {
        if (m_ShowComboTimer == 0.0f && m_ComboHud.transform.localScale == Vector3.zero)

        {
            m_HideCoins = false;
            return;
        }
        if (m_ShowComboTimer < 1.0f)

        {
            m_ShowComboTimer = Mathf.Min(1.0f, m_ShowComboTimer + Time.deltaTime * 0.75f);
        }

        if (m_ShowComboTimer == 1.0f)

        {
            m_ShowComboTimer = 1.1f;
        }

        if (m_ShowComboTimer > 1.0f)

        {
            m_ShowComboTimer = Mathf.Min(2.0f, m_ShowComboTimer + Time.deltaTime * 2.0f);
            m_ComboHud.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_ShowComboTimer - 1.0f);
            m_ComboHud.transform.localPosition = Vector3.Lerp(Vector3.zero, new Vector3(0.0f, 2.0f, 0.0f), m_ShowComboTimer - 1.0f);
        }

        if (m_ShowComboTimer == 2.0f)

        {
            m_ComboHud.transform.localScale = Vector3.zero;
            m_ShowComboTimer = 0.0f;
            m_HideCoins = false;
        }
    }

    /// <summary>
    /// Starts a payout and shows the combo HUD. The spawn rate is 0.3 per coin, kept between 6 and
    /// 15: 10 coins gives 6 and 100 coins gives 15. Each coin is worth CoinsToGive / 40, at least
    /// 1, truncated, so 100 coins gives 2. When the combo equals the challenge target it divides by
    /// 20 instead, so 100 gives 5.
    /// </summary>
    public void SetCoinsToGive(int coins)

    {
        CoinsToGive = coins;
        CoinCounter = 0;
        m_ShowComboTimer = 0.0f;
        m_ShowCoinsHud = true;
        m_HideCoins = false;
        m_IsSpawning = true;

        m_SpawnSpeed = Mathf.Max(CoinsToGive * 0.3f, 6f);
        m_SpawnSpeed = Mathf.Min(15f, m_SpawnSpeed);

        m_CoinsTimer = 0.0f;

        CoinsMultiplier = (int)Mathf.Max(1, CoinsToGive / 40f);

        if (TigerManager.Instance.Combo == TigerManager.Instance.CurrentChallenge.TargetScore)
        {
            CoinsMultiplier = (int)Mathf.Max(1, CoinsToGive / 20f);
        }
    }

    /// <summary>
    /// Waits 1 / m_SpawnSpeed seconds, then switches on the next pooled coin at zero scale. The
    /// stop test compares CoinCounter times the multiplier against the coins still owed, which
    /// AddCoin lowers as coins land. With 5 owed at a multiplier of 1 and none landed yet, coins 0
    /// to 4 appear and the sixth check ends spawning and starts the hide.
    /// </summary>
    private void SpawnCoins()

    {
        if (m_CoinsTimer < 1.0f)

        {
            m_CoinsTimer = Mathf.Min(1f, m_CoinsTimer + Time.deltaTime * m_SpawnSpeed);
        }

        if (m_CoinsTimer == 1.0f)

        {
            if (CoinCounter >= COINS_CONST)

            {
                CoinCounter = 0;
            }

            if (CoinsToGive > 0 && CoinCounter * CoinsMultiplier < CoinsToGive)

            {
                m_CoinsTimer = 0.0f;
                m_Coins[CoinCounter].SetActive(true);
                m_Coins[CoinCounter].transform.localScale = Vector3.zero;
                CoinCounter++;
            }
            else

            {
                m_HideCoins = true;
                m_ShowCoinsHud = false;
                m_IsSpawning = false;
            }
        }
    }

    /// <summary>
    /// An argument of 0 means one spawned coin, worth CoinsMultiplier. Any other value is added as
    /// given. Account.AddMoney receives CoinsMultiplier in both branches.
    /// </summary>
    public void AddCoin(int coins)

    {
        m_CoinParticles.Play();

        if (coins == 0)

        {
            CoinsNum += CoinsMultiplier;
            CoinsToGive -= CoinsMultiplier;
        }
        else

        {
            CoinsNum += coins;
            CoinsToGive -= coins;
        }

        ComboHud.text = string.Empty + CoinsNum;
        CoinsToGive = Mathf.Max(0, CoinsToGive);
        Account.Instance.AddMoney(CoinsMultiplier);
    }

    #endregion Coins stuffs

    /// <summary>
    /// Scores a goal. It is ignored during the coin flip and during RemoveBomb. RemoveBomb sets
    /// Idle before calling this method, so the thrown bomb's own goal still counts. The basket
    /// burst and the score's start point are placed first, then the handling depends on the game
    /// mode.
    /// </summary>
    public void HandleGoal()

    {
        if (CurrentState != State.FlipCoin && CurrentState != State.ShowCoin && CurrentState != State.RemoveBomb)

        {
            m_ExtraLife.GetComponent<Renderer>().enabled = false;
            m_LerpTimer = 0.0f;

            // In worlds 7 and 11 the burst follows the ball. Elsewhere it sits five units above
            // the basket position in the level table, at z -4.5.
            if (TigerManager.Instance.CurrentWorld == 7 || TigerManager.Instance.CurrentWorld == 11)

            {
                m_BasketParticles.transform.position = TigerManager.Instance.GetBallPosition();
            }
            else

            {
                var target = new Vector3(
                    LevelSettings.BasketPosition[TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel].x,
                    LevelSettings.BasketPosition[TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel].y + 5,
                    -4.5f);
                m_BasketParticles.transform.position = target;
            }

            // The score flies in from 1.5 units below the burst.
            m_ExtraLifeWaitPos = new Vector3(
                m_BasketParticles.transform.position.x,
                m_BasketParticles.transform.position.y - 1.5f,
                m_BasketParticles.transform.position.z);

            m_ScoreStartPos = m_ExtraLifeWaitPos;

            switch (TigerManager.Instance.CurrentMode)

            {
                // A HighScore goal adds a point, saves a new best, and raises Combo and Streak
                // unless a bomb was used. When Combo reaches the challenge target, SetCountdown
                // starts the bonus round and the basket burst plays with its second emitter off.
                case TigerManager.GameMode.HighScore:

                    CurrentScore++;

                    CurrentState = State.DisplayScore;

                    if (CurrentScore > Account.Instance.Highscore)

                    {
                        Account.Instance.SetHighScore(CurrentScore);
                    }
                    if (!UsedBomb)

                    {
                        TigerManager.Instance.Combo++;
                        TigerManager.Instance.Streak++;
                        Account.Instance.SetBestCombo(TigerManager.Instance.Streak);
                    }

                    if (TigerManager.Instance.Combo == TigerManager.Instance.CurrentChallenge.TargetScore)

                    {
                        SetCountdown();
                        m_CountdownParticles.maxParticles = 20;
                        m_CountdownParticles.transform.position = TigerManager.Instance.GetBallPosition();
                        m_CountdownParticles.startSpeed = UnityEngine.Random.Range(1.0f, 20.0f);
                        m_CountdownParticles.Play();
                        AudioManager.Instance.Play(AudioManager.GameAudio.BonusRound, 0.7f);
                        var parts = m_BasketParticles.GetComponentsInChildren<ParticleSystem>();

                        // The first particle system is the burst. The second one's emission is
                        // switched off for the bonus start and on for an ordinary goal.
                        if (parts.Length > 1)

                        {
                            parts[1].enableEmission = false;
                            parts[0].Play();
                        }
                    }
                    else

                    {
                        // Pitch rises with the combo. With Combo 4 it is 0.9 + 0.05 × GoalPitch +
                        // 0.2.
                        AudioManager.Instance.PlayBasketPop(0.9f + RubberScript.GoalPitch * 0.05f + TigerManager.Instance.Combo * 0.05f);
                        var parts = m_BasketParticles.GetComponentsInChildren<ParticleSystem>();

                        if (parts.Length > 1)

                        {
                            parts[1].enableEmission = true;
                            parts[0].Play();
                        }
                    }
                    break;

                // In free throws the pitch uses the score from before this goal's point is added.
                case TigerManager.GameMode.FreeThrows:
                    var part = m_BasketParticles.GetComponentsInChildren<ParticleSystem>();

                    if (part.Length > 1)

                    {
                        part[1].enableEmission = true;
                        part[0].Play();
                    }

                    AudioManager.Instance.PlayBasketPop(0.9f + RubberScript.GoalPitch * 0.025f + CurrentScore * 0.05f);

                    CurrentScore++;
                    CurrentState = State.DisplayScore;
                    break;

                // A bonus-round goal spends one bonus shot and raises Combo past the target, so
                // SetCountdown takes its "shot scored" branch. SkipLevel, called from there, may
                // add the point.
                case TigerManager.GameMode.InGameChallenge:
                    if (CurrentScore > Account.Instance.Highscore)

                    {
                        Account.Instance.SetHighScore(CurrentScore);
                    }
                    var challengeParts = m_BasketParticles.GetComponentsInChildren<ParticleSystem>();

                    if (challengeParts.Length > 1)

                    {
                        challengeParts[1].enableEmission = false;
                        challengeParts[0].Play();
                    }

                    UsedBomb = false;

                    AudioManager.Instance.PlayBasketPop(1.0f + TigerManager.Instance.Combo * 0.05f);

                    TigerManager.Instance.CurrentChallenge.BonusShots--;
                    TigerManager.Instance.Combo++;
                    TigerManager.Instance.Streak++;
                    Account.Instance.SetBestCombo(TigerManager.Instance.Streak);
                    SetCountdown();
                    break;
            }
        }
    }

    /// <summary>
    /// Shows a new score. Step 0 resets the text and sign. From 0 to 1 the score flies in and grows
    /// at a rate of max(1, 6t), so it speeds up, reaching a rate of 3 at t = 0.5. At 1 it lands
    /// with particles and a wobble. From 1.1 to 2 at rate 4.5 there is a pause of about 0.2 s. At 2
    /// it returns to Idle and moves the game on.
    /// </summary>
    private void DisplayScore()

    {
        if (m_LerpTimer == 0.0f)

        {
            AudioManager.Instance.Play(AudioManager.GameAudio.SignHit, 1.0f);
            m_ScoreClone.GetComponent<Renderer>().enabled = true;
            m_ScoreSign.GetComponent<Dance>().Rotate = false;
            m_Score.transform.localScale = Vector3.zero;

            m_Score.transform.position = m_ScoreStartPos;

            m_Score.text = string.Empty + CurrentScore;

            // In free throws a new level best is saved and the stars are updated. If that did not
            // reach three stars or thunder, the reload starts at once, alongside the animation.
            if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows)

            {
                var lev = TigerManager.Instance.CurrentLevel;
                var levelScore = Account.Instance.GetLevelScore(TigerManager.Instance.CurrentWorld, lev);

                if (CurrentScore > levelScore)

                {
                    Account.Instance.SetLevelScore();
                    m_HighScoreText.text = string.Empty + CurrentScore;
                    SetFreeThrowStars(true, true);
                }

                if (!m_Thundered && !m_ThreeStared)

                {
                    TransitionManager.Instance.Reload();
                }
            }
        }

        if (m_LerpTimer < 1.0f)

        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * Mathf.Max(1.0f, 6.0f * m_LerpTimer));
            m_Score.transform.position = Vector3.Lerp(m_ScoreStartPos, m_ScoreTargetPos, m_LerpTimer);
            m_Score.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(0.27f, 0.27f, 1f), m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)

        {
            m_Score.text = string.Empty + CurrentScore;
            m_LevelNumText.text = string.Empty;
            m_ScoreSign.GetComponentInChildren<ParticleSystem>().Play();
            m_ScoreClone.text = m_Score.text;
            m_ScoreClone.GetComponent<Renderer>().enabled = false;
            m_ScoreSign.GetComponent<Dance>().Rotate = true;
            m_ScoreSign.GetComponent<Dance>().RotationSpeed = 3.0f;
            m_ScoreSign.GetComponent<Dance>().ArcLength = 10;

            m_LerpTimer = 1.1f;
        }

        if (m_LerpTimer > 1.0f)

        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * 4.5f);
        }

        if (m_LerpTimer == 2.0f)

        {
            m_ScoreSign.GetComponent<Dance>().Rotate = false;
            m_LerpTimer = 0.0f;
            CurrentState = State.Idle;
            if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.HighScore)

            {
                TransitionManager.Instance.CurrentState = TransitionManager.State.OpenFloor;
            }
            else if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows)

            {
                if (m_ThreeStared || m_Thundered)

                {
                    // Thunder on level index 4 reloads. Any other three-star or thunder result
                    // picks the next free-throw level and opens the floor.
                    if (m_Thundered && TigerManager.Instance.CurrentLevel == 4)

                    {
                        TransitionManager.Instance.Reload();
                    }
                    else

                    {
                        TigerManager.Instance.SwitchedLevel = false;
                        AutoselectFtLevel();
                        TransitionManager.Instance.CurrentState = TransitionManager.State.OpenFloor;
                    }

                    m_ThreeStared = false;
                    m_Thundered = false;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing once BonusShots is negative. When Combo equals the target it starts the bonus
    /// round: it adds a life, switches to InGameChallenge, gives the icon for each remaining shot
    /// the material of its action, and sets the icons to fly from the basket to the HUD. When Combo
    /// is past the target, the icon at the BonusShots index, already lowered by HandleGoal, is
    /// ticked and its action awarded. For example, 3 shots left, then a goal, ticks icon 2.
    /// </summary>
    private void SetCountdown()

    {
        if (TigerManager.Instance.CurrentChallenge.BonusShots < 0)

        {
            return;
        }
        if (TigerManager.Instance.Combo == TigerManager.Instance.CurrentChallenge.TargetScore)

        {
            if (TigerManager.Instance.Lives == 0)

            {
                // A bonus life is on its way, so a gear-up sign shown for zero lives starts to
                // hide.
                m_HideGearUp = true;
            }

            m_LifeSpeed = 1.5f;
            AddLifes();
            HeartsCollected++;

            TigerManager.Instance.CurrentMode = TigerManager.GameMode.InGameChallenge;
            for (int i = 0; i < TigerManager.Instance.CurrentChallenge.BonusShots; i++)

            {
                m_BonusIcons[i].GetComponent<Dance>().Rotate = true;
                switch (TigerManager.Instance.CurrentChallenge.Action[i])

                {
                    case TigerManager.BonusAction.Life:
                        m_BonusIcons[i].GetComponent<Renderer>().material = m_LifeMat;
                        break;

                    case TigerManager.BonusAction.Bomb:
                        m_BonusIcons[i].GetComponent<Renderer>().material = m_BombMat;
                        break;
                }
            }

            m_Pitch = 0f;
            // Icon 4 stays hidden when exactly four bonus shots are set.
            m_BonusIcons[4].GetComponent<Renderer>().enabled = TigerManager.Instance.CurrentChallenge.BonusShots != 4;

            m_HandStartPos = new Vector3(m_BasketParticles.transform.position.x, m_BasketParticles.transform.position.y - 2, 0.0f);
            m_HandTargetPos = new Vector3(2.0f, m_MainHud.transform.position.y, -7.0f);

            m_BonusIconsParent.transform.position = m_HandStartPos;
            m_BonusIconsParent.transform.localScale = Vector3.zero;
            m_BonusIconsParent.SetActive(true);
        }

        if (TigerManager.Instance.Combo > TigerManager.Instance.CurrentChallenge.TargetScore)

        {
            m_BonusIcons[TigerManager.Instance.CurrentChallenge.BonusShots].transform.localScale = Vector3.zero;
            m_BonusIcons[TigerManager.Instance.CurrentChallenge.BonusShots].GetComponent<Renderer>().material = m_TickMat;
            m_BonusIcons[TigerManager.Instance.CurrentChallenge.BonusShots].GetComponent<Dance>().Rotate = false;

            SkipLevel();

            switch (TigerManager.Instance.CurrentChallenge.Action[TigerManager.Instance.CurrentChallenge.BonusShots])

            {
                case TigerManager.BonusAction.Life:
                    // Sets m_AddLife directly rather than through AddLifes, so m_Pitch is not
                    // reset and keeps climbing across the round.
                    m_AddLife = true;
                    HeartsCollected++;
                    break;

                case TigerManager.BonusAction.Bomb:
                    m_Pitch += 0.05f;
                    m_AddBomb = true;
                    BombsCollected++;
                    break;
            }

            // Starts ShowBonus at 1, so it skips the fly-in and goes straight to the end-of-shot
            // logic.
            m_CountdownTimer = 1f;
        }
        m_ShowBonus = true;
    }

    /// <summary>
    /// The bonus icons fly from the basket to the HUD and grow over about 0.67 s. At 1, a round
    /// that has just started reloads and stops. After the last shot the icons hide and DanceDude
    /// appears at the basket with a drumroll, and the timer runs at 0.75 per second. Otherwise it
    /// runs at 2.25. The icon at the BonusShots index grows back to 0.8 showing its tick. At 2 the
    /// floor opens after the last shot, or the level reloads.
    /// </summary>
    private void ShowBonus()

    {
        if (m_CountdownTimer < 1.0f)

        {
            m_CountdownTimer = Mathf.Min(1.0f, m_CountdownTimer + Time.deltaTime * 1.5f);
            m_BonusIconsParent.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_CountdownTimer);
            m_BonusIconsParent.transform.position = Vector3.Lerp(m_HandStartPos, m_HandTargetPos, m_CountdownTimer);
        }

        if (m_CountdownTimer == 1.0f)

        {
            m_ScoreSign.GetComponent<Dance>().Rotate = false;
            if (TigerManager.Instance.Combo == TigerManager.Instance.CurrentChallenge.TargetScore)

            {
                TransitionManager.Instance.Reload();
                m_CountdownTimer = 0.0f;
                m_ShowBonus = false;
            }
            else if (TigerManager.Instance.CurrentChallenge.BonusShots == 0)

            {
                m_HideBonus = true;
                DanceDude.SetActive(true);
                DanceDude.transform.localScale = Vector3.zero;
                DanceDude.transform.position = m_BasketParticles.transform.position;
                AudioManager.Instance.Play(AudioManager.GameAudio.Drumroll, 0.0f);
                m_CountdownParticles.maxParticles = 7;
                m_CountdownParticles.Play();
                m_CountdownTimer = 1.1f;
            }
            else

            {
                m_CountdownTimer = 1.1f;
            }
        }

        if (m_CountdownTimer > 1.0f)

        {
            if (TigerManager.Instance.CurrentChallenge.BonusShots == 0)

            {
                m_CountdownTimer = Mathf.Min(2.0f, m_CountdownTimer + 0.75f * Time.deltaTime);
                // The factor of 2 brings DanceDude to full size halfway through the phase, when
                // the timer reaches 1.5.
                DanceDude.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, (m_CountdownTimer - 1.0f) * 2.0f);
            }
            else

            {
                m_CountdownTimer = Mathf.Min(2.0f, m_CountdownTimer + 2.25f * Time.deltaTime);
            }

            m_BonusIcons[TigerManager.Instance.CurrentChallenge.BonusShots].transform.localScale = Vector3.Lerp(
                Vector3.zero,
                new Vector3(0.8f, 0.8f, 1.0f),
                m_CountdownTimer - 1.0f);
        }

        if (m_CountdownTimer == 2.0f)

        {
            if (TigerManager.Instance.CurrentChallenge.BonusShots == 0)

            {
                TransitionManager.Instance.CurrentState = TransitionManager.State.OpenFloor;
                // Parents DanceDude to the object named "Basket" so it stays with the basket after
                // the floor opens.
                DanceDude.transform.parent = GameObject.Find("Basket").transform;
            }
            else

            {
                TransitionManager.Instance.Reload();
            }
            m_CountdownTimer = 0.0f;
            m_ShowBonus = false;
        }
    }

    /// <summary>
    /// Public trigger for HideBonus.
    /// </summary>
    public void SetHideBonus()

    {
        m_HideBonus = true;
    }

    /// <summary>
    /// Shrinks the bonus icons' parent to zero over 0.5 s.
    /// </summary>
    private void HideBonus()

    {
        if (m_HideBonusTimer < 1.0f)

        {
            m_HideBonusTimer = Mathf.Min(1.0f, m_HideBonusTimer + 2.0f * Time.deltaTime);
            m_BonusIconsParent.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_HideBonusTimer);
        }

        if (m_HideBonusTimer == 1.0f)

        {
            m_HideBonusTimer = 0.0f;
            m_HideBonus = false;
        }
    }

    /// <summary>
    /// Adds a point and shows it, unless the score already equals the current stage's FinishScore,
    /// or the score is under 100 and equal to the account highscore. With a highscore of 12 and a
    /// score of 12, nothing changes.
    /// </summary>
    public void SkipLevel()

    {
        if (CurrentScore == StageManager.Instance.Stage[TigerManager.Instance.CurrentStage].FinishScore)

        {
            return;
        }

        if (CurrentScore < 100 && CurrentScore == Account.Instance.Highscore)

        {
            return;
        }

        CurrentScore++;

        CurrentState = State.DisplayScore;
    }

    #region Collectables

    /// <summary>
    /// Flies one heart into the lives counter per pass. At timer 0 it stops at the cap of 100 lives
    /// and hands over to any queued bombs. It takes its start from the aid kit, the current bonus
    /// icon (index capped at 4) or the ball, then moves at m_LifeSpeed. The timer is reset at the
    /// end of each pass, and m_AddLife stays set until the queue empties.
    /// </summary>
    private void AddLife()

    {
        if (m_LifeAddTimer == 0.0f)

        {
            if (TigerManager.Instance.Lives >= 100)

            {
                m_AddLife = false;
                if (ExtraBombs > 0)

                {
                    m_AddBomb = true;
                }
                return;
            }

            m_ExtraLife.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
            m_ExtraLife.GetComponent<Renderer>().enabled = true;
            m_ExtraLife.GetComponent<Dance>().RotationSpeed = 0.5f;
            m_ExtraLife.GetComponent<Dance>().ArcLength = 30;
            Lives.GetComponent<Dance>().Rotate = true;
            Lives.GetComponent<Dance>().RotationSpeed = 1f;
            Lives.GetComponent<Dance>().ArcLength = 30;

            if (m_AddingAid)

            {
                m_ExtraLifeWaitPos = m_BonusAid.transform.position;
                m_ExtraLife.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
            else if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.InGameChallenge)

            {
                m_ExtraLifeWaitPos = m_BonusIcons[Mathf.Min(4, TigerManager.Instance.CurrentChallenge.BonusShots)].transform.position;
            }
            else

            {
                m_ExtraLifeWaitPos = TigerManager.Instance.GetBallPosition();
            }

            // A transition is running, so the heart flies in at the slower rate of 1.5.
            if (TransitionManager.Instance.CurrentState != TransitionManager.State.Idle)

            {
                m_LifeSpeed = 1.5f;
            }

            // A life is arriving, so a visible gear-up sign starts to hide.
            if (m_GearUpSign.transform.localScale.x > 0.0f)

            {
                m_HideGearUp = true;
            }
        }

        if (m_LifeAddTimer < 1.0f)

        {
            m_LifeAddTimer = Mathf.Min(1.0f, m_LifeAddTimer + Time.deltaTime * m_LifeSpeed);
            m_ExtraLife.transform.position = Vector3.Lerp(m_ExtraLifeWaitPos, m_ExtraLifeStartPos, m_LifeAddTimer);
            if (m_AddingAid)

            {
                m_ExtraLife.transform.localScale = Vector3.Lerp(
                    new Vector3(0.1f, 0.1f, 0.1f),
                    new Vector3(0.9f, 0.9f, 1.0f),
                    m_LifeAddTimer);
            }
        }

        if (m_LifeAddTimer == 1.0f)

        {
            m_LifeSpeed = 2.0f;
            m_ExtraLife.GetComponent<Renderer>().enabled = false;
            // The life that starts a bonus round lands without the add-life sound.
            if (TigerManager.Instance.Combo != TigerManager.Instance.CurrentChallenge.TargetScore)

            {
                AudioManager.Instance.Play(AudioManager.GameAudio.AddLife, 0.45f + m_Pitch);
            }

            m_Pitch += 0.05f;
            // ExtraLives is tested before it is drawn down, so the pass that finds 1 or fewer is
            // the last one, and that pass still grants one life. Without the aid kit, 3 queued
            // lives give +2 and then a final +1. With the aid kit the batch of 2 is skipped,
            // giving +1, +1, +1.
            if (ExtraLives > 1)

            {
                m_LifeAddTimer = 0.0f;
                m_Pitch = 0f;
            }
            else

            {
                m_LifeAddTimer = 0.0f;
                ExtraLives = 0;
                m_AddLife = false;
                Lives.GetComponent<Dance>().ArcLength = 0;
                if (ExtraBombs > 0)

                {
                    m_AddBomb = true;
                }
            }

            // Larger queues land in batches: more than 40 gives 20 at once, more than 20 gives 10,
            // and more than 6 gives 4. So 50 becomes 30, then 20, then 16, and so on.
            if (ExtraLives > 40)

            {
                TigerManager.Instance.Lives += 20;
                ExtraLives -= 20;
            }
            else if (ExtraLives > 20)

            {
                TigerManager.Instance.Lives += 10;
                ExtraLives -= 10;
            }
            else if (ExtraLives > 6)

            {
                TigerManager.Instance.Lives += 4;
                ExtraLives -= 4;
            }
            else if (ExtraLives > 2 && !m_AddingAid)

            {
                TigerManager.Instance.Lives += 2;
                ExtraLives -= 2;
            }
            else

            {
                TigerManager.Instance.Lives++;
                ExtraLives--;
            }

            if (ExtraBombs == 0 && ExtraLives == 0)

            {
                m_AddingAid = false;
            }

            LivesText.text = string.Empty + TigerManager.Instance.Lives;

            // Shows MAX only when lives equal exactly 100.
            if (TigerManager.Instance.Lives == 100)

            {
                m_MaxLives.text = "MAX";
            }

            m_HeartParticles.Play();
        }
    }

    /// <summary>
    /// Flies one bomb into the bombs counter per pass. It stops at the cap of 20 bombs. It starts
    /// from the aid kit, the bonus icon at the BonusShots index or the ball, and always moves at
    /// 1.75 per second. m_AddingAid is cleared after any bomb, so aid sequences end here.
    /// </summary>
    private void AddBomb()

    {
        if (m_LifeAddTimer == 0.0f)

        {
            if (TigerManager.Instance.Bombs >= 20)

            {
                m_AddBomb = false;
                return;
            }

            m_ExtraBomb.GetComponent<Renderer>().enabled = true;
            m_ExtraBomb.transform.localScale = new Vector3(0.9f, 0.9f, 1.0f);
            m_ExtraBomb.GetComponent<Dance>().RotationSpeed = 0.5f;
            m_ExtraBomb.GetComponent<Dance>().ArcLength = 30;
            Bombs.GetComponent<Dance>().Rotate = true;
            Bombs.GetComponent<Dance>().RotationSpeed = 1f;
            Bombs.GetComponent<Dance>().ArcLength = 30;

            if (m_AddingAid)

            {
                m_ExtraLifeWaitPos = m_BonusAid.transform.position;
                m_ExtraLife.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            }
            else if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.InGameChallenge)

            {
                m_ExtraLifeWaitPos = m_BonusIcons[TigerManager.Instance.CurrentChallenge.BonusShots].transform.position;
            }
            else

            {
                m_ExtraLifeWaitPos = TigerManager.Instance.GetBallPosition();
            }

            // The gear-up sign hides for a bomb only when there are no lives and the shop's extra
            // lives are maxed.
            if (m_GearUpSign.transform.localScale.x > 0.0f && TigerManager.Instance.Lives == 0 && ShopManager.Instance.ExtraLives.Maxed)

            {
                m_HideGearUp = true;
            }
        }

        if (m_LifeAddTimer < 1.0f)

        {
            m_LifeAddTimer = Mathf.Min(1.0f, m_LifeAddTimer + Time.deltaTime * 1.75f);
            m_ExtraBomb.transform.position = Vector3.Lerp(m_ExtraLifeWaitPos, m_ExtraBombStartPos, m_LifeAddTimer);
            if (m_AddingAid)

            {
                m_ExtraBomb.transform.localScale = Vector3.Lerp(
                    new Vector3(0.1f, 0.1f, 0.1f),
                    Vector3.one,
                    m_LifeAddTimer);
            }
        }

        if (m_LifeAddTimer == 1.0f)

        {
            m_ExtraBomb.GetComponent<Renderer>().enabled = false;
            Bombs.GetComponent<Dance>().ArcLength = 0;

            AudioManager.Instance.Play(AudioManager.GameAudio.AddLife, 0.45f + m_Pitch);

            m_AddingAid = false;

            // As with lives, the pass that finds 1 or fewer queued bombs ends the sequence and
            // still grants one bomb. At the end, a player who has never thrown a bomb gets one
            // BombCursor, created only if none exists yet.
            if (ExtraBombs > 1)

            {
                m_Pitch = 0f;
            }
            else

            {
                if (!m_HasUsedBomb && !m_BombCursor)

                {
                    m_BombCursor = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BombCursor")) as GameObject;
                }

                m_AddBomb = false;
                ExtraBombs = 0;
                m_Pitch = 0f;
            }

            // More than 6 queued bombs land 4 at a time and more than 2 land 2 at a time. The
            // timer is reset at the end, so the next pass starts on the following Update while
            // m_AddBomb stays set.
            if (ExtraBombs > 6)

            {
                TigerManager.Instance.Bombs += 4;
                ExtraBombs -= 4;
            }
            else if (ExtraBombs > 2)

            {
                TigerManager.Instance.Bombs += 2;
                ExtraBombs -= 2;
            }
            else

            {
                TigerManager.Instance.Bombs++;
                ExtraBombs--;
            }

            BombsText.text = string.Empty + TigerManager.Instance.Bombs;

            if (TigerManager.Instance.Bombs == 20)

            {
                m_MaxBombs.text = "MAX";
            }

            m_BombParticles.Play();
            m_LifeAddTimer = 0.0f;
        }
    }

    #endregion Collectables

    /// <summary>
    /// Takes a life at step 0, showing X and calling up the gear-up sign at zero. The heart then
    /// drops twenty units over about 0.67 s before the HUD returns to Idle.
    /// </summary>
    private void RemoveLife()

    {
        if (m_LerpTimer == 0.0f)

        {
            m_MaxLives.text = string.Empty;
            m_ExtraLife.transform.localScale = new Vector3(1.4f, 1.4f, 1.0f);
            m_ExtraLife.GetComponent<Renderer>().enabled = true;
            TigerManager.Instance.Lives--;
            if (TigerManager.Instance.Lives == 0)

            {
                m_ShowGearUp = true;
                LivesText.text = "X";

                m_ExtraLife.GetComponent<Dance>().ArcLength = 30;
            }
            else

            {
                LivesText.text = string.Empty + TigerManager.Instance.Lives;
            }
        }

        if (m_LerpTimer < 1.0f)

        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * 1.5f);
            m_ExtraLife.transform.position = Vector3.Lerp(m_ExtraLifeStartPos, m_ExtraLifeTargetPos, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)

        {
            m_LerpTimer = 0.0f;
            CurrentState = State.Idle;

            m_ExtraLife.GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// Throws a bomb and takes it off the count, showing X at zero and the gear-up sign if lives
    /// are also zero. The icon flies to above the basket while growing to 2.5 and time slows to 0.2
    /// over 0.25 s. There is a brief hold at rate 30, then a 0.1 s drop to three units above the
    /// basket as time returns to 1. Time.deltaTime follows timeScale, so the slowed phases last
    /// longer in real seconds.
    /// </summary>
    private void RemoveBomb()

    {
        if (m_LerpTimer == 0.0f)

        {
            m_MaxBombs.text = string.Empty;

            AudioManager.Instance.PlayClick();
            m_ExtraBomb.GetComponent<Renderer>().enabled = true;
            TigerManager.Instance.Bombs--;
            m_ExtraBomb.transform.localScale = new Vector3(1.4f, 1.4f, 1.0f);
            m_ExtraBomb.GetComponent<Dance>().RotationSpeed = 3f;
            m_ExtraBomb.GetComponent<Dance>().ArcLength = 40;
            if (TigerManager.Instance.Bombs == 0)

            {
                BombsText.text = "X";
                if (TigerManager.Instance.Lives == 0)

                {
                    m_ShowGearUp = true;
                }
            }
            else

            {
                BombsText.text = string.Empty + TigerManager.Instance.Bombs;
            }

            // The targets come from the current level's basket position in the level table: x at
            // height 4.5 first, then three units above the basket.
            m_ExtraBombTargetPos = new Vector3(
                LevelSettings.BasketPosition[TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel].x,
                4.5f,
                -5.0f);

            m_ExtraBombTargetPos2 = new Vector3(
                m_ExtraBombTargetPos.x,
                LevelSettings.BasketPosition[TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel].y + 3.0f,
                -4.5f);
        }

        if (m_LerpTimer < 1.0f)

        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * 4.0f);
            m_ExtraBomb.transform.position = Vector3.Lerp(m_ExtraBombStartPos, m_ExtraBombTargetPos, m_LerpTimer);
            m_ExtraBomb.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2.5f, 2.5f, 1.0f), m_LerpTimer);
            Time.timeScale = Mathf.Lerp(1.0f, 0.2f, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)

        {
            m_LerpTimer = 1.1f;
        }

        if (m_LerpTimer > 1.0f && m_LerpTimer < 2.0f)

        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * 30f);
        }

        if (m_LerpTimer == 2.0f)

        {
            m_LerpTimer = 2.1f;
            m_ExtraBomb.GetComponent<Dance>().ArcLength = 0;
        }

        if (m_LerpTimer > 2.0f)

        {
            m_LerpTimer = Mathf.Min(3.0f, m_LerpTimer + Time.deltaTime * 10f);
            m_ExtraBomb.transform.position = Vector3.Lerp(m_ExtraBombTargetPos, m_ExtraBombTargetPos2, m_LerpTimer - 2.0f);
            m_ExtraBomb.transform.localScale = Vector3.Lerp(new Vector3(2.5f, 2.5f, 1.0f), new Vector3(1.5f, 1.5f, 1.0f), m_LerpTimer - 2.0f);
            Time.timeScale = Mathf.Lerp(0.2f, 1.0f, m_LerpTimer - 2.0f);
        }

        if (m_LerpTimer == 3.0f)

        {
            m_LerpTimer = 0.0f;
            // Idle is set before HandleGoal, which ignores goals while the state is RemoveBomb.
            CurrentState = State.Idle;
            HandleGoal();

            m_ExtraBomb.GetComponent<Renderer>().enabled = false;
        }
    }

    /// <summary>
    /// Over one second, slides the lives, bombs, gear and score sign up and off screen and shrinks
    /// any visible gear-up sign and aid kit. It then hands control to the menu.
    /// </summary>
    private void RemoveHud()

    {
        if (m_LerpTimer < 1.0f)

        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * 1f);

            LivesText.transform.position = Vector3.Lerp(m_LivesStartPos, m_LivesRemovePos, m_LerpTimer);
            BombsText.transform.position = Vector3.Lerp(m_BombsStartPos, m_BombRemovePos, m_LerpTimer);

            m_Gear.transform.position = Vector3.Lerp(
                m_GearStartPos,
                new Vector3(m_GearStartPos.x, m_GearStartPos.y + 20f, m_GearStartPos.z),
                m_LerpTimer);

            m_MainSign.transform.position = Vector3.Lerp(
                m_ScoreSignStartPos,
                new Vector3(m_ScoreSignStartPos.x, m_ScoreSignStartPos.y + 20f, m_ScoreSignStartPos.z),
                m_LerpTimer);

            if (m_GearUpSign.transform.localScale.x > 0.0f)

            {
                m_GearUpSign.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_LerpTimer);
            }
            if (m_BonusAid.activeSelf)

            {
                if (m_BonusAid.transform.localScale.x > 0.0f)

                {
                    m_BonusAid.transform.localScale = Vector3.Lerp(
                        new Vector3(1.2f, 1.2f, 0.1f),
                        Vector3.zero,
                        m_LerpTimer);
                }
            }
        }
        if (m_LerpTimer == 1.0f)

        {
            m_LerpTimer = 0.0f;
            CurrentState = State.Idle;
            GameManager.CurrentGameState = GameManager.GameState.Menu;
            MenuManager.Instance.CurrentAction = MenuManager.MenuAction.BringMenu;
        }
    }

    /// <summary>
    /// Brings the hidden coin forward over 0.25 s while slowing time to 0.5. At 1 it rolls 0 to 100
    /// inclusive, and a roll at or below CoinflipLuck picks an even, winning count: a luck of 30
    /// wins 31 of the 101 rolls. The count sets the target rotation and the spin rate, 11 − n, so n
    /// = 2 spins at 9 and n = 7 at 4.
    /// </summary>
    private void ShowCoin()

    {
        if (m_LerpTimer == 0.0f)

        {
            m_CoinFlip.GetComponent<Renderer>().enabled = true;
        }

        if (m_LerpTimer < 1.0f)

        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * 4f);
            m_CoinFlip.transform.position = Vector3.Lerp(m_CoinFlipStartPos, m_CoinFlipTargetPos, m_LerpTimer);
            Time.timeScale = Mathf.Lerp(1f, 0.5f, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)

        {
            m_Rand = UnityEngine.Random.Range(0, 101);
            if (m_Rand <= Account.Instance.CoinflipLuck())

            {
                m_Rand = m_WinningFlips[UnityEngine.Random.Range(0, m_WinningFlips.Length)];
            }
            else

            {
                m_Rand = m_LosingFlips[UnityEngine.Random.Range(0, m_LosingFlips.Length)];
            }

            m_CoinFlipTargetRot = new Vector3(100.0f + 180.0f * m_Rand, 0.0f, 0.0f);
            m_CoinFlipSpeed = 11 - m_Rand;
            m_LerpTimer = 0.0f;
            CurrentState = State.FlipCoin;

            AudioManager.Instance.PlaySpin();
        }
    }

    /// <summary>
    /// Spins the coin while time slows from 0.5 to 0.01. Both Euler vectors point along +x, so
    /// Vector3.Slerp reduces to a straight blend of x. For n = 4 the halfway angle is 460. A very
    /// short hold at rate 350 follows. At 2 the result sound plays and time returns to 1. The coin
    /// then rises to win or falls to lose over 0.4 s.
    /// </summary>
    private void FlipCoin()

    {
        if (m_LerpTimer < 1.0f)

        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_CoinFlipSpeed);
            m_Rotation.eulerAngles = Vector3.Slerp(m_CoinFlipStartRot, m_CoinFlipTargetRot, m_LerpTimer);
            m_CoinFlip.transform.rotation = m_Rotation;
            Time.timeScale = Mathf.Lerp(0.5f, 0.01f, m_LerpTimer);
        }

        if (m_LerpTimer == 1.0f)

        {
            AudioManager.Instance.StopSpin();
            m_LerpTimer = 1.01f;
        }

        if (m_LerpTimer > 1.0f && m_LerpTimer < 2.0f)

        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * 350f);
        }

        if (m_LerpTimer == 2.0f)

        {
            if (m_Rand % 2 == 0)

            {
                AudioManager.Instance.Play(AudioManager.GameAudio.AddLife, 0.4f);
            }
            else

            {
                AudioManager.Instance.Play(AudioManager.GameAudio.EndSpinSound, 0.75f);
            }
            m_LerpTimer = 2.01f;
            Time.timeScale = 1f;
        }

        if (m_LerpTimer > 2.0f)

        {
            m_LerpTimer = Mathf.Min(3.0f, m_LerpTimer + Time.deltaTime * 2.5f);

            if (m_Rand % 2 == 0)

            {
                m_CoinFlip.transform.position = Vector3.Lerp(m_CoinFlipTargetPos, new Vector3(0.0f, 10.0f, -7f), m_LerpTimer - 2.0f);
            }
            else

            {
                m_CoinFlip.transform.position = Vector3.Lerp(m_CoinFlipTargetPos, new Vector3(0.0f, -15.0f, -7f), m_LerpTimer - 2.0f);
            }
        }

        // A win reloads the level and counts the first won flip. A loss ends the game. In both
        // cases the coin returns to its hidden start pose.
        if (m_LerpTimer == 3.0f)

        {
            if (m_Rand % 2 == 0)

            {
                Time.timeScale = 1.0f;
                TransitionManager.Instance.Reload();

                if (!m_WonCoinFlip)

                {
                    m_WonCoinFlip = true;
                    CoinflipsWon++;
                }
            }
            else

            {
                TransitionManager.Instance.CurrentState = TransitionManager.State.GameOver;
            }
            m_Rotation.eulerAngles = m_CoinFlipStartRot;
            m_CoinFlip.transform.rotation = m_Rotation;
            m_CoinFlip.transform.position = m_CoinFlipStartPos;
            m_CoinFlip.GetComponent<Renderer>().enabled = false;
            m_LerpTimer = 0.0f;
            CurrentState = State.Idle;
        }
    }

    /// <summary>
    /// On a left click or tap it casts a ray up to 100 units from the main camera and acts on the
    /// name of the collider hit. In the cases that check CameraManager.IsMoving, return leaves the
    /// whole method, which has the same effect as break here.
    /// </summary>
    private void CheckMouse()

    {
        if (Input.GetMouseButtonDown(0))

        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit raycastHit;
            if (Physics.Raycast(ray, out raycastHit, 100f))

            {
                switch (raycastHit.collider.name)

                {
                    case "Front":
                        // A retry needs a launched shot, no game over, no scored goal, no running
                        // transition and no life or bomb on its way. In a challenge with zero
                        // lives it also calls up the gear-up sign.
                        if (RubberScript.Launched && !TigerManager.Instance.GameOver && !GoalScript.Goal &&
                            TransitionManager.Instance.CurrentState == TransitionManager.State.Idle && !m_AddLife && !m_AddBomb)

                        {
                            AudioManager.Instance.Play(AudioManager.GameAudio.Reload, 0.0f);
                            TigerManager.Instance.Retry();
                            m_LerpTimer = 0.0f;

                            if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.InGameChallenge)

                            {
                                if (TigerManager.Instance.Lives == 0)

                                {
                                    m_ShowGearUp = true;
                                }
                            }
                        }
                        break;

                    case "SIGN_COL":
                        if (CameraManager.IsMoving)
                                return;
                        AudioManager.Instance.PlayClick();
                        TigerManager.Instance.PauseGame();
                        GameManager.CurrentGameState = GameManager.GameState.Checkpoints;
                        CameraManager.Instance.SetState(CameraManager.State.GoToCheckpoints);
                        WentToCheckpoints = true;
                        break;

                    case "GEAR":
                        if (CameraManager.IsMoving)
                                return;
                        // The click sound and pause need an idle transition, but the camera moves
                        // either way: to the checkpoints in free throws, otherwise to the menu.
                        if (TransitionManager.Instance.CurrentState == TransitionManager.State.Idle)

                        {
                            AudioManager.Instance.PlayClick();
                            TigerManager.Instance.PauseGame();
                        }

                        if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows)

                        {
                            TigerManager.Instance.SwitchedLevel = false;
                            CameraManager.Instance.SetState(CameraManager.State.GoToCheckpoints);
                            GameManager.CurrentGameState = GameManager.GameState.Checkpoints;
                        }
                        else

                        {
                            CameraManager.Instance.SetState(CameraManager.State.GoToMenu);
                        }
                        break;

                    case "bombastic":
                        if (CameraManager.IsMoving)
                                return;
                        // A throw needs a bomb in stock, no running transition and no pause. The
                        // first throw ever is recorded in Account.
                        if (TigerManager.Instance.Bombs > 0
                            && TransitionManager.Instance.CurrentState == TransitionManager.State.Idle && !TigerManager.Instance.Paused)

                        {
                            if (!m_HasUsedBomb)

                            {
                                Account.Instance.SetUsedBomb();
                                m_HasUsedBomb = true;
                            }

                            CurrentState = State.RemoveBomb;
                            TigerManager.Instance.ZeroLivesShown = false;
                            UsedBomb = true;
                            BombsThrown++;
                        }
                        break;

                    case "GearUp":
                            if (CameraManager.IsMoving)
                                return;
                        if (TransitionManager.Instance.CurrentState == TransitionManager.State.Idle)

                        {
                            WentToShop = true;
                            AudioManager.Instance.PlayClick();
                            TigerManager.Instance.PauseGame();
                            CameraManager.Instance.SetState(CameraManager.State.GoToShop);
                        }
                        break;

                    case "NEXT_LEVEL":
                        if (CameraManager.IsMoving)
                                return;
                        AudioManager.Instance.PlayClick();
                        TigerManager.Instance.SwitchLevel(1);
                        break;

                    case "PREVIOUS_LEVEL":
                        if (CameraManager.IsMoving)
                                return;
                        AudioManager.Instance.PlayClick();
                        TigerManager.Instance.SwitchLevel(-1);
                        break;

                    case "FT_LEADERBOARD":
                        if (CameraManager.IsMoving)
                                return;
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.FT_Leaderboard);
                        GooglePlayManager.Instance.ShowFtLeaderboard();
                        break;

                    // Instantiate adds "(Clone)" to the prefab name, so both aid-kit prefabs match
                    // here. Pro accounts get the reward at once, and others must first finish a
                    // rewarded ad.
                    case "BonusAidPro(Clone)":
                    case "BonusAidVid(Clone)":
                        if (CameraManager.IsMoving)
                                return;
                        AudioManager.Instance.PlayClick();
                        if (Account.Instance.HasPro() == 1)
                        {
                            GiveReward();
                        }
                        else

                        {
                            ShowRewardedAd();
                        }

                        break;
                }
            }
        }
    }

    /// <summary>
    /// Starts HideAid on the next Update, makes the lives and bombs it grants fly from the aid kit,
    /// and stops ShowGearUp from offering the kit again.
    /// </summary>
    private void GiveReward()

    {
        m_AddingAid = true;
        m_PressedAid = true;
        m_TookAid = true;
    }

    /// <summary>
    /// Queues the lives already set in ExtraLives. AddLife grants at least one, even when the count
    /// is 0.
    /// </summary>
    public void AddLifes()

    {
        m_AddLife = true;
        m_Pitch = 0f;
    }

    /// <summary>
    /// Queues the bombs in ExtraBombs. AddBomb grants at least one.
    /// </summary>
    public void AddBombs()

    {
        m_AddBomb = true;
        m_Pitch = 0f;
    }

    /// <summary>
    /// Zeroes the shared timer so the new state's animation starts from its setup step.
    /// </summary>
    public void SetState(State setState)

    {
        m_LerpTimer = 0f;
        CurrentState = setState;
    }

    #region Score

    /// <summary>
    /// Shows the stars for the saved level score. Star k uses material index min(2, max(0, 2 ×
    /// score − 2k)), so a score of 2 gives indices 2, 2, 0, and thunder appears from 6. For a new
    /// best of 3 or less, a burst plays under the new star with a rising pitch, and reaching 3
    /// marks three stars. A score of 6 marks thunder with its own sound. Other new bests play
    /// particles at the highscore text.
    /// </summary>
    public void SetFreeThrowStars(bool set, bool newBest)

    {
        m_FreeThrowStars.SetActive(set);
        m_Thunder.SetActive(set);
        if (set)

        {
            int score = Account.Instance.GetLevelScore(TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel);
            m_Thunder.SetActive(score >= 6);

            var renderers = m_FreeThrowStars.GetComponentsInChildren<Renderer>();
            renderers[0].material = MenuManager.Instance.StarsMaterials[Mathf.Min(2, score * 2)];
            renderers[1].material = MenuManager.Instance.StarsMaterials[Mathf.Min(2, Mathf.Max(0, score * 2 - 2))];
            renderers[2].material = MenuManager.Instance.StarsMaterials[Mathf.Min(2, Mathf.Max(0, score * 2 - 4))];

            if (newBest)

            {
                var parts = m_FreeThrowStars.GetComponentsInChildren<ParticleSystem>();

                if (CurrentScore <= 3)

                {
                    parts[0].transform.transform.localPosition = new Vector3(score * 0.5f, 0.0f, -2.0f);
                    parts[0].Play();
                    AudioManager.Instance.Play(AudioManager.GameAudio.AddLife, 0.5f + CurrentScore * 0.1f);
                    if (CurrentScore == 3)

                    {
                        m_ThreeStared = true;
                    }
                }
                if (score == 6)

                {
                    m_Thundered = true;
                    m_Thunder.SetActive(true);
                    AudioManager.Instance.Play(AudioManager.GameAudio.NewHighScore, 0.0f);
                    parts[1].Play();
                }
                else

                {
                    m_CountdownParticles.transform.position = m_HighScoreText.transform.position;
                    m_CountdownParticles.maxParticles = 20;
                    m_CountdownParticles.Play();
                }
            }
        }
    }

    #endregion Score

    /// <summary>
    /// Picks the free-throw level. With thunder in the world the level switch is shown. With a
    /// world score of 3 or more, the first level scoring 3 to 5 shows the switch and becomes
    /// current unless the player switched levels. Otherwise the first level under 3 becomes
    /// current. For level scores 6, 4, 1, 0, 0 and a world score of at least 3, level 1 is chosen.
    /// </summary>
    private void AutoselectFtLevel()

    {
        m_LevelSwitch.SetActive(false);
        int sc = 0;
        if (Account.Instance.GetThunder(TigerManager.Instance.CurrentWorld))

        {
            m_LevelSwitch.SetActive(true);
        }
        else if (Account.Instance.GetWorldScore(TigerManager.Instance.CurrentWorld) >= 3.0f)

        {
            for (int i = 0; i < 5; i++)

            {
                sc = Account.Instance.GetLevelScore(TigerManager.Instance.CurrentWorld, i);
                if (sc >= 3 && sc < 6)

                {
                    m_LevelSwitch.SetActive(true);
                    if (!TigerManager.Instance.SwitchedLevel)

                    {
                        TigerManager.Instance.CurrentLevel = i;
                        Debug.Log("go to next");
                    }
                    Debug.Log("autoselect");
                    break;
                }
            }
        }
        else if (Account.Instance.GetWorldScore(TigerManager.Instance.CurrentWorld) < 3.0f)

        {
            for (int i = 0; i < 5; i++)

            {
                sc = Account.Instance.GetLevelScore(TigerManager.Instance.CurrentWorld, i);
                if (sc < 3)

                {
                    TigerManager.Instance.CurrentLevel = i;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Public trigger for ShowGearUp.
    /// </summary>
    public void ActivateGearUp()

    {
        m_ShowGearUp = true;
    }

    /// <summary>
    /// Outside free throws it banks the run's coins into Account and restores the lives and bombs
    /// counters, showing MAX at the caps of 100 and 20 and X at zero, with the gear-up sign when
    /// lives are zero. It also puts the coin, flying icons, coin HUD and spot stamp back to rest.
    /// In free throws it picks the level, shows stars and the level highscore, and hides lives and
    /// bombs. Both paths then reset the sign, gear, timers and bonus visuals.
    /// </summary>
    public void Reset()

    {
        if (TigerManager.Instance.CurrentMode != TigerManager.GameMode.FreeThrows)

        {
            FT_Leaderboard.SetActive(false);

            SetFreeThrowStars(false, false);

            Account.Instance.SetTotalCoins(CoinsNum);
            Account.Instance.SetBestCoins(CoinsNum);
            CoinsNum = 0;
            ComboHud.text = string.Empty + CoinsNum;
            Lives.SetActive(true);
            Bombs.SetActive(true);
            m_ExtraLife.SetActive(true);
            m_LevelNumText.text = string.Empty;
            m_LevelSwitch.SetActive(false);
            m_Score.text = string.Empty + CurrentScore;

            Lives.transform.position = m_LivesStartPos;
            Bombs.GetComponent<Dance>().ArcLength = 0;
            Lives.GetComponent<Dance>().ArcLength = 0;

            m_MaxLives.text = string.Empty;
            m_MaxBombs.text = string.Empty;

            if (TigerManager.Instance.Lives > 0)

            {
                LivesText.text = string.Empty + TigerManager.Instance.Lives;
                m_GearUpSign.transform.localScale = Vector3.zero;

                if (TigerManager.Instance.Lives == 100)

                {
                    m_MaxLives.text = "MAX";
                }
            }
            else

            {
                LivesText.text = "X";
                ActivateGearUp();
            }

            Bombs.transform.position = m_BombsStartPos;
            if (TigerManager.Instance.Bombs > 0)

            {
                BombsText.text = string.Empty + TigerManager.Instance.Bombs;

                if (TigerManager.Instance.Bombs == 20)

                {
                    m_MaxBombs.text = "MAX";
                }
            }
            else

            {
                BombsText.text = "X";
            }

            m_Rotation.eulerAngles = m_CoinFlipStartRot;
            m_CoinFlip.transform.rotation = m_Rotation;
            m_CoinFlip.transform.position = m_CoinFlipStartPos;
            m_CoinFlip.GetComponent<Renderer>().enabled = false;
            m_AddLife = false;
            m_AddBomb = false;

            m_ExtraLife.transform.position = m_ExtraLifeStartPos;
            m_ExtraBomb.transform.position = m_ExtraBombStartPos;
            m_ExtraLife.GetComponent<Renderer>().enabled = false;
            m_ExtraBomb.GetComponent<Renderer>().enabled = false;

            m_LifeAddTimer = 0.0f;

            m_ShowComboTimer = 0.0f;
            m_ShowCoinsHud = false;
            m_HideCoins = false;
            m_IsSpawning = false;
            m_FreeHighscore.SetActive(false);

            m_SpotTimer = 0f;
            NewSpot = false;
            m_SpotStamp.SetActive(false);
        }
        else if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows)

        {
            AutoselectFtLevel();
            SetFreeThrowStars(true, false);
            Lives.SetActive(false);
            Bombs.SetActive(false);
            m_ExtraLife.SetActive(false);
            // Levels are numbered five per world, starting at 1, so world 2, level index 3 shows
            // 14.
            int levelNumber = TigerManager.Instance.CurrentWorld * 5 + TigerManager.Instance.CurrentLevel + 1;
            var highscore = Account.Instance.GetLevelScore(TigerManager.Instance.CurrentWorld, TigerManager.Instance.CurrentLevel);
            m_FreeHighscore.SetActive(true);
            m_HighScoreText.text = string.Empty + highscore;
            m_GearUpSign.transform.localScale = Vector3.zero;
            // The leaderboard button appears only on level index 4 once its score reaches 6.
            FT_Leaderboard.SetActive(TigerManager.Instance.CurrentLevel == 4 && highscore >= 6);

            m_LevelNumText.color = TransitionManager.Instance.GetColor(TigerManager.Instance.CurrentWorld);
            m_LevelNumText.text = "Lvl";
            m_Score.text = string.Empty + levelNumber;
        }

        m_Gear.transform.position = m_GearStartPos;
        m_MainSign.transform.position = m_ScoreSignStartPos;

        m_MainSign.transform.localScale = Vector3.one;
        m_ScoreClone.text = m_Score.text;

        m_LerpTimer = 0.0f;

        m_Pitch = 0f;
        CurrentState = State.Idle;

        m_BonusIconsParent.transform.localScale = Vector3.zero;
        m_ComboHud.transform.localScale = Vector3.zero;

        m_BonusAid.SetActive(false);
    }

    /// <summary>
    /// Uses Unity Ads to play the "rewardedVideo" placement only when it is ready. Otherwise the
    /// tap does nothing. HandleShowResult receives the outcome.
    /// </summary>
    public void ShowRewardedAd()

    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only a finished ad grants the aid reward. Skipped or failed ads give nothing and leave the
    /// kit available.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GiveReward();
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }
    }

    /// <summary>
    /// Swaps the current aid kit for the Pro version under the main HUD. Unity's Destroy takes
    /// effect at the end of the frame, and the new kit starts active.
    /// </summary>
    public void ReplaceAidKit()

    {
        Debug.Log("replace aid");
        UnityEngine.Object.Destroy(m_BonusAid);
        m_BonusAid = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BonusAidPro")) as GameObject;
        if (m_BonusAid != null && m_MainHud != null)

        {
            m_BonusAid.transform.parent = m_MainHud.transform;
        }
    }
}
