#region FortuneWheelManager class
/*
* This class mainly contains the rotation of wheel after clicking turn button, the rotation is done with animation
* After rotation is completed the reward is given and the public function ClaimReward closes the popup and updates the balance
* PiecesOfWheel list are created in Unity to store all possible rewards in the wheel
* Once rotation is completed a popup will be created to player same will his reward
*/
#endregion FortuneWheelManager class

using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs a prize wheel panel. Awake builds one piece per PiecesOfWheel entry at 45° steps and
/// restores the count of boosted spins, and OnEnable slides the panel in and drops already unlocked
/// skins and motions from the prize pool. A spin, either TurnWheel paid with tickets or coins or
/// TurnWheel2 after an ad, draws a weighted sector into finalAngle and sets isStarted. Update then
/// eases the wheel, hands off to a DOTween rotation, and calls GiveAwardByAngle once that tween
/// completes; GiveAwardByAngle maps the resting angle to a piece, grants it and opens the popup.
/// ClaimReward or ClaimReward2 close the popup and clear isStarted, which re-enables the turn
/// button, while UpdateRewardAmount animates the gold and ticket counters from previousGold and
/// previousMoney.
/// </summary>
public class FortuneWheelManager : MonoBehaviour 
{

    #region Public Members

    /// <summary>
    /// Set by the first instance to run Awake and never replaced by later ones; read through ins.
    /// </summary>
    private static FortuneWheelManager _ins;

    /// <summary>
    /// Day of year of the last reset of WheelIndex, mirrored in the "dayofyear" PlayerPrefs key.
    /// </summary>
    public int dayofyear;
    /// <summary>
    /// Remaining spins that use the fixed weights (22, 20, 0, 30, 25, 15, 5, 40) instead of the
    /// two-stage draw; TurnWheel decrements it and persists it under "WheelIndex".
    /// </summary>
    public int WheelIndex;
    /// <summary>
    /// When non-zero, WheelProbability uses this value in place of its random draw, which forces
    /// the same sector on every spin.
    /// </summary>
    public int WheelRandomInt;
    public Button turnWheelButton;
    
    public Button GoldGetCoinsbtn;
    
    public Button ui_getCoins_btn;
    public Button ui_getCoinsClose_btn;
    public Button ui_getCoinsClose_btn2;
    public GameObject getCoinsWindow;


    public Sprite[] weaponImages;
    /// <summary>
    /// Index into skinNumList drawn when a spin starts, before the result is known; UnlockSkin
    /// reads it only if the spin lands on a Gem4 piece.
    /// </summary>
    public int weaponRandom;
    /// <summary>
    /// Angle the wheel rests at after the last spin; the next spin's ease starts from it so the
    /// wheel does not jump back to zero.
    /// </summary>
    public float AngleTem;
    public GameObject Light1;
    public GameObject Light2;

    public enum RewardEnum
    {
        None,
        Gold,
        Life,
        Energy,
        Gem1,
        Gem2,
        Gem3,
        Gem4,
        Money,
    }

   
    public AudioSource audioSource;
    public AudioClip bgm;
    public AudioClip FireworksMsic;
    public AudioClip LightMsic;
    public AudioClip routateMsic;
    public GameObject Confetti;

    public GameObject Confetti2;
    /// <summary>
    /// Alpha of the blinking stop image; Update changes it by speed * 2 on every frame, so with
    /// speed 0.01 it moves 0.02 per frame regardless of frame time.
    /// </summary>
    public float ColorAlpha = 0.9f;
    public float speed = 0.01f;
    private float blinkTime;
    private float blinkStep;
    public Button ui_close;
    /// <summary>
    /// True from the start of a spin until the reward is handled; Update disables TurnButton and
    /// runs the spin animation only while it is set.
    /// </summary>
    public bool isStarted = false;

    /// <summary>
    /// Eight negative sector angles, rebuilt at the start of each spin; WheelProbability reads it,
    /// so it must be assigned before that call.
    /// </summary>
    private float[] sectorsAngles;

    /// <summary>
    /// Sector angle chosen by WheelProbability; finalAngle is built from it.
    /// </summary>
    private float randomFinalAngle;
    /// <summary>
    /// finalAngle % 360, set when the spin ends; GiveAwardByAngle switches on it to find the piece.
    /// </summary>
    private float startAngle = 0;
    private float finalAngle = 0;

    private float nowRoutation = 0;
    private float routationCout = 0;

    /// <summary>
    /// Seconds since the spin started; Update also pins it and pushes it past its limit to trigger
    /// the award.
    /// </summary>
    private float currentLerpRotationTime;

    public Button TurnButton;
    public Transform popupPanel;
    public GameObject WheelParent;
    public GameObject piecePrefab;

    public Image rewardImageHeader;
    public Image rewardImagePopup;
    public Text rewardTextHeader;
    public Text rewardTextPopup;
    public Text coinsDeltaText;
    public Text totalGoldText;

    public Text totalMoneyText;
    public GameObject GoldIconPositon;
    public GameObject GoldIcons;
    public GameObject TicketIconPositon;
    public GameObject TicketIcon;
    /// <summary>
    /// Coin price of one spin, charged only when tickets do not cover turnMoney.
    /// </summary>
    public int turnCost;
    /// <summary>
    /// Ticket price of one spin; tickets are preferred whenever totalMoney covers it.
    /// </summary>
    public int turnMoney;
    public Image turnCostImage;
    public Image turnTickesImage;
    public Image HeaderImage;
    public Image HeaderImage2;
    public Image stopImage;



    //Player Progress Update
    [HideInInspector] public int totalEnergy;
    [HideInInspector] public int totalLife;
    [HideInInspector] public int totalGem1;
    [HideInInspector] public int totalGem2;
    [HideInInspector] public int totalGem3;
    [HideInInspector] public int totalGem4;
    /// <summary>
    /// Ticket count, persisted under moneyString in PlayerPrefs.
    /// </summary>
    [HideInInspector] public int totalMoney;
    /// <summary>
    /// Starting values of the counter animation in UpdateRewardAmount, which sets them to the
    /// current balances when it finishes.
    /// </summary>
    [HideInInspector] public int previousGold;
    [HideInInspector] public int previousMoney;
    
    #endregion Public Members
    #region Private Members

    /// <summary>
    /// Piece index found by GiveAwardByAngle; ClaimReward2 and the popup read it later.
    /// </summary>
    private int rewardIndex;
    /// <summary>
    /// 0, 1 or 2, drawn per spin; it picks which of the three end-of-spin tweens Update plays.
    /// </summary>
    private int randomChange;
    private int randomPercent;
    /// <summary>
    /// Cleared by the first spin; while set, a spin first shows piece 6 in the header.
    /// </summary>
    private bool firtsSpin = true;
    /// <summary>
    /// Set when a spin starts and cleared once Update has started the final tween, so that tween is
    /// started only once per spin.
    /// </summary>
    private bool firstRotate = false;
    public bool useCustomBackgrounds = false;
    public Sprite[] CustomBackgrounds;

    //小黄鸭解锁初始化
    private List<int> skinNumList = new List<int>(weaponImageNums);
    // skinNumList starts as weaponImageNums, whose order weaponImages keeps; grantedImage is the granted item's place in it.
    private static readonly int[] weaponImageNums = { 2, 3, 4, 5, 12, 13, 14, 15, 16, 17, 18, 19, 20 };
    /// <summary>
    /// Index into weaponImageNums, and so into weaponImages, of the last skin or motion granted; it
    /// keeps its old value when the pool is empty.
    /// </summary>
    private int grantedImage;

    // Serializable class will create its object veriable in Unity Inspector
    [Serializable]
    public class PieceFeatures
    {
        public RewardEnum rewardCategory;
        public Color backgroundColor;
        public Sprite backgroundSprite;
        [HideInInspector] public Sprite rewardIcon;
        public int rewardAmount;
        public Texture confetiIcon;
    }

    /// <summary>
    /// The wheel's pieces, in the same order CreateWheel lays them out; GiveAwardByAngle indexes it
    /// with rewardIndex.
    /// </summary>
    public PieceFeatures[] PiecesOfWheel;

    [Serializable]
    public class CategoryIcons
    {
        public RewardEnum category;
        public Sprite rewardIcon;
    }

    public CategoryIcons[] categoryIcons;
    public Material confetiCurrency;

    private string goldString = "totalGold";
    private string energyString = "totalEnergy";
    private string lifeString = "totalLife";
    private string moneyString = "totalMoney";
    private string gem1String = "totalGem1";
    private string gem2String = "totalGem2";
    private string gem3String = "totalGem3";
    private string gem4String = "totalGem4";

    #endregion Private Members

    #region Properties
    /// <summary>
    /// Singleton accessor; null until an instance has run Awake.
    /// </summary>
    public static FortuneWheelManager ins
    {
        get
        {
            return _ins;
        }
    }

    /// <summary>
    /// Reads the gold balance from GameData under the gold key that SetGold writes, with 0 as the
    /// default.
    /// </summary>
    public int Coin
    {
        get
        {
            return SingletonTemplate<GameData>.Singleton.GetValue((int)EVENT.DIAMOND, 0);
        }
        set
        {
            SingletonTemplate<GameData>.Singleton.SetGold(value);
        }
    }

    #endregion Properties

    #region FortuneWheelManager Methods
    
    private int coin = 0;

    //解锁皮肤
    private void UnlockSkin()
    {
        // An empty pool grants nothing and leaves grantedImage unchanged.
        if (skinNumList.Count != 0)
        {
            // Pool values below 10 are skin numbers; values from 10 up are motion numbers plus 10,
            // e.g. 12 is motion 2.
            int skinNum = skinNumList[weaponRandom];
            // Looked up in the full static array, not the shrinking pool, so the index matches
            // weaponImages even after items have been removed.
            grantedImage = Array.IndexOf(weaponImageNums, skinNum);
            if (skinNum < 10)
            {
                SingletonTemplate<GameData>.Singleton.SetUnlockSkin(skinNum);
                SingletonTemplate<GameData>.Singleton.SetValue((int)EVENT.CUR_SKIN, skinNum);
            }
            else
            {
                SingletonTemplate<GameData>.Singleton.SetUnlockMotion(skinNum - 10);
                SingletonTemplate<GameData>.Singleton.SetValue((int)EVENT.CUR_MOTION, skinNum - 10);
            }

            // Saved before the item leaves the pool, so a later draw in this session cannot pick
            // it again.
            SingletonTemplate<GameData>.Singleton.Save();
            skinNumList.Remove(skinNum);
        }
    }

    void RefreshCoinText()
    {
        // Formats gold with suffixes, e.g. 123456 becomes "123.5K" and 1234567 becomes "1.235M";
        // 99999 and below show the plain number.
        if (Coin <= 99999)
            totalGoldText.text = Coin.ToString();
        else if (Coin > 99999 && Coin <= 999999)
            totalGoldText.text = (Coin / 1000f).ToString("0.0") + "K";
        else
            totalGoldText.text = (Coin / 1000000f).ToString("0.000") + "M";
    }

    void OnEnable()
    {
        // Each time the panel is shown it restarts the parent's music and slides the parent from
        // 1548 units below up to 0 over 0.4 s.
        transform.parent.GetComponent<AudioSource>().Play();
        transform.parent.localPosition = new Vector3(0, -1548, 0);
        transform.parent.DOLocalMoveY(0, 0.4f);
        // Setting previousGold to the current balance first means any later counter animation
        // starts from what is shown now.
        previousGold = Coin;
        RefreshCoinText();
        // Awake has reset totalMoney to 0, so this read of the stored ticket count is what makes
        // the cost display below correct.
        if (PlayerPrefs.HasKey(moneyString))
        {
            totalMoney = PlayerPrefs.GetInt(moneyString);
        }
        // Shows the ticket price when tickets can pay for a spin and the coin price otherwise;
        // TurnWheel pays the same way.
        if (turnMoney <= totalMoney)
        {
            turnTickesImage.gameObject.SetActive(true);
            turnCostImage.gameObject.SetActive(false);
            coinsDeltaText.text = turnMoney.ToString();
        }
        else
        {
            coinsDeltaText.text = turnCost.ToString();
            turnTickesImage.gameObject.SetActive(false);
            turnCostImage.gameObject.SetActive(true);
        }

        #region 小黄鸭显示情况
        //解锁皮肤处理
        for(int i=1; i<=5; i++) 
        {
            // Skins 1 to 5 already unlocked in GameData leave the pool; Contains avoids removing a
            // number that is not in it.
            if(SingletonTemplate<GameData>.Singleton.IsUnlockSkin(i) && skinNumList.Contains(i))
            {
                skinNumList.Remove(i);
            }
        }
        // Motions are kept in the pool as number + 10, so motion i is removed as i + 10.
        for (int i = 1; i <= 10; i++)
        {
            if (SingletonTemplate<GameData>.Singleton.IsUnlockMotion(i) && skinNumList.Contains(i+10))
            {
                skinNumList.Remove(i + 10);
            }
        }
        #endregion
    }

    private void OpenGetCoinsWindow()
    {
        getCoinsWindow.SetActive(true);
    }

    private void OnGetCoinsBtn()
    {
        // The ad callbacks run only after the ad ends; the first one grants 50 coins and the other
        // two only record analytics events.
        SK.Instance.SKGet("Video", "WheelMoney");
        Singleton<Stark>.Instance.ShowVideoAd(async () =>
        {
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(0.01f));
            // Balance changes happen after a 0.01 s delay inside the completion callback.
            Coin += 50;
            ShowCoins();
            SK.Instance.SKGet("Video_Finish", "WheelMoney");
            getCoinsWindow.SetActive(false);
            // previousGold is set to the new balance so the text jumps straight to it instead of
            // animating.
            previousGold = Coin;
            RefreshCoinText();
        },
        null,
        () =>
        {
            SK.Instance.SKGet("Video_Close", "WheelMoney");
        },
        () =>
        {
            SK.Instance.SKGet("Video_Error", "WheelMoney");
        });

    }
    
    private void OnGetCoinsCloseBtn()
    {
        getCoinsWindow.SetActive(false);
    }

    void Awake()
    {
        // Only the first instance registers, so a second manager does not take over ins.
        if (_ins == null)
        {
            _ins = this;
        }
        // Resets totalMoney to 0, so the cost display chosen below always shows the coin price
        // unless turnMoney is 0 or less; OnEnable redoes it with the stored count.
        GetPlayerProgress();
        CreateWheel(); // The wheel is created on awake by Instantiating the piecePrefab multiple times as mentioned in PiecesOfWheel list
        if (turnMoney <= totalMoney)
        {
            turnTickesImage.gameObject.SetActive(true);
            turnCostImage.gameObject.SetActive(false);
            coinsDeltaText.text = turnMoney.ToString();
        }
        else
        {
            coinsDeltaText.text = turnCost.ToString();
            turnTickesImage.gameObject.SetActive(false);
            turnCostImage.gameObject.SetActive(true);
        }

        ui_close.onClick.AddListener(OnCloseClick);
        ui_getCoins_btn.onClick.AddListener(OnGetCoinsBtn);
        GoldGetCoinsbtn.onClick.AddListener(OpenGetCoinsWindow);
        ui_getCoinsClose_btn.onClick.AddListener(OnGetCoinsCloseBtn);
        ui_getCoinsClose_btn2.onClick.AddListener(OnGetCoinsCloseBtn);
        turnWheelButton.onClick.AddListener(TurnWheel);

        // The first run stores today and grants 5 boosted spins.
        if (!PlayerPrefs.HasKey("dayofyear"))
        {
            PlayerPrefs.SetInt("dayofyear", System.DateTime.Now.DayOfYear);
            dayofyear = System.DateTime.Now.DayOfYear;
            WheelIndex = 5;
            PlayerPrefs.SetInt("WheelIndex", WheelIndex);
        }
        else
        {
            dayofyear = PlayerPrefs.GetInt("dayofyear");

            // More than 6 days since the stored day refills WheelIndex to 5 and moves the stored
            // day to today, e.g. stored 100 and today 107 resets, today 106 keeps the count;
            // across a year end, 364 to 2 gives 362 and also resets.
            if (Math.Abs(System.DateTime.Now.DayOfYear - dayofyear) > 6)
            {
                PlayerPrefs.SetInt("dayofyear", System.DateTime.Now.DayOfYear);
                WheelIndex = 5;
                PlayerPrefs.SetInt("WheelIndex", WheelIndex);
            }
            else
            {
                if (PlayerPrefs.HasKey("WheelIndex"))
                {
                    WheelIndex = PlayerPrefs.GetInt("WheelIndex");
                }
                else
                {
                    WheelIndex = 5;
                    PlayerPrefs.SetInt("WheelIndex", WheelIndex);
                }
            }

        }

    }

    public void AddFreeSpin()
    {
        // Reads the stored ticket count first, with 0 when none is stored, so tickets added
        // elsewhere are kept; the text is set directly, without the counter animation.
        if (PlayerPrefs.HasKey(moneyString))
        {
            totalMoney = PlayerPrefs.GetInt(moneyString);
        }
        else
        {
            totalMoney = 0;
        }
        totalMoney = totalMoney + 1;
        PlayerPrefs.SetInt(moneyString, totalMoney);
        totalMoneyText.text = totalMoney.ToString();
    }


    public void OnCloseClick()
    {
        // Sends message 1001 to the main window, stops the parent's music, hides the spin window
        // and saves GameData.
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, 1001, null);
        transform.parent.GetComponent<AudioSource>().Stop();
        StarkUI.instance.HideSpinWindow();
        SingletonTemplate<GameData>.Singleton.Save();
    }

    // Instantiate the pieces of wheel
    public void CreateWheel()
    {
        // Piece i is turned i * 45 degrees, so eight pieces cover the full circle in order; this
        // matches the 45° steps in sectorsAngles and GiveAwardByAngle.
        float pieceAngle = 0;
        for (int i = 0; i < PiecesOfWheel.Length; i++)
        {
            GameObject piece = Instantiate(piecePrefab, Vector3.zero, new Quaternion(0, 0, 0, 0), WheelParent.transform); //Instantiating pieces of wheel
            // Only the second piece (index 1) turns on its fifth child.
            if(i==1)
                 piece.transform.GetChild(4).gameObject.SetActive(true);
            piece.name = "Piece " + (i + 1);
            // Position is reset after parenting so each piece sits at the wheel's centre.
            piece.transform.localPosition = new Vector3(0, 0, 0);
            piece.transform.Rotate(0, 0f, Mathf.Abs(pieceAngle), Space.Self);
            // Passes the piece its index in PiecesOfWheel.
            piece.GetComponent<PieceObject>().SetValues(i);
            pieceAngle = pieceAngle + 45;
        }
    }


    //概率计算
    public int WheelChance(int _a, int _b, int _c, int _d, int _e)
    {
        int draw;

        // Range on ints excludes the upper bound, so draw runs from 0 to the sum minus 1. With
        // (58, 47, 36, 25, 10) the sum is 176: 0–58 gives 1, 59–105 gives 2, 106–141 gives 3,
        // 142–166 gives 4, 167–175 gives 5.
        draw = UnityEngine.Random.Range(0, (_a + _b + _c + _d + _e));

        if (draw >= 0 && draw <= _a)
        {
            return 1;
        }
        else if (draw >= _a + 1 && draw <= _a + _b)
        {
            return 2;
        }
        else if (draw >= _a + _b + 1 && draw <= _a + _b + _c)
        {
            return 3;
        }
        else if (draw >= _a + _b + _c + 1 && draw <= _a + _b + _c + _d)
        {
            return 4;
        }
        else
        {
            return 5;
        }
    }
    //转盘概率设置
    public void WheelProbability(int _a, int _b, int _c, int _d, int _e, int _f, int _g, int _h)
    {
        // Draws in 0 to sum minus 1, then draws again a number of times set by the current file
        // time plus a scaled System.Random value, modulo the sum; only the last draw is kept.
        randomPercent = UnityEngine.Random.Range(0, (_a + _b + _c + _d + _e + _f + _g + _h));
        DateTime dt = System.DateTime.Now;
        var fileTime = dt.ToFileTimeUtc();
        var random = new System.Random();
        var randomPart = Math.Floor(1e6 * random.Next());
        var redrawSeed = fileTime + (long)randomPart;
        for (int i = 0; i < redrawSeed % (_a + _b + _c + _d + _e + _f + _g + _h); i++)
        {
            randomPercent = UnityEngine.Random.Range(0, (_a + _b + _c + _d + _e + _f + _g + _h));
        }
        
        // A non-zero WheelRandomInt replaces the draw, so it forces one bucket.
        if (WheelRandomInt != 0)
        {
            randomPercent = WheelRandomInt;
        }

        // Each weight owns a bucket of draws mapped to a sector in the order 6, 3, 5, 0, 2, 1, 4,
        // 7. With (22, 20, 0, 30, 25, 15, 5, 40): 0–22 gives -315, 23–42 gives -180, the zero
        // weight gets no draws, 43–72 gives -45, 73–97 gives -135, 98–112 gives -90, 113–117 gives
        // -225, and 118–156 gives -360.
        if (randomPercent >= 0 && randomPercent <= _a)
        {
            randomFinalAngle = sectorsAngles[6];
        }
        else if (randomPercent >= _a + 1 && randomPercent <= _a + _b)
        {
            randomFinalAngle = sectorsAngles[3];
        }
        else if (randomPercent >= _a + _b + 1 && randomPercent <= _a + _b + _c)
        {
            randomFinalAngle = sectorsAngles[5];
        }
        else if (randomPercent >= _a + _b + _c + 1 && randomPercent <= _a + _b + _c + _d)
        {
            randomFinalAngle = sectorsAngles[0];
        }
        else if (randomPercent >= _a + _b + _c + _d + 1 && randomPercent <= _a + _b + _c + _d + _e)
        {
            randomFinalAngle = sectorsAngles[2];
        }
        else if (randomPercent >= _a + _b + _c + _d + _e + 1 && randomPercent <= _a + _b + _c + _d + _e + _f)
        {
            randomFinalAngle = sectorsAngles[1];
        }
        else if (randomPercent >= _a + _b + _c + _d + _e + _f + 1 && randomPercent <= _a + _b + _c + _d + _e + _f + _g)
        {
            randomFinalAngle = sectorsAngles[4];
        }
        else
        {
            randomFinalAngle = sectorsAngles[7];
        }
    }

    public void TurnWheel()
    {
        // A spin can go ahead when either currency covers its price; otherwise the get-coins
        // window opens.
        if (totalMoney >= turnMoney || Coin >= turnCost)
        {
            // Range(0, 0) returns 0 when the pool is empty; UnlockSkin then grants nothing.
            weaponRandom = UnityEngine.Random.Range(0, skinNumList.Count);
            
            Stopper._ins.lastRotate = false;
            Stopper._ins.isStop = false;
            firstRotate = true;
            stopImage.gameObject.SetActive(false);

            // Picks the end tween: 1 stops on the sector, 0 stops 13° past it, 2 goes 30° past and
            // springs back 15°.
            randomChange = UnityEngine.Random.Range(0, 3);

            currentLerpRotationTime = 0f;
            sectorsAngles = new float[] { -45, -90, -135, -180, -225, -270, -315, -360 };
            
            int rotationCout = UnityEngine.Random.Range(5, 8); //Random number of rotation the wheel will travel

            // The boosted weights apply while WheelIndex is above 0; after that, WheelChance first
            // picks one of five weight sets.
            if (WheelIndex > 0)
            {
                WheelProbability(22, 20, 0, 30, 25, 15, 5, 40);
                Debug.Log("WheelIndex:" + WheelIndex);
                Debug.Log("WheelChance:" + 5);
                WheelIndex--;
                PlayerPrefs.SetInt("WheelIndex", WheelIndex);
            }
            else
            {
                switch (WheelChance(58, 47, 36, 25, 10))
                {
                    case 1:
                        WheelProbability(50, 100, 50, 30, 10, 5, 1, 26);
                        Debug.Log("WheelChance:" + 1);
                        break;
                    case 2:
                        // The third weight here is 331 and in the next case 167.
                        WheelProbability(100, 100, 100+231, 30, 10, 5, 1, 50);
                        Debug.Log("WheelChance:" + 2);
                        break;
                    case 3:
                        WheelProbability(150, 200, 101 + 66, 30, 10, 5, 1, 50);
                        Debug.Log("WheelChance:" + 3);
                        break;
                    case 4:
                        WheelProbability(50, 50, 30, 20, 20, 10, 2, 26);
                        Debug.Log("WheelChance:" + 4);
                        break;
                    case 5:
                        WheelProbability(22, 20, 0, 30, 25, 15, 5, 40);
                        Debug.Log("WheelChance:" + 5);
                        break;
                    default:
                        break;
                }
            }
            Debug.Log("转盘随机数："+ randomPercent);

            // finalAngle is negative, so the wheel turns one way. E.g. 5 turns and -315 give
            // -(1800 - 315) = -1485, and -1485 % 360 is -45 in C#, which GiveAwardByAngle maps to
            // piece 7.
            finalAngle = -1 * (rotationCout * 360 + randomFinalAngle);
            isStarted = true;
            // Tickets pay whenever they cover turnMoney, even if coins would also do;
            // previousMoney or previousGold is taken before the charge so the counter animates
            // down.
            if (turnMoney <= totalMoney)
            {
                previousMoney = totalMoney;
                totalMoney = totalMoney - turnMoney;
                PlayerPrefs.SetInt(moneyString, totalMoney);
                SK.Instance.SKGet("wheel", "freespin");
                turnTickesImage.gameObject.SetActive(true);
                turnCostImage.gameObject.SetActive(false);
                coinsDeltaText.text = turnMoney.ToString();
            }
            else
            {
                previousGold = Coin;
                Coin -= turnCost;
                SK.Instance.SKGet("wheel", "moneyspin");
                coinsDeltaText.text = turnCost.ToString();
                turnTickesImage.gameObject.SetActive(false);
                turnCostImage.gameObject.SetActive(true);
            }
            coinsDeltaText.gameObject.SetActive(true);
            if (firtsSpin)
            {
                rewardImageHeader.sprite = PiecesOfWheel[6].rewardIcon;
                rewardTextHeader.text = PiecesOfWheel[6].rewardAmount.ToString();
                rewardImageHeader.gameObject.transform.gameObject.SetActive(true);
                rewardTextHeader.gameObject.transform.gameObject.SetActive(true);
            }
            firtsSpin = false;
            // Animates the counters to the charged balance.
            StartCoroutine(UpdateRewardAmount());
        }
        else
        {
            getCoinsWindow.SetActive(true);
        }
    }
    /// <summary>
    /// Ad-paid spin: after the ad completes it runs the same setup as TurnWheel, but charges
    /// nothing, ignores WheelIndex and always uses the boosted weights.
    /// </summary>
    public void TurnWheel2()
    {
        SK.Instance.SKGet("Video", "WheelSpin");
        Singleton<Stark>.Instance.ShowVideoAd(async () =>
        {
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(0.01f));
            weaponRandom = UnityEngine.Random.Range(0, skinNumList.Count);
      
            Stopper._ins.lastRotate = false;
            Stopper._ins.isStop = false;
            firstRotate = true;
            stopImage.gameObject.SetActive(false);
    
            randomChange = UnityEngine.Random.Range(0, 3);
    
            currentLerpRotationTime = 0f;
            sectorsAngles = new float[] { -45, -90, -135, -180, -225, -270, -315, -360 };
           
            int rotationCout = UnityEngine.Random.Range(5, 8); //Random number of rotation the wheel will travel

            // sectorsAngles was set just above, as WheelProbability needs.
            WheelProbability(22, 20, 0, 30, 25, 15, 5, 40);
 
            Debug.Log("转盘随机数：" + randomPercent);
    
            finalAngle = -1 * (rotationCout * 360 + randomFinalAngle);
            isStarted = true;
            if (turnMoney <= totalMoney)
            {
                turnTickesImage.gameObject.SetActive(true);
                turnCostImage.gameObject.SetActive(false);
                coinsDeltaText.text = turnMoney.ToString();
            }
            else
            {
                coinsDeltaText.text = turnCost.ToString();
                turnTickesImage.gameObject.SetActive(false);
                turnCostImage.gameObject.SetActive(true);
            }
            coinsDeltaText.gameObject.SetActive(true);
            if (firtsSpin)
            {
                rewardImageHeader.sprite = PiecesOfWheel[6].rewardIcon;
                rewardTextHeader.text = PiecesOfWheel[6].rewardAmount.ToString();
                rewardImageHeader.gameObject.transform.gameObject.SetActive(true);
                rewardTextHeader.gameObject.transform.gameObject.SetActive(true);
            }
            firtsSpin = false;
            StartCoroutine(UpdateRewardAmount());
            SK.Instance.SKGet("Video_Finish", "WheelSpin");
            Debug.Log("广告完成");
        },
        null,
        () =>
        {
            SK.Instance.SKGet("Video_Close", "WheelSpin");
            Debug.Log("广告关闭");
        },
        () =>
        {
            SK.Instance.SKGet("Video_Error", "WheelSpin");
            Debug.Log("广告错误");
        });

    }

    void GiveAwardByAngle()
    {
        // startAngle is |randomFinalAngle| - 360, so -270 lands on -90 (piece 0), -225 on -135
        // (1), -180 on -180 (2), -135 on -225 (3), -90 on -270 (4), -45 on -315 (5), -360 on 0
        // (6), and -315 on -45 (7).
        switch ((int)startAngle)
        {
            // Piece 0 opens no popup and clears isStarted here, so the turn button comes back
            // without a claim; its reward is still granted below.
            case -90:
                rewardIndex = 0;
                if (turnMoney <= totalMoney)
                {
                    turnTickesImage.gameObject.SetActive(true);
                    turnCostImage.gameObject.SetActive(false);
                    coinsDeltaText.text = turnMoney.ToString();
                }
                else
                {
                    coinsDeltaText.text = turnCost.ToString();
                    turnTickesImage.gameObject.SetActive(false);
                    turnCostImage.gameObject.SetActive(true);
                }
                isStarted = false;
                break;
            case -135:
                rewardIndex = 1;
                // The popup coroutine runs only until its first 0.1 s wait, so the grant below,
                // including UnlockSkin, finishes before the popup reads grantedImage.
                StartCoroutine(RewardPopup(rewardIndex));
                break;
            case -180:
                rewardIndex = 2;

                StartCoroutine(RewardPopup(rewardIndex));
                break;
            case -225:
                rewardIndex = 3;

                StartCoroutine(RewardPopup(rewardIndex));
                break;
            case -270:
                rewardIndex = 4;

                StartCoroutine(RewardPopup(rewardIndex));
                break;
            case -315:
                rewardIndex = 5;

                StartCoroutine(RewardPopup(rewardIndex));
                break;
            case -360:
                rewardIndex = 6;

                StartCoroutine(RewardPopup(rewardIndex));
                break;
            case 0:
                rewardIndex = 6;

                StartCoroutine(RewardPopup(rewardIndex));
                break;
            case -45:
                rewardIndex = 7;

                StartCoroutine(RewardPopup(rewardIndex));
                break;
            default:
                Debug.Log("There is no reward for this angle, please check angles");
                break;
        }

        // This is the first grant of the reward. ClaimReward2 runs the same switch again after an
        // ad, so watching the ad grants the piece a second time, but for Gem4, which unlocks a skin
        // or motion instead of adding coins and is not granted twice. Money adds tickets.
        switch (PiecesOfWheel[rewardIndex].rewardCategory)
        {
            case RewardEnum.Gold:
                // A Gold piece writes the balance back unchanged, so it adds no coins.
                Coin = Coin;
                break;
            case RewardEnum.Energy:
                Coin += PiecesOfWheel[rewardIndex].rewardAmount;
                break;
            case RewardEnum.Life:
                Coin += PiecesOfWheel[rewardIndex].rewardAmount;
                break;
            case RewardEnum.Gem1:
                Coin += PiecesOfWheel[rewardIndex].rewardAmount;
                break;
            case RewardEnum.Gem2:
                Coin += PiecesOfWheel[rewardIndex].rewardAmount;
                break;
            case RewardEnum.Gem3:
                Coin += PiecesOfWheel[rewardIndex].rewardAmount;
                break;
            case RewardEnum.Gem4:
                UnlockSkin();
                break;
            case RewardEnum.Money:
                // Money pieces add rewardAmount tickets and persist them at once.
                totalMoney = totalMoney + PiecesOfWheel[rewardIndex].rewardAmount;
                PlayerPrefs.SetInt(moneyString, totalMoney);
                break;
            default:
                Debug.Log("There is no reward for this angle, please check angles");
                break;
        }
        // Updates the price shown, since the grant may have changed whether tickets cover the next
        // spin.
        if (turnMoney <= totalMoney)
        {
            turnTickesImage.gameObject.SetActive(true);
            turnCostImage.gameObject.SetActive(false);
            coinsDeltaText.text = turnMoney.ToString();
        }
        else
        {
            coinsDeltaText.text = turnCost.ToString();
            turnTickesImage.gameObject.SetActive(false);
            turnCostImage.gameObject.SetActive(true);
        }
        // Shows the new gold balance straight away, without animation.
        RefreshCoinText();
    }

    void Update()
    {
        // Over time blinkTime grows by 2 per second, so its floor, blinkStep, changes parity every
        // 0.5 s. The stop image fades out on even steps and in on odd ones, which produces the blink.
        blinkTime += Time.deltaTime * 2.0f;
        blinkStep = (float)Math.Floor(blinkTime);
        if (blinkStep % 2.0 == 0.0)
        {
            ColorAlpha -= speed * 2;
            stopImage.GetComponent<Image>().color = new Color(255, 255, 255, ColorAlpha);
        }
        else
        {
            ColorAlpha += speed * 2;
            stopImage.GetComponent<Image>().color = new Color(255, 255, 255, ColorAlpha);
        }
        // The button is locked for the whole spin and until a claim clears isStarted.
        if (isStarted)
        {
            TurnButton.interactable = false;
        }
        else
        {
            TurnButton.interactable = true;
        }


        if (isStarted == false)
            return;

        float maxLerpRotationTime = 7f;

        // increment timer once per frame
        currentLerpRotationTime += Time.deltaTime;
        // Update pins the timer at 0.95 × 7 = 6.65 s once the ease passes 85%, so this check fires
        // only when the end tween's callback sets it to 8 s. It then grants once, and the pin
        // below stops it firing again.
        if (currentLerpRotationTime > maxLerpRotationTime || WheelParent.transform.eulerAngles.z == finalAngle)
        {
            currentLerpRotationTime = maxLerpRotationTime;
            // C# % keeps the sign, so startAngle is in -359 to 0 and matches the cases in
            // GiveAwardByAngle.
            startAngle = finalAngle % 360;
            audioSource.clip = LightMsic;
            audioSource.Play();
            stopImage.gameObject.SetActive(true);

            GiveAwardByAngle();

        }

        //Rotation animation
        float t = currentLerpRotationTime / maxLerpRotationTime;
        if (t <= 0.85f)
        {
            t = t * t * t * (t * (6f * t - 15f) + 10f);
            float angle = Mathf.Lerp(AngleTem, finalAngle * 2, t);

            WheelParent.transform.eulerAngles = new Vector3(0, 0, angle);
        }
        else
        {
            // Holding the timer at 6.65 s keeps this branch running and stops the end check firing
            // until a tween callback sets the timer past 7 s.
            currentLerpRotationTime = maxLerpRotationTime * 0.95f;
            if (firstRotate)
            {

                if (1 <= randomChange && randomChange < 2)
                {
                    // All three tweens rotate to the landed angle minus three full turns over 10
                    // s, so the wheel rests at startAngle plus any offset.
                    WheelParent.transform.DOLocalRotate(new Vector3(0, 0, (finalAngle % 360) - 360 * 3), 10f).OnComplete(() =>
                    {
                        Stopper._ins.lastRotate = true;

                        // Pushing the timer past 7 s makes the next frame's end check grant the
                        // reward.
                        currentLerpRotationTime = maxLerpRotationTime + 1;
                        stopImage.transform.localPosition = new Vector3(0f, 215.4f, 0f);
                        stopImage.transform.localEulerAngles = Vector3.zero;
                        Stopper._ins.isStop = true;
                        // Stored as where the wheel rests, so the next spin eases from here.
                        AngleTem = finalAngle % 360;
                    });
                }
                else if (0 <= randomChange && randomChange < 1)
                {
                    WheelParent.transform.DOLocalRotate(new Vector3(0, 0, (finalAngle % 360) - 360 * 3 - 13), 10f).OnComplete(() =>
                    {
                        Stopper._ins.lastRotate = true;

                        currentLerpRotationTime = maxLerpRotationTime + 1;
                        stopImage.transform.localPosition = new Vector3(46f, 193.1f, 0f);
                        stopImage.transform.localEulerAngles = new Vector3(0, 0, -13f);
                        Stopper._ins.isStop = true;
                        AngleTem = (finalAngle % 360) - 13;
                    });
                }
                else
                {
                    WheelParent.transform.DOLocalRotate(new Vector3(0, 0, (finalAngle % 360) - 360 * 3 - 30), 10f).OnComplete(() =>
                    {
                        var overshootAngles = WheelParent.transform.localEulerAngles;
                        Stopper._ins.lastRotate = true;
                        // Springs back 15° from the overshoot over 1.8 s, so the wheel rests 15°
                        // past the sector.
                        WheelParent.transform.DOLocalRotate(overshootAngles + new Vector3(0, 0, 15), 1.8f).OnComplete(() =>
                        {
                            AngleTem = (finalAngle % 360) - 15;
                            currentLerpRotationTime = maxLerpRotationTime + 1;
                            // Sets the header from the index Stopper reports; 0 wraps to the last
                            // piece (7), and any other value n shows piece n - 1.
                            if (Stopper._ins.spriteIndex == 0)
                            {
                                ins.rewardImageHeader.sprite = ins.PiecesOfWheel[7].rewardIcon;
                                ins.rewardTextHeader.text = ins.PiecesOfWheel[7].rewardAmount.ToString();
                            }
                            else
                            {
                                ins.rewardImageHeader.sprite = ins.PiecesOfWheel[Stopper._ins.spriteIndex - 1].rewardIcon;
                                ins.rewardTextHeader.text = ins.PiecesOfWheel[Stopper._ins.spriteIndex - 1].rewardAmount.ToString();
                            }
                            stopImage.transform.localPosition = new Vector3(50.3f, 185.28f, 0);
                            stopImage.transform.localEulerAngles = new Vector3(0, 0, -15.706f);
                            Stopper._ins.isStop = true;
                        });
                    });
                }
                firstRotate = false;
            }
        }


    }

    /// <summary>
    /// _switch is only read as passed in, so true keeps the loop running every frame until the
    /// coroutine is stopped from outside, and false only resets blinkTime.
    /// </summary>
    IEnumerator flashLight(bool _switch)
    {
        blinkTime = 0;
        while (_switch)
        {
            blinkTime += Time.deltaTime * 2.0f;
            blinkStep = (float)Math.Floor(blinkTime);
            if (blinkStep % 2.0 == 0.0)
            {
                ColorAlpha -= speed * 2;
                stopImage.GetComponent<Image>().color = new Color(255, 255, 255, ColorAlpha);
            }
            else
            {
                ColorAlpha += speed * 2;
                stopImage.GetComponent<Image>().color = new Color(255, 255, 255, ColorAlpha);
            }
            yield return 0;
        }
    }

    #region Popup & Confetti

    //Displaying popup with the reward
    IEnumerator RewardPopup(int rewardIndex)
    {
        yield return new WaitForSeconds(0.1f);
        // Piece 1 gets the larger, looping confetti, the second header and second light, and the
        // popup waits until the flash coroutine finishes.
        if (rewardIndex == 1)
        {
            SK.Instance.SKGet("wheel", "finalprize");
            HeaderImage2.gameObject.SetActive(true);
            HeaderImage.gameObject.SetActive(false);
            audioSource.clip = FireworksMsic;
            Confetti.GetComponent<ParticleSystem>().loop = true;
            Confetti2.GetComponent<ParticleSystem>().loop = true;
            Confetti.GetComponent<ParticleSystem>().transform.localScale = new Vector3(260f, 260f, 260f);
            Confetti2.GetComponent<ParticleSystem>().transform.localScale = new Vector3(260f, 260f, 260f);
            Light1.SetActive(false);
            Light2.SetActive(true);
            yield return StartCoroutine(_lightFlash._int.twoFlash());
        }
        else
        {
            HeaderImage.gameObject.SetActive(true);
            HeaderImage2.gameObject.SetActive(false);
            audioSource.clip = FireworksMsic;
            audioSource.loop = false;
            Confetti.GetComponent<ParticleSystem>().loop = false;
            Confetti2.GetComponent<ParticleSystem>().loop = false;
            Confetti.GetComponent<ParticleSystem>().transform.localScale = new Vector3(250f, 250f, 250f);
            Confetti2.GetComponent<ParticleSystem>().transform.localScale = new Vector3(250f, 250f, 250f);
            Light1.SetActive(true);
            Light2.SetActive(false);
        }
        // Piece 6 shows the skin or motion that UnlockSkin granted. Its text still shows that
        // piece's rewardAmount.
        if(rewardIndex == 6)
        {
            rewardImagePopup.sprite = weaponImages[grantedImage];
        }
        else
        {
            rewardImagePopup.sprite = PiecesOfWheel[rewardIndex].rewardIcon;
        }
        // The amount text always comes from the landed piece, even for piece 6.
        rewardTextPopup.text = PiecesOfWheel[rewardIndex].rewardAmount.ToString();
        popupPanel.gameObject.SetActive(true);
        // Plays the fireworks clip set in either branch.
        audioSource.Play();
    }

    private async void ShowCoins()
    {
        await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(0.01f));
        Vector2 fromPos = new Vector2(0, 0);
        GoldIcons.SetActive(true);
        for (int i=0; i<GoldIcons.transform.childCount; i++)
        {
            // A copy of i for each pass, because the lambdas below would otherwise all see the
            // loop variable's final value.
            int index = i;
            var one = GoldIcons.transform.GetChild(i).gameObject;

            one.transform.localPosition = fromPos;
            // Each icon first scatters to a random point within 300 units of the origin over 0.4
            // s.
            float x = UnityEngine.Random.Range(fromPos.x-300, fromPos.x+300);
            float y = UnityEngine.Random.Range(fromPos.y-300, fromPos.y+300);
            one.transform.DOLocalMove(new Vector3(x, y, 0), 0.4f).onComplete += () =>
            {
                // Then it flies to the gold counter, each later icon taking 5 ms longer, e.g. 0.2
                // s for the first and 0.245 s for the tenth; any icon's arrival deactivates the
                // whole GoldIcons group.
                one.transform.DOMove(GoldIconPositon.transform.position, 0.2f + (0.005f * index)).SetEase(Ease.InQuad).onComplete += () =>
                {
                    GoldIcons.SetActive(false);
                };
            };
        }
        
    }

    public async void ShowTicket()
    {
        await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(0.1f));
        Vector2 fromPos = new Vector2(0, 0);
        // The zero-length move below keeps the icon at this start point, then it flies to the
        // ticket counter over 0.8 s.
        TicketIcon.transform.localPosition = new Vector3(-213, 148, 0);
        TicketIcon.SetActive(true);
        await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(0.1f));
        TicketIcon.transform.DOLocalMove(new Vector3(-213, 148, 0), 0).onComplete += () =>
        {
            TicketIcon.transform.DOMove(TicketIconPositon.transform.position, 0.8f).SetEase(Ease.InQuad).onComplete += () =>
            {
                TicketIcon.SetActive(false);
                // The ticket is added and persisted only when the flight ends, and the counter
                // animates from previousMoney.
                totalMoney++;
                PlayerPrefs.SetInt(moneyString, totalMoney);
                StartCoroutine(UpdateRewardAmount());

            };
        };
    }

    //Closes the reward popup and animates the updated balance after the wheel has stopped
    public void ClaimReward()
    {
        // The reward was already granted in GiveAwardByAngle; this only closes the popup,
        // re-enables spinning and animates the counters.
        isStarted = false;
        Light1.SetActive(true);
        Light2.SetActive(false);
        popupPanel.gameObject.SetActive(false);
        audioSource.loop = false;
        ShowCoins();
        audioSource.clip = FireworksMsic;
        audioSource.Play();
        StartCoroutine(UpdateRewardAmount());
    }
    /// <summary>
    /// After a completed ad this grants the current piece's reward once more on top of the grant
    /// already given (a skin or motion, already unlocked, adds nothing), then closes the popup the same way ClaimReward does.
    /// </summary>
    public void ClaimReward2()
    {
        SK.Instance.SKGet("Video", "WheelMulti");
        // Nothing here runs unless the ad completes; closing or failing the ad only records an
        // event and leaves the popup open.
        Singleton<Stark>.Instance.ShowVideoAd(async () =>
        {
            await System.Threading.Tasks.Task.Delay(TimeSpan.FromSeconds(0.01f));
            isStarted = false;
            Light1.SetActive(true);
            Light2.SetActive(false);
            popupPanel.gameObject.SetActive(false);
            audioSource.loop = false;
            // Uses the rewardIndex left by the last GiveAwardByAngle.
            switch (PiecesOfWheel[rewardIndex].rewardCategory)
            {
                case RewardEnum.Gold:
                    Coin = Coin;
                    break;
                case RewardEnum.Energy:
                    Coin += PiecesOfWheel[rewardIndex].rewardAmount;
                    break;
                case RewardEnum.Life:
                    Coin += PiecesOfWheel[rewardIndex].rewardAmount;
                    break;
                case RewardEnum.Gem1:
                    Coin += PiecesOfWheel[rewardIndex].rewardAmount;
                    break;
                case RewardEnum.Gem2:
                    Coin += PiecesOfWheel[rewardIndex].rewardAmount;
                    break;
                case RewardEnum.Gem3:
                    Coin += PiecesOfWheel[rewardIndex].rewardAmount;
                    break;
                case RewardEnum.Gem4:
                    // The first grant already unlocked this skin or motion and took it out of
                    // skinNumList; granting it once more adds nothing.
                    break;
                case RewardEnum.Money:
                    totalMoney = totalMoney + PiecesOfWheel[rewardIndex].rewardAmount;
                    PlayerPrefs.SetInt(moneyString, totalMoney);
                    break;
                default:
                    Debug.Log("There is no reward for this angle, please check angles");
                    break;
            }
            ShowCoins();
            audioSource.clip = FireworksMsic;
            audioSource.Play();
            StartCoroutine(UpdateRewardAmount());
            if (turnMoney <= totalMoney)
            {
                turnTickesImage.gameObject.SetActive(true);
                turnCostImage.gameObject.SetActive(false);
                coinsDeltaText.text = turnMoney.ToString();
            }
            else
            {
                coinsDeltaText.text = turnCost.ToString();
                turnTickesImage.gameObject.SetActive(false);
                turnCostImage.gameObject.SetActive(true);
            }
            SK.Instance.SKGet("Video_Finish", "WheelMulti");
            Debug.Log("广告成功");
        },
        null,
        () =>
        {
            SK.Instance.SKGet("Video_Close", "WheelMulti");
            Debug.Log("广告关闭");
        },
        () =>
        {
            SK.Instance.SKGet("Video_Error", "WheelMulti");
            Debug.Log("广告错误");
        });
    }

    #endregion Popup & Confetti

    #region Player Progress Update
    /// <summary>
    /// Counts over 0.5 s from previousGold and previousMoney to the current balances, then shows
    /// the exact values and makes them the new starting points.
    /// </summary>
    IEnumerator UpdateRewardAmount()
    {
        float elapsedTime = 0;
        while (elapsedTime < 0.5f)
        {
            // In the K and M ranges both ends are rounded and the lerp is floored, e.g. 120.0K to
            // 123.5K shows 120K to 123K while counting, then "123.5K" at the end.
            if (Coin <= 99999)
                totalGoldText.text = Mathf.Floor(Mathf.Lerp(previousGold, Coin, elapsedTime / 0.5f)).ToString();
            else if (Coin > 99999 && Coin <= 999999)
                totalGoldText.text = Mathf.Floor(Mathf.Lerp((float)Math.Round(previousGold / 1000f, 1), (float)Math.Round(Coin / 1000f, 1), elapsedTime / 0.5f)).ToString() + "K";
            else
                totalGoldText.text = Mathf.Floor(Mathf.Lerp((float)Math.Round(previousGold / 1000000f, 1), (float)Math.Round(Coin / 1000000f, 3), elapsedTime / 0.5f)).ToString() + "M";
            totalMoneyText.text = Mathf.Floor(Mathf.Lerp(previousMoney, totalMoney, elapsedTime / 0.5f)).ToString();


            elapsedTime += Time.deltaTime;
            // Waits one frame per step, so the step count depends on the frame rate while the
            // duration stays about 0.5 s.
            yield return new WaitForEndOfFrame();
        }
        previousGold = Coin;
        previousMoney = totalMoney;
        if (Coin <= 99999)
            totalGoldText.text = Coin.ToString();
        else if (Coin > 99999 && Coin <= 999999)
            totalGoldText.text = (Coin / 1000f).ToString("0.0") + "K";
        else
            totalGoldText.text = (Coin / 1000000f).ToString("0.000") + "M";
        totalMoneyText.text = totalMoney.ToString();
    }

    void GetPlayerProgress()
    {
        // Starts the session's ticket count at 0; OnEnable loads the stored value afterwards.
        totalMoney = 0;
        StartCoroutine(UpdateRewardAmount());
    }

    void UpdateCoinText()
    {
    }

    void SavePlayerProgress(string st, int value)
    {
        // Unlike the other PlayerPrefs writes in this class, it also flushes to disk at once.
        PlayerPrefs.SetInt(st, value);
        PlayerPrefs.Save();
    }
    
    public void AddTicket()
    {
        // Adds to the in-memory count without reloading PlayerPrefs, then stores it, and switches
        // the display to the ticket price whether or not it is now covered.
        totalMoney++;
        PlayerPrefs.SetInt(moneyString, totalMoney);
        turnTickesImage.gameObject.SetActive(true);
        turnCostImage.gameObject.SetActive(false);
        coinsDeltaText.text = turnMoney.ToString();
    }

    
    #endregion Player Progress Update

    #endregion FortuneWheelManager Methods 
}
