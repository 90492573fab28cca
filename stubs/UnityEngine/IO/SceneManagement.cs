// Stand-in for UnityEngine.SceneManagement: the one scene that EngineLoop.LoadScene loaded.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = LayoutLoader.SceneName };
        }
    }
}
