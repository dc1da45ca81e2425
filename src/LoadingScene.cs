/*
 * Starts a scene change by storing the target scene name in static state and turning menu
 * functions off through UIObejctDeepManager. It then additively loads one of two overlay scenes,
 * which read that name and do the actual load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    private const string LOADING01 = "LoadingScene01";
    private const string LOADING02 = "LoadingScene02";
    public static string LoadScene;
    public static bool isLoad = false;
    public static int select;

    public static void Execute(string _loadScene, int _select)
    {
        isLoad = true;
        LoadScene = _loadScene;

        UIObejctDeepManager.SetFunctionLoading(false);
        // Any value other than 2, including 0 or a negative number, falls back to the first
        // overlay.
        switch (_select)
        {
            case 1:
                SceneManager.LoadScene(LOADING01, LoadSceneMode.Additive);
                break;
            case 2:
                SceneManager.LoadScene(LOADING02, LoadSceneMode.Additive);
                break;
            default:
                SceneManager.LoadScene(LOADING01, LoadSceneMode.Additive);
                break;
        }
    }
}
