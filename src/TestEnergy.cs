using UnityEngine;

public class TestEnergy : MonoBehaviour
{
    private Renderer render;
    // Use this for initialization
    void Start()
    {
        // Caches the Renderer. It stays null if the object has none.
        render = GetComponent<Renderer>();
    }
}
