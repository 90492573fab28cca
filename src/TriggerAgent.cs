/*
 * Forwards Unity's trigger enter, stay and exit events on this object to delegates supplied
 * through Init, so callers can react to contacts without writing their own component.
 */
using UnityEngine;

/// <summary>
/// 触发器代理，用于减少Trigger类型的对象创建
/// </summary>
public class TriggerAgent : MonoBehaviour
{
    private System.Action<Collider> onEnter;
    private System.Action<Collider> OnExit;
    private System.Action<Collider> OnStay;

    /// <summary>
    /// Each call replaces all three handlers, and an omitted handler becomes null so its event is
    /// ignored; the parameter order is enter, stay, exit.
    /// </summary>
    public void Init(System.Action<Collider> enterACT = null, System.Action<Collider> stayACT = null, System.Action<Collider> exitACT = null)
    {
        onEnter = enterACT;
        OnExit = exitACT;
        OnStay = stayACT;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (onEnter != null)
        {
            onEnter(other);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (OnExit != null)
        {
            OnExit(other);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (OnStay != null)
        {
            OnStay(other);
        }
    }

    private void OnDestroy()
    {
        onEnter = null;
        OnExit = null;
        OnStay = null;
    }
}
