/*
 * Shows its game object when a KillAllMonster event carries this component's levelIndex. The
 * listener is removed before it is added, so Start never registers it twice, and it is removed
 * again on destroy.
 */
using UnityEngine;

public class LevelGoldMono : MonoBehaviour
{
    public int levelIndex = 2;
    void Start()
    {
        RemoveListeners();
        AddListeners();
    }
    public void OnKillAllMonster(int evtId, object para)
    {
        if (gameObject == null)
        {
            return;
        }
        // The payload is cast straight to int, so the event must carry an int sub-level index.
        if (levelIndex == (int)para)
        {
            gameObject.SetActive(true);
        }
    }

    public void AddListeners()
    {
        SingletonTemplate<EventDispatcher>.Singleton.AddListener(EventID.KillAllMonster, OnKillAllMonster);
    }

    public void RemoveListeners()
    {
        SingletonTemplate<EventDispatcher>.Singleton.RemoveListener(EventID.KillAllMonster, OnKillAllMonster);
    }

    public void OnDestroy()
    {
        RemoveListeners();
    }

}
