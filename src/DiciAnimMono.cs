/*
 * Plays a one-shot drop-in effect: whenever the object is enabled it appears dis units above its
 * recorded local position, eases down onto it, waits, eases back up and then deactivates itself.
 * Init records that rest position once and is called from OnEnable, OnDisable and Start, so
 * whichever of them runs first captures it before any tween reads it. The stages are chained
 * through LeanTween completion callbacks: MoveUp, then MoveDown, then DownCmp.
 */
using UnityEngine;

public class DiciAnimMono : MonoBehaviour
{
    public Vector3 originLocalPos;

    public float upTime = 0.3f;
    public float downTime = 0.3f;
    public float pauseTime = 0.5f;
    public float dis = 0.5f;

    /// <summary>
    /// Becomes true on the first Init call, so originLocalPos is captured once and never
    /// overwritten by a later, displaced position.
    /// </summary>
    private bool isInit;
    private bool isMoveUp;
    void Start()
    {
        Init();
        Debug.LogError("init");
    }
    public void Init()
    {
        if (isInit)
        {
            return;
        }
        isInit = true;
        originLocalPos = transform.localPosition;
    }
    public void OnEnable()
    {
        Debug.LogError("enable" + isInit);
        Init();
        if (!isInit)
        {
            return;
        }
        MoveUp();
    }
    public void OnDisable()
    {
        Init();
        Debug.LogError("disable : " + isInit);
        if (!isInit)
        {
            return;
        }
        Debug.LogError("disable");
        // Cancelling here keeps a pending MoveDown or DownCmp callback from running after the
        // object has been switched off.
        LeanTween.cancel(gameObject);
        transform.localPosition = originLocalPos + dis * Vector3.up;
        isMoveUp = false;
    }
    public void MoveUp()
    {
        isMoveUp = true;
        transform.localPosition = originLocalPos + dis * Vector3.up;
        LeanTween.cancel(gameObject);
        LeanTween.moveLocalY(gameObject, originLocalPos.y, upTime).setEaseOutBack().setOnComplete(MoveDown);
    }
    public void MoveDown()
    {
        isMoveUp = false;
        transform.localPosition = originLocalPos;
        // With the defaults, the object rests for 0.5 s, then rises 0.5 units over 0.3 s before
        // DownCmp hides it.
        LeanTween.moveLocalY(gameObject, originLocalPos.y + dis, downTime).setEaseInQuart().setDelay(pauseTime).setOnComplete(DownCmp);
    }
    public void DownCmp()
    {
        gameObject.SetActive(false);
    }
    public void OnDestroy()
    {
        LeanTween.cancel(gameObject);
        isMoveUp = false;
    }
}
