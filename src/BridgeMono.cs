/*
 * Restores a bridge section to its starting look whenever it is enabled. Every child prop pickup
 * is shown again, while the start door, end door and gold marker are hidden.
 */
using UnityEngine;

public class BridgeMono : MonoBehaviour
{
    public PlayerAddProp[] propList;

    public StartDoorMono doorStart;
    public EndDoorMono doorEnd;

    public LevelGoldMono levelGoldMono;
    private void Start()
    {
        // Includes inactive children, so props hidden during an earlier run are still found and
        // can be reactivated.
        propList = GetComponentsInChildren<PlayerAddProp>(true);

    }

    public void OnEnable()
    {
        Reset();
    }

   

    public void Reset()
    {
        // Unity runs OnEnable before Start. On the very first enable this list is therefore null
        // unless it was set in the Inspector, and only the hiding below takes effect.
        if (propList != null)
        {
            foreach (var item in propList)
            {
                item.gameObject.SetActive(true);
            }
        }
        if (doorStart != null)
        {
            doorStart.gameObject.SetActive(false);
        }
        if (doorEnd != null)
        {
            doorEnd.gameObject.SetActive(false);
        }

        if (levelGoldMono != null)
        {
            levelGoldMono.gameObject.SetActive(false);
        }
    }
}
