/*
 * Runs the door overlay: two door panels slide from their starting anchored positions to the
 * centre, then a gear spins while LoadingScene.LoadScene loads in the background. After the new
 * scene activates, the gear stops and the doors slide back out. The object is then destroyed,
 * which clears LoadingScene.isLoad, and menu functions are re-enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene02Animation : MonoBehaviour
{
    Vector2 door1Start;                                         // 변경전 position
    Vector2 door2Start;                                         // 변경전 position

    public RectTransform door1;                                 // 변경할 RectTransform
    public RectTransform door2;                                 // 변경할 RectTransform
    public GameObject gear;

    private Coroutine gearAnimation;

    private float speed = 0.02f;
    private float zSpeed = -1.5f;

    void Start()
    {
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
        // Capturing the scene-set positions here lets the reopening slide return each door exactly
        // to where it started.
        door1Start = door1.anchoredPosition;
        door2Start = door2.anchoredPosition;
        StartCoroutine(IEDoorSlide(true));
    }

    IEnumerator IEDoorSlide(bool _close)
    {
        float time = 0f;

        while (true)
        {
            if (_close)
            {
                // With time between 0 and 1, Lerp moves each door from its start position toward
                // the origin of its anchors.
                door1.anchoredPosition = Vector2.Lerp(door1Start, Vector2.zero, time);
                door2.anchoredPosition = Vector2.Lerp(door2Start, Vector2.zero, time);
            }
            else
            {
                door1.anchoredPosition = Vector2.Lerp(Vector2.zero, door1Start, time);
                door2.anchoredPosition = Vector2.Lerp(Vector2.zero, door2Start, time);
            }
            // A step of 0.02 per frame gives about 50 frames per slide, so the duration depends on
            // frame rate. The last frame drawn uses a time of about 0.98.
            time += speed;
            yield return new WaitForSecondsRealtime(0);

            if (time >= 1)
            {
                // Only the closing pass starts the gear and the loading, and the opening pass ends
                // by destroying the overlay.
                if (_close)
                {
                    gearAnimation = StartCoroutine(IEGearSpin());
                    StartCoroutine(IELoading());
                }
                else
                {
                    Destroy(gameObject);
                }
                yield break;
            }
        }
    }

    IEnumerator IEGearSpin()
    {
        while (true)
        {
            // zSpeed is not scaled by deltaTime, so the gear turns 1.5 degrees each frame.
            gear.transform.Rotate(new Vector3(0, 0 ,zSpeed));
            yield return new WaitForSecondsRealtime(0);
        }
    }

    IEnumerator IELoading()
    {
        yield return new WaitForSecondsRealtime(1f);

        AsyncOperation async = SceneManager.LoadSceneAsync(LoadingScene.LoadScene);
        async.allowSceneActivation = false;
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


        // gearAnimation was assigned just before this coroutine was started, so it holds the running
        // gear coroutine.
        StopCoroutine(gearAnimation);

        yield return new WaitForSecondsRealtime(0.5f);

        // Waits until the doors have slid fully back out before going on.
        yield return StartCoroutine(IEDoorSlide(false));

        UIObejctDeepManager.SetFunctionLoading(true);
    }
}
