/*
 * Runs one sub level: it counts the enemy spawn points, tracks kills and signals when the sub
 * level or the whole level is passed. SetLevel must be called first; it stores the level config,
 * points the doors and gold object at this sub-level index, counts the enemies and re-registers
 * the event listeners. Enemies appear only once loading has finished and a birth notice has
 * arrived; kills are counted from KillEnemy events. When the player enters the collider, the
 * trigger either passes the whole level or opens the way on and starts loading the next sub
 * level's enemies.
 */
using Data.Containers;
using System.Collections.Generic;
using UnityEngine;

public class LevelPassTrigger : MonoBehaviour
{
    public BoxCollider box;
    /// <summary>
    /// Set from the spawn-point count in CalculateTotal; the value given here is replaced.
    /// </summary>
    public int totalEnemyCount = 1;
    public int remainEnemyCount = 1;

    public StartDoorMono startDoor;
    public EndDoorMono endDoor;
    public LevelGoldMono levelGold;
    /// <summary>
    /// Set by SetLevel; NotifyTriggerLevelPass does nothing while it is null.
    /// </summary>
    private LevelBean bigLevel;

    public int smallLevelIndex;
    private string smallLevel;

    /// <summary>
    /// 控制运行性能的情况下 只能出生一次操作怪物
    /// </summary>
    private bool isNotifBirthed = false;
    /// <summary>
    /// Guards CheckDoBirthEnemy so the birth animation runs at most once per SetLevel.
    /// </summary>
    private bool isBirthed = false;

    /// <summary>
    /// 加载的怪数量
    /// </summary>
    public int CurLoadEnemyCount = 0;

    [HideInInspector]
    public Transform enemyNode;

    /// <summary>
    /// 关卡的怪统一加载时间控制
    /// </summary>
    private int loadIndex = 0;

    /// <summary>
    /// Set by the load-finished callback from GenLevelEnemys and required by CheckDoBirthEnemy.
    /// </summary>
    private bool isAllLoad = false;

    public void Start()
    {
        box = GetComponent<BoxCollider>();
    }

    public void SetLevel(LevelBean levelConfig, int smallIndex)
    {
        //配置
        bigLevel = levelConfig;
        smallLevelIndex = smallIndex;
        //怪物出生
        isBirthed = false;
        // Starts true when the player is ready and this is the first sub level; OnBirthEnemyAnim
        // then returns early.
        isNotifBirthed = Player.Singleton.IsReady() && smallIndex == 0;
        // Null or empty when the config has no zone for this index; OnEnemyDead then ignores
        // kills.
        smallLevel = LevelConfig.getSmallLevel(levelConfig, smallIndex);

        if (startDoor != null)
        {
            startDoor.levelIndex = smallIndex;
        }
        if (endDoor != null)
        {
            endDoor.levelIndex = smallIndex;
        }
        if (levelGold != null)
        {
            levelGold.levelIndex = smallIndex;
        }
        // Counting needs smallLevelIndex, so it is set before this call.
        CalculateTotal();

        // Removing first keeps a second SetLevel call from registering the handlers twice.
        RemoveListeners();
        AddListeners();
    }

    public void RemoveListeners()
    {
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener(EventID.LevelPass, OnSmallLevelPass);
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener(EventID.KillEnemy, OnEnemyDead);
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener(EventID.BirthEnemyAnim, OnBirthEnemyAnim);
    }

    public void AddListeners()
    {
        SingletonTemplate<EventDispatcher>.Singleton.AddListener(EventID.LevelPass, OnSmallLevelPass);
        SingletonTemplate<EventDispatcher>.Singleton.AddListener(EventID.KillEnemy, OnEnemyDead);
        SingletonTemplate<EventDispatcher>.Singleton.AddListener(EventID.BirthEnemyAnim, OnBirthEnemyAnim);
    }

    /// <summary>
    /// 出生
    /// </summary>
    /// <param name="evtId"></param>
    /// <param name="para"></param>
    public void OnBirthEnemyAnim(int evtId, object para)
    {
        // Only birth notices for this trigger's own sub level are handled.
        if ((int)para != smallLevelIndex)
        {
            return;
        }

        //判断是否是第一次通知出生
        if (isNotifBirthed)
        {
            return;
        }
        isNotifBirthed = true;

        CheckDoBirthEnemy();
    }

    /// <summary>
    /// 通知打开金币门
    /// </summary>
    public void NotifKillAllMonster()
    {

        Debug.LogError("清怪完成，通知打开通关门：" + smallLevelIndex + "count:" + remainEnemyCount + " / " + totalEnemyCount);
        if (levelGold != null)
        {
            levelGold.gameObject.SetActive(true);
        }
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(EventID.KillAllMonster, smallLevelIndex);
    }

    public void NotfiLevelPass()
    {
        // The last sub level passes the whole level; with 3 sub levels, index 2 gives 3 >= 3.
        // Lower indexes pass only the sub level.
        if (smallLevelIndex + 1 >= LevelConfig.GetSmallLevelCount(bigLevel))
        {
            //大关卡
            NotifBigLevelPass();
        }
        else
        {
            //小关卡
            NotifSmallLevelPass();
        }
    }

    public void NotifSmallLevelPass()
    {
        //打开传送门
        if (endDoor != null)
        {
            endDoor.gameObject.SetActive(true);
        }
        if (startDoor != null)
        {
            startDoor.gameObject.SetActive(false);
        }
        // Other triggers with an index at or below this one remove their listeners in
        // OnSmallLevelPass.
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(EventID.LevelPass, smallLevelIndex);

        //生成下一关
        GenLevelEnemys(smallLevelIndex + 1);
    }

    /// <summary>
    /// Finds the scene object for the given sub level of the current level; if none exists, nothing
    /// is loaded.
    /// </summary>
    public void GenLevelEnemys(int level)
    {
        var levelObj = PushGameCtr.Singleton.GetLevelObj(PushGameCtr.Singleton.curLevelId, level);
        if (levelObj == null)
        {
            return;
        }
        Debug.LogError("LevelObj " + levelObj.name);
        var nextLevel = levelObj.GetComponent<EnemyNodeGenerator>();
        // The callback marks loading finished and plays the birth animation for that sub level
        // directly, without going through CheckDoBirthEnemy.
        nextLevel.Init(level, () =>
        {
            Debug.LogError("load all");
            isAllLoad = true;
            DoBirthAnim(level);
        });
        nextLevel.CalculateNodeList();
    }

    public void OnSmallLevelPass(int evtId, object para)
    {
        // Stops listening once this sub level or a later one has passed.
        if (smallLevelIndex <= (int)para)
        {
            RemoveListeners();
        }
    }

    public void NotifBigLevelPass()
    {
        SingletonTemplate<EventDispatcher>.Singleton.DispatchEvent(EventID.BigLevelPass, smallLevelIndex);
    }

    public void NotifyTriggerLevelPass()
    {
        if (bigLevel == null)
        {
            Debug.LogError("level config is not exist");
            return;
        }

        Debug.LogError("触发器通关：" + smallLevelIndex);
        NotfiLevelPass();
    }

    public void OnEnemyDead(int evtId, object para)
    {
        //过期数据
        if (gameObject == null)
        {
            return;
        }

        //词库为空说明这个词库没有怪物，直接调过
        if (string.IsNullOrEmpty(smallLevel))
        {
            return;
        }
        // Kills count only when they belong to this sub level and it is also the current one.
        if ((int)para != smallLevelIndex)
        {
            return;
        }

        if ((int)para != PushGameCtr.Singleton.curLevelIndex)
        {
            return;
        }

        // Reaching zero triggers NotifKillAllMonster; any later kills drive the count below zero
        // but do not notify again.
        remainEnemyCount--;
        SingletonTemplate<GameData>.Singleton.AddValue(ObjectItemType.KillEnemy, 1);
        if (remainEnemyCount <= 0)
        {
            NotifKillAllMonster();
        }
    }

    /// <summary>
    /// 计算怪物总数
    /// </summary>
    public void CalculateTotal()
    {
        //动态加载：只计算子节点数
        Transform target = PushGameCtr.Singleton.GetLevelObj(PushGameCtr.Singleton.curLevelId, smallLevelIndex).transform;
        // Resets every counter and the node list, so calling SetLevel again recounts from scratch.
        totalEnemyCount = 0;
        // With 0 here, every AddLoadCount call reaches the threshold and checks whether the birth
        // can start.
        minLoadCount = 0;
        CurLoadEnemyCount = 0;
        isAllLoad = false;
        nodeList.Clear();
        Transform enemyTransform = target.Find("enemyNode");

        this.enemyNode = enemyTransform;
        CalculateNode(enemyTransform, false);
        // Static enemies are counted the same way as the others; the flag is not used in
        // CalculateNode.
        CalculateNode(target.Find("staticEnemyNode"), true);
        loadIndex = 0;

        // The total is taken from the gathered nodes, which replaces the count built up in
        // CalculateNode.
        totalEnemyCount = nodeList.Count;
        remainEnemyCount = totalEnemyCount;

        // Only the first sub level loads its enemies here; later ones are loaded when the previous
        // sub level passes.
        if(smallLevelIndex == 0)
        {
            GenLevelEnemys(smallLevelIndex);
        }

        //初始化计数触发器
        var miniTriggerList = target.transform.GetComponentsInChildren<EnemyGeneratorTrigger>();
        // Each EnemyGeneratorTrigger under this sub level is given the sub-level index.
        if (miniTriggerList != null)
        {
            for (int i = 0; i < miniTriggerList.Length; i++)
            {
                miniTriggerList[i].Init(smallLevelIndex, null);
            }
        }
    }

    /// <summary>
    /// 统计种类节点的成员
    /// </summary>
    /// <param name="node"></param>
    public void CalculateNode(Transform node, bool isStaticEnemy)
    {
        // Only two levels deep: active group nodes, then their active children, which are each
        // counted as one enemy.
        if (node != null)
        {
            for (int i = 0; i < node.childCount; i++)
            {
                //每组的怪物个数必须相同，否则波次出生会出问题
                Transform typeNode = node.GetChild(i);
                if (typeNode.gameObject.activeSelf)
                {
                    for (int j = 0; j < typeNode.childCount; j++)
                    {
                        Transform childNode = typeNode.GetChild(j);
                        if (childNode.gameObject.activeSelf)
                        {
                            totalEnemyCount++;
                            nodeList.Add(childNode);
                        }
                    }
                }
            }
        }

    }

    public bool CreatEnemy(Transform enemyPos, int enemyId)
    {
        // An enemy already on the node is set up in place and false is returned; otherwise a model
        // named after the node is loaded and set up in the callback.
        Enemy enemyMono = enemyPos.GetComponent<Enemy>();
        if (enemyMono != null)
        {
            InitEnemy(enemyMono, enemyId, null);
            return false;
        }
        return ResHelper.CreateModelSync(enemyPos.name, null, delegate (GameObject obj)
        {
            InitEnemy(obj != null ? obj.GetComponent<Enemy>() : null, enemyId, enemyPos);
        });
    }

    public void InitEnemy(Enemy enemy, int id, Transform enemyParent)
    {
        // Counted before the null check, so a failed load still moves the loaded count on.
        AddLoadCount(1);
        if (enemy == null)
        {
            return;
        }
        enemy.enabled = true;
        // Registered with the shared EnemyGenerator under this sub-level index, which DoBirthAnim
        // and the collider call use later.
        enemy.Init(id, smallLevelIndex, false, false);
        if (enemyParent != null)
        {
            enemy.transform.ResetParent(enemyParent, Vector3.zero);
        }
        //Add 2021-03-08 跨关卡敌人统一化回收
        SingletonTemplate<EnemyGenerator>.Singleton.AddEnemy(smallLevelIndex, enemy);
    }

    public void AddLoadCount(int count)
    {
        CurLoadEnemyCount += count;
        if (CurLoadEnemyCount >= minLoadCount)
        {
            CheckDoBirthEnemy();
        }
    }


    /// <summary>
    /// The birth needs all three conditions, loading done and a birth notice received and no
    /// earlier birth, and can be reached from either AddLoadCount or OnBirthEnemyAnim.
    /// </summary>
    public void CheckDoBirthEnemy()
    {
        if (!isAllLoad)
        {
            return;
        }

        if (!isNotifBirthed)
        {
            return;
        }
        if (isBirthed)
        {
            return;
        }
        // Set before the null check, so a missing enemy node also blocks any later attempt.
        isBirthed = true;
        if (enemyNode == null)
        {
            return;
        }
        DoBirthAnim(smallLevelIndex);
    }
    private int minLoadCount = 40;

    public void DoBirthAnim(int level)
    {
        Debug.LogError("DoBirthEnemy " + level + " time;" + Time.realtimeSinceStartup);
        SingletonTemplate<EnemyGenerator>.Singleton.DoBirthAnim(level);

        // After half a second the colliders are switched on only when this sub level is the
        // current one, and off otherwise.
        LeanTween.delayedCall(0.5f, () =>
        {
            SingletonTemplate<EnemyGenerator>.Singleton.HandleEnemeyColliderEnable(level, level == PushGameCtr.Singleton.curLevelIndex);
        });

    }

    public List<Transform> nodeList = new List<Transform>();

    /// <summary>
    /// The box is disabled on the first player contact so the pass fires once; OnEnable turns it
    /// back on.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        Player playerMono = other.transform.GetComponent<Player>();
        if (playerMono != null)
        {
            if (box != null)
            {
                box.enabled = false;
            }
            NotifyTriggerLevelPass();
        }
    }

    public void OnEnable()
    {
        if (box != null)
        {
            box.enabled = true;
        }
    }
    public void OnDestroy()
    {
        RemoveListeners();
    }
}
