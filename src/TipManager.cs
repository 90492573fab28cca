/*
 * Shows short text tips by cloning a hidden child template, "oneTipGo", under the same parent;
 * each clone is destroyed after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipManager : MonoBehaviour
{
    private static TipManager _instance;

    private GameObject oneTipGo;

    /// <summary>
    /// 单例
    /// </summary>
    public static TipManager instance
    {
        get { return _instance; }
    }

    private void Awake()
    {
        _instance = this;

        // Awake throws if the template child is missing.
        oneTipGo = transform.Find("oneTipGo").gameObject;
    }

    public void ShowTip(string msg)
    {
        GameObject go = GameObject.Instantiate(oneTipGo);
        go.transform.SetParent(oneTipGo.transform.parent);
        go.active = true;
        Destroy(go, 2);
        go.transform.Find("Text").GetComponent<Text>().text = msg;
    }
}
