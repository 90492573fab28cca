// Stand-in for UnityEngine.Space and SendMessageOptions.

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }
}
