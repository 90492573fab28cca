using UnityEngine;
using starkmini;
using UnityEngine.UI;

public class TestStart : MonoBehaviour
{
    void Start()
    {
        SingletonTemplate<InputManager>.Singleton.Init();

        // (0,2,1) normalized is about (0, 0.894, 0.447) with magnitude 1. The raw magnitude is √5
        // ≈ 2.236.
        Vector3 normal = new Vector3(0, 2, 1);
        Debug.LogError("normal;" + normal.normalized);
        Debug.LogError("normal mag:" + normal.normalized.magnitude);
        Debug.LogError(normal.magnitude); // Unity 不是标准 棋盘距离 ，是 1 2^0.5这样的
    }

    // Update is called once per frame
    void Update()
    {

    }
}
