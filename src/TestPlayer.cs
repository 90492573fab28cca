/*
 * Moves a BodyMove character with an on-screen joystick driven by scene drags. Start registers
 * OnDrag with InputManager, calls InitComp, finds a Joystick in the scene if none is set, then
 * shows it with a radius of 200. Only drag updates move the character.
 */
using UnityEngine;

public class TestPlayer : BodyMove {
    private Joystick joy;
    private void Start()
    {
        SingletonTemplate<InputManager>.Singleton.RegisterSceneDragHandle(this.OnDrag);
        this.InitComp();

        if (joy == null)
        {
            // This falls back to the first active Joystick found in the scene; if there is none,
            // drags are ignored.
            joy = FindObjectOfType<Joystick>();
        }

        if (joy != null)
        {
            joy.gameObject.SetActive(true);
            joy.SetRadius(200);
        }
    }

    private void OnDrag(DragGesture gesture)
    {
        switch (gesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                break;
            case ContinuousGesturePhase.Updated:
                MoveJoy(gesture);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 摇杆拖动
    /// </summary>
    /// <param name="gesture"></param>
    public void MoveJoy(DragGesture gesture)
    {
        if (joy != null)
        {
            // The joystick is updated from the drag's start and current points first, so curDelta
            // reflects this drag before Move reads it.
            joy.UpdatePos(gesture.StartPosition, gesture.Position);
            this.Move(joy.curDelta, false, false);
        }
    }

    // Update is called once per frame
    void Update () {
		
	}
}
