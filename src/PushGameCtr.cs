/*
 * Runs the level flow of the push game as one lazily created shared instance: Init loads the saved
 * big level, starts its first small level and subscribes to the big- and small-level pass events.
 * Each small level is a prefab created under PushRoot and cached in levels under the key
 * bigLevel*10000+smallIndex. A bridge is attached to the end of each small level and recorded in
 * birthList under the next index. SetLevelPos places the following level so that its "start" child
 * meets that bridge. GameStart tears down bridges, enemies and every cached level before loading
 * the requested one and placing the player at the start bridge. Restart and NextStart go back
 * through GameStart, while Continue respawns at a birthList position.
 */
using System;
using System.Collections.Generic;
using Data.Containers;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;
using Debug = UnityEngine.Debug;
public class PushGameCtr 
{
    /// <summary>
    /// Big-level id. It starts at 1, is replaced by the saved value in Init and is raised by
    /// GameBigLevelPass.
    /// </summary>
    public int curLevelId = 1;//当前大关
  
    public bool isPause = false;
    private GameObject startBridge;
    public GameObject endBridge;
    
    /// <summary>
    /// Maps a small-level index to the bridge leading into that level. Index 0 is the start bridge
    /// and index i+1 is the bridge built at the end of level i. It is used both to place levels and
    /// as the respawn point.
    /// </summary>
    public Dictionary<int, Transform> birthList = new Dictionary<int, Transform>();
    public BattleState state;
    public LevelConfig levelConfig;
    public Transform dieEftNode;
    /// <summary>
    /// Small level the player is in now; OnSmallLevelPass moves it forward.
    /// </summary>
    public int curLevelIndex;
    /// <summary>
    /// Furthest small level loaded ahead of the player; LoadNextLevel moves it forward.
    /// </summary>
    public int curLoadLevelIndex;
    public LevelBean levelItem;
    /// <summary>
    /// Cached level objects, keyed by ConverLevelKey(big, small).
    /// </summary>
    public Dictionary<int, GameObject> levels = new Dictionary<int, GameObject>();
    static PushGameCtr ins;
    /// <summary>
    /// The instance is created on first access, but pushRoot, player and levelConfig stay unset
    /// until Init runs, so Init must be called before the other methods.
    /// </summary>
    public static PushGameCtr Singleton
    {
        get
        {
            if (ins == null)
            {
                ins = new PushGameCtr();
            }
            return ins;
        }
    }
    public void Init()
    {
        pushRoot = GameObject.Find("PushRoot").transform;
        // save writes only when its flag is false. The quit handler calls it with the default
        // false, so quitting writes the data.
        Launch.Singleton.RegisterApplicationFocusAct(save);
        Launch.Singleton.RegisterApplicationQuitAct(() =>
        {
            save();
        });
        SingletonTemplate<EnemyGenerator>.Singleton.Init();
        state = BattleState.Ready;
        levelConfig = SingletonTemplate<LevelConfig>.Singleton;
   
        SingletonTemplate<AdornManager>.Singleton.Init();
        // Falls back to big level 1 when nothing has been saved yet.
        curLevelId = SingletonTemplate<GameData>.Singleton.GetValue((int) GameData.KEY.CUR_BIG_LEVEL_INDEX, 1);
        SingletonTemplate<GameData>.Singleton.SetLevel(curLevelId,0);
        RandomEnvColor.GenEvnColorBean(curLevelId);

        levels = new Dictionary<int, GameObject>();
        // The player must be found before GameStart, which calls player.StartPlay.
        InitPushRole();
        GameStart(curLevelId, 0);

    
        // A fresh holder node for death effects, kept across scene loads.
        dieEftNode = new GameObject().transform;
        dieEftNode.name = "dieEftNode";
        GameObject.DontDestroyOnLoad(dieEftNode);

        // Each handler is removed before it is added, so a repeated Init replaces the subscription
        // rather than adding a second one.
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener((int) MainGameEvent.BIG_LEVEL_PASS, OnBigLevelPass);
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener((int) MainGameEvent.SMALL_LEVEL_PASS, OnSmallLevelPass);
        SingletonTemplate<EventDispatcher>.Singleton.AddListener((int) MainGameEvent.BIG_LEVEL_PASS, OnBigLevelPass);
        SingletonTemplate<EventDispatcher>.Singleton.AddListener((int) MainGameEvent.SMALL_LEVEL_PASS,OnSmallLevelPass);
        SingletonTemplate<GameData>.Singleton.buffs.DispathAllBuff();
    }
    
    
    private Player player;
    public void InitPushRole()
    {
        player = GameObject.FindObjectOfType<Player>();
        player.Init();
    }

    public bool isPlayCamera = false;
    private Transform pushRoot;
    public GameObject undergroundModel;
    /// <summary>
    /// The current level sits at the origin. Any other level is shifted so that its "start" child
    /// lands on the "end" of the bridge recorded for its index; for example, a bridge end at
    /// (0,0,40) and a start at local (0,0,-10) put the level at (0,0,50). If no bridge is recorded,
    /// the level keeps its position, and in every non-null case it is activated.
    /// </summary>
    public void SetLevelPos(int level, int index, GameObject obj)
    {
        if (obj == null) return;
        AddGroundChangeMatMono(obj.transform.Find("ground"));
        if (level == curLevelId && index == curLevelIndex)
        {
            obj.transform.position = Vector3.zero;
        }
        else
        {
            if (birthList.ContainsKey(index))
            {
                var bridge = birthList[index];
                obj.transform.position = bridge.Find("end").position - obj.transform.Find("start").localPosition;
                // Moving the bridge under pushRoot detaches it from the previous level, so the
                // bridge stays visible when that level is hidden or destroyed.
                bridge.SetParent(pushRoot);
            }
        }
        obj.SetActive(true);
    }
    

    public void AddGroundChangeMatMono(Transform ground)
    {
    }

    /// <summary>
    /// Returns null for index 0 or when the previous level is not cached.
    /// </summary>
    public GameObject GetPreLevelOjb(int level, int index)
    {
        return GetLevelObj(level, index - 1);
    }

    /// <summary>
    /// Hides the level just behind the furthest loaded one, then loads one more unless that one was
    /// already the last small level. For example, with 3 small levels and curLoadLevelIndex 1,
    /// level 0 is hidden and level 2 is loaded. A level that is already cached is neither reloaded
    /// nor repositioned.
    /// </summary>
    public void LoadNextLevel()
    {
        Debug.LogError("loadNext level");
        var lastet = GetLevelObj(curLevelId,curLoadLevelIndex-1);
        if (lastet != null)
        {
            lastet.SetActive(false);
        }
        if (curLoadLevelIndex+1>=LevelConfig.GetSmallLevelCount(levelItem))
        {
            Debug.LogError("没有下一个小关了");
            return;
        }
        curLoadLevelIndex++;
        var obj = GetLevelObj(curLevelId, curLoadLevelIndex);
        if (obj==null)
        {
            LoadLevelSync(curLevelId,curLoadLevelIndex);
        }
   
    }

    /// <summary>
    /// The callback passed to InstanceLevelASync is invoked inside that call, so positioning is
    /// complete before this method returns.
    /// </summary>
    public void LoadLevelSync(int level,int index)
    {
        var obj = GetLevelObj(level, index);
        if (obj == null)
        {
            InstanceLevelASync(level,index,(gameObject) =>
            {
                HandleLevelPosAsync(level, index, gameObject);
            });
        }
        else
        {
            HandleLevelPosAsync(level,index,obj);
        }
    }

    /// <summary>
    /// Places the level, then hands the previous level's "adornRoot" to AdornManager.
    /// </summary>
    public void HandleLevelPosAsync(int level,int index,GameObject obj)
    {
        SetLevelPos(level, index,obj );
        var preObj = GetLevelObj(level, index - 1);
        //处理广告
        if (preObj!=null)
        {
            var adornRoot = preObj.transform.Find("adornRoot");
            SingletonTemplate<AdornManager>.Singleton.HandleAdornByRoot(adornRoot);
        }
        
        
    }

    /// <summary>
    /// Same steps as LoadLevelSync, but it creates the level directly and returns it to GameStart.
    /// </summary>
    public GameObject LoadLevel(int level, int index)
    {
        var obj = GetLevelObj(level,index);
        if (obj==null)
        {
            obj = InstanceLevel(level,index);
        }
        SetLevelPos(level, index,obj);
        var preObj = GetLevelObj(level, index - 1);
        //处理广告
        if (preObj!=null)
        {
            var adornRoot = preObj.transform.Find("adornRoot");
            SingletonTemplate<AdornManager>.Singleton.HandleAdornByRoot(adornRoot);
        }
        return obj;
    }
    

    public void InstanceLevelASync(int level,int index,UnityEngine.Events.UnityAction<GameObject> cmp)
    {
        var obj = ResHelper.CreateModel("level/" + LevelConfig.getSmallLevel(levelItem, index),Vector3.zero,pushRoot, 
            true);
        obj.transform.ResetParent(pushRoot,Vector3.zero);
        HandleInstanceLevel(level,index,obj);
        cmp?.Invoke(obj);

    }
    
    public GameObject InstanceLevel(int level,int index)
    {
        var obj = ResHelper.CreateModel("level/" + LevelConfig.getSmallLevel(levelItem, index),Vector3.zero,pushRoot, 
            true);
        HandleInstanceLevel(level,index,obj);

        return obj;
        
    }

    /// <summary>
    /// Names the new level, keeps it inactive until SetLevelPos shows it, and caches it.
    /// Dictionary.Add throws on a duplicate key, so callers create a level only after GetLevelObj
    /// has returned null.
    /// </summary>
    public void HandleInstanceLevel(int level, int index, GameObject obj)
    {
        if (obj != null)
        {
            obj.name += " level :" + level + " - " +index;
            obj.SetActive(false);
            int key = ConverLevelKey(level, index);
            levels.Add(key, obj);
        }

        LevelPassTrigger trigger = null;
        // Only small level 0 gets a start bridge. Any earlier one is destroyed first, and the new
        // one is placed so its "end" meets the level's "start" and is recorded as birthList[0].
        if (index == 0)
        { //start
            ResHelper.DestroyGameObject(ref startBridge);
            startBridge = ResHelper.CreateModel("level/startBridge",obj.transform.position ,pushRoot, false);
            startBridge.transform.localPosition = obj.transform.Find("start").localPosition -
                                                 startBridge.transform.Find("end").localPosition ;
            startBridge.name = "startBridge";
            birthList[index] = startBridge.transform;
        }

        // The last small level gets the end bridge as its child; every other level gets a
        // LevelBridge recorded as the entry of the next index. With 3 small levels, levels 0 and 1
        // fill birthList[1] and birthList[2], and level 2 gets the end bridge.
        if (index + 1 == LevelConfig.GetSmallLevelCount(levelItem))
        { //end
            ResHelper.DestroyGameObject(ref endBridge);
            endBridge = ResHelper.CreateModel("level/endBridge", Vector3.zero, obj.transform);
            endBridge.transform.localPosition = obj.transform.Find("end").localPosition -
                                                 endBridge.transform.Find("start").localPosition ;
            // The end bridge also takes the name "LevelBridge", so DestroyLevelObj finds and
            // removes it along with its level.
            endBridge.name = "LevelBridge";
            trigger = endBridge.transform.Find("gamePassCheck").gameObject.GetOrAddComponent<LevelPassTrigger>();
        }
        else
        {
            var bridge = ResHelper.CreateModel("level/LevelBridge", Vector3.zero, obj.transform);
            bridge.transform.localPosition = obj.transform.Find("end").localPosition -
                                                 bridge.transform.Find("start").localPosition;
            bridge.name = "LevelBridge";
            birthList[index + 1] = bridge.transform;
            trigger = bridge.transform.Find("gamePassCheck").gameObject.GetOrAddComponent<LevelPassTrigger>();
        }

        // Each pass trigger is told which small level it closes.
        trigger.SetLevel(levelItem, index);
    }
    
    /// <summary>
    /// LeanTween id of the pending game-over delayed call, or -1 when none is pending.
    /// </summary>
    private int timer = -1;
    /// <summary>
    /// Only layer 12 counts as ground for checkPos.
    /// </summary>
    private LayerMask mask = 1 << 12;
    public void ResetInitPos()
    {
    }
    
    /// <summary>
    /// Only advances the stored big level and resets to small level 0; the new level is loaded by
    /// the next GameStart.
    /// </summary>
    public void GameBigLevelPass(int level)
    {
        player.StopPlay();
        curLevelId = level + 1;
        curLevelIndex = 0;
        SingletonTemplate<GameData>.Singleton.SetLevel(curLevelId,curLevelIndex);
    }

    /// <summary>
    /// A gold level counts as passed even on game over.
    /// </summary>
    public void GameOver()
    {
        StarkUI.instance.EndRecord();
        isPlayCamera = false;
        state = BattleState.End;
        CameraCtr.Singleton.SetFollow(false);
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(EventID.GameOver, null);
        if (IsGoldLevel())
            GameBigLevelPass(curLevelId);
        // Cancelling before scheduling leaves at most one pending call, which opens the end window
        // after 1 second.
        LeanTween.cancel(timer);
        timer = LeanTween.delayedCall(1, () =>
        {
            OpenGameOverWindow();
        }).uniqueId;
    }

    /// <summary>
    /// Also clears the timer, and it returns early if the window is already open, so an early call
    /// and the delayed call show the window only once.
    /// </summary>
    public void OpenGameOverWindow()
    {
        LeanTween.cancel(timer);
        timer = -1;
        if (SingletonTemplate<UIManager>.Singleton.IsWindowOpen(WinResConfig.GameEndWindow.comName))
        {
            return;
        }
        StarkUI.instance.ShowRestartButton();
        SingletonTemplate<UIManager>.Singleton.OpenWindow(typeof(GameEndWindow), UILayer.HUD, true, 0);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.GameEndWindow.comName, (int) GameEndEvent.IDLE,
            null);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)MainWindowMsg.HIDE_BOTTOM,
            null);
    }
    
    /// <summary>
    /// Destroys every recorded bridge, including the start bridge and bridges reparented under
    /// pushRoot.
    /// </summary>
    void DestroyBridge()
    {
        foreach (var birth in birthList.Values)
        {
            if (birth != null)
            {
                ResHelper.DestroyGameObjectNoRef(birth.gameObject);
            }
        }
        birthList.Clear();
    }
    
    /// <summary>
    /// 开始关卡
    /// </summary>
    /// <param name="level">大关</param>
    /// <param name="index">小关</param>
    public void  GameStart(int level, int index)
    {
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int) MainWindowMsg.HIDE_SHARE, null);
        StarkUI.instance.HideShareButton();
        StarkUI.instance.StartRecord();
        levelItem = levelConfig.getLevel(level);
        LoadUndergroundModel(levelItem.undergroundModel);
        DestroyBridge();
        SingletonTemplate<EnemyGenerator>.Singleton.Clear();
        DestroySomeLevel();
        curLevelId = level;
        curLevelIndex = index;
        curLoadLevelIndex = index;
        GameObject obj = GetLevelObj(level, index);
        if (obj == null)
        {
            obj = LoadLevel(curLevelId, index);
        }

        var playerRes = startBridge.transform.Find("playerPos");
        // Falls back to (0,0,-5.6) when the start bridge has no "playerPos" child.
        var startPos = playerRes!=null ? playerRes.position : new Vector3(0, 0,-5.6f);
        obj.transform.position = Vector3.zero;
        // isPlayCamera is set after a big-level pass. In that case the camera plays its intro and
        // then follows. Otherwise the camera snaps to the start, and 0.1 s later the follow target
        // is set and the camera snaps again.
        if (isPlayCamera)
        {
            player.StartPlay(startPos);
            CameraCtr.Singleton.SetPosition(player.transform.position+CameraCtr.Singleton.endOffset);
            CameraCtr.Singleton.PlayStartAnim(() =>
                {
                    CameraCtr.Singleton.player = player;
                    CameraCtr.Singleton.target = player.transform;
                    CameraCtr.Singleton.SetFollow(true);
                });
            
        }
        else
        {
            
            player.StartPlay(startPos);
            CameraCtr.Singleton.ResetOriginPos(startPos);
            LeanTween.delayedCall(0.1f, () =>
            {
                CameraCtr.Singleton.player = player;
                CameraCtr.Singleton.target = player.transform;
                CameraCtr.Singleton.ResetOriginPos(startPos);
                CameraCtr.Singleton.isFollow = true;
            });
        }
        
    }

    public bool IsGoldLevel()
    {
        return levelItem !=null && levelItem.type == (int) LevelType.GOLD;
    }
    
    /// <summary>
    /// An empty name falls back to "yanjiang". The model is rebuilt only when the name changes, so
    /// consecutive levels that share a model keep it; it sits 5 units below the origin, and its
    /// name is set to the model key so the comparison works next time.
    /// </summary>
    public void LoadUndergroundModel(string model)
    {
        if (string.IsNullOrEmpty(model))
        {
            model = "yanjiang";
        }
        if (undergroundModel==null||undergroundModel.name!=model)
        {
            ResHelper.DestroyGameObject(ref undergroundModel);
            undergroundModel = ResHelper.CreateModel("LevelItem/"+model,Vector3.down*5);
            if (undergroundModel!=null)
                undergroundModel.name = model;
        }
    }

    /// <summary>
    /// Respawns the player at the continue position with SetUndeadTime(2), then resumes the camera.
    /// </summary>
    public void HandlePlayerAndCameraStart()
    {
        var constuePos = GetConfigContinuePos();
        player.StartPlay(constuePos);
        player.SetUndeadTime(2);
        CameraCtr.Singleton.ContinueCamera();
    }

    /// <summary>
    /// Prefers the bridge recorded for the current small level: the start bridge for level 0, or
    /// the bridge leading into a later level. The height is replaced with the player's start
    /// height.
    /// </summary>
    public Vector3 GetConfigContinuePos()
    {
        if (birthList.ContainsKey(curLevelIndex))
        {
            Debug.LogError("curLevelIndex:"+curLevelIndex);
            foreach (var item in birthList.Keys)
            {
                Debug.LogError("item:"+item+" "+birthList[item]);
            }
            var pos = birthList[curLevelIndex].position;
            pos.y = Player.Singleton.startPos.y;
            return pos;
        }
        else
        {
            return GetValidContinuePos();
        }
    }

    /// <summary>
    /// Starts from the camera position minus its offset, at start height. If there is no ground
    /// there, it tries up to 30 random points within 3 units; if none has ground, it returns the
    /// first point unchecked.
    /// </summary>
    public Vector3 GetValidContinuePos()
    {
        var checkPos = new Vector3(CameraCtr.Singleton.transform.position.x-CameraCtr.Singleton.offset.x,Player.Singleton.startPos.y, 
            CameraCtr.Singleton.transform.position.z - CameraCtr.Singleton.offset.z);

        if (!this.checkPos(checkPos))
        {
            for (int i = 0; i < 30; i++)
            {
                var pos = checkPos + Random.insideUnitSphere * 3f;
                pos.y = Player.Singleton.startPos.y;
                if (this.checkPos(pos))
                {
                    return pos;
                }
            }
        }

        return checkPos;
    }

    /// <summary>
    /// Casts a line from 1 unit above to 1 unit below the point and returns true if it hits a
    /// layer-12 collider.
    /// </summary>
    bool checkPos(Vector3 pos)
    {
        return Physics.Linecast(Vector3.up +pos, pos - Vector3.up, mask);
    }

    public void DestroySomeLevel()
    {
        foreach (var levelKV in levels)
        {
            // The remainder recovers the small index, for example 30002 % 10000 = 2. This holds
            // while small indices stay below 10000.
            var index = levelKV.Key % 10000;
            DestroyLevelObj(levelKV.Value, index);
        }
        levels.Clear();
        SingletonTemplate<AdornManager>.Singleton.HideAdorns();
    }

    /// <summary>
    /// Enemies go first, then the bridge, then the level itself. DESTROY_SOLDIER is sent for the
    /// index even when obj is null.
    /// </summary>
    public void DestroyLevelObj(GameObject obj, int levelIndex)
    {
        if (obj != null)
        {
            DestroyEnemyNode(obj.transform.Find("enemyNode"));
            DestroyEnemyNode(obj.transform.Find("staticEnemyNode"));
            var levelBridge = obj.transform.Find("LevelBridge");
            if (levelBridge!=null)
            {
                ResHelper.DestroyGameObjectNoRef(levelBridge.gameObject);
            }
            
            ResHelper.DestroyGameObjectNoRef(obj.gameObject, false);
        }
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(EnemyGenerator.DESTROY_SOLDIER, levelIndex);
    }

    /// <summary>
    /// Expects node → group → enemy. Enemy components destroy themselves, other children are
    /// destroyed directly, and the group objects are left in place.
    /// </summary>
    public void DestroyEnemyNode(Transform node)
    {
        if (node==null)
        {
            return;
        }
        for (int i = 0; i < node.childCount; i++)
        {
            var child = node.GetChild(i);
            for (int j = 0; j < child.childCount; j++)
            {
                var enemy = child.GetChild(j).GetComponent<Enemy>();
                if (enemy != null)
                {
                    enemy.DestroySelf(true);
                }
                else
                {
                    ResHelper.DestroyGameObjectNoRef(child.GetChild(j).gameObject); 
                }
            }
        }
    }
    
    public void DestroyLevel(int level, int index)
    {
        var obj = GetLevelObj(level,index);
        if (obj!=null)
        {
            DestroyLevelObj(obj,index);
        }
        // The key is removed even when no object was cached.
        levels.Remove(ConverLevelKey(level, index));
    }

    public GameObject GetLevelObj(int level, int index)
    {
        GameObject obj = null;
        int key = ConverLevelKey(level, index);
        levels.TryGetValue(key, out obj);
        return obj;
    }
    

    /// <summary>
    /// The saved big-level index is read before GameBigLevelPass runs, so passing a level whose
    /// saved index divides by 5 (5, 10, …) grants a spin. isPlayCamera is set so that the next
    /// GameStart plays the camera intro.
    /// </summary>
    public void OnBigLevelPass(int evtId, object para)
    {
       
        if (SingletonTemplate<GameData>.Singleton.GetValue((int)GameData.KEY.CUR_BIG_LEVEL_INDEX, 1) % 5 == 0)
        {
            StarkUI.instance.AddFreeSpin();
            StarkUI.instance.OpenSpinWindow();
        }
        SingletonTemplate<EnemyGenerator>.Singleton.HandleAI(curLevelIndex, false);
        isPlayCamera = true;
        state = BattleState.End;
        GameBigLevelPass(curLevelId);
        Debug.LogError("通关大关：" + para);
        player.SetState(Player.PlayerState.invalid);
        player.PlayWinAnim();
        CameraCtr.Singleton.PlayWinAnim();
        SingletonTemplate<UIManager>.Singleton.OpenWindow(typeof(GameEndWindow), UILayer.HUD, true, 0);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.GameEndWindow.comName, (int)GameEndEvent.WIN, null);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int) MainWindowMsg.HIDE_BOTTOM, null);
    }
    
    /// <summary>
    /// para must be the boxed int index of the passed small level, or the cast throws; passing
    /// level 1 makes curLevelIndex 2. The every-5th spin check repeats on each small pass within
    /// such a big level.
    /// </summary>
    public void OnSmallLevelPass(int evtId, object para)
    {
        
        if (SingletonTemplate<GameData>.Singleton.GetValue((int)GameData.KEY.CUR_BIG_LEVEL_INDEX, 1) % 5 == 0)
        {
            StarkUI.instance.AddFreeSpin();
            StarkUI.instance.OpenSpinWindow();
            
        }
        SingletonTemplate<EnemyGenerator>.Singleton.DestroyEnemyOnPass(curLevelIndex);
        curLevelIndex = (int)para + 1;
        Debug.LogError("通关小关："+(curLevelIndex-1));
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent((int) MainGameEvent.SMALL_LEVEL_PASS_PARA2,
            curLevelIndex);
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(EnemyGenerator.DESTROY_ROBOT,
            curLevelIndex);
    }

    /// <summary>
    /// For example, (3, 2) gives 30002. Keys stay unique while small indices are below 10000.
    /// </summary>
    public int ConverLevelKey(int bigLevel , int smallLevel)
    {
        return bigLevel * 10000 + smallLevel ;
    }
    
    public void Start()
    {
     
    }
    //重新开始
    public void Restart()
    {
        SingletonTemplate<GameData>.Singleton.ResetEnergy();
        SingletonTemplate<GameData>.Singleton.ResetOneGameData();
        isPlayCamera = false;
        player.DestroyAllRescue();
        StartRunning();
        SingletonTemplate<EnemyGenerator>.Singleton.StartAI(curLevelIndex);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)MainWindowMsg.UPDATE_HP,null);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)MainWindowMsg.UPDATE_WEAPON,null);
    }

    public void RestartSafeAreaAI()
    {
        SingletonTemplate<EnemyGenerator>.Singleton.HandleSafeAreaAI(curLevelIndex, false);
    }
    
    
    //下一关开始
    public void NextStart()
    {
        Debug.LogError("当前通关："+(curLevelId-1));
        SingletonTemplate<GameData>.Singleton.ResetOneGameData();
        isPlayCamera = true;
        StartRunning();
        SingletonTemplate<EnemyGenerator>.Singleton.StartAI(curLevelIndex);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)MainWindowMsg.UPDATE_WEAPON,null);
        RandomEnvColor.GenEvnColorBean(curLevelId);
    }
    
    //点击开始
    public void FirstStart()
    {
        Debug.Log("START");
        SingletonTemplate<GameData>.Singleton.ResetOneGameData();
        SetStartState();
        player.DestroyAllRescue();
        SK.Instance.SKGet("LevelStart",SingletonTemplate<GameData>.Singleton.GetValue((int)GameData.KEY.CUR_BIG_LEVEL_INDEX,1).ToString());
        player.StartPlay(player.transform.position);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)MainWindowMsg.REFRESH_UI, null);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)MainWindowMsg.SHOW_BUFF, null);
    }

    

    /// <summary>
    /// Restores the time scale to 1 before reloading small level 0.
    /// </summary>
    public void StartRunning()
    {
        Time.timeScale = 1;
        GameStart(curLevelId, 0);
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)MainWindowMsg.INIT, null);
    }

    /// <summary>
    /// Revives within the current small level instead of reloading it, and turns off the camera
    /// intro.
    /// </summary>
    public void Continue()
    {
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent((int)MainGameEvent.REVIVE_GAME,null);
        Player.Singleton.StopMove();
        SetStartState();
        isPlayCamera = false;
        SingletonTemplate<UIManager>.Singleton.SendWindowMessage(WinResConfig.MainWindow.comName, (int)MainWindowMsg.REFRESH_UI, null);
        HandlePlayerAndCameraStart();
    }

    /// <summary>
    /// 关卡内敌人是否可以动设置，true可以动 false不可以动
    /// </summary>
    /// <param name="level">大关</param>
    /// <param name="index">小关</param>
    /// <param name="enable">允许</param>
    public void  EnableSoldier(int level, int index,bool enable)
    {
        GameObject obj = GetLevelObj(level, index);
        if (obj == null)
        {
            return;
        }
        EnableSoldierByNode(obj.transform.Find("enemyNode"), enable);
        EnableSoldierByNode(obj.transform.Find("staticEnemyNode"), enable);
    }

    /// <summary>
    /// Groups that are inactive themselves are skipped.
    /// </summary>
    void EnableSoldierByNode(Transform node, bool enable)
    {
        if (node == null)
        {
            return;
        }
        for (int i = 0; i < node.childCount; i++)
        {
            var child = node.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                for (int j = 0; j < child.childCount; j++)
                {
                    var enemy = child.GetChild(j).GetComponent<Enemy>();
                    if (enemy != null)
                    {
                        enemy.ActiveAI(enable);
                    }
                }
            }
        }
    }
    
    public void SetStartState()
    {
        Debug.Log("PLAYER MOVE");
        state = BattleState.Running;
        Time.timeScale = 1;
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent((int) MainGameEvent.START_GAME,null);
    }
    
    

    private void  save(bool focus=false)
    {
        if (!focus)
        {
            SingletonTemplate<GameData>.Singleton.Save();
        }
    }

    /// <summary>
    /// Returns null when there is no end bridge or when it has no "winCamera" child.
    /// </summary>
    public Transform GetEndBridgeCameraPos()
    {
        if (endBridge== null)
        {
            return null;
        }
        return endBridge.transform.Find("winCamera");
    }
    
    /// <summary>
    /// Only small indices 0 to 2 have names; other indices, or no level, give null.
    /// </summary>
    public string GetCurZoneName(int levelIndex)
    {
        if (levelItem != null)
        {
            switch (levelIndex)
            {
                case 0:
                    return levelItem.small1;
                case 1:
                    return levelItem.small2;
                case 2:
                    return levelItem.small3;
            }
        }

        return null;
    }

    /// <summary>
    /// Matches by name and returns the first hit, or 0 when nothing matches.
    /// </summary>
    public int GetCurZoneId(int levelIndex)
    {
        var zoneName = GetCurZoneName(levelIndex);
        foreach (var zone in GameDataManager.Instance.t_zoneContainer.getList())
        {
            if (zone.name == zoneName)
            {
                return zone.t_id;
            }
        }

        return 0;
    }
}
