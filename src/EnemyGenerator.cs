/*
 * Registry of spawned Enemy objects grouped by zone index 0, 1 and 2, plus a static helper that
 * builds enemies from a level's scene nodes. Init must run once before use: it creates the three
 * lists, subscribes to StartMove and reads the enemy cap. Most zone methods ignore indexes outside
 * 0–2 and apply one call to every enemy in the chosen zone. The StartMove handler forwards to the
 * zone given by PushGameCtr.curLevelIndex, and the total count is compared with the cap.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EnemyGenerator : SingletonTemplate<EnemyGenerator>
{
    /// <summary>
    /// Keys 0–2 are added in Init; a second Init throws because Dictionary.Add rejects existing
    /// keys.
    /// </summary>
    private Dictionary<int, List<Enemy>> dict = new Dictionary<int, List<Enemy>>();
    private List<Enemy> zoneList1 = new List<Enemy>();
    /// <summary>
    /// Default cap, replaced in Init by DebugTool's maxEnemyCount.
    /// </summary>
    private int maxEnemyCount = 200;
    public const int DESTROY_SOLDIER = EventID.leaveBattle;
    public const int DESTROY_ROBOT = 2004;

    public void Init()
    {
        dict.Add(0, new List<Enemy>());
        dict.Add(1, new List<Enemy>());
        dict.Add(2, new List<Enemy>());

        EventDispatcher.Singleton.AddListener(EventID.StartMove, OnPlayerStartMove);

        this.maxEnemyCount = DebugTool.Singleton.maxEnemyCount;
    }

    public void AddEnemy(int index, Enemy enmey)
    {
        if (index < 0 || index > 2)
        {
            return;
        }
        dict[index].Add(enmey);

    }

    public void RemoveEnemey(Enemy enemy)
    {
        if (enemy == null)
        {
            return;
        }
        // The list is chosen by enemy.levelIndex, so it must still match the index that was passed
        // to AddEnemy.
        if (enemy.levelIndex < 0 || enemy.levelIndex > 2)
        {
            return;
        }
        var list = dict[enemy.levelIndex];
        if (list.Contains(enemy))
        {
            list.Remove(enemy);
        }

    }

    public void Clear()
    {
        foreach (var item in dict.Values)
        {
            item.Clear();
        }
    }

    public void RemoveEnemey(int index)
    {
        if (index < 0 || index > 2)
        {
            return;
        }
        dict[index].Clear();
    }

    public void StartAI(int index)
    {
        // Every zone is visited, so AI is on only in index and off elsewhere; StartAI(1) enables
        // zone 1 and disables 0 and 2, and StartAI(5) disables all three.
        foreach (var item in dict.Keys)
        {
            if (item == index)
            {
                HandleAI(item, true);
            }
            else
            {
                HandleAI(item, false);
            }
        }

    }

    public void DoBirthAnim(int index)
    {
        if (index < 0 || index > 2)
        {
            return;
        }
        foreach (var item in dict[index])
        {
            item.PlayBirthAnim();
        }
    }

    public void HandleEnemeyColliderEnable(int index, bool isEnable)
    {

        if (index < 0 || index > 2)
        {
            return;
        }
        foreach (var item in dict[index])
        {
            // Each enemy's GameObject is activated even when isEnable is false, so only
            // EnableEnemy reflects the flag.
            item.gameObject.SetActive(true);
            item.EnableEnemy(isEnable);
        }
    }

    public void HandleAI(int index, bool isActive)
    {
        if (index < 0 || index > 2)
        {
            return;
        }
        foreach (var item in dict[index])
        {
            item.ActiveAI(isActive);
        }
    }

    public void DestroyEnemyOnPass(int levelIndex)
    {
        if (levelIndex < 0 || levelIndex > 2)
        {
            return;
        }
        foreach (var item in dict[levelIndex])
        {
            item.DestroySelf(true);
        }
    }

    public void HandleSafeAreaAI(int index, bool isActive)
    {
        if (index < 0 || index > 2)
        {
            return;
        }
        foreach (var item in dict[index])
        {
            item.ActiveSafeAreaAI(isActive);
        }
    }

    public static void Gen(Transform levelObj, bool isBirthAnim)
    {
        if (levelObj == null)
        {
            return;
        }
        var node = levelObj.Find("enemyNode");
        if (node == null)
        {
            return;
        }
        for (int i = 0; i < node.childCount; i++)
        {
            var group = node.GetChild(i);
            // Only inactive groups are spawned from; each child's name is the model created under
            // that child.
            if (!group.gameObject.activeSelf)
            {
                for (int j = 0; j < group.childCount; j++)
                {
                    var creator = group.GetChild(j);
                    GameObject prefab = ResHelper.CreateModel(creator.name, Vector3.zero, creator);
                    var enemy = prefab.GetComponent<Enemy>();
                    if (enemy != null)
                    {
                        if (isBirthAnim)
                        {
                            // The enemy's agent stays disabled while the birth animation raises
                            // the node.
                            enemy.agent.enabled = false;
                        }
                    }
                    else
                    {
                        Debug.LogError("Create enemy must be add with 'Enemy' component");
                    }
                }
            }

        }

        if (isBirthAnim)
        {
            // The node drops one unit and tweens back over 1 second; a node at y 5 starts at y 4
            // and rises to 5.
            var targetVec = node.position;
            node.position -= Vector3.up;

            LeanTween.move(node.gameObject, targetVec, 1);
        }

    }

    public void OnPlayerStartMove(int evtId, object para)
    {
        int index = PushGameCtr.Singleton.curLevelIndex;
        if (index < 0 || index > 2)
        {
            return;
        }

        foreach (var item in dict[index])
        {
            item.HandlePlayerStartMove();
        }
    }

    public int GetCurTotalEnemy()
    {
        int res = 0;
        foreach (var item in dict.Values)
        {
            res += item.Count;
        }
        return res;
    }

    public bool IsMaxEnemyCount()
    {
        // The comparison is strictly greater, so with a cap of 200, 200 enemies returns false and
        // 201 returns true.
        return GetCurTotalEnemy() > maxEnemyCount;
    }
}
