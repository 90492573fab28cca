using DG.Tweening;
using UnityEngine;
using DT.GoModule;
using mobileProject;
/// <summary>
/// 摄像机抖动类
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    [HideInInspector]
    public Transform camTransform;
    public float shakeTime;//摄像机抖动持续时间
    public Vector3 shakeAmount;//抖动范围
    public float frequency = 0.5f;

    //之前摄像机所在位置
    private Vector3 originalPos;

    private float cufFrequency;
    private int shakeTimer = -1;


    // Use this for initialization
    void Awake()
    {
        if (camTransform == null)
        {
            camTransform = GetComponent(typeof(Transform)) as Transform;
        }
    }
    void OnEnable()
    {
        originalPos = camTransform.localPosition;

    }


    //设置震动时间 震动范围 频率
    public void Shake(float shakeTime, Vector3 shakeRange,float frequency)
    {
        this.enabled = true;
        this.shakeTime = shakeTime;
        shakeAmount = shakeRange;
        this.frequency = frequency;
        cufFrequency = frequency;
        DoShake();
    }
    public void Shake()
    {
        // This overload uses a fixed 0.1 s shake and reuses the last amount and frequency.
        this.enabled = true;
        shakeTime = 0.1f;
        cufFrequency = frequency;
        DoShake();
    }
    public void DoShake()
    {
        if (frequency > 0)
        {
            // Captures the current position so the shake starts and ends where the camera is now; a
            // shake still running is cancelled and its start position kept, not its shaken offset.
            // With frequency at 0 or below nothing runs and the component stays enabled.
            if (shakeTimer != -1)
            {
                LeanTween.cancel(shakeTimer);
            }
            else
            {
                originalPos = camTransform.localPosition;
            }
            shakeTimer = LeanTweenExt.Value(0, shakeTime, shakeTime, 1f - frequency, ShakeRandom, ShakeEnd);
        }
    }

    //摄像机开始抖动

    void ShakeRandom(float t)
    {
        // The time value is ignored, and each update picks a fresh offset: amount (0.2, 0.1, 0)
        // keeps x within ±0.2, y within ±0.1 and z fixed.
        Vector3 randompoint = Random.insideUnitSphere;
        
        randompoint.x *= shakeAmount.x;
        randompoint.y *= shakeAmount.y;
        randompoint.z *= shakeAmount.z;

        camTransform.localPosition = originalPos + randompoint;
    }
    public bool IsShake()
    {
        return shakeTime > 0;
    }

    //抖动结束
    public void ShakeEnd()
    {
        shakeTimer = -1;
        shakeTime = 0;
        camTransform.localPosition = originalPos;
        this.enabled = false;
    }
}
