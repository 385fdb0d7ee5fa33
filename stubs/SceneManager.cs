// Stand-in scene loading: the scene loads at the end of the frame.
namespace UnityEngine.SceneManagement;

public static class SceneManager {
    public static void LoadScene(int sceneBuildIndex) => Engine.loading = sceneBuildIndex;
    public static void LoadScene(string sceneName) => LoadScene(Engine.buildList.FindIndex(s => s.name == sceneName));
}
