/*
 * Spawns enemies over several frames at the empty, active child nodes of its groups, and registers
 * them with EnemyGenerator for its zone. Init sets the zone and a completion callback.
 * CalculateNodeList collects the nodes and sets loadIndex to 0, and Update then creates enemies.
 * Each InitEnemy adds to the loaded count, and cmp is invoked when that count reaches totalCount.
 * Nodes already carrying an Enemy are set up in place and do not use up the per-frame budget.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyNodeGenerator : MonoBehaviour
{
    //是否处理怪物碰撞检测
    [HideInInspector]
    public bool isEnable = false;
    public List<Transform> enemyGroupList;
    [HideInInspector]
    public int totalCount;
    //每帧准备加载的怪物数量
    [HideInInspector]
    public int perLoadCount = 1;
    private int smallLevelIndex;

    public static string staticEnemy = "static";
    /// <summary>
    /// -1 means nothing is loading; CalculateNodeList sets it to 0, and Update resets it to -1 when
    /// done.
    /// </summary>
    private int loadIndex = -1;
    private int CurLoadEnemyCount = 0;
    private List<Transform> nodeList = new List<Transform>();
    private Dictionary<Transform, bool> nodeDict = new Dictionary<Transform, bool>();
    public Action cmp;

    public virtual void Start()
    {
        this.perLoadCount = 1;
    }

    public void Init(int levelIndex, Action cmp)
    {
        this.smallLevelIndex = levelIndex;
        this.cmp = cmp;
    }

    public void CalculateNodeList()
    {
        if (enemyGroupList == null || enemyGroupList.Count <= 0)
        {
            return;
        }
        totalCount = 0;
        nodeList.Clear();
        nodeDict.Clear();
        // Groups whose parent's name starts with "static" spawn without the birth animation;
        // inactive groups, inactive nodes and nodes that already have children are skipped.
        for (int i = 0; i < enemyGroupList.Count; i++)
        {
            var group = enemyGroupList[i];
            //说明组未静态怪组
            var isBirthAnim = !group.parent.name.StartsWith(staticEnemy);

            if (group.gameObject.activeSelf)
            {
                for (int j = 0; j < group.childCount; j++)
                {
                    var node = group.GetChild(j);
                    //说明节点是可用的，且节点的孩子为0
                    if (node.gameObject.activeSelf && node.childCount <= 0)
                    {
                        nodeList.Add(node);
                        nodeDict[node] = isBirthAnim;
                    }
                }
            }
        }

        totalCount = nodeList.Count;

        //需要加载怪物
        loadIndex = 0;
    }

    public bool CreatEnemy(Transform enemyPos, int enemyId)
    {
        // Throws KeyNotFoundException for a node that CalculateNodeList did not collect.
        bool isBirthAnim = this.nodeDict[enemyPos];

        var enemy = enemyPos.GetComponent<Enemy>();

        //编辑器预加载
        if (enemy != null)
        {
            InitEnemy(enemy, enemyId, null, isBirthAnim);
            // Returns false for a preloaded enemy, so Update's per-frame budget counts only new
            // instantiations.
            return false;

        }
        else
        {
            GameObject prefab = ResHelper.CreateModel("Enemy/" + enemyPos.name, Vector3.zero, enemyPos);
            // A failed creation still reaches InitEnemy with null, which skips setup but still
            // counts the load, so cmp can fire.
            InitEnemy(prefab != null ? prefab.GetComponent<Enemy>() : null, enemyId, enemyPos, isBirthAnim);
            return true;

        }

    }

    public void InitEnemy(Enemy enemy, int id, Transform enemyParent, bool isBirthAnim)
    {
        if (enemy != null)
        {
            enemy.enabled = true;
            enemy.Init(id, this.smallLevelIndex, isEnable, isBirthAnim);

            if (enemyParent != null)
            {
                enemy.transform.ResetParent(enemyParent);
            }

            EnemyGenerator.Singleton.AddEnemy(this.smallLevelIndex, enemy);

        }
        AddLoadCount(1);

    }

    public void AddLoadCount(int count)
    {
        CurLoadEnemyCount += count;
        // With totalCount 3, cmp runs on the third counted load.
        if (CurLoadEnemyCount >= totalCount)
        {
            if (cmp != null)
            {
                cmp();
            }
        }
    }


    public void Update()
    {
        //不处理
        if (loadIndex < 0)
        {
            return;
        }

        //处理完毕
        if (loadIndex >= totalCount && CurLoadEnemyCount < totalCount)
        {
            // Every node has been visited but not every load has been counted yet, so it waits
            // without disabling.
            return;
        }

        if (loadIndex < nodeList.Count)
        {
            int curLoadCount = 0;
            // Handles up to 50 nodes per frame and stops after perLoadCount new instantiations;
            // with perLoadCount 1 and nodes [preloaded, preloaded, new, new], the first frame
            // handles three nodes and the second frame the fourth.
            for (int i = 0; i < 50; i++)
            {
                if (loadIndex >= nodeList.Count)
                {
                    break;
                }
                bool isNew = CreatEnemy(nodeList[loadIndex], loadIndex);
                loadIndex++;
                if (isNew)
                {
                    curLoadCount++;
                }
                if (curLoadCount >= perLoadCount)
                {
                    break;
                }
            }
        }
        else
        {
            loadIndex = -1;
            // Disabling the component stops Update until it is enabled again.
            this.enabled = false;

        }

    }

}
