/*
 * Shows a fixed notice built from two texts returned by Xml.GetXmlString. It keeps the notice
 * fully opaque for waitTime seconds, then fades every image and text out and destroys the object.
 * Unlike a queued notice, a repeated Execute stops the running fade and restarts it from full
 * opacity. The instance loads the prefab from Resources under the object named "Canvas". Enabling
 * and disabling call UIObejctDeepManager.SetFunctionAlert with false and true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Xml;

public class CoinAlert : MonoBehaviour
{
    private const string PATH = "Alert/CoinAlert";
    private static CoinAlert _instance;
    public static CoinAlert instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject prefab = Resources.Load<GameObject>(PATH);
                GameObject canvas = Instantiate(prefab, GameObject.Find("Canvas").transform);
                _instance = canvas.GetComponent<CoinAlert>();
            }
            return _instance;
        }
    }
    [Space]
    public Image[] alertImages;
    [Space]
    public Text[] alertText;
    [Space]
    public Canvas canvas;
    /// <summary>
    /// Holds the running fade so that Execute can stop it before starting another.
    /// </summary>
    Coroutine alertCoroutine;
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

    public void Execute()
    {
        // The texts are reloaded on every call rather than once.
        SetText();

        canvas.overrideSorting = true;

        // 이미 실행중인 코루틴 있으면 정지 후 시작
        if (alertCoroutine is not null) StopCoroutine(alertCoroutine);
        alertCoroutine = StartCoroutine(IEFade());
    }
    void SetText()
    {
        // alertText needs at least two entries, and only the first two get their text set here.
        alertText[0].text = Xml.GetXmlString(UIElement.CoinEnough);
        alertText[1].text = Xml.GetXmlString(UIElement.CoinGetTip);
    }

    IEnumerator IEFade()
    {
        WaitForSecondsRealtime waitFrame = new WaitForSecondsRealtime(0);

        ResetFade();

        yield return new WaitForSecondsRealtime(waitTime);

        float alpha = 1;
        
        while (true)
        {
            // fadeSpeed 20 removes 0.2 per step, so five steps reach zero; fadeSpeed 1 needs about
            // a hundred.
            alpha -= fadeSpeed / 100;

            foreach (var image in alertImages)
            {
                image.color = new Color(image.color.r, image.color.g, image.color.b, alpha);
            }

            foreach (var text in alertText)
            {
                text.color = new Color(text.color.r, text.color.g, text.color.b, alpha);
            }

            yield return waitFrame;

            if (alpha <= 0)
            {
                // The handle is cleared before the object is destroyed, so no stopped coroutine
                // stays referenced.
                alertCoroutine = null;
                Destroy(gameObject);
                yield break;
            }
        }
    }

    void ResetFade()
    {
        foreach (var image in alertImages)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 1);
        }

        // Every entry of alertText is restored to full opacity, including any beyond the two set
        // in SetText.
        foreach (var text in alertText)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 1);
        }
    }
}
