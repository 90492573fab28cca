using UnityEngine;

public class AlwaysUp : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        trans = GetComponent<RectTransform>();

    }

    RectTransform trans;//一定要用本地坐标旋转角度才正常的
    // Update is called once per frame
    void Update()
    {

        // Within about 91° of world up the label still reads upright, so it is left alone.
        if (Vector3.Angle(transform.up, Vector3.up) <= 90 + 1)
        {
            return;
        }
        Vector3 euler = trans.localEulerAngles;
        // Snaps z to 0 above 100° and to 180 otherwise, which turns the label back upright.
        if (euler.z > 90 + 10)
            euler.z = 0;
        else
            euler.z = 180;
        trans.localEulerAngles = euler;
    }
}
