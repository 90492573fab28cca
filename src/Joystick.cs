/*
 * On-screen joystick: a thumb inside a circular area follows the drag, clamped to uiRadius, and
 * its offset is published as curDelta. UpdatePos runs for each drag frame with the start and
 * current touch, and moves the area to the start unless isFixedPos is set. StopDrag returns the
 * area to the position captured in Start and zeroes curDelta, after which Update eases the thumb
 * back to the centre. With a FairyGUI joystick attached, positions are mirrored into it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Joystick : MonoBehaviour
{
    //不跟随手势改变中心位置
    public bool isFixedPos = false;
    //控制区域的半径
    public float radius = 100f;
    public float uiRadius = 110;
    public float dragSmoothSpeed = 30f;
    public float backSmoothSpeed = 30f;

    public UIExport_JoystickByName uiJoystick;
    public Transform area;
    public Transform center;
    public Vector2 orginPos;
    public Vector2 areaSize;
    private float _InitX;
    private float _InitY;
    private Vector2 thoumbSize = Vector2.zero;
    /// <summary>
    /// Thumb offset with screen x in x and screen y in z, so it maps onto the ground plane; y stays
    /// 0.
    /// </summary>
    public Vector3 curDelta = new Vector3();
    private bool isDrag = false;

    public void Start()
    {
        orginPos = this.transform.position;

    }

    public void SetFGUIJoystick(UIExport_JoystickByName uiJoystick)
    {
        this.uiJoystick = uiJoystick;
        if (uiJoystick != null)
        {
            // The FairyGUI root takes the area's RectTransform size, and _InitX/_InitY hold half
            // of it.
            uiJoystick.root.size = area.GetComponent<RectTransform>().sizeDelta;
            _InitX = uiJoystick.root.width / 2;
            _InitY = uiJoystick.root.height / 2;
            thoumbSize = uiJoystick.centerImage.size;
        }
    }

    public void SetRadius(float radius)
    {
        // Example: radius 100 gives uiRadius 150, thumb size 75, radius 62.5, area 300, then
        // uiRadius 127.5.
        this.uiRadius = radius + 50;
        var centerSize = Vector2.one * this.uiRadius * 0.5f;
        this.radius = radius - centerSize.x * 0.5f;
        center.GetComponent<RectTransform>().sizeDelta = centerSize;
        areaSize = Vector2.one * (this.uiRadius - 0) * 2;
        area.GetComponent<RectTransform>().sizeDelta = areaSize;
        this.uiRadius -= centerSize.x * 0.3f;

        if (uiJoystick != null)
        {
            uiJoystick.root.size = areaSize;
            _InitX = uiJoystick.root.width / 2;
            _InitY = uiJoystick.root.height / 2;
            thoumbSize = uiJoystick.centerImage.size;
        }
    }

    public void SetStartPos(Vector2 startPos)
    {
        if (isFixedPos)
        {
            return;
        }
        Vector2 TempStartPos = startPos;


        area.position = TempStartPos;

        if (uiJoystick != null)
        {
            // Screen y counts up from the bottom and FairyGUI y counts down from the top, so y is
            // flipped before conversion; subtracting half the area centres the view on the touch.
            TempStartPos.y = Screen.height - TempStartPos.y;
            var localPos = FairyGUI.GRoot.inst.GlobalToLocal(TempStartPos);
            uiJoystick.root.xy = uiJoystick.root.parent.GlobalToLocal(localPos - areaSize * 0.5f);
        }



    }

    public void UpdatePos(Vector2 startPos, Vector2 curPos)
    {
        isDrag = true;
        SetStartPos(startPos);

        Vector2 dragDelta = curPos - startPos;

        // Clamps the drag length to uiRadius and keeps its direction; with uiRadius 100, a drag of
        // (300, 0) gives (100, 0), while (30, 40) stays (30, 40).
        Vector2 TempCenter = dragDelta.normalized * Mathf.Min(1, dragDelta.magnitude / uiRadius) * uiRadius;

        // Moves only part of the way each frame; with dragSmoothSpeed 30 at 60 fps the factor is
        // 0.5, and Lerp clamps factors above 1 to the target.
        TempCenter = Vector2.Lerp(center.localPosition, TempCenter, Time.deltaTime * dragSmoothSpeed);
        curDelta.x = TempCenter.x;
        curDelta.z = TempCenter.y;
        center.localPosition = TempCenter;


        //FairyGUI尺寸更改
        if (uiJoystick != null)
        {
            // FairyGUI places the thumb by its top-left corner with y pointing down, so the offset
            // is shifted by half the area minus half the thumb, and y is negated.
            uiJoystick.centerImage.SetXY(TempCenter.x + areaSize.x * 0.5f - thoumbSize.x * 0.5f, -TempCenter.y + areaSize.y * 0.5f - thoumbSize.y * 0.5f);

        }

    }

    public void StopDrag()
    {

        area.position = orginPos;
        Vector2 TempStartPos = orginPos;

        if (uiJoystick != null)
        {
            TempStartPos.y = Screen.height - TempStartPos.y;
            var localPos = FairyGUI.GRoot.inst.GlobalToLocal(TempStartPos);
            uiJoystick.root.xy = uiJoystick.root.parent.GlobalToLocal(localPos - areaSize * 0.5f);
        }
        isDrag = false;
        curDelta = Vector3.zero;
    }

    public void Update()
    {
        if (!isDrag)
        {
            // While not dragging, the thumb eases back toward the area centre each frame.
            center.localPosition = Vector2.Lerp(center.localPosition, Vector2.zero, Time.deltaTime * backSmoothSpeed);

            if (uiJoystick != null)
            {
                uiJoystick.centerImage.SetXY(center.localPosition.x + areaSize.x * 0.5f - thoumbSize.x * 0.5f, -center.localPosition.y + areaSize.y * 0.5f - thoumbSize.y * 0.5f);
            }
        }

    }


}
