// Stand-in for UnityEngine.SceneManagement: scenes are the builders that the host registers with
// Engine.RegisterScene; loading destroys what is not DontDestroyOnLoad and runs the builder (Engine.cs).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the current frame, as Unity does.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName);

        /// <summary>Done at the end of the next frame.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.RequestLoadAsync(sceneName);

        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene ?? "" };
    }
}
