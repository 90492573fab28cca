/*
 * A base class for camera behaviours: every hook is virtual and empty, so a subclass overrides
 * only the stages it needs. Each mode also carries its hot key and the RoleFollowTarget it serves.
 */
using UnityEngine;

/// <summary>
/// 摄像机模式
/// </summary>
public class CameraMode
{
    /**
     * 快捷切换摄像机模式热键
     */
    public KeyCode hotKey;

    /**
     * 关联摄像机控制器
     */
    public RoleFollowTarget controller;

    /**
     * 摄像机初始化
     */
    public virtual void Initialize(Transform self)
    {
    }

    /**
     * 当切换到此模式时执行
     */
    public virtual void OnEnable(Transform self, Transform target, Vector3 targetOffset)
    {
    }

    /**
     * 当离开此模式时执行
     */
    public virtual void Reset(Transform self, Transform target, Vector3 targetOffset)
    {
    }

    /**
     * 当此模式下摄像机移动时执行
     */
    public virtual void Update(Transform self, Transform target, Vector3 targetOffset, float deltaTime)
    {
    }

    /**
     * 摄像机模式更新结束后执行
     */
    public virtual void OnDisable(Transform self, Transform target, Vector3 targetOffset)
    {
    }

    /**
     * 获取坐标轴输入
     */
    public static float GetInputForAxis(string axisName)
    {
        // A null or empty axis name gives 0 without asking Input, whose GetAxis throws for an axis
        // that is not defined.
        if (!string.IsNullOrEmpty(axisName))
        {
            return Input.GetAxis(axisName);
        }

        return 0f;
    }
}
