/*
 * Swings an object about its Y euler angle between its starting rotation and angle degrees away,
 * using one countdown in FixedUpdate. After the initial delay it turns forward at once over
 * rotateTime seconds. After that, each phase lasts interval seconds: the object holds still while
 * the countdown is above rotateTime, turns during the last rotateTime seconds, and then reverses
 * direction.
 */
using UnityEngine;
using UnityEngine.AI;

public class RotateBridge : MonoBehaviour
{
    public Vector3 axis = Vector3.forward;
    public float angle = -90;
    public float rotateTime = 5;
    public float interval = 10f;

    public float delay = 1f;
    int rotateTimer;
    int loopTimer = -1;
    bool isBack = true;
    private bool isWork;
    void Start()
    {
        from = transform.eulerAngles;
        isWork = false;
        isBack = false;
        curTime = delay;
    }
    private float curTime;


    private void OnDestroy()
    {
        LeanTween.cancel(loopTimer);
        LeanTween.cancel(rotateTimer);
    }

    Vector3 from;
    private void FixedUpdate()
    {

        curTime -= Time.fixedDeltaTime;
        if (!isWork)
        {
            if (curTime <= 0)
            {
                isWork = true;
                // The first phase starts its countdown at rotateTime, not interval, so the first
                // turn begins right after the delay with no hold.
                curTime = rotateTime;
                isBack = false;
            }
            return;
        }

        if (curTime <= rotateTime && curTime >= 0)
        {

            // 0 -> 1
            float progress = isBack ? curTime / rotateTime : (rotateTime - curTime) / rotateTime;

            SelfExpand.TransformExtensionOrigin.setRotation(transform, new Vector3(from.x, from.y + progress * angle, from.z));
        }

        if (curTime <= 0)
        {
            curTime = interval;
            isBack = !isBack;
        }
    }
}
