// Stand-in for Unity's scene management (UnityEngine.SceneManagement): the host builds scenes through Engine.SceneBuilder.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name) => this.name = name;

        public string name { get; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);

        /// <summary>Loads at the end of the current frame (or early in the next one when asked outside a frame).</summary>
        public static void LoadScene(string sceneName) => Engine.PendingScene = sceneName;
    }
}
