/*
 * Spins a loading image while some work is pending. Play shows the object and starts a rotation
 * coroutine, and Stop halts it and hides the object. The status field guards Play, so repeated
 * calls never stack coroutines. UIObejctDeepManager.SetFunctionEtc is called with false on Play
 * and true on Stop.
 */
using System.Collections;
using UnityEngine;

public class LoadingAnimation : MonoBehaviour
{
    private const string PATH = "Loading/Loading";
    private static LoadingAnimation _instance;
    public static LoadingAnimation instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>(PATH);
                GameObject canvas = Instantiate(prefab, GameObject.Find("Canvas").transform);
                _instance = canvas.GetComponent<LoadingAnimation>();
            }
            return _instance;
        }
    }
    public Transform loadingImage;
    Coroutine loadingAnimation;
    enum Status
    {
        Run,
        Stop
    }
    Status status = Status.Stop;


    public void Play()
    {
        // Calling Play again while it is running does nothing.
        if (status != Status.Run)
        {
            status = Status.Run;

            UIObejctDeepManager.SetFunctionEtc(false);
            gameObject.SetActive(true);
            loadingAnimation = StartCoroutine(IELoadingAnimation());
        }
    }

    IEnumerator IELoadingAnimation()
    {
        while (true)
        {
            // Rotation is per frame, not per second: at 60 fps, 2 degrees a frame is 120 degrees a
            // second, one turn every three seconds.
            loadingImage.eulerAngles += new Vector3(0, 0, 2);
            yield return null;
        }
    }

    public void Stop()
    {
        status = Status.Stop;
        if (loadingAnimation is not null) StopCoroutine(loadingAnimation);
        UIObejctDeepManager.SetFunctionEtc(true);
        // The object is deactivated, not destroyed, so later Play calls reuse it.
        gameObject.SetActive(false);
    }
}
