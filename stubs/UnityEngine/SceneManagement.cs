// Stand-in for UnityEngine.SceneManagement.SceneManager (headless engine stand-in; see README).
// Scenes are not rebuilt: the host builds the game's one scene, so loading another only logs.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Debug.Log("SceneManager.LoadScene(\"" + sceneName + "\"): scenes are not rebuilt by the stand-in; nothing is loaded.");
        }
    }
}
