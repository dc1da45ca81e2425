/*
 * Shows a text notice on the scene object named "Canvas", keeps it fully opaque for waitTime
 * seconds, then fades its images and text out together. Notices requested while one is showing are
 * queued with their font sizes and shown in turn; after the last one the object destroys itself.
 * The instance property loads the prefab from Resources on first use, so a "Canvas" object must
 * exist. Enabling calls UIObejctDeepManager.SetFunctionAlert(false) and disabling calls it with
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public sealed class Alert : MonoBehaviour
{
    private const string PATH = "Alert/Alert";
    private static Alert _instance;
    public static Alert instance
    {
        get
        {
            // Unity's overloaded null check is true once the object is destroyed, so after a
            // notice finishes the next access builds a fresh copy.
            if (_instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>(PATH);
                GameObject canvas = Instantiate(prefab, GameObject.Find("Canvas").transform);
                _instance = canvas.GetComponent<Alert>();
            }
            return _instance;
        }
    }
    [Space]
    public Image[] alertImages;
    [Space]
    public Text alertText;
    [Space]
    public Canvas canvas;
    /// <summary>
    /// Both queues are always enqueued and dequeued together, so each text stays paired with its
    /// font size.
    /// </summary>
    Queue<string> strQueue = new Queue<string>();
    Queue<int> fontQueue = new Queue<int>();
    /// <summary>
    /// While true, Execute queues instead of starting a second fade coroutine.
    /// </summary>
    public bool isRun = false;

    [Range(1, 20)]
    public float fadeSpeed = 10;

    [Range(0, 5)]
    public float waitTime = 1;

    private void OnEnable()
    {
        UIObejctDeepManager.SetFunctionAlert(false);
    }

    private void OnDisable()
    {
        UIObejctDeepManager.SetFunctionAlert(true);
    }

    public void Execute(string _text, int _fontSize = 32)
    {
        canvas.overrideSorting = true;
        if (isRun == false)
        {
            isRun = true;
            alertText.text = _text;
            alertText.fontSize = _fontSize;
            StartCoroutine(IEFade());
        }
        else
        {
            strQueue.Enqueue(_text);
            fontQueue.Enqueue(_fontSize);
        }
    }

    IEnumerator IEFade()
    {
        // A zero-second realtime wait resumes on a later frame, so each fade step lasts about a
        // frame and ignores Time.timeScale.
        WaitForSecondsRealtime waitFrame = new WaitForSecondsRealtime(0);

        ResetFade();

        yield return new WaitForSecondsRealtime(waitTime);

        float alpha = 1;
        
        while (true)
        {
            // With fadeSpeed 10, each step removes 0.1, so alpha reaches zero after about ten
            // steps; fadeSpeed 20 takes about five.
            alpha -= fadeSpeed / 100;

            foreach (var image in alertImages)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            }

            alertText.color = new Color(alertText.color.r, alertText.color.g, alertText.color.b, alpha);

            yield return waitFrame;

            // The check comes after the yield, so the fully transparent step is drawn before the
            // next message or destruction.
            if (alpha <= 0)
            {
                if (strQueue.Count > 0)
                {
                    alertText.text = strQueue.Dequeue();
                    alertText.fontSize = fontQueue.Dequeue();
                    // The new coroutine calls ResetFade, and isRun stays true, so later calls
                    // still queue.
                    StartCoroutine(IEFade());
                    yield break;
                }
                else
                {
                    isRun = false;
                    strQueue.Clear();
                    fontQueue.Clear();
                    Destroy(gameObject);
                    yield break;
                }
              
            }
        }
    }

    void ResetFade()
    {
        foreach (var image in alertImages)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
        }

        alertText.color = new Color(alertText.color.r, alertText.color.g, alertText.color.b, 1);
    }
}
