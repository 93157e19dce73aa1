// Stand-in for Unity's UnityEngine.SceneManagement: the stand-in engine runs one scene, build index 0.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { buildIndex = 0 }; }
    }
}
