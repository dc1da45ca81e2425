/*
 * Loads a scene by name straight away, without the loading overlay that LoadingScene shows.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadManager : Singleton<LoadManager>
{
    public void JustLoadScene(string _sceneName)
    {
        SceneManager.LoadScene(_sceneName);
    }
}
