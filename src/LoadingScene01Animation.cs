/*
 * Runs the spinning-gear overlay, which survives scene changes and spins the gear while
 * LoadingScene.LoadScene loads in the background. Once the new scene is active it turns menu
 * functions back on and destroys itself, and that clears LoadingScene.isLoad.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene01Animation : MonoBehaviour
{
    public GameObject gear;

    float zSpeed = -150;

    void Start()
    {
        // Without this, the single-mode load below would unload the additive overlay scene along
        // with this object.
        DontDestroyOnLoad(gameObject);
        LoadingStart();
    }

    void OnDestroy()
    {
        StopAllCoroutines();
        LoadingScene.isLoad = false;
    }

    void LoadingStart()
    {
        StartCoroutine(IEGearSpin());
        StartCoroutine(IELoading());
    }

    IEnumerator IEGearSpin()
    {
        while (true)
        {
            // Scaling by deltaTime turns -150 into degrees per second, so the spin speed does not
            // depend on frame rate.
            gear.transform.Rotate(new Vector3(0, 0 ,zSpeed * Time.deltaTime));
            yield return new WaitForSecondsRealtime(0);
        }
    }

    IEnumerator IELoading()
    {
        yield return new WaitForSecondsRealtime(1f);

        AsyncOperation async = SceneManager.LoadSceneAsync(LoadingScene.LoadScene);
        async.allowSceneActivation = false;
        // While activation is held back, progress stops at 0.9, so this loop ends once loading is
        // done but before the scene is shown.
        while (async.progress < 0.9f)
        {
            yield return new WaitForSecondsRealtime(0);
        }

        yield return new WaitForSecondsRealtime(0.5f);
        async.allowSceneActivation = true;
        while (!async.isDone)
        {
            yield return new WaitForSecondsRealtime(0);
        }

        yield return new WaitForSecondsRealtime(0.5f);

        UIObejctDeepManager.SetFunctionLoading(true);
        Destroy(gameObject);
    }
}
