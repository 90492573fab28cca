/*
 * Subscribes in Start and unsubscribes in OnDestroy, so the dispatcher keeps no handler for a
 * destroyed door.
 */
using Data;
using UnityEngine;

/// <summary>
/// Hides itself when EventID.KillAllMonster reports all monsters killed in its levelIndex zone.
/// </summary>
public class EndDoorMono : MonoBehaviour
{
    //第三关
    public int levelIndex = 2;
    private void Start()
    {
        // Removing first keeps a single registration even if AddListeners was already called.
        RemoveListeners();
        AddListeners();
    }

    public void OnKillAllMonster(int evtId, object para)
    {
        if (this.gameObject == null)
        {
            return;
        }
        //第三关处理，隐藏死门
        if (levelIndex == (int)para)
        {
            // The payload is unboxed as an int zone index, so events for other zones leave the
            // door active.
            this.gameObject.SetActive(false);
        }
    }


    public void AddListeners()
    {
        EventDispatcher.Singleton.AddListener(EventID.KillAllMonster, OnKillAllMonster);
    }

    public void RemoveListeners()
    {
        EventDispatcher.Singleton.RemoveListener(EventID.KillAllMonster, OnKillAllMonster);
    }


    public void OnDestroy()
    {
        RemoveListeners();

    }
}
