/*
 * Carries a prop's data and the UI position where its coin flight starts.
 */
using UnityEngine;

public class PropInfo
{
    public Vector2 uiPos;
    public DataComponent.Data data;
}
