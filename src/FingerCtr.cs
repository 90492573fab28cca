/*
 * Sets up FingerGestures recognisers on its own GameObject at Start and exposes the instance
 * through the static Singleton. InitFinger reuses any recogniser already on the object and
 * configures only the ones it adds. Drag, finger up, finger down, long press and tap each get a
 * handler, and all of these handlers have empty bodies. A ScreenRaycaster is pointed at
 * Camera.main, and the global filter accepts every touch.
 */
using UnityEngine;

public class FingerCtr : MonoBehaviour
{
    public static FingerCtr Singleton;
    public DragRecognizer drag;
    public FingerUpDetector fingerUp;
    public FingerDownDetector fingerDown;
    public LongPressRecognizer longPress;
    public TapRecognizer tap;

    void Start()
    {
        // Singleton is assigned only in Start, so it is null until this component starts, and a
        // later instance replaces it.
        Singleton = this;
        InitFinger();
    }

    public void RegisterDrag()
    {

    }



    public void InitFinger()
    {
        //注册手指拖动
        this.drag = gameObject.GetComponent<DragRecognizer>();
        // A DragRecognizer already on the object is kept as it is, with no OnDrag subscription;
        // only a newly added one is configured.
        if (drag == null)
        {
            drag = gameObject.AddComponent<DragRecognizer>();
            drag.RequiredFingerCount = 1;
            drag.MoveTolerance = 0.025f;
            drag.UseSendMessage = false;
            // Removing before adding keeps the handler from being attached twice.
            drag.OnGesture -= OnDrag;
            drag.OnGesture += OnDrag;
            drag.IsExclusive = true;

        }


        //手指抬起监听
        this.fingerUp = gameObject.GetComponent<FingerUpDetector>();
        if (fingerUp == null)
        {
            fingerUp = gameObject.AddComponent<FingerUpDetector>();
            fingerUp.OnFingerUp -= OnFingerUp;
            fingerUp.OnFingerUp += OnFingerUp;
            fingerUp.UseSendMessage = false;
        }


        //手指按下监听
        this.fingerDown = gameObject.GetComponent<FingerDownDetector>();
        if (fingerDown == null)
        {
            fingerDown = gameObject.AddComponent<FingerDownDetector>();
            fingerDown.OnFingerDown -= OnFingerDown;
            fingerDown.OnFingerDown += OnFingerDown;
            fingerDown.UseSendMessage = false;
        }


        // register a longPress gesture
        this.longPress = gameObject.GetComponent<LongPressRecognizer>();
        if (longPress == null)
        {
            longPress = gameObject.AddComponent<LongPressRecognizer>();
            longPress.OnGesture -= OnLongPress;
            longPress.OnGesture += OnLongPress;
            longPress.Duration = 0.2f; // 0.2 seconds
            longPress.DistanceUnit = DistanceUnit.Pixels;
            longPress.UseSendMessage = false;
        }
        //测试脚本
        this.tap = gameObject.GetComponent<TapRecognizer>();

        ScreenRaycaster sc = gameObject.GetComponent<ScreenRaycaster>();
        if (sc == null)
        {
            sc = gameObject.AddComponent<ScreenRaycaster>();
        }
        // Camera.main is read once here, so a later change of main camera is not picked up.
        sc.Cameras = new Camera[] { Camera.main };
        if (tap == null)
        {
            tap = gameObject.AddComponent<TapRecognizer>();
            tap.RequiredFingerCount = 1;
            tap.OnGesture -= OnTap;
            tap.OnGesture += OnTap;
            tap.IsExclusive = true;
            tap.MoveTolerance = 0.1f;
            tap.MaxDuration = 0.5f;
            tap.MaxDelayBetweenTaps = 0.3f;
            tap.UseSendMessage = false;
        }

        FingerGestures.GlobalTouchFilter = FingerGesturesGlobalFilter;
    }

    bool FingerGesturesGlobalFilter(int fingerIndex, Vector2 position)
    {
        // Returning true lets every finger through to the recognisers.
        return true;
    }

    private void OnFingerUp(FingerUpEvent e)
    {

    }

    private void OnFingerDown(FingerDownEvent e)
    {

    }

    private void OnLongPress(LongPressGesture gesture)
    {
    }

    private void OnDrag(DragGesture gesture)
    {

    }

    private void OnTap(TapGesture gesture)
    {

    }
}
