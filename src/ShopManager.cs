/*
 * Runs the in-game upgrade shop and the real-money coin shop as a plain singleton that depends on
 * an outside per-frame call to Update. Init must run first: it looks up every store object by its
 * scene path, hides the coin shop, lays out the two pay-per-run packs and subscribes to the
 * store's purchase event. Each Update polls clicks for whichever menu MenuManager reports as open,
 * then advances any running animation: the coin-total pulse, or the black fade that swaps the two
 * shops at its midpoint. Coin-pack purchases come back through OnItemPurchased, which credits the
 * account and starts the fade back. Prices, balances and upgrade levels live in Account; this
 * class reads them, spends through it and redraws labels.
 */
using UnityEngine;
using Soomla.Store;
using Soomla.Store.Example;
using System;

public class ShopManager
{
    /// <summary>
    /// Holds the scene objects and per-run state for one pay-per-run pack. It is a struct, so
    /// ExtraLives and ExtraBombs are changed in place through their fields; copying one into a
    /// local and editing the copy leaves the stored value untouched.
    /// </summary>
    public struct Consumable
    {
        public GameObject Main;
        /// <summary>
        /// True when the pack can be bought right now; CheckShop refuses clicks on the pack while
        /// this is false.
        /// </summary>
        public bool Open;
        /// <summary>
        /// Set by SetConsumables when NumUsed equals exactly 3; it shows Equipped and blocks
        /// further buys.
        /// </summary>
        public bool Maxed;
        public GameObject PriceTag;
        public GameObject Lock;
        public GameObject Equipped;
        /// <summary>
        /// Purchases of this pack so far; ResetConsumables is the only method here that sets it
        /// back to 0.
        /// </summary>
        public int NumUsed;
        public tk2dTextMesh Text;
    }

    #region Vars
    #region Constants
    /// <summary>
    /// Selects which permanent upgrade Account prices and buys.
    /// </summary>
    public enum ShopType
    {
        Life,
        Bomb,
        Luck
    }

    /// <summary>
    /// Caps for permanent lives and bombs; ActivateShop hides the buy button and shows MAX! once
    /// the account level reaches them. They are static but not const, so they can be changed at
    /// runtime.
    /// </summary>
    public static int MAXLIVES = 20, MAXBOMBS = 10;
    private const int MAXLUCK = 100; //keep it at 100 for new upgrades
    #endregion
    #region Members
    private static ShopManager s_Instance = null;
    public GameObject m_Store, BuyLife, BuyBomb, BuyLuck;
    private tk2dTextMesh m_CoinsTotal,
                         m_LivesPrice,
                         m_BombsPrice,
                         m_LuckPrice,
                         m_PermaLives,
                         m_PermaBombs,
                         m_PermaLuck,
                         m_MaxLives,
                         m_MaxBombs,
                         m_MaxLuck;
    /// <summary>
    /// Fade progress shared by GoToCoins and ReturnFromCoins: 0 to 1 fades to black, 1.1 to 2 fades
    /// back in, and 0 means idle. Because both use it, only one transition should run at a time.
    /// </summary>
    private float m_LerpTimer;
    private ShopType m_Type;

    private GameObject m_ShopLifeParticles,
                              m_ShopBombParticles,
                              m_ShopLuckParticles;

    public int BoughtLives;
    public int BoughtBombs;

    /// <summary>
    /// Set when the player taps something too expensive; ZoomTotalMoney then pulses the coin total
    /// and clears it.
    /// </summary>
    private bool m_Zoom;
    private float m_ZoomTimer;

    private GameObject m_CoinShop;
    /// <summary>
    /// Requests polled by Update; each stays true until its fade reaches 2.
    /// </summary>
    public bool GoToCoinShop;
    public bool ReturnFromCoinShop;
    public tk2dTextMesh SuperPrice;
    public tk2dTextMesh MegaPrice;
    public tk2dTextMesh UltraPrice;

    public Consumable ExtraLives;
    public Consumable ExtraBombs;
    #endregion

    #region Singleton
    /// <summary>
    /// Creates the instance on first access. Construction does no setup, so Init must be called
    /// before Update or any shop method touches the scene objects.
    /// </summary>
    public static ShopManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new ShopManager();
            }
            return s_Instance;
        }
    }
    #endregion
    #endregion

    #region Methods
    /// <summary>
    /// ShopManager is not a MonoBehaviour, so Unity never calls this itself; it runs only when
    /// called, normally once per frame. Click checks run first, then animations, and the fade
    /// methods may change CurrentMenu for the next frame.
    /// </summary>
    public void Update()
    {
        if (MenuManager.Instance.CurrentMenu == MenuManager.OpenMenu.Shop)
        {
            CheckShop();
        }
        if (MenuManager.Instance.CurrentMenu == MenuManager.OpenMenu.CoinShop)
        {
            CheckCoinShop();
        }

        if (m_Zoom)
        {
            ZoomTotalMoney();
        }

        if (GoToCoinShop)
        {
            GoToCoins();
        }
        if (ReturnFromCoinShop)
        {
            ReturnFromCoins();
        }
    }

    public void Init()
    {
        m_Store = GameObject.Find("/CONSTANTS/SUBMENU/STORE");
        m_CoinShop = GameObject.Find("/CONSTANTS/SUBMENU/IN_APP_STORE");
        // The store starts pushed back to z = 100 and is brought to the origin by ActivateShop;
        // the coin shop sits at the origin but is deactivated further down.
        m_Store.transform.localPosition = new Vector3(0, 0, 100f);
        m_CoinShop.transform.localPosition = Vector3.zero;
        // Every lookup uses an absolute hierarchy path, and GameObject.Find skips inactive
        // objects, so these lookups need the store objects active when Init runs.
        m_CoinsTotal = GameObject.Find("/CONSTANTS/SUBMENU/STORE/TOTALCOINS").GetComponent<tk2dTextMesh>();

        m_PermaLives = GameObject.Find("/CONSTANTS/SUBMENU/STORE/PermaLives").GetComponent<tk2dTextMesh>();
        m_PermaBombs = GameObject.Find("/CONSTANTS/SUBMENU/STORE/PermaBombs").GetComponent<tk2dTextMesh>();
        m_PermaLuck = GameObject.Find("/CONSTANTS/SUBMENU/STORE/PermaLuck").GetComponent<tk2dTextMesh>();
        m_PermaLives.text = "" + Account.Instance.PermanentLives();
        m_PermaBombs.text = "" + Account.Instance.PermanentBombs();
        m_PermaLuck.text = "" + Account.Instance.CoinflipLuck() + "%";

        m_ShopLifeParticles = GameObject.Find("/CONSTANTS/SUBMENU/STORE/ShopLife_Particles");
        m_ShopBombParticles = GameObject.Find("/CONSTANTS/SUBMENU/STORE/ShopBomb_Particles");
        m_ShopLuckParticles = GameObject.Find("/CONSTANTS/SUBMENU/STORE/ShopLuck_Particles");

        m_LivesPrice = GameObject.Find("/CONSTANTS/SUBMENU/STORE/BuyLife/Life_Price").GetComponent<tk2dTextMesh>();
        m_BombsPrice = GameObject.Find("/CONSTANTS/SUBMENU/STORE/BuyBomb/Bomb_Price").GetComponent<tk2dTextMesh>();
        m_LuckPrice = GameObject.Find("/CONSTANTS/SUBMENU/STORE/BuyLuck/Luck_Price").GetComponent<tk2dTextMesh>();

        m_MaxLives = GameObject.Find("/CONSTANTS/SUBMENU/STORE/MAX_LIVES").GetComponent<tk2dTextMesh>();
        m_MaxBombs = GameObject.Find("/CONSTANTS/SUBMENU/STORE/MAX_BOMBS").GetComponent<tk2dTextMesh>();
        m_MaxLuck = GameObject.Find("/CONSTANTS/SUBMENU/STORE/MAX_LUCK").GetComponent<tk2dTextMesh>();

        // The MAX! labels start blank; ActivateShop fills them in when a cap is reached.
        m_MaxLives.text = string.Empty;
        m_MaxBombs.text = string.Empty;
        m_MaxLuck.text = string.Empty;

        BuyLife = GameObject.Find("/CONSTANTS/SUBMENU/STORE/BuyLife");
        BuyBomb = GameObject.Find("/CONSTANTS/SUBMENU/STORE/BuyBomb");
        BuyLuck = GameObject.Find("/CONSTANTS/SUBMENU/STORE/BuyLuck");

        //coins
        SuperPrice = GameObject.Find("/CONSTANTS/SUBMENU/IN_APP_STORE/SuperPack/SuperPack/Price").GetComponent<tk2dTextMesh>();
        MegaPrice = GameObject.Find("/CONSTANTS/SUBMENU/IN_APP_STORE/MegaPack/MegaPack/Price").GetComponent<tk2dTextMesh>();
        UltraPrice = GameObject.Find("/CONSTANTS/SUBMENU/IN_APP_STORE/UltraPack/UltraPack/Price").GetComponent<tk2dTextMesh>();
        // Deactivated only after the price labels under it were found, since GameObject.Find would
        // no longer see them.
        m_CoinShop.SetActive(false);

        ExtraLives = new Consumable();
        ExtraBombs = new Consumable();

        ExtraLives.Main = GameObject.Find("/CONSTANTS/SUBMENU/STORE/CONSUMABLES/LivesPack");
        ExtraLives.Lock = GameObject.Find("/CONSTANTS/SUBMENU/STORE/CONSUMABLES/LivesPack/Lock");
        ExtraLives.Equipped = GameObject.Find("/CONSTANTS/SUBMENU/STORE/CONSUMABLES/LivesPack/Equipped");
        ExtraLives.PriceTag = GameObject.Find("/CONSTANTS/SUBMENU/STORE/CONSUMABLES/LivesPack/Open");
        ExtraLives.Text = GameObject.Find("/CONSTANTS/SUBMENU/STORE/CONSUMABLES/LivesPack/Open/Num").GetComponent<tk2dTextMesh>();

        ExtraBombs.Main = GameObject.Find("/CONSTANTS/SUBMENU/STORE/CONSUMABLES/BombPack");
        ExtraBombs.Lock = GameObject.Find("/CONSTANTS/SUBMENU/STORE/CONSUMABLES/BombPack/Lock");
        ExtraBombs.Equipped = GameObject.Find("/CONSTANTS/SUBMENU/STORE/CONSUMABLES/BombPack/Equipped");
        ExtraBombs.PriceTag = GameObject.Find("/CONSTANTS/SUBMENU/STORE/CONSUMABLES/BombPack/Open");
        ExtraBombs.Text = GameObject.Find("/CONSTANTS/SUBMENU/STORE/CONSUMABLES/BombPack/Open/Num").GetComponent<tk2dTextMesh>();

        // Applies lock and price-tag state to both packs at once, based on whether the game is
        // currently paused.
        SetConsumables();

        // Coin and pro purchases are handled in OnItemPurchased when the store raises this event.
        StoreEvents.OnItemPurchased += OnItemPurchased;


        GameManager.ShopDone = true;
    }

    #region Consumables
    /// <summary>
    /// Redraws both packs. Outside a pause, both are locked with their price tags and Equipped
    /// hidden, and in the main game Maxed is also recomputed. While paused, a pack opens only when
    /// the matching count is 0; for example, Lives 0 shows the life price tag and hides its lock.
    /// The counter reads NumUsed/3, and a maxed pack swaps its tag for Equipped.
    /// </summary>
    private void SetConsumables()
    {
        if(!TigerManager.Instance.Paused)
        {
            ExtraLives.Open = false;
            ExtraBombs.Open = false;

            ExtraLives.PriceTag.SetActive(false);
            ExtraBombs.PriceTag.SetActive(false);

            ExtraLives.Lock.SetActive(true);
            ExtraBombs.Lock.SetActive(true);

            ExtraLives.Equipped.SetActive(false);
            ExtraBombs.Equipped.SetActive(false);
            
            if(GameManager.CurrentGameState == GameManager.GameState.MainGame)
            {
                ExtraLives.Maxed = (ExtraLives.NumUsed == 3);
                ExtraBombs.Maxed = (ExtraBombs.NumUsed == 3);
                Debug.Log("reset consumables at checkpoint " + ExtraLives.Maxed);
            }
        }
        else
        {
            // Maxed only at exactly 3; CheckShop raises NumUsed by one per purchase and refuses
            // purchases once Maxed is set.
            ExtraLives.Maxed = (ExtraLives.NumUsed == 3);
            ExtraBombs.Maxed = (ExtraBombs.NumUsed == 3);

            if(TigerManager.Instance.Lives == 0)
            {
                ExtraLives.Open = true;
                ExtraLives.PriceTag.SetActive(true);
                ExtraLives.Lock.SetActive(false);
            }
            else if(TigerManager.Instance.Lives > 0 && !ExtraLives.Maxed)
            {
                ExtraLives.Open = false;
                ExtraLives.PriceTag.SetActive(false);
                ExtraLives.Lock.SetActive(true);
            }

            if(TigerManager.Instance.Bombs == 0)
            {
                ExtraBombs.Open = true;
                ExtraBombs.PriceTag.SetActive(true);
                ExtraBombs.Lock.SetActive(false);
            }
            else if(TigerManager.Instance.Bombs > 0 && !ExtraBombs.Maxed)
            {
                ExtraBombs.Open = false;
                ExtraBombs.PriceTag.SetActive(false);
                ExtraBombs.Lock.SetActive(true);
            }
            Debug.Log("reset consumables : lives maxed? " + ExtraLives.Maxed);

            // For example, after two purchases this reads 2/3.
            ExtraLives.Text.text = ExtraLives.NumUsed + "/3";
            ExtraBombs.Text.text = ExtraBombs.NumUsed + "/3";

            if(ExtraLives.Maxed)
            {
                ExtraLives.PriceTag.SetActive(false);
                ExtraLives.Equipped.SetActive(true);
            }
            if(ExtraBombs.Maxed)
            {
                ExtraBombs.PriceTag.SetActive(false);
                ExtraBombs.Equipped.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Starts a fresh allowance of three per pack. Locks and price tags are not touched here; the
    /// next SetConsumables redraws them.
    /// </summary>
    public void ResetConsumables()
    {
        ExtraLives.NumUsed = 0;
        ExtraBombs.NumUsed = 0;
        ExtraLives.Maxed = false;
        ExtraBombs.Maxed = false;

        ExtraLives.Equipped.SetActive(false);
        ExtraBombs.Equipped.SetActive(false);
    }
    #endregion

    #region Coins
    /// <summary>
    /// Matches the item by its Name. Each coin pack adds coins, saves the account at once, starts
    /// the fade back to the upgrade shop and shows a thank-you popup. The pro upgrade unlocks and
    /// refreshes menu locks but leaves the current shop open. Any other name does nothing.
    /// </summary>
    public void OnItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
        switch(pvi.Name)
        {
            case "Super_Coin_Pack":
                Account.Instance.AddMoney(5000);
                Account.Instance.Save();
                ReturnFromCoinShop = true;

                MenuManager.Instance.PopUp.GetComponent<PopUpHandler>().SetupMessage("Thank you for your purchase!", "5000 Coins Added!");
                break;
            case "Mega_Coin_Pack":
                Account.Instance.AddMoney(20000);
                Account.Instance.Save();
                ReturnFromCoinShop = true;

                MenuManager.Instance.PopUp.GetComponent<PopUpHandler>().SetupMessage("Thank you for your purchase!", "20.000 Coins Added!");
                break;
            case "Ultra_Coin_Pack":
                Account.Instance.AddMoney(50000);
                Account.Instance.Save();
                ReturnFromCoinShop = true;

                MenuManager.Instance.PopUp.GetComponent<PopUpHandler>().SetupMessage("Thank you for your purchase!", "50.000 Coins Added!");
                break;
            case "Tera_Coin_Pack":
                Account.Instance.AddMoney(100000);
                Account.Instance.Save();
                ReturnFromCoinShop = true;

                MenuManager.Instance.PopUp.GetComponent<PopUpHandler>().SetupMessage("Thank you for your purchase!", "100.000 Coins Added!");
                break;
            case "Pro_Upgrade":
                Account.Instance.UnlockPro();
                MenuManager.Instance.CheckLocks();

                MenuManager.Instance.PopUp.GetComponent<PopUpHandler>().SetupMessage("Thank you for your purchase!", "Checkpoints are now unlocked!");
                break;
        }
    }

    /// <summary>
    /// Only starts the store purchase; the unlock happens in OnItemPurchased.
    /// </summary>
    public void BuyPro()
    {
        StoreInventory.BuyItem(StoreItems.PRO_UPGRADE.ID);
    }

    /// <summary>
    /// Fades to black at 7 units per second, about 1/7 s, swaps the shops at full black, then fades
    /// back in. Mathf.Min clamps the timer to exactly 1 and 2, so the equality checks are reached.
    /// The jump to 1.1 marks the swap as done, and the fade-in that runs in the same call starts at
    /// 0.1 into its lerp.
    /// </summary>
    private void GoToCoins()
    {
        if(m_LerpTimer < 1f)
        {
            m_LerpTimer = Mathf.Min(1f, m_LerpTimer + Time.deltaTime * 7f);

            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0f, 0f, 0f, 0f), Color.black, m_LerpTimer);
        }
        if(m_LerpTimer == 1f)
        {
            // The store is initialized lazily, behind the black screen, the first time the coin
            // shop opens.
            if (!SoomlaStore.Initialized)
            {
                SoomlaStore.Initialize(new StoreItems());
            }
            m_CoinShop.SetActive(true);
            m_Store.SetActive(false);

            m_LerpTimer = 1.1f;
            MenuManager.Instance.CurrentMenu = MenuManager.OpenMenu.CoinShop;
        }
        if(m_LerpTimer > 1f)
        {
            m_LerpTimer = Mathf.Min(2f, m_LerpTimer + Time.deltaTime * 7f);

            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0f, 0f, 0f, 0f), m_LerpTimer - 1f);
        }
        if(m_LerpTimer == 2f)
        {
            GoToCoinShop = false;
            m_LerpTimer = 0f;
        }
    }

    /// <summary>
    /// Same fade as GoToCoins in the other direction. At full black the coin shop hides, and
    /// ActivateShop redraws the upgrade shop and sets the menu back to Shop.
    /// </summary>
    private void ReturnFromCoins()
    {
        if(m_LerpTimer < 1f)
        {
            m_LerpTimer = Mathf.Min(1f, m_LerpTimer + Time.deltaTime * 7f);

            CameraManager.Instance.CameraTexture.color = Color.Lerp(new Color(0f, 0f, 0f, 0f), Color.black, m_LerpTimer);
        }
        if(m_LerpTimer == 1f)
        {
            m_CoinShop.SetActive(false);
            ActivateShop(true);

            m_LerpTimer = 1.1f;
        }
        if(m_LerpTimer > 1f)
        {
            m_LerpTimer = Mathf.Min(2f, m_LerpTimer + Time.deltaTime * 7f);

            CameraManager.Instance.CameraTexture.color = Color.Lerp(Color.black, new Color(0f, 0f, 0f, 0f), m_LerpTimer - 1f);
        }
        if(m_LerpTimer == 2f)
        {
            ReturnFromCoinShop = false;
            m_LerpTimer = 0f;
        }
    }
    #endregion

    /// <summary>
    /// Scales the coin total from 1.7 up to 2 and back at 4 units per second, about 0.25 s each
    /// way, then clears m_Zoom. The jump to 1.1 works as in GoToCoins.
    /// </summary>
    private void ZoomTotalMoney()
    {
        if (m_ZoomTimer < 1f)
        {
            m_ZoomTimer = Mathf.Min(1f, m_ZoomTimer + Time.deltaTime * 4f);

            m_CoinsTotal.transform.localScale = Vector3.Lerp(new Vector3(1.7f, 1.7f, 1f), new Vector3(2f, 2f, 1f), m_ZoomTimer);
        }
        if (m_ZoomTimer == 1f)
        {
            m_ZoomTimer = 1.1f;
        }
        if (m_ZoomTimer > 1f)
        {
            m_ZoomTimer = Mathf.Min(2f, m_ZoomTimer + Time.deltaTime * 4f);

            m_CoinsTotal.transform.localScale = Vector3.Lerp(new Vector3(2f, 2f, 1f), new Vector3(1.7f, 1.7f, 1f), m_ZoomTimer - 1f);
        }
        if (m_ZoomTimer == 2f)
        {
            m_ZoomTimer = 0f;
            m_Zoom = false;
        }
    }
    #region Shop
    /// <summary>
    /// Shows or hides the upgrade shop; hiding only deactivates it. Showing refreshes every label
    /// from Account, so CheckShop calls it after each purchase.
    /// </summary>
    public void ActivateShop(bool activate)
    {
        m_Store.SetActive(activate);
        if (activate)
        {
            SetConsumables();
            MenuManager.Instance.ActivateBackButton(true);
            MenuManager.Instance.CurrentMenu = MenuManager.OpenMenu.Shop;
            m_Store.transform.localPosition = Vector3.zero;
            string money = Account.Instance.Money.ToString();
            // Inserts thousands separators from the right. For 1234567, the length is 7, so commas
            // go in at index 4 and then 1, giving 1,234,567. Values of three digits or fewer get
            // no comma.
            for(int i = money.Length - 3; i > 0; i -= 3)
            {
                money = money.Insert(i, ",");
            }
            m_CoinsTotal.text = "" + money;
            m_CoinsTotal.Commit();

            m_PermaLives.text = "" + Account.Instance.PermanentLives() + "/" + ShopManager.MAXLIVES;
            m_PermaBombs.text = "" + Account.Instance.PermanentBombs() + "/" + ShopManager.MAXBOMBS;
            m_PermaLuck.text = "" + Account.Instance.CoinflipLuck() + "%";

            // At the cap, the count label is cleared and MAX! is shown in place of the buy button.
            if (Account.Instance.PermanentLives() >= ShopManager.MAXLIVES)
            {
                BuyLife.SetActive(false);
                m_MaxLives.text = "MAX!";
                m_PermaLives.text = string.Empty;
                MenuManager.Instance.ShowReviewButton(false);
            }

            if (Account.Instance.PermanentBombs() >= ShopManager.MAXBOMBS)
            {
                BuyBomb.SetActive(false);
                m_MaxBombs.text = "MAX!";
                m_PermaBombs.text = string.Empty;
            }

            if (Account.Instance.CoinflipLuck() >= MAXLUCK)
            {
                BuyLuck.SetActive(false);
                m_MaxLuck.text = "MAX!";
                m_PermaLuck.text = string.Empty;
            }

            m_LivesPrice.text = "" + Account.Instance.GetPrice(ShopType.Life);
            // A zero life price is shown as Free!, found by comparing the text just written.
            if (m_LivesPrice.text == "0")
            {
                m_LivesPrice.text = "Free!";
            }
            m_BombsPrice.text = "" + Account.Instance.GetPrice(ShopType.Bomb);
            m_LuckPrice.text = "" + Account.Instance.GetPrice(ShopType.Luck);            
        }
    }
    /// <summary>
    /// On a left click, casts a ray up to 100 units from the main camera and acts on the name of
    /// the collider it hits. Every buy first checks Money against the price; when coins are short,
    /// it plays a click and pulses the coin total instead.
    /// </summary>
    void CheckShop()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100f))
            {
                switch (hit.collider.name)
                {
                    case "BuyLife":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.PermaLife);
                        if (Account.Instance.Money < Account.Instance.GetPrice(ShopType.Life))
                        {
                            AudioManager.Instance.PlayClick();
                            m_Zoom = true;
                        }
                        else
                        {
                            AudioManager.Instance.Play(AudioManager.GameAudio.Purchase);
                            Account.Instance.Buy(ShopType.Life);
                            // Re-run so balance, level, price and MAX! state reflect the purchase.
                            ActivateShop(true);
                            ++BoughtLives;

                            m_ShopLifeParticles.transform.position = new Vector3(-23f, 3f, -2f);
                            m_ShopLifeParticles.GetComponent<ParticleSystem>().Play();
                        }
                        break;
                    case "BuyBomb":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.PermaBomb);
                        if (Account.Instance.Money < Account.Instance.GetPrice(ShopType.Bomb))
                        {
                            AudioManager.Instance.PlayClick();
                            m_Zoom = true;
                        }
                        else
                        {
                            AudioManager.Instance.Play(AudioManager.GameAudio.Purchase);
                            Account.Instance.Buy(ShopType.Bomb);
                            ActivateShop(true);
                            ++BoughtBombs;

                            m_ShopBombParticles.transform.position = new Vector3(-23f, 0f, -2f);
                            m_ShopBombParticles.GetComponent<ParticleSystem>().Play();
                        }
                        break;
                    case "BuyLuck":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.PermaLuck);
                        if (Account.Instance.Money < Account.Instance.GetPrice(ShopType.Luck))
                        {
                            AudioManager.Instance.PlayClick();
                            m_Zoom = true;
                        }
                        else
                        {
                            AudioManager.Instance.Play(AudioManager.GameAudio.Purchase);
                            Account.Instance.Buy(ShopType.Luck);
                            ActivateShop(true);

                            m_ShopLuckParticles.GetComponent<ParticleSystem>().Play();
                        }
                        break;
                    #region Coins
                    // Tapping the coin total starts the fade to the coin shop.
                    case "TOTALCOINS":
                        AudioManager.Instance.PlayClick();
                        GoToCoinShop = true;
                        break;
                    #endregion
                    #region Consumables
                    case "LivesPack":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.ExtraLife);
                        // Locked or already maxed packs only click; the return leaves CheckShop
                        // just as break would.
                        if (!ExtraLives.Open || ExtraLives.Maxed)
                        {
                            AudioManager.Instance.PlayClick();
                            return;
                        }
                        if (Account.Instance.Money < MAXLUCK)
                        {
                            AudioManager.Instance.PlayClick();
                            m_Zoom = true;
                        }
                        else
                        {
                            m_ShopLifeParticles.transform.position = new Vector3(-17f, 2f, -2f);
                            m_ShopLifeParticles.GetComponent<ParticleSystem>().Play();

                            AudioManager.Instance.Play(AudioManager.GameAudio.Purchase);
                            Account.Instance.RemoveMoney(MAXLUCK);
                            // ActivateShop runs SetConsumables before NumUsed changes, so
                            // SetConsumables is called again after the increment to update Maxed
                            // and the n/3 label.
                            ActivateShop(true);
                            ExtraLives.NumUsed++;
                            SetConsumables();
                            ++BoughtLives;                            
                        }
                        break;
                    case "BombPack":
                        LerpButtonManager.Instance.Set(LerpButtonManager.Button.ExtraBomb);
                        if (!ExtraBombs.Open || ExtraBombs.Maxed)
                        {
                            AudioManager.Instance.PlayClick();
                            return;
                        }
                        // The bomb pack costs a flat 300 coins, taken directly with RemoveMoney
                        // rather than through Account.Buy.
                        if (Account.Instance.Money < 300)
                        {
                            AudioManager.Instance.PlayClick();
                            m_Zoom = true;
                        }
                        else
                        {
                            m_ShopBombParticles.transform.position = new Vector3(-17f, -1f, -2f);
                            m_ShopBombParticles.GetComponent<ParticleSystem>().Play();

                            AudioManager.Instance.Play(AudioManager.GameAudio.Purchase);
                            Account.Instance.RemoveMoney(300);
                            ActivateShop(true);
                            ExtraBombs.NumUsed++;
                            SetConsumables();
                            ++BoughtBombs;                            
                        }
                        break;
                    #endregion
                    default:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Uses the same click-and-raycast scheme for the coin packs. BuyItem only starts a store
    /// purchase, and coins arrive through OnItemPurchased. Any exception is logged, and the click
    /// sound still plays.
    /// </summary>
    void CheckCoinShop()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 100f))
            {
                switch (hit.collider.name)
                {
                    case "SuperPack":
                        try
                        {
                            StoreInventory.BuyItem(StoreItems.SUPER_PACK.ID);
                        }
                        catch(Exception e)
                        {
                            Debug.Log("SOOMLA/UNITY " + e.Message);
                        }
                        AudioManager.Instance.PlayClick();
                        break;
                    case "MegaPack":
                        try
                        {
                            StoreInventory.BuyItem(StoreItems.MEGA_PACK.ID);
                        }
                        catch(Exception e)
                        {
                            Debug.LogError("SOOMLA/UNITY " + e.Message);
                        }
                        AudioManager.Instance.PlayClick();
                        break;
                    case "UltraPack":
                        try
                        {
                            StoreInventory.BuyItem(StoreItems.ULTRA_PACK.ID);
                        }
                        catch(Exception e)
                        {
                            Debug.LogError("SOOMLA/UNITY " + e.Message);
                        }
                        AudioManager.Instance.PlayClick();
                        break;
                    case "TeraPack":
                        try
                        {
                            StoreInventory.BuyItem(StoreItems.TERA_PACK.ID);
                        }
                        catch(Exception e)
                        {
                            Debug.LogError("SOOMLA/UNITY " + e.Message);
                        }
                        AudioManager.Instance.PlayClick();
                        break;
                    default:
                        break;
                }
            }
        }
    }
    #endregion
    #endregion
}
