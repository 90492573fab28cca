/// <summary>
/// 事件回调
/// </summary>
/// <param name="evtId"></param>
/// <param name="para"></param>
public delegate void EventAction(int evtId, object para);

/// <summary>
/// Holds the integer ids passed to EventAction callbacks as evtId, grouped by range: 60s for
/// windows, 100s and 200 to 300 for progress and rewards, 400s for battle events, 1000s for stored
/// data and 2000s for level results.
/// </summary>
public static class EventID
{
    public const int WindowOpen = 60;
    public const int WindowClose = 61;

    public const int MaxScore = 100;
    public const int OneGameScore = 101;

    public const int PlayGameCount = 102;
    public const int ComplateLevelCount = 103;
    public const int WatchContinueVideoAd = 104;
    public const int PlayGameDayCount = 105;
    public const int WatchRandomVideoAd = 106;
    public const int CurLevelScore = 107;
    public const int CurLevelPassRingChange = 108;
    public const int TotalCoinCount = 109;
    public const int CurLevelCoinCount = 110;
    public const int CurLevelProcess = 111;

    //结束超级模式
    public const int EndSuperSpeed = 112;

    //离线奖励
    public const int LastTime = 200;

    public const int BallUnlock = 300;

    //游戏击杀敌人更新分数
    public const int UpdateScore = 400;

    public const int UpdateEnemyDead = 410;

    public const int GameOver = 420;
    public const int GameStart = 421;
    public const int StartMove = 422;
    
    public const int ChangeGold = 423;
    public const int BirthEnemy = 424;
    public const int EnemyAllDestroyToCache = 425;
    public const int GameContinue= 426;
    public const int OnAddBuff= 427;
    public const int OnRemoveBuff= 428;
    public const int OnChangeEnvColor = 429;
    /// <summary>
    /// These aliases reuse existing ids, so KillEnemy and enemyDead equal UpdateEnemyDead and
    /// cannot be told apart by evtId; each constant down to onRemoveBuff pairs with one earlier id
    /// the same way.
    /// </summary>
    public const int KillEnemy = UpdateEnemyDead;
    public const int enemyDead = UpdateEnemyDead;
    public const int BirthEnemyAnim = BirthEnemy;
    public const int leaveBattle = EnemyAllDestroyToCache;
    public const int ON_CHANGE_ENVCOLOR = OnChangeEnvColor;
    public const int onHandleBuff = OnAddBuff;
    public const int onRemoveBuff = OnRemoveBuff;
    /// <summary>
    /// Outside the aliases above, ids must stay distinct, since two constants sharing a value by
    /// accident would hand their callbacks each other's events.
    /// </summary>
    public const int LevelPass = 2000;
    public const int BigLevelPass = 2001;
    public const int KillAllMonster = 2002;

    /// <summary>
    /// The data ids run up from 1000, with a gap after 1005 before resuming at 1010.
    /// </summary>
    public const int DataCurLevel = 1000;
    public const int DataDiamond = 1001;
    public const int DataMaxScore = 1002;
    public const int DataCurScore = 1003;
    public const int DataOneGameScore = 1004;
    public const int DataOneGameKillMonster = 1005;
    public const int DataMaxCombo = 1010;
    public const int DataOneGameCombo = 1011;
    public const int DataCurSkinId = 1012;
    public const int DataCurWeaponId = 1013;
    public const int DataCurMotionId = 1014;
    public const int DataCurWeaponUnlockLevel = 1015;
    public const int DataCurWeaponUnlockIndex = 1016;
    public const int DataCurGreenCoin = 1017;
    public const int DataGreenCoinLevel = 1018;
    public const int DataLoginTime = 1019;
    public const int DataRemainFreeSpinCount = 1020;
    /// <summary>
    /// DataTest sits at 1500, apart from the other data ids and below the 2000 level range.
    /// </summary>
    public const int DataTest = 1500;
}
