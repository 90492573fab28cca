/*
 * Collects touch, mouse and keyboard input and passes it on to registered callbacks. Init
 * instantiates the gesture prefab, installs a global touch filter and attaches a handler to each
 * gesture recognizer or finger detector found in the scene. Those handlers drop touches over
 * FairyGUI UI and forward the rest to the public delegate fields. HandleInput, called each frame
 * by its caller, polls Unity's Input for mouse buttons, two-finger distance and keys, and calls
 * the mouse, zoom and key callbacks. Separately, FairyGUI stage touch events run callbacks
 * registered by name keyword when a touch moves onto a matching UI object. The drag and pinch
 * handlers share isDrap and isPinch, so an active pinch holds back drag events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using StarkSDKSpace;
/// <summary>
/// 输入管理器
/// </summary>
public class InputManager : SingletonTemplate<InputManager>
{
    public delegate void SceneDragEvent(DragGesture dg);
    public delegate void ScenePinchEvent(PinchGesture pg);
    public delegate void SceneTapEvent(TapGesture tg);
    public delegate void SceneLongPressEvent(LongPressGesture lpr);

    /// <summary>
    /// 产生拖拽事件
    /// </summary>
    public SceneDragEvent drapEvt = (dg) => { };
    /// <summary>
    /// The gesture delegate fields start as no-op lambdas, so they stay non-null after every added
    /// handler is removed and can be invoked without a null check, as the finger up and down
    /// handlers do.
    /// </summary>
    public Action drapEndEvt = () => { };
    /// <summary>
    /// 产生缩放事件;
    /// </summary>
    public ScenePinchEvent pinchEvt = (pg) => { };
    /// <summary>
    /// 产生点击事件
    /// </summary>
    public SceneTapEvent tapEvt = (tg) => { };
    public SceneLongPressEvent longPressEvt = (lpr) => { };
    public Action<FingerUpEvent> fingerUpEvt = (evt) => { };
    public Action<FingerDownEvent> fingerDownEvt = (evt) => { };


    /// <summary>
    /// Parallel lists: index i of uiTouchCallBacks holds the combined delegate for the keyword at
    /// index i. Both are created together on first registration, and entries are added and removed
    /// at the same index to keep them aligned.
    /// </summary>
    List<string> uiNameKeyWords = null;
    List<OnUITouchCallBack> uiTouchCallBacks = null;


    public GObject GetUITouchTarget()
    {
        return GRoot.inst.touchTarget;
    }

    private bool isFirtMove = true;
    public bool EnableInputMove = true;//输入管理器内的方向控制
    public Vector3 moveDir = Vector3.zero;
    private bool isKeyMove = false;//是否是键盘操控移动（Debug）
    public  bool IsKeyMove { get { return isKeyMove; } }


    /// <summary>
    /// Set by Init; until then HandleInput returns at once and polls nothing.
    /// </summary>
    private bool isInit = false;
    public void Init()
    {
        isInit = true;

        // Instantiated before the FindObjectOfType lookups below; each lookup that finds nothing
        // is skipped, leaving that gesture without a handler.
        ResHelper.InstantiateResourcesModel("finger_gestures");

        // Every touch is offered to FingerGesturesGlobalFilter, which defers to golalFilter.
        FingerGestures.GlobalTouchFilter = FingerGesturesGlobalFilter;
        DragRecognizer dragRecognizer = MonoBehaviour.FindObjectOfType<DragRecognizer>();
        if (dragRecognizer != null)
        {
            // Whether a drag counts is decided once, at Started, from Stage.isTouchOnUI. A drag
            // that starts over UI never reaches drapEvt, even after the finger leaves the UI.
            // Ended fires drapEndEvt only for an accepted drag and then clears the flag.
            dragRecognizer.OnGesture += (gesture) =>
            {
                if (gesture.Phase == ContinuousGesturePhase.Started)
                {
                    if (Stage.isTouchOnUI)
                        isDrap = false;
                    else
                        isDrap = true;
                }
                if (gesture.Phase == ContinuousGesturePhase.Ended)
                {
                    if (isDrap && drapEndEvt != null)
                        drapEndEvt();
                    isDrap = false;
                }

                                               
                // isDrap has already been cleared in the Ended phase, so the Ended gesture itself
                // never reaches drapEvt. Updates are also dropped while isPinch is true.
                if (isDrap && !isPinch)
                {
                    if (drapEvt != null)
                    {
                        drapEvt(gesture);
                    }
                }
            };
        }
    
        PinchRecognizer pichRecoginzer = MonoBehaviour.FindObjectOfType<PinchRecognizer>();
        if (pichRecoginzer != null)
        {
            // Every phase except Ended, Started included, forwards to pinchEvt. Ended clears
            // isPinch only after a 0.15 s delay, so drag updates keep being held back for that
            // time after a pinch ends.
            pichRecoginzer.OnGesture += (gesture) =>
            {
                if (gesture.Phase == ContinuousGesturePhase.Started)
                {
                    isPinch = true;
                    isPinchBeginOnUI = false;
                }
                if (gesture.Phase == ContinuousGesturePhase.Ended)
                {
                    isPinchBeginOnUI = false;
                    CoroutineManager.Singleton.DelayedCall(0.15f, setPinchFalse);
                }
                else
                {
                    if (!isPinchBeginOnUI)
                    {
                        isPinch = true;
                        if (pinchEvt != null)
                        {
                            pinchEvt(gesture);
                        }
                    }
                }




            };
        }
        TapRecognizer tapReconginzer = MonoBehaviour.FindObjectOfType<TapRecognizer>();
        if (tapReconginzer != null)
        {
            tapReconginzer.OnGesture += (gesture) =>
            {

                // Taps that land on UI are dropped; only scene taps reach tapEvt.
                if (!Stage.isTouchOnUI)
                {
                    if (tapEvt != null)
                    {
                        tapEvt(gesture);
                    }
                }
            };
        }
        LongPressRecognizer longPressRecognizer = MonoBehaviour.FindObjectOfType<LongPressRecognizer>();
        if (longPressRecognizer != null)
        {
            longPressRecognizer.OnGesture += (gesture) =>
            {

                if (!Stage.isTouchOnUI)
                {
                    if (tapEvt != null)
                    {
                        longPressEvt(gesture);
                    }
                }
            };
        }
        FingerUpDetector fingerUp = MonoBehaviour.FindObjectOfType<FingerUpDetector>();
        if (fingerUp != null)
        {
            fingerUp.OnFingerUp += (gesture) =>
            { 
                // Finger up and down are filtered by UI the same way, and their delegates are
                // invoked directly because they start non-null.
                if (!Stage.isTouchOnUI)
                {
                    fingerUpEvt(gesture);
                }
            };
            fingerUp.UseSendMessage = false;
        }

        FingerDownDetector fingerDown = MonoBehaviour.FindObjectOfType<FingerDownDetector>();
        if (fingerDown != null)
        {
            fingerDown.OnFingerDown += (gesture) =>
            {

                if (!Stage.isTouchOnUI)
                {
                    fingerDownEvt(gesture);
                }
            };
            fingerDown.UseSendMessage = false;
        }
    }

    void setPinchFalse()
    {
        isPinch = false;
    }

    public bool IsTouchUI()
    {
        return Stage.isTouchOnUI;
    }


    /// <summary>
    /// Null means every touch is accepted. SetGlobalFilter combines handlers rather than replacing
    /// them; invoking a combined Func&lt;bool&gt; returns only the last handler's result, so
    /// earlier handlers run but their answers are discarded.
    /// </summary>
    public Func<bool> golalFilter = null;
    public void SetGlobalFilter(Func<bool> handle)
    {
        golalFilter += handle;
    }

    /// <summary>
    /// Returns false only when a filter is set and its last handler returns false; with no filter
    /// every touch passes.
    /// </summary>
    private bool FingerGesturesGlobalFilter(int fingerIndex, Vector2 position)
    {
        if (this.golalFilter == null ||this.golalFilter())
        {
            return true;
        }

        return false;
    }



    /// <summary>
    /// Removing before adding makes registration idempotent: registering the same handler twice
    /// still leaves one copy. The drag-end and tap registrations work the same way.
    /// </summary>
    public void RegisterSceneDragHandle(SceneDragEvent handle)
    {
            UnRegisterSceneDragHandle(handle);
            drapEvt += handle;
    }
    public void UnRegisterSceneDragHandle(SceneDragEvent handle)
    {
            if (drapEvt != null)
                drapEvt -= handle;
    }

    public void RegisterSceneDragEndHandle(Action handle)
    {
        UnRegisterSceneDragEndHandle(handle);
        drapEndEvt += handle;
    }
    public void UnRegisterSceneDragEndHandle(Action handle)
    {
        if (drapEndEvt != null)
            drapEndEvt -= handle;
    }

    public void RegisterSceneTapHandle(SceneTapEvent handle)
    {
            UnRegisterSceneTapHandle(handle);
            tapEvt += handle;
    }
    public void UnRegisterSceneTapHandle(SceneTapEvent handle)
    {
            if (tapEvt != null)
                tapEvt -= handle;
    }
    public void RegisterSceneLongPressHandle(SceneLongPressEvent handle)
    {
        UnRegisterSceneLongPressHandle(handle);
        if (longPressEvt != null)
            longPressEvt += handle;
    }
    public void UnRegisterSceneLongPressHandle(SceneLongPressEvent handle)
    {
        if (longPressEvt != null)
            longPressEvt -= handle;
    }

    GObject uiFollowObj = null;
    /// <summary>
    /// Only the first registration adds the object to GRoot. Later calls just swap the reference,
    /// so a different object passed later is moved by handleUITouch but is not added to GRoot here.
    /// Unregistering clears the reference without removing the object from GRoot.
    /// </summary>
    public void RegisterTouchFollow(GObject ui)
    {
        if (uiFollowObj == null)
        {
            uiFollowObj = ui;
            GRoot.inst.AddChild(uiFollowObj);
        }
        else
        {
            uiFollowObj = ui;
        }
    }

    public  void UnRegisterTouchFollow()
    {
        uiFollowObj = null;
    }

    /// <summary>
    /// Registering a known name combines the handler into that name's delegate; a new name appends
    /// to both lists. The stage begin and move listeners are attached once, guarded by
    /// RegisterUITouch, until the last name is unregistered.
    /// </summary>
    public void RegisterUITouchMoveHandle(string name, OnUITouchCallBack handle)
    {
        if (uiNameKeyWords == null)
        {
            uiNameKeyWords = new List<string>();
            uiNameKeyWords.Add(name);
            uiTouchCallBacks = new List<OnUITouchCallBack>();
            uiTouchCallBacks.Add(handle);
        }
        else
        {
            if (uiNameKeyWords.Contains(name))
            {
                int index = uiNameKeyWords.IndexOf(name);

                uiTouchCallBacks[index] += handle;
            }
            else
            {
                uiNameKeyWords.Add(name);
                uiTouchCallBacks.Add(handle);
            }
        }

        if (!RegisterUITouch)
        {
            Stage.inst.onTouchBegin.Add(UITouchBegin);
            Stage.inst.onTouchMove.Add(handleUITouch);
            RegisterUITouch = true;
        }
    }

    /// <summary>
    /// Clearing OldTouchObj at each touch start lets the first matching object in a new touch fire,
    /// even if it was the last one matched in the previous touch.
    /// </summary>
    private void UITouchBegin(EventContext context)
    {
        OldTouchObj = null;
        Stage.inst.onTouchMove.Add(handleUITouch);
    }

    bool RegisterUITouch = false;
    bool beginTouch = false;
    GObject OldTouchObj = null;
    /// <summary>
    /// Fires each matching callback only when the touched object changes, so moving within one
    /// object raises it once a touch.
    /// </summary>
    void handleUITouch()
    {
        if (uiFollowObj != null)
        {
            // Done before the target check, so the follow object tracks the finger even where no
            // UI object is under it. Stage coordinates are converted to GRoot-local ones.
            uiFollowObj.xy = GRoot.inst.GlobalToLocal(Stage.inst.touchPosition);
        }
        if (GRoot.inst.touchTarget == null)
        {
            return;
        }
        GObject target = GRoot.inst.touchTarget;
        if (OldTouchObj == target)
        {
            return;
        }
      
        // Matching is by substring of the object's name: keyword "btn" matches both "btn_ok" and
        // "shop_btn". Every matching keyword fires. OldTouchObj changes only on a match, so after
        // moving from matched A over unmatched B and back to A, A does not fire again in the same
        // touch.
        for (int i = 0; i < uiNameKeyWords.Count; i++)
        {
            if (target.name.Contains(uiNameKeyWords[i]))
            {
                uiTouchCallBacks[i](GRoot.inst.touchTarget);
                OldTouchObj = target;
            }
        }

    }

    /// <summary>
    /// When removing a handler leaves that name's delegate null, both entries at that index are
    /// removed. Once no names remain, the stage listeners are detached and RegisterUITouch is
    /// reset, so the next registration attaches them again.
    /// </summary>
    public void UnRegisterUITouchMoveHandle(string name, OnUITouchCallBack handle)
    {
        if (uiNameKeyWords == null)
            return;

        int index = uiNameKeyWords.IndexOf(name);
        if (index != -1)
        {
            uiTouchCallBacks[index] -= handle;

            if (uiTouchCallBacks[index] == null || uiTouchCallBacks[index].GetInvocationList().Length == 0)
            {
                uiNameKeyWords.RemoveAt(index);
                uiTouchCallBacks.RemoveAt(index);
            }
        }
        if (uiNameKeyWords.Count == 0)
        {
            Stage.inst.onTouchBegin.Remove(UITouchBegin);
            Stage.inst.onTouchMove.Remove(handleUITouch);
            OldTouchObj = null;
            RegisterUITouch = false;
        }
    }

    /// <summary>
    /// Unlike drag and tap, this registration does not remove first, so adding the same handler
    /// twice makes it run twice per pinch event.
    /// </summary>
    public void RegisterScenePinchHandle(ScenePinchEvent handle)
    {
            pinchEvt += handle;
    }

    public void UnRegisterScenePinchHandle(ScenePinchEvent handle)
   { 
                if (pinchEvt != null)
                    pinchEvt -= handle;
    }

    public MouseDownCallback onMouseDown;
    /// <summary>
    /// Assigning when null and += otherwise give the same result. Adding one handler twice makes it
    /// run twice, and each -= removes one copy. The other Register/UnRegister pairs below follow
    /// this pattern.
    /// </summary>
    public void RegisterMouseDownHandle(MouseDownCallback handle)
    {
        if (onMouseDown == null)
        {
            onMouseDown = handle;
            return;
        }
        onMouseDown += handle;
    }

    public void UnRegisterMouseDownHandle(MouseDownCallback handle)
    { 
        if (onMouseDown == null)
            return;
        onMouseDown -= handle; 
    }
    public ZoomCallback onZoom;
    public void RegisterZoomHandle(ZoomCallback handle)
    {
        if (onZoom == null)
        {
            onZoom = handle;
            return;
        }
        onZoom += handle;
    }

    public void UnRegisterZoomHandle(ZoomCallback handle)
    {
        if (onZoom == null)
            return;
        onZoom -= handle;
    }

    MouseCallback onMouse;
    public void RegisterMouseHandle(MouseCallback handle)
    {
        if (onMouse == null)
        {
            onMouse = handle;                   
            return;
        }
        onMouse += handle;
    }

    public void UnRegisterMouseHandle(MouseCallback handle)
    { 
        if (onMouse == null)
            return;
        onMouse -= handle; 
    }


    MouseUpCallback onMouseUp;
    public void RegisterMouseUpHandle(MouseUpCallback handle)
    {
        if (onMouseUp == null)
        {
            onMouseUp = handle;
            return;
        }
        onMouseUp += handle;
    }
    public void UnRegisterMouseUpHandle(MouseUpCallback handle)
    {
        if (onMouseUp == null)
            return;
        onMouseUp -= handle;
    }
    public void RegisterFingerUpHandle(Action<FingerUpEvent> handle)
    {
        if (fingerUpEvt == null)
        {
            fingerUpEvt = handle;
            return;
        }
        fingerUpEvt += handle;
    }
    public void UnRegisterFingerUpHandle(Action<FingerUpEvent> handle)
    {
        if (fingerUpEvt == null)
            return;
        fingerUpEvt -= handle;
    }    
    public void RegisterFingerDownHandle(Action<FingerDownEvent> handle)
    {
        if (fingerDownEvt == null)
        {
            fingerDownEvt = handle;
            return;
        }
        fingerDownEvt += handle;
    }
    public void UnRegisterFingerDownHandle(Action<FingerDownEvent> handle)
    {
        if (fingerDownEvt == null)
            return;
        fingerDownEvt -= handle;
    }

    KeyCallback onKey;
    public void RegisterKeyHandle(KeyCallback handle)
    {
        if (onKey == null)
        {
            onKey = handle;
            return;
        }
        onKey += handle;
    }

    public void UnRegisterKeyHandle(KeyCallback handle)
    { 
        if (onKey == null)
            return;
        onKey -= handle; 
    }

    KeyDownCallback onKeyDown;
    public void RegisterKeyDownHandle(KeyDownCallback handle)
    {
        if (onKeyDown == null)
        {
            onKeyDown = handle;
            return;
        }
        onKeyDown += handle;
    }
    public void UnRegisterKeyDownHandle(KeyDownCallback handle)
    {
        if (onKeyDown == null)
            return;
        onKeyDown -= handle;
    }

    /// <summary>
    /// Filled lazily on the first HandleInput call with every KeyCode value. It is then scanned in
    /// full on frames where any key is down or held.
    /// </summary>
    List<KeyCode> keyList = null;
    float joystickMoveDegree = 0.0f;
    float oldDegree = 0.0f;
    bool isKeyOperator = false;
    /// <summary>
    /// Each frame, in this order: held mouse buttons, mouse presses, mouse releases, zoom, key
    /// presses, held keys. Each block runs only when its callback is set, so unused inputs cost
    /// nothing.
    /// </summary>
    public void HandleInput(float deltaTime)
    {
        if (!isInit)
            return;

        if (keyList == null)
        {
            Array keyCodes =  Enum.GetValues(typeof(KeyCode));
            keyList = new List<KeyCode>();
            foreach (KeyCode key in keyCodes)
            {
                keyList.Add(key);
            }
        }
        if (this.onMouse != null)
        {

              // Called once per held button with the same axis deltas. Holding left and right
              // together gives two calls in one frame, button 0 and then button 1.
              if ( Input.GetMouseButton(0) )
                this.onMouse(0, Input.mousePosition, Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), deltaTime);
              if ( Input.GetMouseButton(1) )
                this.onMouse(1, Input.mousePosition, Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), deltaTime);
              if ( Input.GetMouseButton(2) )
                this.onMouse(2, Input.mousePosition, Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), deltaTime);

        }

        if (onMouseDown!=null)
        {
         
            if ( Input.GetMouseButtonDown(0) )
                onMouseDown(0, Input.mousePosition);
           if ( Input.GetMouseButtonDown(1) )
                onMouseDown(1, Input.mousePosition);
            if ( Input.GetMouseButtonDown(2) )
                onMouseDown(2, Input.mousePosition);
        }
        if(onMouseUp!=null)
        {
            if ( Input.GetMouseButtonUp(0) )
                onMouseUp(0, Input.mousePosition);
            if ( Input.GetMouseButtonUp(1) )
                onMouseUp(1, Input.mousePosition);
            if ( Input.GetMouseButtonUp(2) )
                onMouseUp(2, Input.mousePosition);
        }

        if (onZoom != null)
        {
            // Pinch delta divided by 100 and clamped: a 50 px spread gives 0.5, which is clamped
            // to 0.3. A frame with no pinch move gives 0.
            scrollValue = 0f;
            // Only exactly two touches count. Any other count zeroes both distances, so the next
            // pinch starts from its own finger distance and does not jump from an old one.
            if (Input.touchCount == 2)
            {
                touch0 = Input.GetTouch(0);
                touch1 = Input.GetTouch(1);

                if (touch0.phase == TouchPhase.Moved || touch1.phase == TouchPhase.Moved)
                {
                    // On the first Moved frame oldDistance is 0, so the change counts from the
                    // current finger distance.
                    newDistance = Vector2.Distance(touch0.position, touch1.position);
                    if (oldDistance == 0f)
                    {
                        oldDistance = newDistance;
                    }
                    scrollValue = (newDistance - oldDistance) /100f;
                    scrollValue = Mathf.Clamp(scrollValue,-0.3f,0.3f);
                    oldDistance = newDistance;
                }
            }
            else
            {
                oldDistance = 0f;
                newDistance = 0f;
            }
            // Called every frame, with 0 once the fingers stop or lift.
            onZoom(scrollValue,deltaTime);
        }
        if (onKeyDown != null)
        {
            // The anyKeyDown check avoids scanning keyList on frames with no new press. onKeyDown
            // then fires once for each key pressed that frame.
            if (Input.anyKeyDown)
            {
                for (int i = 0; i < keyList.Count; i++)
                {
                    if (Input.GetKeyDown(keyList[i]))
                    {
                        onKeyDown(keyList[i]);
                    }
                }
            }
        }

        if (onKey != null)
        {
            // Unlike onKeyDown, onKey fires on every frame for each key held down.
            if (Input.anyKey)
            {
                for (int i = 0; i < keyList.Count; i++)
                {
                    if (Input.GetKey(keyList[i]))
                    {
                        onKey(keyList[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// These fields keep their values between HandleInput calls: oldDistance carries the previous
    /// frame's finger distance for the pinch delta.
    /// </summary>
    Touch touch0= default(Touch);
    Touch touch1= default(Touch);
    float newDistance = 0.0f;
    float oldDistance = 0.0f;
    float scrollValue = 0.0f;

    bool isDrap = false;
    bool isPinchBeginOnUI = false;
    /// <summary>
    /// Public and read by the drag handler; set by the pinch handler and cleared by the delayed
    /// setPinchFalse.
    /// </summary>
    public bool isPinch = false;
    /// <summary>
    /// Fakes a left-button press at the given position for the onMouseDown handlers; logs an error
    /// when none are registered.
    /// </summary>
    public void SendMouseDown(Vector2 pos)
    {
        if (onMouseDown != null)
            onMouseDown(0, pos);
        else
            Debug.LogError("onMouseDown is null");
    }

    public Vector3 MousePosition()
    {
        return Input.mousePosition;
    }
}
