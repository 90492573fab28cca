/*
 * Gives MonoBehaviours a record of the EventDispatcher handlers they subscribe, so that all of
 * them can be unsubscribed when the object is destroyed. Each event id maps to one combined
 * delegate.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseMono : MonoBehaviour {

    /// <summary>
    /// Combined delegates per event id; a missing key reads as null, and null plus a handler is
    /// just that handler.
    /// </summary>
    public Dictionary<int, EventAction> evts = new Dictionary<int, EventAction>();

    public virtual void Start() {
    }
    
    /// <summary>
    /// Records the handler per event id so RemoveAll can unsubscribe it on destroy; a second
    /// handler for the same id is recorded beside the first.
    /// </summary>
    public void AddEvtOnce(int evtType, EventAction handler) {
        evts[evtType] = evts.GetValueOrDefault(evtType) + handler;
        EventDispatcher.Singleton.AddListenerOnce(evtType, handler);
    }

    public void AddEvt(int evtType, EventAction handler) {
        evts[evtType] = evts.GetValueOrDefault(evtType) + handler;
        EventDispatcher.Singleton.AddListener(evtType, handler);
    }

    public void RemoveEvt(int evtType, EventAction handler) {
        if (evts.ContainsKey(evtType)) {
            // Delegate subtraction removes the last matching handler; when none is left, the key
            // is dropped so RemoveAll does not see a null entry.
            EventAction rest = evts[evtType] - handler;
            if (rest == null) {
                evts.Remove(evtType);
            } else {
                evts[evtType] = rest;
            }
        }

        // Runs even when the handler was never recorded here.
        EventDispatcher.Singleton.RemoveListener(evtType, handler);
    }

    /// <summary>
    /// Subclasses that override this must call the base method, or their handlers stay subscribed.
    /// </summary>
    public virtual void OnDestroy() {
        Debug.LogError("base OnDestroy");
        RemoveAll();
    }

    public void RemoveAll() {
        if (evts!=null) {
            foreach (var entry in evts) {
                // The combined delegate is split so that each handler is removed from the
                // dispatcher on its own; evts itself is not cleared.
                foreach (EventAction handler in entry.Value.GetInvocationList()) {
                    EventDispatcher.Singleton.RemoveListener(entry.Key, handler);
                }
            }
        }
    }
}
