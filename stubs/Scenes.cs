/*
 * Stand-in of Unity's SceneManager: a scene loads at the start of the next frame through the
 * builder that host/ registered for its name.
 */
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name
        {
            get { return UnityPlayer.activeScene; }
        }
    }

    public class AsyncOperation
    {
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            UnityPlayer.RequestScene(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            UnityPlayer.RequestScene(sceneName);
            return new AsyncOperation();
        }

        public static Scene GetActiveScene()
        {
            return new Scene();
        }
    }
}
