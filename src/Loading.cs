using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Scene change through a loading scene: LoadScene keeps the scene to go to and loads the loading
/// scene; the Loading object of that scene loads the kept scene when it starts.
/// </summary>
public class Loading : MonoBehaviour
{
    private static string nextScene;

    public static void LoadScene(string scene, string loadingScene)
    {
        nextScene = scene;
        SceneManager.LoadScene(loadingScene);
    }

    void Start()
    {
        SceneManager.LoadScene(nextScene);
    }
}
