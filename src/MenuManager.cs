/*
 * Drives a Unity game's main menu through a lazily created singleton. The class is not a
 * MonoBehaviour, so an outside caller must call Init once and then call Update every frame. Init
 * looks up scene objects by path, reads saved preferences from Account and lays out the menu.
 * After that, Update either polls taps through raycasts while CurrentAction is Idle, or advances
 * the one multi-frame animation that CurrentAction names. All animations share m_LerpTimer: each
 * climbs it through fixed thresholds, then resets it to 0 and returns to Idle, which is what lets
 * the next action start. ActivateMenu rebuilds the main screen for the current mode, pause state
 * and checkpoint, and the shuffle flags, checkpoint selection and pro lock decide what Restart and
 * Resume do.
 */
using UnityEngine;
using Soomla.Store;
using Soomla.Store.Example;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
public class MenuManager
{
    /// <summary>
    /// The multi-frame animation now running. Update dispatches on it every frame, and each
    /// non-Idle value keeps running until its own method sets Idle again. Values with no case in
    /// Update, such as GoToLevelSelect, make Update do nothing for that action.
    /// </summary>
    public enum MenuAction
    {
        Idle,
        GoToShop,
        ReturnFromShop,
        GoToStats,
        ReturnFromStats,
        GoToCheckpoints,
        ReturnFromCheckpoints,
        GoToLevelSelect,
        ReturnFromLevelSelect,
        SwitchCheckpoint,
        BringMenu,
        ModeSwitch,
        GoToRank,
        ReturnFromRank,
        BringProBanner,
    }
    /// <summary>
    /// The screen now showing. Update reads it only while CurrentAction is Idle, to choose which
    /// input handler to poll.
    /// </summary>
    public enum OpenMenu
    {
        Main,
        Shop,
        CoinShop,
        Stats,
        Credits,
        Sfx,
        Checkpoints,
        Options,
        Rank,
    }

    public struct Level
    {
        public tk2dTextMesh Score;
        public Renderer[] Stars;
    }

    /// <summary>
    /// Lock state read by Locked(). ProVersion unlocks every checkpoint, Locked allows only
    /// checkpoint 0, and WpLateLock allows checkpoints 0 and 1. CheckLocks only ever assigns
    /// ProVersion or Locked.
    /// </summary>
    public enum LockType
    {
        ProVersion,
        WpLateLock,
        Locked,
    }
   

    /// <summary>
    /// The checkpoint shown before the latest arrow press. SwitchCheckpoint compares it with
    /// SelectedCheckpoint to decide whether the sign slides forward or backward.
    /// </summary>
    int m_PreviousCheckpoint = -1;

    static MenuManager s_Instance;

    /// <summary>
    /// Creates the instance on first access. Every GameObject field starts null, so Init must run
    /// on the instance before any other member touches the scene.
    /// </summary>
    public static MenuManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new MenuManager();
            }
            return s_Instance;
        }
    }
    /// <summary>
    /// Shared progress value for every multi-frame animation here. Each animation walks it up from
    /// 0 in whole-number phases, relies on Mathf.Min clamping it exactly onto each phase end so the
    /// == checks fire, and resets it to 0 when done. A non-zero value left behind would make the
    /// next animation skip its first-frame setup.
    /// </summary>
    float m_LerpTimer;
    /// <summary>
    /// Rate of the black fade transitions: at 7 per second, each half of a fade lasts about 0.14
    /// seconds.
    /// </summary>
    float m_BlinkSpeed;

    Quaternion m_Quaternion;
    GameObject m_Shuffle;
    GameObject m_ExtraShuffle;
    GameObject m_Credits;
    GameObject m_Options;
    GameObject m_MusicOn;
    GameObject m_MusicOff;
    GameObject m_SfxOn;
    GameObject m_SfxOff;
    GameObject m_MenuBalls;
    GameObject m_ReviewButton;



    GameObject m_SfxCredits;
    GameObject m_ArrowNext;
    GameObject m_ArrowPrevious;
    GameObject m_Sign;
    GameObject m_SignClone;
    GameObject m_SkipTrack;
    GameObject m_TopScores;

    GameObject m_OptionsButton;
    GameObject m_BackButton;
    GameObject m_FreeStars;
    GameObject m_Stats;

    GameObject m_Menu;
    GameObject m_MainSign;
    GameObject m_ShuffleButtons;
    GameObject m_OptionsMain;
    GameObject m_MainHeadline;
    GameObject m_ModesButton;
    GameObject m_ShopButton;

    GameObject m_Main;
    GameObject m_SubMenu;
    GameObject m_PlayButton;
    GameObject m_RestartButton;

    public ParticleSystem HighscoreParticles;

    /// <summary>
    /// Input handlers set this to start an animation, and the animation sets it back to Idle when
    /// it finishes.
    /// </summary>
    public MenuAction CurrentAction;

    /// <summary>
    /// Local positions for the play button. The first is used when no resume is offered. The second
    /// sits 2 units to the right, leaving room for the restart button while a paused run can be
    /// resumed.
    /// </summary>
    Vector3 m_PlayPosition1;
    Vector3 m_PlayPosition2;
    /// <summary>
    /// The sign's rest position, plus the points 3 units to its left and right that the sign and
    /// its clone slide between during a checkpoint switch.
    /// </summary>
    Vector3 m_SignPos;
    Vector3 m_PrevPos;
    Vector3 m_NextPos;

    tk2dTextMesh m_Position;
    tk2dTextMesh m_LeaderboardBest;
    tk2dTextMesh m_StatsText;
    tk2dTextMesh m_TimeText;
    tk2dTextMesh m_Headline;
    tk2dTextMesh m_NewBest;
    tk2dTextMesh m_NumStars;
    tk2dTextMesh m_NumThunders;

    /// <summary>
    /// Index into StageManager.Instance.Stage for the checkpoint shown on the sign. Arrow presses
    /// clamp it to 0..10, and many methods index Stage with it, so it must stay below the stage
    /// count.
    /// </summary>
    public int SelectedCheckpoint;
    public int CheckpointPosition;

    public Material[] StarsMaterials;

    /// <summary>
    /// The saved shuffle preference split into two flags: pref 1 sets Shuffled, pref 2 sets both,
    /// pref 0 sets neither. In every assignment here, ExtraShuffled is true only together with
    /// Shuffled.
    /// </summary>
    public bool Shuffled;
    public bool ExtraShuffled;

    ParticleSystem[] m_ExtraParticles;

    /// <summary>
    /// Speed of the checkpoint sign slide. Every mouse release resets it to 3.5 and each arrow
    /// press adds 0.75, so holding a finger on an arrow makes each following switch faster.
    /// </summary>
    float m_SwitchSpeed;
    /// <summary>
    /// When true, tapping PLAY resumes the paused run instead of starting a new one.
    /// </summary>
    bool m_ResumeVisible;

    /// <summary>
    /// Set by a tap on the shuffle button, because that tap has already shuffled the stages. The
    /// next Restart consumes the flag and skips its own reshuffle once.
    /// </summary>
    bool m_ClickedShuffle = false;

    /// <summary>
    /// Number of stages whose FinishScore the best score has reached. The next arrow is offered
    /// while SelectedCheckpoint is below this count.
    /// </summary>
    public int CheckpointsAvailable;
    
    Renderer m_Shufflesymbol;
    tk2dTextMesh m_ShuffleText;
    tk2dTextMesh m_DudePosition;


    Renderer[] m_ExtraRenderers;
    tk2dTextMesh m_ExtraText;

    public tk2dTextMesh UnlockText;
    public tk2dTextMesh ProPrice;

    public OpenMenu CurrentMenu;
    public LockType Lock;
    /// <summary>
    /// The button grown whenever Locked() is true. Once BringProBanner finishes, this field refers
    /// to the same object as GetProButton, so later lock scaling and the pulse act on the pro
    /// banner.
    /// </summary>
    GameObject m_UnlockButton;
    public GameObject GetProButton;
    /// <summary>
    /// Requests the one-shot pulse run by ScaleLockButton. Restart sets it when it refuses to start
    /// because the selection is locked.
    /// </summary>
    bool m_ScaleProButton;

    /// <summary>
    /// Persisted "already seen" flags for the hint cursors. A cursor prefab is spawned only while
    /// its flag is false and the best score has reached that cursor's threshold.
    /// </summary>
    public bool StageMapSeen;
    bool m_StageArrowSeen;
    bool m_ModeSwitched;
    bool m_StatsSeen;

    public GameObject PopUp;
    /// <summary>
    /// Whether the rate button is used at all. Init decides this once, and BringMenu animates the
    /// button only when it is true.
    /// </summary>
    bool m_ReviewVisible;

    public GameObject LeaderboardIcon;
    /// <summary>
    /// State for the headline typewriter in SwitchMode: the full text, its length, the character
    /// index reached this frame and the index appended last.
    /// </summary>
    string m_ModeText;
    int m_TextLength;
    int m_Count;
    int m_PrevCount;

    /// <summary>
    /// Must run once the menu scene objects exist and before Update. GameObject.Find returns only
    /// active objects, so every reference is looked up first and submenus are switched off
    /// afterwards; reversing those two blocks would leave later lookups null. Setting
    /// GameManager.MenuDone at the end marks the menu as ready.
    /// </summary>
    public void Init()
    {
        //References
        m_Menu = GameObject.Find("/CONSTANTS/MENU");
        m_Main = GameObject.Find("/CONSTANTS/MENU/MAIN");
        m_PlayButton = GameObject.Find("/CONSTANTS/MENU/MAIN/PLAY");
        m_RestartButton = GameObject.Find("/CONSTANTS/MENU/MAIN/RESTART");
        m_ShuffleButtons = GameObject.Find("/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/");
        m_Shuffle = GameObject.Find("/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/SHUFFLE");
        m_ExtraShuffle = GameObject.Find("/CONSTANTS/MENU/MAIN/MAIN_SHUFFLE/EXTRA_SHUFFLE");
        m_UnlockButton = GameObject.Find("/CONSTANTS/MENU/MAIN/UNLOCK");
        GetProButton = GameObject.Find("/CONSTANTS/MENU/MAIN/ProBanner");
        ProPrice = GameObject.Find("/CONSTANTS/MENU/MAIN/ProBanner/Price").GetComponent<tk2dTextMesh>();
        UnlockText = GameObject.Find("/CONSTANTS/MENU/MAIN/UNLOCK/Text").GetComponent<tk2dTextMesh>();
        m_MainHeadline = GameObject.Find("/CONSTANTS/MENU/MAIN_HEADLINE");
        m_Headline = GameObject.Find("/CONSTANTS/MENU/MAIN_HEADLINE/HEADLINE").GetComponent<tk2dTextMesh>();
        m_NewBest = GameObject.Find("/CONSTANTS/MENU/MAIN_HEADLINE/NEW_BEST").GetComponent<tk2dTextMesh>();
        m_FreeStars = GameObject.Find("/CONSTANTS/MENU/MAIN/FREE_STARS");
        m_MainSign = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN");
        m_ArrowNext = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN/ARROW_NEXT");
        m_ArrowPrevious = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN/ARROW_PREVIOUS");
        m_Sign = GameObject.Find("/CONSTANTS/MENU/MAIN_SIGN/SIGN");
        m_OptionsMain = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS");
        m_Options = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS");
        m_OptionsButton = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OptionsButton");
        m_MusicOn = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/MusicOn");
        m_MusicOff = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/MusicOff");
        m_SfxOn = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/SoundButton/SfxOn");
        m_SfxOff = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/SoundButton/SfxOff");
        m_SkipTrack = GameObject.Find("/CONSTANTS/MENU/MAIN_OPTIONS/OPTIONS/MusicButton/SkipTrack");
        LeaderboardIcon = GameObject.Find("/CONSTANTS/MENU/MAIN_HEADLINE/LeaderboardIcon");
        m_DudePosition = GameObject.Find("/CONSTANTS/MENU/MAIN_HEADLINE/LeaderboardIcon/Position").GetComponent<tk2dTextMesh>();
        m_ModesButton = GameObject.Find("/CONSTANTS/MENU/MAIN_MODES");
        m_NumStars = GameObject.Find("/CONSTANTS/MENU/MAIN/FREE_STARS/NumStars").GetComponent<tk2dTextMesh>();
        m_NumThunders = GameObject.Find("/CONSTANTS/MENU/MAIN/FREE_STARS/NumThunders").GetComponent<tk2dTextMesh>();
        m_ShopButton = GameObject.Find("/CONSTANTS/MENU/MAIN_SHOP");
        m_SubMenu = GameObject.Find("/CONSTANTS/SUBMENU");
        m_Stats = GameObject.Find("/CONSTANTS/SUBMENU/STATS");
        m_StatsText = GameObject.Find("/CONSTANTS/SUBMENU/STATS/StatsText").GetComponent<tk2dTextMesh>();
        m_TimeText = GameObject.Find("/CONSTANTS/SUBMENU/STATS/Clock/Time").GetComponent<tk2dTextMesh>();
        m_Credits = GameObject.Find("/CONSTANTS/SUBMENU/CREDITS");
        m_SfxCredits = GameObject.Find("/CONSTANTS/SUBMENU/SFX_CREDITS");
        m_TopScores = GameObject.Find("/CONSTANTS/SUBMENU/TOP100");
        m_Position = GameObject.Find("/CONSTANTS/SUBMENU/TOP100/YourPosition").GetComponent<tk2dTextMesh>();
        m_LeaderboardBest = GameObject.Find("/CONSTANTS/SUBMENU/TOP100/YourBest").GetComponent<tk2dTextMesh>();
        m_MenuBalls = GameObject.Find("/CONSTANTS/MENU/MenuBalls");
        m_BackButton = GameObject.Find("/CONSTANTS/OTHER/BACKBUTTON");

        HighscoreParticles = GameObject.Find("/CONSTANTS/PARTICLES/HighscoreParticles").GetComponent<ParticleSystem>();
        m_SwitchSpeed = 3.5f;
        m_BlinkSpeed = 7f;

        m_ReviewButton = GameObject.Find("/CONSTANTS/MENU/REVIEW_BUTTON");
        // The rate button is hidden for good when the player has already rated, has a best below
        // 15, or PermanentLives() returns 20.
        if (Account.Instance.HasReviewed() == 1 || Account.Instance.Highscore < 15 || Account.Instance.PermanentLives() == 20)
        {
            m_ReviewButton.SetActive(false);
            m_ReviewVisible = false;
        }
        else
        {
            m_ReviewVisible = true;
        }

        //Close Menus
        m_TopScores.SetActive(false);
        m_Stats.SetActive(false);
        m_Credits.SetActive(false);
        m_SfxCredits.SetActive(false);
        m_SkipTrack.SetActive(false);
        m_BackButton.SetActive(false);
        // CloseOptions(true) also sets CurrentMenu to Main, so the menu starts on its main screen.
        CloseOptions(true);
        m_NewBest.text = string.Empty;
        // The unlock, pro banner and restart buttons are hidden with zero scale instead of being
        // deactivated, so animations can later grow them back by lerping the scale.
        m_UnlockButton.transform.localScale = Vector3.zero;
        GetProButton.transform.localScale = Vector3.zero;

        m_RestartButton.transform.localScale = Vector3.zero;
        m_FreeStars.SetActive(false);
        // Index order is 0 empty, 1 half, 2 full star, and users of StarsMaterials depend on it.
        StarsMaterials = new Material[3];
        StarsMaterials[0] = Resources.Load("Materials/StarEmpty") as Material;
        StarsMaterials[1] = Resources.Load("Materials/StarHalf") as Material;
        StarsMaterials[2] = Resources.Load("Materials/StarFull") as Material;
        m_ExtraParticles = m_ExtraShuffle.GetComponentsInChildren<ParticleSystem>();
        m_Shufflesymbol = m_Shuffle.GetComponentInChildren<Renderer>();
        m_ShuffleText = m_Shuffle.GetComponentInChildren<tk2dTextMesh>();
        m_ExtraRenderers = m_ExtraShuffle.GetComponentsInChildren<Renderer>();
        m_ExtraText = m_ExtraShuffle.GetComponent<tk2dTextMesh>();
        // Pref 2 means extra shuffle, which also implies plain shuffle, so Shuffled is forced on
        // just below.
        Shuffled = Account.Instance.GetShufflePref() == 1;
        ExtraShuffled = Account.Instance.GetShufflePref() == 2;
        if (ExtraShuffled)
        {
            Shuffled = true;
        }
        SetShuffleButtons();
        m_Headline.text = "Best : " + Account.Instance.Highscore;
        m_Headline.Commit();
        m_ArrowPrevious.transform.localScale = Vector3.zero;
        // Counts reached checkpoints by adding to the field's current value, which is 0 on a new
        // instance. Example: a best of 60 against FinishScores of 50 and 100 gives 1.
        for (int i = 0; i < StageManager.Instance.Stage.Length; ++i)
        {
            if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].FinishScore)
            {
                CheckpointsAvailable++;
            }
        }
        // With no checkpoint reached there is nowhere to step, so the next arrow is hidden. The
        // previous arrow was already hidden above, because SelectedCheckpoint starts at 0.
        if (CheckpointsAvailable == 0)
        {
            m_ArrowNext.transform.localScale = Vector3.zero;
        }
        SetMenuPositions();
        SetSoundOptions();
        // A copy of the sign, parented beside it and kept inactive until the first checkpoint
        // switch. During a switch it plays the incoming sign while the real one leaves.
        m_SignClone = Object.Instantiate(m_Sign);
        m_SignClone.transform.parent = m_Sign.transform.parent;
        m_SignClone.SetActive(false);

        CheckLocks();

        StageMapSeen = Account.Instance.HasSeenStageMap() == 1;
        m_StageArrowSeen = Account.Instance.HasSeenStageArrow() == 1;
        m_ModeSwitched = Account.Instance.HasSwitchedMode() == 1;
        m_StatsSeen = Account.Instance.HasSeenStats() == 1;
        PopUp = new GameObject();
        PopUp.AddComponent<PopUpHandler>();

        // Hint cursors appear once their score threshold is met and until their seen flag is
        // stored: stage map at 10, options at 50, stage arrow at 25, mode switch at 3. Several can
        // spawn together.
        if (Account.Instance.Highscore >= 10 && !StageMapSeen)
        {
            GameObject MapCursor = Object.Instantiate(Resources.Load("Prefabs/MapCursor")) as GameObject;
        }
        if (Account.Instance.Highscore >= 50 && !m_StatsSeen)
        {
            GameObject OptionsCursor = Object.Instantiate(Resources.Load("Prefabs/OptionsCursor")) as GameObject;
        }
        if (Account.Instance.Highscore >= 25 && !m_StageArrowSeen)
        {
            GameObject ArrowCursor = Object.Instantiate(Resources.Load("Prefabs/ArrowCursor")) as GameObject;
        }
        if (Account.Instance.Highscore >= 3 && !m_ModeSwitched)
        {
            GameObject ModeCursor = Object.Instantiate(Resources.Load("Prefabs/ModeCursor")) as GameObject;
        }
        GameManager.MenuDone = true;
    }

    /// <summary>
    /// Without pro the lock is Locked, so Locked() blocks every checkpoint except 0. With pro both
    /// lock buttons are deactivated, so later scale changes never show them.
    /// </summary>
    public void CheckLocks()
    {
        Lock = Account.Instance.HasPro() == 1 ? LockType.ProVersion : LockType.Locked;
        if (Lock == LockType.ProVersion)
        {
            m_UnlockButton.SetActive(false);
            GetProButton.SetActive(false);
        }
    }

    /// <summary>
    /// True when the selected checkpoint may not be started; free throws and pro never lock.
    /// Example: without pro, selecting checkpoint 2 returns true, and Restart then pulses the
    /// unlock button instead of starting.
    /// </summary>
    public bool Locked()
    {
        
        if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows || Lock == LockType.ProVersion)
        {
            return false;
        }
        if (Lock == LockType.Locked)
        {
            return SelectedCheckpoint != 0;
        }
        if (Lock == LockType.WpLateLock)
        {
            return SelectedCheckpoint > 1;
        }
        return false;
    }

    /// <summary>
    /// Places the menu groups at ButtonPositions entries, then derives the play button, sign slide
    /// and back button positions from them. This must run before anything reads m_SignPos,
    /// m_PrevPos or m_NextPos.
    /// </summary>
    public void SetMenuPositions()
    {
        m_Main.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuMain);
        m_MainHeadline.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuHeadline);
        m_MainSign.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuSign);
        m_OptionsMain.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuOptions);
        m_ModesButton.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuModes);
        m_ShopButton.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuShop);
        m_SubMenu.transform.position = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.SubMenu);

        m_PlayPosition1 = new Vector3(-21, 0.5f, 0);
        m_PlayPosition2 = new Vector3(-19, 0.5f, 0);
        if (TigerManager.Instance.Paused)
        {
            m_PlayButton.transform.localPosition = m_PlayPosition2;
        }
        else
        {
            m_PlayButton.transform.localPosition = m_PlayPosition1;
        }
        m_SignPos = m_Sign.transform.position;
        m_PrevPos = new Vector3(m_SignPos.x - 3, m_SignPos.y, m_SignPos.z);
        m_NextPos = new Vector3(m_SignPos.x + 3, m_SignPos.y, m_SignPos.z);
        // The back button sits 0.2 to the right of and 0.5 above the options button's world
        // position.
        m_BackButton.transform.position = new Vector3(m_OptionsButton.transform.position.x + 0.2f, m_OptionsButton.transform.position.y + 0.5f, 0.0f);
        // The rank texts get a local y of -4.8 minus the submenu's y, which cancels the submenu's
        // vertical placement. Example: a submenu y of 1.2 gives -6.0.
        float subMenuY = GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.SubMenu).y;

        m_Position.transform.localPosition = new Vector3(m_Position.transform.localPosition.x, -4.8f - subMenuY, m_Position.transform.localPosition.z);
        m_LeaderboardBest.transform.localPosition = new Vector3(m_LeaderboardBest.transform.localPosition.x, -4.8f - subMenuY, m_LeaderboardBest.transform.localPosition.z);

    }

    /// <summary>
    /// Applies the saved sound settings to the effects volume and to the on/off toggles. Values
    /// other than 0 and 1 leave both unchanged. For music only the toggle is set here, not a
    /// volume.
    /// </summary>
    void SetSoundOptions()
    {
        switch (Account.Instance.SoundOff())
        {
            case 0:
                AudioManager.Instance.SfxVolume = 1;
                m_SfxOff.SetActive(false);
                m_SfxOn.SetActive(true);
                break;
            case 1:
                AudioManager.Instance.SfxVolume = 0;
                m_SfxOff.SetActive(true);
                m_SfxOn.SetActive(false);
                break;
        }
        switch (Account.Instance.MusicOff())
        {
            case 0:
                m_MusicOff.SetActive(false);
                m_MusicOn.SetActive(true);
                break;
            case 1:
                m_MusicOff.SetActive(true);
                m_MusicOn.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Rebuilds the shuffle and extra-shuffle buttons from Shuffled, ExtraShuffled, the pause state
    /// and the selected checkpoint: their colours, placement and visibility. It reparents the group
    /// under m_Main and resets its scale to one, so a caller that needs the group hidden must scale
    /// it down afterwards, as BringMenu does.
    /// </summary>
    public void SetShuffleButtons()
    {
        m_ShuffleButtons.transform.parent = m_Main.transform;
        m_ShuffleButtons.transform.localPosition = Vector3.zero;
        m_ShuffleButtons.transform.localScale = Vector3.one;
        if (Shuffled)
        {
            m_Shufflesymbol.material.color = Color.green;
            m_ShuffleText.color = Color.yellow;
            m_ShuffleText.color2 = new Color(1.0f, 0.75f, 0.0f);
        }
        else
        {
            m_Shufflesymbol.material.color = Color.white;
            m_ShuffleText.color = new Color(1, 1, 1, 0.6f);
            m_ShuffleText.color2 = new Color(1.0f, 0.75f, 0.0f);
        }

        if (ExtraShuffled)
        {
            // The second renderer found under the extra button is hidden while extra shuffle is
            // on. Which part that is depends on the prefab's child order.
            m_ExtraRenderers[1].enabled = false;
            m_ExtraText.color = Color.red;
            m_ExtraText.color2 = Color.yellow;
        }
        else
        {
            m_ExtraRenderers[1].enabled = true;
            m_ExtraText.color = new Color(0.6f, 0.6f, 0.6f);
            m_ExtraText.color2 = m_ExtraText.color;
        }

        // Paused layout: the shuffle button is placed relative to the options button and stands
        // upright. The extra button appears only as an X marker beside it when active, with its
        // collider off so it cannot be tapped.
        if (TigerManager.Instance.Paused)
        {
            m_Shuffle.transform.localPosition = new Vector3(m_OptionsButton.transform.position.x, m_OptionsButton.transform.position.y - m_Main.transform.localPosition.y - 2f, m_OptionsButton.transform.position.z);
            m_Quaternion.eulerAngles = new Vector3(0, 0, 0);
            m_Shuffle.transform.rotation = m_Quaternion;
            if (ExtraShuffled)
            {
                m_ExtraShuffle.transform.localPosition = new Vector3(m_Shuffle.transform.localPosition.x + 1f, m_Shuffle.transform.localPosition.y - 0.7f, 0);
                m_ExtraShuffle.transform.localScale = new Vector3(2.2f, 2.2f, 1f);
                m_ExtraShuffle.GetComponent<tk2dTextMesh>().text = "X";
                m_ExtraShuffle.GetComponent<Collider>().enabled = false;
            }
            else
            {
                m_ExtraShuffle.transform.localScale = Vector3.zero;
            }
        }
        else
        {
            // Unpaused layout: the shuffle button is tilted 30 degrees. The extra button keeps its
            // label and can be tapped only while extra shuffle is off, so a second tap cannot
            // rerun its setup.
            m_Shuffle.transform.localPosition = new Vector3(-18.3f, 1.9f, 0);
            m_Quaternion.eulerAngles = new Vector3(0, 0, 30);
            m_Shuffle.transform.rotation = m_Quaternion;
            m_ExtraShuffle.GetComponent<tk2dTextMesh>().text = "eXtra";

            if (ExtraShuffled)
            {
                m_ExtraShuffle.transform.localPosition = new Vector3(-19.8f, 2.5f, 0);
                m_ExtraShuffle.transform.localScale = new Vector3(2.5f, 2.5f, 1f);
                m_ExtraShuffle.GetComponent<Collider>().enabled = false;
            }
            else
            {
                m_ExtraShuffle.GetComponent<Collider>().enabled = true;
                m_ExtraShuffle.transform.localPosition = new Vector3(-21, 3f, 0);
                m_ExtraShuffle.transform.localScale = new Vector3(2.3f, 2.3f, 1);
            }
        }
        // Checkpoints past index 3 show both buttons. Earlier ones need the best to reach the
        // stage's StartScore plus 15 for shuffle, and its FinishScore for extra. Example: with
        // StartScore 20 and FinishScore 50, a best of 40 shows shuffle only.
        if (SelectedCheckpoint > 3)
        {
            m_Shuffle.SetActive(true);
            m_ExtraShuffle.SetActive(true);
        }
        else
        {
            m_Shuffle.SetActive(Account.Instance.Highscore >= StageManager.Instance.Stage[SelectedCheckpoint].StartScore + 15);
            m_ExtraShuffle.SetActive(Account.Instance.Highscore >= StageManager.Instance.Stage[SelectedCheckpoint].FinishScore);
        }
    }

    /// <summary>
    /// true offers a resume: the restart button grows to 3.4 and play moves to its shifted spot.
    /// false hides restart and puts play back. m_ResumeVisible then decides what a PLAY tap does.
    /// </summary>
    public void SetResumeButton(bool yes)
    {
        if (yes)
        {
            m_RestartButton.transform.localScale = new Vector3(3.4f, 3.4f, 1f);
            m_PlayButton.transform.localPosition = m_PlayPosition2;
            m_ResumeVisible = true;
        }
        else
        {
            m_RestartButton.transform.localScale = Vector3.zero;
            m_PlayButton.transform.localPosition = m_PlayPosition1;
            m_ResumeVisible = false;
        }
    }

    /// <summary>
    /// Fills the rank screen and the number beside the leaderboard icon. A position of 0 or below,
    /// or a best under 10, shows a dash and clears the icon number.
    /// </summary>
    public void SetRank(int position)
    {

        m_LeaderboardBest.text = "Your Best : " + Account.Instance.Highscore;
        if (position <= 0 || Account.Instance.Highscore < 10)
        {
            m_Position.text = "Your Position : -";
            m_DudePosition.text = string.Empty;
        }
        else
        {
            m_Position.text = "Your Position : " + position;
            m_DudePosition.text = string.Empty + position;
        }

    }

    /// <summary>
    /// Per-frame entry point, called from outside the class. The mouse-release reset of
    /// m_SwitchSpeed comes first, so a release ends the arrow speed-up in the same frame. While
    /// Idle the open menu picks the input handler; otherwise the running action advances one frame.
    /// The lock pulse runs after either, independent of the action.
    /// </summary>
    public void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            m_SwitchSpeed = 3.5f;
        }
        switch (CurrentAction)
        {
            case MenuAction.Idle:
                switch (CurrentMenu)
                {
                    case OpenMenu.Main:
                        CheckMouse();
                        break;
                    // Options polls both handlers on the same click: CheckMouse matches
                    // main-screen buttons and CheckOptions matches the toggles, closing the panel
                    // when the click hits nothing.
                    case OpenMenu.Options:
                        CheckMouse();
                        CheckOptions();
                        break;
                    case OpenMenu.CoinShop:
                    case OpenMenu.Shop:
                    case OpenMenu.Stats:
                    case OpenMenu.Credits:
                    case OpenMenu.Sfx:
                    case OpenMenu.Checkpoints:
                        CheckBackButton();
                        break;
                    // Rank polls both handlers, so each tap is matched against the main-menu names
                    // and the back-screen names.
                    case OpenMenu.Rank:
                        CheckMouse();
                        CheckBackButton();
                        break;
                }
                break;
            case MenuAction.GoToShop:
                GoToShop();
                break;
            case MenuAction.ReturnFromShop:
                ReturnFromShop();
                break;
            case MenuAction.GoToStats:
                GoToStats();
                break;
            case MenuAction.ReturnFromStats:
                ReturnFromStats();
                break;
            case MenuAction.GoToCheckpoints:
                GoToCheckpoints();
                break;
            case MenuAction.ReturnFromCheckpoints:
                ReturnFromCheckpoints();
                break;
            case MenuAction.SwitchCheckpoint:
                SwitchCheckpoint();
                break;
            case MenuAction.BringMenu:
                BringMenu();
                break;
            case MenuAction.ModeSwitch:
                SwitchMode();
                break;
            case MenuAction.GoToRank:
                GoToRank();
                break;
            case MenuAction.ReturnFromRank:
                ReturnFromRank();
                break;
            case MenuAction.BringProBanner:
                BringProBanner();
                break;
        }
        if (m_ScaleProButton)
        {
            ScaleLockButton();
        }

    }

    /// <summary>
    /// One pulse of the unlock button: its scale grows from 1 to 1.05 over a quarter second, then
    /// shrinks back. It shares m_LerpTimer with the action animations and depends on CurrentAction
    /// staying Idle while it runs. Restart sets the flag and is reached from CheckMouse, which
    /// Update calls only while Idle.
    /// </summary>
    void ScaleLockButton()
    {
        if (m_LerpTimer < 1f)
        {

            m_LerpTimer = Mathf.Min(1f, m_LerpTimer + Time.deltaTime * 4.0f);
            m_UnlockButton.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(1.05f, 1.05f, 1f), m_LerpTimer);
        }
        // Jumping from exactly 1 to 1.1 separates the two halves, so the shrink starts a tenth of
        // the way in. Reaching exactly 2 ends the pulse and resets the timer.
        if (m_LerpTimer == 1f)
        {
            m_LerpTimer = 1.1f;
        }
        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2f, m_LerpTimer + Time.deltaTime * 4.0f);
            m_UnlockButton.transform.localScale = Vector3.Lerp(new Vector3(1.05f, 1.05f, 1f), Vector3.one, m_LerpTimer - 1f);
        }
        if (m_LerpTimer == 2)
        {
            m_LerpTimer = 0f;
            m_ScaleProButton = false;
        }

    }

    /// <summary>
    /// Swaps the unlock button for the pro banner over half a second, at rate 2. On the first frame
    /// it initialises the Soomla store with StoreItems unless the store is already initialised. At
    /// the end m_UnlockButton is pointed at the banner.
    /// </summary>
    void BringProBanner()
    {
        if (m_LerpTimer == 0f && !Soomla.Store.SoomlaStore.Initialized)
        {
            SoomlaStore.Initialize(new StoreItems());
        }
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * 2.0f);
            m_UnlockButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_LerpTimer);
            GetProButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer);
        }
        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 0;
            CurrentAction = MenuAction.Idle;
            m_UnlockButton = GetProButton;
        }
    }

    /// <summary>
    /// Toggles between high-score and free-throw modes, then types the new headline letter by
    /// letter over a third of a second. The first frame switches mode, which rebuilds the menu
    /// through ActivateMenu, and empties the headline.
    /// </summary>
    void SwitchMode()
    {
        if (m_LerpTimer == 0.0f)
        {
            AudioManager.Instance.Play(AudioManager.GameAudio.Switch, 0.0f);
            TigerManager.GameMode currentMode = TigerManager.Instance.CurrentMode;
            if (currentMode != TigerManager.GameMode.FreeThrows)
            {
                SetFreeThrowsMode();
            }
            else
            {
                SetHighscoreMode();
            }
            m_TextLength = m_ModeText.Length;
            m_Headline.text = string.Empty;
            m_Count = 0;
            m_PrevCount = -1;
        }
        if (m_LerpTimer < 1f)
        {
            m_LerpTimer = Mathf.Min(1f, m_LerpTimer + Time.deltaTime * 3f);
            // Maps progress to a character index. Example: "Free Throws" has 11 characters; at
            // progress 0.5 the index is (int)(0.5*10)=5, so 'T' is appended. A frame that jumps
            // several indices skips the ones in between, which is why the end writes the whole
            // text.
            m_Count = (int)(m_LerpTimer * (m_TextLength - 1));
            if (m_Count != m_PrevCount)
            {
                m_Headline.text = string.Empty + m_Headline.text + m_ModeText[m_Count];
            }
            m_PrevCount = m_Count;
        }
        if (m_LerpTimer == 1f)
        {
            m_Headline.text = m_ModeText;
            AudioManager.Instance.StopCoinCount();
            m_LerpTimer = 0f;
            CurrentAction = MenuAction.Idle;
        }
    }

    /// <summary>
    /// Animates the menu in after a run, in four phases of m_LerpTimer: headline 0–1; shuffle, sign
    /// and options 1–2; modes, shop and balls 2–3; then a coin count-up 3–4. The exact values 1, 2
    /// and 3 each trigger a one-frame step and nudge the timer by 0.01, so that step fires once.
    /// </summary>
    void BringMenu()
    {
        // First frame: ActivateMenu(true) rebuilds the menu and flushes the run stats. Then every
        // group is hidden or parked at x -21.5 while the whole menu is offset to x 21.5, so the
        // phases can grow or slide each group in.
        if (m_LerpTimer == 0.0f)
        {
            ActivateMenu(true);
            // The coin label starts at Money minus this run's coins, which is where the count-up
            // begins.
            m_ShopButton.GetComponentInChildren<tk2dTextMesh>().text = string.Empty + (Account.Instance.Money - HUDManager.Instance.CoinsNum);
            m_Menu.transform.localPosition = new Vector3(21.5f, 0, 0);
            m_PlayButton.transform.localScale = new Vector3(3.3f, 3.3f, 1f);
            m_ShuffleButtons.transform.localScale = Vector3.zero;
            m_OptionsMain.transform.localScale = Vector3.zero;
            m_MainHeadline.transform.localScale = Vector3.zero;
            m_MainSign.transform.localScale = Vector3.zero;
            m_ModesButton.transform.localPosition = new Vector3(-21.5f, 0, 0);
            m_ShopButton.transform.localPosition = new Vector3(-21.5f, 0, 0);
            m_MenuBalls.transform.localPosition = new Vector3(-21.5f, 0, 0);
            // A new best counts only when this run's score beats the high score from before the
            // run. It then posts to the leaderboards and checks the 500-point achievement.
            if (HUDManager.Instance.CurrentScore > TigerManager.Instance.PreviousHighscore)
            {
                m_NewBest.text = "NEW!";
                HighscoreParticles.transform.position = new Vector3(0.5f, 1.5f, -10);
                AudioManager.Instance.Play(AudioManager.GameAudio.Fireworks, 1f);
                HighscoreParticles.Play();
                Account.Instance.AddHighScoreToLeaderboard();
                GooglePlayManager.Instance.PostScore();
                if (Account.Instance.Highscore >= 500)
                {
                    GooglePlayManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_THE_KILLER_FROG");
                }
            }
            if (m_ReviewVisible)
            {
                m_ReviewButton.transform.localScale = Vector3.zero;
            }
        }
        if (m_LerpTimer < 1.0f)
        {
            // At 3.5 per second, each of the first two phases takes about 0.29 seconds.
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + 3.5f * Time.deltaTime);
            m_MainHeadline.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer);
            m_MainHeadline.transform.localPosition = Vector3.Lerp(new Vector3(-21f, 4f, 0), GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuHeadline), m_LerpTimer);
        }
        if (m_LerpTimer == 1.0f)
        {
            AudioManager.Instance.PlayBasketPop(1.2f);
            m_LerpTimer = 1.01f;
        }
        if (m_LerpTimer > 1.0f && m_LerpTimer < 2.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * 3.5f);
            m_ShuffleButtons.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer - 1f);
            m_ShuffleButtons.transform.localPosition = Vector3.Lerp(new Vector3(-21f, 2f, 0), Vector3.zero, m_LerpTimer - 1f);
            m_MainSign.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer - 1f);
            m_MainSign.transform.localPosition = Vector3.Lerp(new Vector3(-21f, 8f, 0f), GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuSign), m_LerpTimer - 1f);
            m_OptionsMain.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer - 1f);
            m_OptionsMain.transform.localPosition = Vector3.Lerp(new Vector3(-21f, 8f, 0f), GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuOptions), m_LerpTimer - 1f);
        }
        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 2.01f;
            AudioManager.Instance.PlayBasketPop(1.3f);
        }
        if (m_LerpTimer > 2.0f && m_LerpTimer < 3.0f)
        {
            m_LerpTimer = Mathf.Min(3f, m_LerpTimer + Time.deltaTime * 1.5f);
            m_ModesButton.transform.localPosition = Vector3.Lerp(new Vector3(-21.5f, 0, 0), GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuModes), m_LerpTimer - 2f);
            m_ShopButton.transform.localPosition = Vector3.Lerp(new Vector3(-21.5f, 0, 0), GameManager.ButtonPosition.GetPosition(ButtonPositions.Type.MenuShop), m_LerpTimer - 2);
            m_MenuBalls.transform.localPosition = Vector3.Lerp(new Vector3(-21.5f, 0, 0), Vector3.zero, m_LerpTimer - 2);
        }
        // Phase change at 3: the menu snaps back to its origin and the camera switches at once.
        // The coin sound's pitch rises with the coin count, e.g. 150 coins give 1.2 + 1.5 = 2.7,
        // capped at 5.2 from 400 coins up.
        if (m_LerpTimer == 3.0f)
        {
            HighscoreParticles.transform.position = new Vector3(-21f, HighscoreParticles.transform.position.y, HighscoreParticles.transform.position.z);
            m_Menu.transform.localPosition = Vector3.zero;
            CameraManager.Instance.QuickSwitch();
            TigerManager.Instance.Ball.transform.position = Vector3.zero;
            m_LerpTimer = 3.01f;
            AudioManager.Instance.Play(AudioManager.GameAudio.CoinsGoUp, 1.2f + Mathf.Min(4f, HUDManager.Instance.CoinsNum * 0.01f));
        }
        if (m_LerpTimer > 3.0f && m_LerpTimer < 4.0f)
        {
            // The speed factor is at least 1; for any coin count of 1 or more it is exactly 1, so
            // the count takes about a second. Example: Money 1000 with 200 coins this run shows
            // 800 + (int)(0.5*200) = 900 halfway through.
            m_LerpTimer = Mathf.Min(4f, m_LerpTimer + Time.deltaTime * Mathf.Max(1f, (1f / HUDManager.Instance.CoinsNum)));
            m_ShopButton.GetComponentInChildren<tk2dTextMesh>().text = string.Empty + (Account.Instance.Money - HUDManager.Instance.CoinsNum + (int)((m_LerpTimer - 3) * HUDManager.Instance.CoinsNum));
            if (m_ReviewVisible)
            {
                // Multiplying by 3 makes the rate button reach full size a third of the way into
                // the count-up; Vector3.Lerp clamps the rest of the range.
                m_ReviewButton.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2.2f, 2.2f, 1f), (m_LerpTimer - 3.0f) * 3f);
            }
        }
        // At 4 the label switches to the comma-formatted total, and the stage-map and arrow hint
        // cursors are checked again against the possibly higher best.
        if (m_LerpTimer == 4.0f)
        {
            SetupCoinsText();
            AudioManager.Instance.StopCoinCount();
            AudioManager.Instance.Play(AudioManager.GameAudio.CoinsStop, 0.0f);
            m_LerpTimer = 0f;
            CurrentAction = MenuAction.Idle;
            if (Account.Instance.Highscore >= 10 && !StageMapSeen)
            {
                GameObject MapCursor = Object.Instantiate(Resources.Load("Prefabs/MapCursor")) as GameObject;
            }
            if (Account.Instance.Highscore >= 25 && !m_StageArrowSeen)
            {
                GameObject ArrowCursor = Object.Instantiate(Resources.Load("Prefabs/ArrowCursor")) as GameObject;
            }
        }
    }

    /// <summary>
    /// Shows or hides the rate button and records the choice, so BringMenu's animation follows it.
    /// </summary>
    public void ShowReviewButton(bool yes)
    {
        m_ReviewButton.SetActive(yes);
        m_ReviewVisible = yes;
    }
    /// <summary>
    /// Inserts a comma every three digits, counting from the right. Example: 1234567 has length 7,
    /// so commas go in at index 4 and then 1, giving 1,234,567. Numbers of three digits or fewer
    /// are unchanged.
    /// </summary>
    void SetupCoinsText()
    {
        string money = Account.Instance.Money.ToString();
        for (int i = money.Length - 3; i > 0; i -= 3)
        {
            money = money.Insert(i, ",");
        }
        tk2dTextMesh shopText = m_ShopButton.GetComponentInChildren<tk2dTextMesh>();
        shopText.text = string.Empty + money;
    }

    /// <summary>
    /// false only hides the menu root. true reports this run's counters to Account and the
    /// achievements and then zeroes them, so a repeated call reports nothing twice. It then saves
    /// and lays out the main screen for the current mode, pause state and checkpoint.
    /// </summary>
    public void ActivateMenu(bool activate)
    {
        if (!activate)
        {
            m_Menu.SetActive(false);
            return;
        }
        Account.Instance.SetShots(TigerManager.Instance.ShotsThrown);
        Account.Instance.SetShotsMissed(TigerManager.Instance.ShotsMissed);

        GooglePlayManager.Instance.IncrementAchievement("ACHIEVEMENT_ID_SHOTS_TAKEN", TigerManager.Instance.ShotsThrown);
        GooglePlayManager.Instance.IncrementAchievement("ACHIEVEMENT_ID_HEARTS_COLLECTED", HUDManager.Instance.HeartsCollected);
        GooglePlayManager.Instance.IncrementAchievement("ACHIEVEMENT_ID_BOMBS_USED", HUDManager.Instance.BombsThrown);
        GooglePlayManager.Instance.IncrementAchievement("ACHIEVEMENT_ID_BOMBS_COLLECTED", HUDManager.Instance.BombsCollected);
        GooglePlayManager.Instance.IncrementAchievement("ACHIEVEMENT_ID_COIN_FLIPS", HUDManager.Instance.CoinflipsWon);
        if (HUDManager.Instance.HeartsCollected > 0)
        {
            GooglePlayManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_HEART_COLLECTOR");
        }

        TigerManager.Instance.ShotsThrown = 0;
        TigerManager.Instance.ShotsMissed = 0;
        HUDManager.Instance.HeartsCollected = 0;
        HUDManager.Instance.BombsThrown = 0;
        HUDManager.Instance.BombsCollected = 0;
        HUDManager.Instance.CoinflipsWon = 0;

        Account.Instance.SetTimePlayed();
        Account.Instance.Save();
        ActivateBackButton(false);
        CurrentMenu = OpenMenu.Main;
        m_Menu.SetActive(true);
        // Free throws: the star totals are shown, the shuffle controls are hidden and no resume is
        // offered.
        TigerManager.GameMode currentMode = TigerManager.Instance.CurrentMode;
        if (currentMode == TigerManager.GameMode.FreeThrows)
        {
            SetFreeThrowStars(true);
            m_ShuffleButtons.transform.localScale = Vector3.zero;
            SetResumeButton(false);
        }
        else
        {
            // High-score mode: reached checkpoints are recounted and the shop label is set;
            // BringMenu later replaces that label with the coin count.
            tk2dTextMesh shopText = m_ShopButton.GetComponentInChildren<tk2dTextMesh>();
            shopText.text = "Gear Up";
            m_NewBest.text = string.Empty;
            CheckpointsAvailable = 0;
            for (int i = 0; i < StageManager.Instance.Stage.Length; ++i)
            {
                if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].FinishScore)
                {
                    CheckpointsAvailable++;
                }
            }
            SetFreeThrowStars(false);
            SetShuffleButtons();
            m_ShuffleButtons.transform.localScale = Vector3.one;
            // Paused and coming from the game, not the stage map: the selection jumps to the
            // resumable stage (the current stage with pro, checkpoint 0 without), and the sign
            // shows the live score.
            if (TigerManager.Instance.Paused && !StageManager.Instance.ClickedOnCover)
            {
                m_Sign.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                if (Lock == LockType.ProVersion)
                {
                    SelectedCheckpoint = TigerManager.Instance.CurrentStage;
                }
                else { SelectedCheckpoint = 0; }
                SetShuffleButtons();
                SetResumeButton(true);
            }
            else if (TigerManager.Instance.Paused && StageManager.Instance.ClickedOnCover)
            {
                // Paused after visiting the stage map: resume is offered only when the selection
                // is the resumable one (the current stage with pro, 0 without). Otherwise the sign
                // shows the selected stage's StartScore.
                if (SelectedCheckpoint == TigerManager.Instance.CurrentStage && (Lock == LockType.ProVersion || SelectedCheckpoint != 0))
                {
                    if (Lock == LockType.ProVersion)
                    {
                        m_Sign.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                        SetResumeButton(true);
                    }
                    else
                    {
                        m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                        SetResumeButton(false);
                    }
                }
                else if (SelectedCheckpoint == 0)
                {
                    if (Lock == LockType.ProVersion)
                    {
                        m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                        SetResumeButton(false);
                    }
                    else
                    {
                        m_Sign.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                        SetResumeButton(true);
                    }
                }
                else
                {
                    m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                    SetResumeButton(false);
                }
            }
            else
            {
                // Not paused, so this is a fresh start: the headline shows the best and the sign
                // shows the selected stage's StartScore.
                m_Headline.text = "Best : " + Account.Instance.Highscore;
                m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                SetResumeButton(false);
            }
            // The flag is consumed here, so the next menu entry is treated as coming from the
            // game.
            StageManager.Instance.ClickedOnCover = false;
            // The next arrow shows while more checkpoints are reached than the selected index; the
            // previous arrow shows above 0. Example: CheckpointsAvailable 2 with selection 2 hides
            // next and shows previous.
            m_ArrowNext.transform.localScale = CheckpointsAvailable > SelectedCheckpoint ? new Vector3(2, 2, 1) : Vector3.zero;
            m_ArrowPrevious.transform.localScale = SelectedCheckpoint > 0 ? new Vector3(2, 2, 1) : Vector3.zero;
        }
        // Unlock button visibility follows Locked(). In free throws Locked() is false, so the
        // button is hidden.
        if (Locked())
        {
            m_UnlockButton.transform.localScale = Vector3.one;
        }
        else
        {
            m_UnlockButton.transform.localScale = Vector3.zero;
        }



    }

    /// <summary>
    /// Slides the sign to the newly selected checkpoint. The real sign leaves while the clone,
    /// already showing the new value, arrives. At the end the real sign snaps back to centre with
    /// the new text and the clone is hidden by zero scale, so only m_Sign keeps lasting state.
    /// </summary>
    void SwitchCheckpoint()
    {
        if (m_LerpTimer == 0)
        {
            CheckpointsAvailable = 0;
            for (int i = 0; i < StageManager.Instance.Stage.Length; ++i)
            {
                if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].FinishScore)
                {
                    CheckpointsAvailable++;
                }
            }
            SetShuffleButtons();
            // Recolours the scene to the selected stage's first world before the slide starts.
            TransitionManager.Instance.ChangeColours(StageManager.Instance.Stage[SelectedCheckpoint].Worlds[0]);
            m_SignClone.SetActive(true);
            // Moving forward, the clone enters at full size from the right. Moving back, it grows
            // in from the left, so it starts at zero scale.
            if (SelectedCheckpoint > m_PreviousCheckpoint)
            {
                m_SignClone.transform.localScale = new Vector3(3.3f, 3.3f, 1);
            }
            else
            {
                m_SignClone.transform.localScale = Vector3.zero;
            }
            // The resume rule matches ActivateMenu: while paused, the current stage resumes with
            // pro and checkpoint 0 resumes without. Otherwise the stage's StartScore is shown and
            // PLAY will restart.
            if (TigerManager.Instance.Paused)
            {
                if (Lock == LockType.ProVersion && SelectedCheckpoint == TigerManager.Instance.CurrentStage)
                {
                    m_SignClone.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                    m_ResumeVisible = true;
                }
                else if (Lock != LockType.ProVersion && SelectedCheckpoint == 0)
                {
                    m_SignClone.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                    m_ResumeVisible = true;
                }
                else
                {
                    m_SignClone.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                    m_ResumeVisible = false;
                }
            }
            else
            {
                m_SignClone.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                m_ResumeVisible = false;
            }
        }
        if (m_LerpTimer < 1.0f)
        {
            // Duration is 1/m_SwitchSpeed. Each press adds 0.75 before its switch runs, so the
            // first press runs at 4.25 (about 0.24 s) and a second press while still held runs at
            // 5.0 (0.2 s).
            m_LerpTimer = Mathf.Min(1f, m_LerpTimer + Time.deltaTime * m_SwitchSpeed);
            // Without pro, the unlock button grows or shrinks as the new selection becomes locked
            // or unlocked. The scale checks skip it when it is already at the target.
            if (Lock != LockType.ProVersion)
            {
                if (!Locked() && m_UnlockButton.transform.localScale != Vector3.zero)
                {
                    m_UnlockButton.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, m_LerpTimer);
                }
                else if (Locked() && m_UnlockButton.transform.localScale != Vector3.one)
                {
                    m_UnlockButton.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, m_LerpTimer);
                }
            }

            // Forward: the old sign exits left while shrinking and the clone slides in from the
            // right. The previous arrow grows when stepping from 0 to 1, and the next arrow
            // shrinks on reaching the last available checkpoint.
            if (SelectedCheckpoint > m_PreviousCheckpoint)
            {
                m_Sign.transform.position = Vector3.Lerp(m_SignPos, m_PrevPos, m_LerpTimer);
                m_Sign.transform.localScale = Vector3.Lerp(new Vector3(3.3f, 3.3f, 1), Vector3.zero, m_LerpTimer);
                m_SignClone.transform.position = Vector3.Lerp(m_NextPos, m_SignPos, m_LerpTimer);
                if (SelectedCheckpoint == 1)
                {
                    m_ArrowPrevious.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2, 2, 1), m_LerpTimer);
                }
                if (SelectedCheckpoint == CheckpointsAvailable)
                {
                    m_ArrowNext.transform.localScale = Vector3.Lerp(new Vector3(2, 2, 1), Vector3.zero, m_LerpTimer);
                }
            }
            else
            {
                // Backward: the old sign exits right at full size and the clone grows in from the
                // left. The next arrow returns when stepping back from the last available
                // checkpoint, and the previous arrow shrinks on reaching 0.
                m_Sign.transform.position = Vector3.Lerp(m_SignPos, m_NextPos, m_LerpTimer);
                m_SignClone.transform.position = Vector3.Lerp(m_PrevPos, m_SignPos, m_LerpTimer);
                m_SignClone.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(3.3f, 3.3f, 1), m_LerpTimer);
                if (SelectedCheckpoint == CheckpointsAvailable - 1)
                {
                    m_ArrowNext.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(2, 2, 1), m_LerpTimer);
                }
                if (SelectedCheckpoint == 0)
                {
                    m_ArrowPrevious.transform.localScale = Vector3.Lerp(new Vector3(2, 2, 1), Vector3.zero, m_LerpTimer);
                }
            }
            // While paused, the play and restart buttons animate to match whether the new
            // selection is the resumable one. Comparing the current position skips a move that is
            // already done.
            if (TigerManager.Instance.Paused)
            {
                if (Lock == LockType.ProVersion)
                {
                    if (SelectedCheckpoint == TigerManager.Instance.CurrentStage && m_PlayButton.transform.localPosition != m_PlayPosition2)
                    {
                        m_PlayButton.transform.localPosition = Vector3.Lerp(m_PlayPosition1, m_PlayPosition2, m_LerpTimer);
                        m_RestartButton.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(3.4f, 3.4f, 1f), m_LerpTimer);
                    }
                    else if (m_PlayButton.transform.localPosition != m_PlayPosition1)
                    {
                        m_PlayButton.transform.localPosition = Vector3.Lerp(m_PlayPosition2, m_PlayPosition1, m_LerpTimer);
                        m_RestartButton.transform.localScale = Vector3.Lerp(new Vector3(3.4f, 3.4f, 1f), Vector3.zero, m_LerpTimer);
                    }
                }
                else if (Lock != LockType.ProVersion)
                {
                    if (SelectedCheckpoint == 0 && m_PlayButton.transform.localPosition != m_PlayPosition2)
                    {
                        m_PlayButton.transform.localPosition = Vector3.Lerp(m_PlayPosition1, m_PlayPosition2, m_LerpTimer);
                        m_RestartButton.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(3.4f, 3.4f, 1f), m_LerpTimer);
                    }
                    else if (m_PlayButton.transform.localPosition != m_PlayPosition1)
                    {
                        m_PlayButton.transform.localPosition = Vector3.Lerp(m_PlayPosition2, m_PlayPosition1, m_LerpTimer);
                        m_RestartButton.transform.localScale = Vector3.Lerp(new Vector3(3.4f, 3.4f, 1f), Vector3.zero, m_LerpTimer);
                    }
                }
            }
        }
        // The final sign text follows the same resume rule as the start of the switch.
        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 0f;
            CurrentAction = MenuAction.Idle;
            if (TigerManager.Instance.Paused)
            {
                if (Lock == LockType.ProVersion && SelectedCheckpoint == TigerManager.Instance.CurrentStage || Lock != LockType.ProVersion && SelectedCheckpoint == 0)
                {
                    m_Sign.GetComponentInChildren<tk2dTextMesh>().text = HUDManager.Instance.CurrentScore + string.Empty;
                }
                else
                {
                    m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                }
            }
            else
            {
                m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
            }
            m_Sign.transform.position = m_SignPos;
            m_Sign.transform.localScale = new Vector3(3.3f, 3.3f, 1f);
            m_SignClone.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Fades to black, swaps the menu for the shop at full black, then fades back. Setting 1.1 at
    /// the midpoint makes the swap run once and starts the fade-in a tenth of the way through. The
    /// same pattern drives the other Go and Return transitions below.
    /// </summary>
    public void GoToShop()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, m_LerpTimer);
        }
        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 1.1f;
            ActivateMenu(false);
            ShopManager.Instance.ActivateShop(true);
        }
        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0), m_LerpTimer - 1f);
        }
        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0.0f;
            CurrentAction = MenuAction.Idle;
        }
    }

    /// <summary>
    /// The reverse of GoToShop. ActivateMenu(true) runs again here, and CurrentMenu is set back to
    /// Main only when the fade ends.
    /// </summary>
    void ReturnFromShop()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, m_LerpTimer);
        }
        if (m_LerpTimer == 1.0f)
        {
            ShopManager.Instance.ActivateShop(false);
            m_LerpTimer = 1.1f;
            ActivateMenu(true);

        }
        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0), m_LerpTimer - 1f);
        }
        if (m_LerpTimer == 2f)
        {
            CurrentMenu = OpenMenu.Main;
            m_LerpTimer = 0f;
            CurrentAction = MenuAction.Idle;
        }
    }

    /// <summary>
    /// Attaches the menu balls to the menu root or detaches them to the scene root. Either way the
    /// local position and scale are reset, so when detached they sit at the world origin.
    /// </summary>
    public void ParentBall(bool yes)
    {
        if (yes)
        {
            m_MenuBalls.transform.parent = m_Menu.transform;
            m_MenuBalls.transform.localPosition = Vector3.zero;
            m_MenuBalls.transform.localScale = Vector3.one;
        }
        else
        {
            m_MenuBalls.transform.parent = null;
            m_MenuBalls.transform.localPosition = Vector3.zero;
            m_MenuBalls.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// At full black, fills the stats text from Account with comma-formatted coin and shot counts,
    /// hides the main menu and shows the back button. CurrentMenu becomes Stats only when the fade
    /// ends, so CheckBackButton is not polled during it.
    /// </summary>
    void GoToStats()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, m_LerpTimer);
        }
        if (m_LerpTimer == 1f)
        {
            string totalCoins = Account.Instance.GetTotalCoins().ToString();
            for (int i = totalCoins.Length - 3; i > 0; i -= 3)
            {
                totalCoins = totalCoins.Insert(i, ",");
            }
            string bestCoins = Account.Instance.GetBestCoins().ToString();
            for (int i = bestCoins.Length - 3; i > 0; i -= 3)
            {
                bestCoins = bestCoins.Insert(i, ",");
            }
            string shots = Account.Instance.GetShots().ToString();
            for (int i = shots.Length - 3; i > 0; i -= 3)
            {
                shots = shots.Insert(i, ",");
            }
            m_StatsText.text = "BEST SCORE : " + Account.Instance.Highscore + "\nSPOTS DISCOVERED : " + Account.Instance.GetSpots() + "/100\nTOTAL COINS COLLECTED : " + totalCoins + "\nMOST COINS IN A ROW : " + bestCoins + "\nBEST COMBO : x" + Account.Instance.GetBestCombo() + "\nSHOTS THROWN : " + shots + "\nSHOTS MISSED : " + Account.Instance.GetShotsMissedPercent() + "%";
            // Time played starts hidden; tapping the clock in CheckBackButton toggles it.
            m_TimeText.text = string.Empty;
            m_Stats.SetActive(true);
            m_LerpTimer = 1.1f;
            ActivateMenu(false);
            m_BackButton.SetActive(true);
        }
        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0), m_LerpTimer - 1f);
        }
        if (m_LerpTimer == 2.0f)
        {
            m_LerpTimer = 0f;
            CurrentAction = MenuAction.Idle;
            CurrentMenu = OpenMenu.Stats;
        }
    }

    /// <summary>
    /// At black, closes the stats, credits, sound credits and options panels together and shows the
    /// main menu again.
    /// </summary>
    void ReturnFromStats()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0f, 0f, 0f, 0f), Color.black, m_LerpTimer);
        }
        if (m_LerpTimer == 1f)
        {
            m_LerpTimer = 1.1f;
            ActivateMenu(true);
            m_Stats.SetActive(false);
            m_Credits.SetActive(false);
            m_SfxCredits.SetActive(false);
            CloseOptions(true);
            m_BackButton.SetActive(false);
        }
        if (m_LerpTimer > 1f)
        {
            m_LerpTimer = Mathf.Min(2f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0), m_LerpTimer - 1f);
        }
        if (m_LerpTimer == 2f)
        {
            m_LerpTimer = 0f;
            CurrentAction = MenuAction.Idle;
            CurrentMenu = OpenMenu.Main;
        }
    }

    /// <summary>
    /// At black, shows the top-scores panel and asks Account to fill it.
    /// </summary>
    void GoToRank()
    {
        if (m_LerpTimer < 1f)
        {
            m_LerpTimer = Mathf.Min(1f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, m_LerpTimer);
        }
        if (m_LerpTimer == 1f)
        {
            m_TopScores.SetActive(true);
            Account.Instance.ShowTopScores();
            ActivateMenu(false);
            m_LerpTimer = 1.1f;
            m_BackButton.SetActive(true);
        }
        if (m_LerpTimer > 1f)
        {
            m_LerpTimer = Mathf.Min(2f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0), m_LerpTimer - 1f);
        }
        if (m_LerpTimer == 2f)
        {
            m_LerpTimer = 0f;
            CurrentAction = MenuAction.Idle;
            CurrentMenu = OpenMenu.Rank;
        }
    }

    void ReturnFromRank()
    {
        if (m_LerpTimer < 1f)
        {
            m_LerpTimer = Mathf.Min(1f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, m_LerpTimer);
        }
        if (m_LerpTimer == 1f)
        {
            m_LerpTimer = 1.1f;
            ActivateMenu(true);
            m_TopScores.SetActive(false);
            m_BackButton.SetActive(false);
        }
        if (m_LerpTimer > 1f)
        {
            m_LerpTimer = Mathf.Min(2f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0), m_LerpTimer - 1f);
        }
        if (m_LerpTimer == 2f)
        {
            m_LerpTimer = 0f;
            CurrentAction = MenuAction.Idle;
            CurrentMenu = OpenMenu.Main;
        }
    }

    /// <summary>
    /// Opens the stage map at black. The game state switches to Checkpoints only after the fade has
    /// finished.
    /// </summary>
    void GoToCheckpoints()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1.0f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, m_LerpTimer);
        }
        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 1.1f;
            StageManager.Instance.ActivateCheckpoints(true);
            ActivateMenu(false);
        }
        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0), m_LerpTimer - 1f);
        }
        if (m_LerpTimer == 2f)
        {
            m_LerpTimer = 0f;
            CurrentAction = MenuAction.Idle;
            GameManager.CurrentGameState = GameManager.GameState.Checkpoints;
            CurrentMenu = OpenMenu.Checkpoints;

        }
    }

    /// <summary>
    /// The reverse of GoToCheckpoints; GameState returns to Menu at the end.
    /// </summary>
    void ReturnFromCheckpoints()
    {
        if (m_LerpTimer < 1.0f)
        {
            m_LerpTimer = Mathf.Min(1f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0, 0, 0, 0), Color.black, m_LerpTimer);
        }
        if (m_LerpTimer == 1.0f)
        {
            m_LerpTimer = 1.1f;
            StageManager.Instance.ActivateCheckpoints(false);
            ActivateMenu(true);
        }
        if (m_LerpTimer > 1.0f)
        {
            m_LerpTimer = Mathf.Min(2f, m_LerpTimer + Time.deltaTime * m_BlinkSpeed);
            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0, 0, 0, 0), m_LerpTimer - 1f);
        }
        if (m_LerpTimer == 2f)
        {
            m_LerpTimer = 0f;
            CurrentAction = MenuAction.Idle;
            GameManager.CurrentGameState = GameManager.GameState.Menu;
            CurrentMenu = OpenMenu.Main;
        }
    }

    /// <summary>
    /// Leaves free throws: the selection goes back to checkpoint 0, the pause is cleared, and the
    /// sign, leaderboard icon and shop are shown again before ActivateMenu(true) lays out the
    /// high-score menu. m_ModeText supplies SwitchMode's headline.
    /// </summary>
    void SetHighscoreMode()
    {
        SelectedCheckpoint = 0;
        TigerManager.Instance.Paused = false;
        TigerManager.Instance.CurrentMode = TigerManager.GameMode.HighScore;
        m_ModeText = "Best : " + Account.Instance.Highscore;
        m_MainSign.SetActive(true);
        LeaderboardIcon.SetActive(true);
        m_ShopButton.SetActive(true);
        ActivateMenu(true);
    }

    /// <summary>
    /// Enters free throws. The first switch ever is stored once, world and level reset to 0, and
    /// the stage setup and world order are restored, which drops any shuffle. The high-score-only
    /// controls are hidden before the menu is rebuilt.
    /// </summary>
    void SetFreeThrowsMode()
    {
        if (m_ModeSwitched == false)
        {
            Account.Instance.SetSwitchedMode();
            m_ModeSwitched = true;
        }
        SelectedCheckpoint = 0;
        TigerManager.Instance.CurrentWorld = 0;
        TigerManager.Instance.CurrentLevel = 0;
        TigerManager.Instance.Paused = false;
        StageManager.Instance.SetupStages();
        StageManager.Instance.RestoreWorldOrder();
        TigerManager.Instance.CurrentMode = TigerManager.GameMode.FreeThrows;
        m_ModeText = "Free Throws";
        m_MainSign.SetActive(false);
        LeaderboardIcon.SetActive(false);
        m_ShopButton.SetActive(false);
        ActivateMenu(true);
    }

    /// <summary>
    /// Starts a run from the selection, or pulses the unlock button and returns when Locked() is
    /// true. Free throws goes through the stage map first; high-score mode sends the camera to the
    /// game. Stage order is then prepared from the shuffle flags, and Paused is cleared last
    /// because the shuffle choice depends on it.
    /// </summary>
    public void Restart()
    {
        CloseOptions(true);
        AudioManager.Instance.PlayClick();
        if (Locked())
        {
            m_ScaleProButton = true;
            return;
        }
        if (TigerManager.Instance.CurrentMode == TigerManager.GameMode.FreeThrows)
        {
            CurrentAction = MenuAction.GoToCheckpoints;
            TigerManager.Instance.CurrentWorld = StageManager.Instance.Stage[SelectedCheckpoint].Worlds[0];
            TigerManager.Instance.CurrentLevel = 0;
        }
        else
        {
            CameraManager.Instance.SetState(CameraManager.State.GoToGame);
            m_Headline.text = "Best : " + Account.Instance.Highscore;
            AudioManager.Instance.Play(AudioManager.GameAudio.Reload, 0f);
        }



        // Plain shuffle is skipped once after a shuffle tap, since that tap already shuffled, and
        // skipped while paused. Otherwise stages 0–3 are shuffled once the best reaches StartScore
        // + 15, and every stage from index 4 on is shuffled.
        if (TigerManager.Instance.CurrentMode != TigerManager.GameMode.FreeThrows && !ExtraShuffled)
        {
            if (m_ClickedShuffle)
            {
                m_ClickedShuffle = false;
            }
            else if (!TigerManager.Instance.Paused)
            {
                if (Shuffled)
                {
                    for (int i = 0; i < StageManager.Instance.Stage.Length; ++i)
                    {
                        if (i < 4)
                        {
                            if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].StartScore + 15)
                            {
                                StageManager.Instance.ShuffleStage(i);
                            }
                        }
                        else if (!ExtraShuffled)
                        {
                            StageManager.Instance.ShuffleStage(i);
                        }
                    }
                }
            }
        }
        else if (TigerManager.Instance.CurrentMode != TigerManager.GameMode.FreeThrows && ExtraShuffled)
        {
            // Extra shuffle: stages 0–3 whose FinishScore has been reached, and all stages from
            // index 4 on, are flagged ExtraShuffled. An unfinished early stage past StartScore +
            // 15 is shuffled normally instead.
            for (int i = 0; i < StageManager.Instance.Stage.Length; ++i)
            {
                if (i < 4)
                {
                    if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].FinishScore)
                    {
                        StageManager.Instance.Stage[i].ExtraShuffled = true;
                    }
                    else if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].StartScore + 15)
                    {
                        StageManager.Instance.ShuffleStage(i);
                        StageManager.Instance.Stage[i].Shuffled = true;
                    }
                }
                else
                {
                    StageManager.Instance.Stage[i].ExtraShuffled = true;
                }
            }
        }
        TigerManager.Instance.Paused = false;
    }

    /// <summary>
    /// Returns to the paused run without changing stage order, recolouring the scene to the world
    /// the run was in.
    /// </summary>
    void Resume()
    {
        AudioManager.Instance.PlayClick();
        CameraManager.Instance.SetState(CameraManager.State.GoToGame);
        TransitionManager.Instance.ChangeColours(TigerManager.Instance.CurrentWorld);
    }

    /// <summary>
    /// Polled every frame while the button is held, so holding on an arrow chains switches; the
    /// Idle check lets each switch finish first. The selection is clamped to 0..10, and each press
    /// raises m_SwitchSpeed.
    /// </summary>
    void CheckIfArrow()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit raycastHit;
        if (Physics.Raycast(ray, out raycastHit, 100f))
        {
            string name = raycastHit.collider.name;
            switch (name)
            {
                case "ARROW_NEXT":
                    if (CurrentAction == MenuAction.Idle)
                    {
                        if (!m_StageArrowSeen)
                        {
                            Account.Instance.SetStageArrowViewed();
                            m_StageArrowSeen = true;
                        }
                        m_PreviousCheckpoint = SelectedCheckpoint;
                        SelectedCheckpoint++;
                        SelectedCheckpoint = Mathf.Min(10, SelectedCheckpoint);
                        CheckpointPosition = SelectedCheckpoint;
                        AudioManager.Instance.Play(AudioManager.GameAudio.Switch, 0f);
                        CurrentAction = MenuAction.SwitchCheckpoint;
                        m_SwitchSpeed += 0.75f;
                    }
                    break;
                case "ARROW_PREVIOUS":
                    if (CurrentAction == MenuAction.Idle)
                    {
                        if (!m_StageArrowSeen)
                        {
                            Account.Instance.SetStageArrowViewed();
                            m_StageArrowSeen = true;
                        }
                        m_PreviousCheckpoint = SelectedCheckpoint;
                        SelectedCheckpoint--;
                        SelectedCheckpoint = Mathf.Max(0, SelectedCheckpoint);
                        CheckpointPosition = SelectedCheckpoint;
                        AudioManager.Instance.Play(AudioManager.GameAudio.Switch, 0f);
                        CurrentAction = MenuAction.SwitchCheckpoint;
                        m_SwitchSpeed += 0.75f;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Main-menu input. Escape opens the quit prompt, or quits when a tutorial popup is already
    /// showing. Holding the button checks the arrows, and releasing it fires the button whose
    /// collider name was hit, so the string cases must match the scene object names.
    /// </summary>
    void CheckMouse()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (TutorialManager.Instance.Showing)
            {
                Application.Quit();
            }
            TutorialManager.Instance.SetupPopUp(TutorialManager.Type.Quit, "\nQuit?\n\nReally...?", 1.2f);
        }
        if (Input.GetMouseButton(0))
        {
            CheckIfArrow();
        }
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit raycastHit;
            if (Physics.Raycast(ray, out raycastHit, 100f))
            {
                string name = raycastHit.collider.name;
                switch (name)
                {
                    case "PLAY":
                        CloseOptions(true);
                        // PLAY resumes only when a resume is on offer. Otherwise it restarts,
                        // which can still happen while paused if another checkpoint is selected.
                        if (m_ResumeVisible)
                        {
                            Resume();
                        }
                        else
                        {
                            Restart();
                        }
                        break;
                    case "SIGN":
                        CloseOptions(true);
                        AudioManager.Instance.PlayClick();
                        // Clearing the timer makes the fade begin fully transparent.
                        m_LerpTimer = 0f;
                        CurrentAction = MenuManager.MenuAction.GoToCheckpoints;
                        break;
                    case "RESTART":
                        // Clearing Paused before Restart makes it treat this as a new run, so its
                        // shuffle step can apply.
                        TigerManager.Instance.Paused = false;
                        Restart();
                        break;
                    case "SHUFFLE":
                        // Toggling plain shuffle also drops extra shuffle, and a paused run is
                        // given up. Turning shuffle off restores the original stage order and
                        // clears the flags. Turning it on shuffles eligible stages at once, and
                        // m_ClickedShuffle stops the next Restart from shuffling again.
                        m_ClickedShuffle = true;
                        if (TigerManager.Instance.Paused)
                        {
                            SetResumeButton(false);
                            AudioManager.Instance.Play(AudioManager.GameAudio.Reload, 0f);
                            AudioManager.Instance.PlayClick();
                            TigerManager.Instance.Paused = false;
                            m_Sign.GetComponentInChildren<tk2dTextMesh>().text = StageManager.Instance.Stage[SelectedCheckpoint].StartScore + string.Empty;
                        }
                        Shuffled = !Shuffled;
                        ExtraShuffled = false;
                        SetShuffleButtons();
                        if (!Shuffled)
                        {
                            Account.Instance.SetShufflePref(0);
                            AudioManager.Instance.Play(AudioManager.GameAudio.ShuffleOff, 0f);
                            StageManager.Instance.SetupStages();
                            StageManager.Instance.RestoreWorldOrder();
                            for (int i = 0; i < StageManager.Instance.Stage.Length; ++i)
                            {
                                StageManager.Instance.Stage[i].Shuffled = false;
                                StageManager.Instance.Stage[i].ExtraShuffled = false;
                            }
                        }
                        else
                        {
                            Account.Instance.SetShufflePref(1);
                            AudioManager.Instance.PlayClick();
                            AudioManager.Instance.Play(AudioManager.GameAudio.ShuffleOn, 0f);
                            for (int i = 0; i < StageManager.Instance.Stage.Length; ++i)
                            {
                                if (i < 4)
                                {
                                    if (Account.Instance.Highscore >= StageManager.Instance.Stage[i].StartScore + 15)
                                    {
                                        StageManager.Instance.ShuffleStage(i);
                                        StageManager.Instance.Stage[i].Shuffled = true;
                                    }
                                }
                                else
                                {
                                    StageManager.Instance.ShuffleStage(i);
                                    StageManager.Instance.Stage[i].Shuffled = true;
                                }
                            }
                        }
                        TransitionManager.Instance.ChangeColours(StageManager.Instance.Stage[SelectedCheckpoint].Worlds[0]);
                        break;
                    case "EXTRA_SHUFFLE":
                        StageManager.Instance.SetupStages();
                        StageManager.Instance.RestoreWorldOrder();
                        // Random.Range with ints excludes 5, so a world index from 0 to 4 is
                        // picked, and the selected stage needs at least five worlds. The stage
                        // flags themselves are set later by Restart.
                        TransitionManager.Instance.ChangeColours(StageManager.Instance.Stage[SelectedCheckpoint].Worlds[Random.Range(0, 5)]);
                        Shuffled = true;
                        ExtraShuffled = true;
                        Account.Instance.SetShufflePref(2);
                        SetShuffleButtons();
                        foreach (ParticleSystem particle in m_ExtraParticles)
                        {
                            particle.Play();
                        }
                        AudioManager.Instance.PlayClick();
                        AudioManager.Instance.Play(AudioManager.GameAudio.ExtraOn, 0f);
                        break;
                    case "ChangeMode":
                        CloseOptions(true);
                        RotateScript.ModesPressed = true;
                        AudioManager.Instance.PlayClick();
                        // SwitchMode toggles the mode on its first frame.
                        CurrentAction = MenuManager.MenuAction.ModeSwitch;
                        break;
                    case "UNLOCK":
                        // This starts the pro banner swap; a later GET_PRO tap hands the purchase
                        // to ShopManager.
                        CurrentAction = MenuManager.MenuAction.BringProBanner;
                        AudioManager.Instance.PlayClick();
                        break;
                    case "GET_PRO":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.ProButton);
                        AudioManager.Instance.PlayClick();
                        ShopManager.Instance.BuyPro();
                        break;
                    case "REVIEW_BUTTON":
                        AudioManager.Instance.PlayClick();
                        PopUp.GetComponent<PopUpHandler>().SetupRatePopUp("Rate the game!", "And win an extra life forever!");
                        break;
                    case "SHOP":
                        CloseOptions(true);
                        AudioManager.Instance.PlayClick();
                        CurrentAction = MenuManager.MenuAction.GoToShop;
                        break;
                    case "LeaderboardIcon":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.Leaderboard);
                        AudioManager.Instance.PlayClick();
                        CurrentAction = MenuManager.MenuAction.GoToRank;
                        break;
                    case "PlayIcon":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.PlayIcon);
                        AudioManager.Instance.PlayClick();
                        // Signs in to the play services when logged out, and signs out when logged
                        // in.
                        if (!GooglePlayManager.Instance.LoggedIn)
                        {
                            GooglePlayManager.Instance.Login();
                        }
                        else
                        {
                            GooglePlayManager.Instance.SignOut();
                        }
                        break;
                    case "GoogleLb":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.GoogleLb);
                        AudioManager.Instance.PlayClick();
                        PlayGamesPlatform.Instance.ShowLeaderboardUI(GooglePlayManager.LEADERBOARD);
                        break;
                    case "GoogleAchiev":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.GoogleAchiev);
                        AudioManager.Instance.PlayClick();
                        Social.ShowAchievementsUI();
                        break;
                    case "OptionsButton":
                        // Toggles the options panel and always hides the skip-track button, which
                        // only the music toggle reveals.
                        m_SkipTrack.SetActive(false);
                        if (CurrentMenu == OpenMenu.Options)
                        {
                            AudioManager.Instance.PlayClick();
                            CloseOptions(true);
                        }
                        else
                        {
                            AudioManager.Instance.PlayClick();
                            CloseOptions(false);
                        }
                        break;
                }

            }
        }
    }

    /// <summary>
    /// Submenu input. Escape or the back button steps back one level, and the stats screen's info,
    /// sound-credit and clock buttons switch panels in place.
    /// </summary>
    void CheckBackButton()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HandleBackButton();
        }

        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit raycastHit;
            if (Physics.Raycast(ray, out raycastHit, 100f))
            {
                string name = raycastHit.collider.name;
                switch (name)
                {
                    case "BACKBUTTON":
                        HandleBackButton();
                        break;
                    case "InfoButton":
                        AudioManager.Instance.PlayClick();
                        m_Stats.SetActive(false);
                        m_Credits.SetActive(true);
                        m_SfxCredits.SetActive(false);
                        CurrentMenu = OpenMenu.Credits;
                        break;
                    case "SFX":
                        AudioManager.Instance.PlayClick();
                        m_Credits.SetActive(false);
                        m_SfxCredits.SetActive(true);
                        CurrentMenu = OpenMenu.Sfx;
                        break;
                    case "Clock":
                        AudioManager.Instance.PlayClick();
                        // The clock toggles on whether the time text is empty; GoToStats clears it
                        // every time the stats open.
                        if (m_TimeText.text == string.Empty)
                        {
                            m_TimeText.text = "TIME PLAYED\n" + Account.Instance.GetTimePlayed();
                        }
                        else
                        {
                            m_TimeText.text = string.Empty;
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Back navigation for each screen. The shop and stage map return straight to the game when
    /// they were opened from it (WentToShop, WentToCheckpoints); otherwise they fade back to the
    /// menu. Credits go back to stats and sound credits go back to credits. The coin shop only
    /// raises a ShopManager flag.
    /// </summary>
    private void HandleBackButton()
    {
        switch (CurrentMenu)
        {
            case OpenMenu.Shop:
                AudioManager.Instance.PlayClick();
                if (HUDManager.Instance.WentToShop)
                {
                    CameraManager.Instance.SetState(CameraManager.State.GoToGame);
                    HUDManager.Instance.WentToShop = false;
                }
                else
                    CurrentAction = MenuAction.ReturnFromShop;
                break;
            case OpenMenu.CoinShop:
                AudioManager.Instance.PlayClick();
                ShopManager.Instance.ReturnFromCoinShop = true;

                break;
            case OpenMenu.Stats:
                AudioManager.Instance.PlayClick();
                CurrentAction = MenuAction.ReturnFromStats;
                break;
            case OpenMenu.Sfx:
                AudioManager.Instance.PlayClick();
                m_Credits.SetActive(true);
                m_SfxCredits.SetActive(false);
                m_Stats.SetActive(false);
                CurrentMenu = OpenMenu.Credits;
                break;
            case OpenMenu.Credits:
                AudioManager.Instance.PlayClick();
                m_Credits.SetActive(false);
                m_SfxCredits.SetActive(false);
                m_Stats.SetActive(true);
                CurrentMenu = OpenMenu.Stats;
                break;
            case OpenMenu.Checkpoints:
                AudioManager.Instance.PlayClick();
                if (HUDManager.Instance.WentToCheckpoints)
                {
                    CameraManager.Instance.SetState(CameraManager.State.GoToGame);
                    HUDManager.Instance.WentToCheckpoints = false;
                    TransitionManager.Instance.ChangeColours(TigerManager.Instance.CurrentWorld);
                }
                else
                {
                    CurrentAction = MenuAction.ReturnFromCheckpoints;
                }
                break;
            case OpenMenu.Rank:
                AudioManager.Instance.PlayClick();
                CloseOptions(true);
                CurrentAction = MenuAction.ReturnFromRank;
                break;
        }
    }
    /// <summary>
    /// Option toggles, run after CheckMouse in the same frame. A release that hits no collider
    /// closes the panel. Turning music off takes two taps: the first reveals skip-track, the second
    /// mutes and saves.
    /// </summary>
    void CheckOptions()
    {
        if (Input.GetMouseButtonUp(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit raycastHit;
            if (Physics.Raycast(ray, out raycastHit, 100f))
            {
                string name = raycastHit.collider.name;
                switch (name)
                {
                    case "StatsButton":
                        // Viewing the stats is recorded in Account the first time, guarded by the
                        // flag Init read.
                        if (!m_StatsSeen)
                        {
                            Account.Instance.SetStatsViewed();
                        }
                        AudioManager.Instance.PlayClick();
                        CurrentAction = MenuManager.MenuAction.GoToStats;
                        break;
                    case "MusicOff":
                        AudioManager.Instance.PlayClick();
                        Account.Instance.SetMusicOff(0);
                        Analysis.SetVolume(1f);
                        m_MusicOff.SetActive(false);
                        m_MusicOn.SetActive(true);
                        break;
                    case "MusicOn":
                        AudioManager.Instance.PlayClick();
                        if (!m_SkipTrack.activeSelf)
                        {
                            m_SkipTrack.SetActive(true);
                        }
                        else
                        {
                            m_SkipTrack.SetActive(false);
                            Account.Instance.SetMusicOff(1);
                            Analysis.SetVolume(0f);
                            m_MusicOff.SetActive(true);
                            m_MusicOn.SetActive(false);
                        }
                        break;
                    case "SkipTrack":
                        AudioManager.Instance.PlayClick();
                        Analysis.PlayNext();
                        break;
                    // The object names give the current state, so tapping SfxOff turns sound on
                    // and saves 0, and tapping SfxOn does the opposite.
                    case "SfxOff":
                        AudioManager.Instance.PlayClick();
                        AudioManager.Instance.SfxVolume = 1;
                        m_SfxOff.SetActive(false);
                        m_SfxOn.SetActive(true);
                        Account.Instance.SetSoundOff(0);
                        break;
                    case "SfxOn":
                        AudioManager.Instance.PlayClick();
                        AudioManager.Instance.SfxVolume = 0;
                        m_SfxOff.SetActive(true);
                        m_SfxOn.SetActive(false);
                        Account.Instance.SetSoundOff(1);
                        break;
                }
            }
            else
            {
                CloseOptions(true);
            }
        }
    }

    /// <summary>
    /// true hides the options and returns to Main; false shows them as the Options screen. While
    /// paused, the shuffle group is hidden while the panel is open. It is shown again when the
    /// panel closes, except in free throws.
    /// </summary>
    void CloseOptions(bool yes)
    {

        m_Options.SetActive(!yes);
        if (yes)
        {
            if (TigerManager.Instance.Paused && TigerManager.Instance.CurrentMode != TigerManager.GameMode.FreeThrows)
            {
                m_ShuffleButtons.transform.localScale = Vector3.one;
            }
            CurrentMenu = OpenMenu.Main;
        }
        else
        {
            CurrentMenu = OpenMenu.Options;
            if (TigerManager.Instance.Paused)
            {
                m_ShuffleButtons.transform.localScale = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Shows or hides the free-throw totals. Totals out of 300 stars and 100 thunders are read only
    /// when shown, and each exact total unlocks its achievement every time this runs.
    /// </summary>
    void SetFreeThrowStars(bool yes)
    {
        m_FreeStars.SetActive(yes);

        float numstars = 0f;
        float numthunders = 0f;

        if (yes)
        {
            numstars = Account.Instance.GetTotalStars();
            numthunders = Account.Instance.GetTotalThunders();
            m_NumStars.text = numstars + "/300";
            m_NumThunders.text = numthunders + "/100";
            if (numstars == 300f)
            {
                GooglePlayManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_GOLD_MEDALIST");
            }
            if (numthunders == 100f)
            {
                GooglePlayManager.Instance.UnlockAchievement("ACHIEVEMENT_ID_UNTOUCHABLE");
            }
        }
    }
    public void ActivateBackButton(bool activate)
    {
        m_BackButton.SetActive(activate);
    }
}
