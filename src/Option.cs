/*
 * Runs the in-game options window as one lazily created object that is reused. The static
 * _OptionActive creates it under the Canvas the first time and only toggles it after that.
 * OnEnable and OnDisable pause and resume time, register the window and show or hide the banner.
 * The button handlers change language and sound, run the cloud save, leave the match, show game
 * info or quit. During a cloud save, clicks are blocked and the save icon spins until
 * GameService's callback shows a result message that fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public sealed class Option : MonoBehaviour
{
    [Header("Version Text")]
    [Space]
    public Text versionText;

    [Header("Option Title")]
    [Space]
    public Sprite titleEn;
    public Sprite titleKo;


    /// <summary>
    /// Holds the single shared window, so every later call toggles this instance instead of loading
    /// the prefab again.
    /// </summary>
    static GameObject optionGameObejct;

    [Header("Language Text")]
    [Space]
    public Text LanguageText;
    public Image infoTitle;

    [Header("ClickSound")]
    [Space]
    public AudioClip clickAudioClip;
    public AudioClip cancelAudioClip;

    [Header("Cloud Save")]
    [Space]
    public GameObject saveObject;
    public GameObject surrenderObject;
    [Space]
    public GameObject clickBlockObject;
    public Image saveImage;
    public Sprite rotationSprite;
    public Sprite saveSprite;

    [Header("Alert")]
    [Space]
    public GameObject alertObejct;
    public Image alertImages;
    public Text alertText;
    bool alertRun;

    [Header("Game Info")]
    [Space]
    public GameObject gameInfoObejct;

    [Header("Game Option")]
    [Space()]
    public Image SoundImage;

    /// <summary>
    /// Each fade step subtracts fadeSpeed / 100 from alpha, so 10 gives 0.1 per step and about ten
    /// steps from fully visible to hidden.
    /// </summary>
    float fadeSpeed = 10f;

    /// <summary>
    /// The first activation loads the prefab from Resources and parents it to the object named
    /// "Canvas"; instantiating or reactivating it runs OnEnable.
    /// </summary>
    public static void _OptionActive(bool _active)
    {
        if (_active)
        {
            if (optionGameObejct == null)
            {
                GameObject obj = Resources.Load<GameObject>(GameConst.PATH_UI_OPTION);
                optionGameObejct = Instantiate(
                    obj, GameObject.Find("Canvas").transform
                 );
            }
            else
                optionGameObejct.SetActive(true);

        }
        else
            optionGameObejct.SetActive(false);
    }

    private void OnEnable()
    {
        EventManager.AddListening(EventManager.Events.LanguageEvent, SetLanguage);
        UIObejctDeepManager.PushWindow(gameObject);
        // Time stays paused while the window is open, and OnDisable sets it back to 1.
        Time.timeScale = 0;
        CheckActiveButton();
        ButtonSet();

        AdManager.singleton.ShowRectBanner();

        versionText.text = "Version " + Application.version;

        // Called directly so the texts are correct on opening, not only when a later LanguageEvent
        // fires.
        SetLanguage();
    }

    private void OnDisable()
    {
        EventManager.RemoveListening(EventManager.Events.LanguageEvent, SetLanguage);
        Time.timeScale = 1;
        if (AlertWindow.instance != null)
            AlertWindow.instance.AlertDisable();
        gameInfoObejct.SetActive(false);
        alertObejct.SetActive(false);

        AdManager.singleton.HideRectBanner();
    }

    void SetLanguage()
    {
        LanguageText.text = Xml.GetXmlString(Xml.SystemElement.Language);
        LanguageUtil.SelectByLanguage(
            () => { infoTitle.sprite = titleEn; },
            () => { infoTitle.sprite = titleEn; },
            () => { infoTitle.sprite = titleKo; }
            );
        infoTitle.SetNativeSize();
    }

    /// <summary>
    /// Closing goes through UIObejctDeepManager's escape handling, so the close button behaves like
    /// the back key.
    /// </summary>
    public void _OptionCancelButton()
    {
        UIObejctDeepManager.EscapeKeyDown();
    }

    public void _ClickSound()
    {
        SoundManager.singleton.SEPlay(clickAudioClip);
    }

    public void _CancelSound()
    {
        SoundManager.singleton.SEPlay(cancelAudioClip);
    }

    /// <summary>
    /// Save is offered only in the "Main" scene and surrender only in "InGame"; in any other scene
    /// both are hidden.
    /// </summary>
    void CheckActiveButton()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        saveObject.SetActive(sceneName == GameConst.MAIN);
        surrenderObject.SetActive(sceneName == GameConst.IN_GAME);
    }

    #region Game Service Functions
    /// <summary>
    /// The window is popped from UIObejctDeepManager before deactivation, and OnDisable then
    /// resumes time and hides the banner.
    /// </summary>
    public void _GameReturnButton()
    {
        UIObejctDeepManager.PopWindow();
        gameObject.SetActive(false);
    }

    public void _CloudSaveButton()
    {
        // The banner is hidden while the confirmation alert is up and shown again whichever answer
        // is chosen.
        AdManager.singleton.HideRectBanner();

        AlertWindow.instance.Execute(
            Xml.GetXmlString(Xml.GameServiceElement.CloudSaveQuestion),
            () =>
            {
                _ClickSound();
                AdManager.singleton.ShowRectBanner();

                // From here until GameService's callback runs, the option functions are disabled
                // and clickBlockObject covers the window, so a second save cannot start. The
                // callback undoes these steps.
                UIObejctDeepManager.SetFunctionOption(false);
                clickBlockObject.SetActive(true);
                Coroutine animation = PlayAnimation();
                GameService.CloudSave(state =>
                {
                    // A state not listed here shows no message, but the input is still unlocked
                    // and the animation stopped below.
                    switch (state)
                    {
                        case GPGSCloud.CallbackState.SaveSuccess: OptionAlertExecute(Xml.GetXmlString(Xml.GameServiceElement.SuccessSave)); break;
                        case GPGSCloud.CallbackState.SaveFail: OptionAlertExecute(Xml.GetXmlString(Xml.GameServiceElement.FailSave)); break;
                        case GPGSCloud.CallbackState.DataOpenFail: OptionAlertExecute(Xml.GetXmlString(Xml.GameServiceElement.FailOpen)); break;
                    }
                    UIObejctDeepManager.SetFunctionOption(true);
                    StopAnimation(animation);
                    clickBlockObject.SetActive(false);
                });
            },
            () => {
                _CancelSound();
                AdManager.singleton.ShowRectBanner();
            }, 32);
    }

    Coroutine PlayAnimation()
    {
        saveImage.sprite = rotationSprite;
        return StartCoroutine(IERotationAnimation());
    }

    /// <summary>
    /// Resets the rotation and the sprite as well as stopping the coroutine, so the next save
    /// starts from an upright icon.
    /// </summary>
    void StopAnimation(Coroutine _coroutine)
    {
        StopCoroutine(_coroutine);
        saveImage.transform.rotation = Quaternion.identity;
        saveImage.sprite = saveSprite;
    }

    IEnumerator IERotationAnimation()
    {
        saveImage.sprite = rotationSprite;
        Transform trans = saveImage.transform;
        Vector3 dir = new Vector3(0, 0, 1);
        float speed = 30f;
        while (true)
        {
            trans.Rotate(dir, speed * Time.unscaledDeltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Opacity is reset to full on every call, so a new message starts fully visible.
    /// </summary>
    void OptionAlertExecute(string _text)
    {

        alertRun = true;

        alertText.color = new Color(1f, 1f, 1f, 1f);
        alertImages.color = new Color(0f, 0f, 0f, 1f);
        alertText.text = _text;
        alertObejct.SetActive(true);

        StartCoroutine(IEFade());
    }

    /// <summary>
    /// Realtime waits are used because Time.timeScale is 0 while the window is open, and scaled
    /// waits would never finish. The message stays fully visible for one second and then fades.
    /// </summary>
    IEnumerator IEFade()
    {
        WaitForSecondsRealtime waitFrame = new WaitForSecondsRealtime(0f);

        yield return new WaitForSecondsRealtime(1f);

        float alpha = 1;
        while (true)
        {
            alpha -= fadeSpeed / 100;

            alertImages.color = new Color(alertImages.color.r, alertImages.color.g, alertImages.color.b, alpha);
            alertText.color = new Color(alertText.color.r, alertText.color.g, alertText.color.b, alpha);

            yield return waitFrame;

            // The check comes after the yield, so the last, fully transparent colour is drawn
            // before the object is deactivated.
            if (alpha <= 0)
            {
                alertObejct.SetActive(false);
                alertRun = false;
                break;
            }
            else
                print(alertRun);
        }
    }

    #endregion

    public void _SurrenderButton()
    {
        EventManager.TriggerEvent(EventManager.Events.SurrenderButtonClick);
        UIObejctDeepManager.PopWindow();
        gameObject.SetActive(false);
    }

    public void _SoundButton()
    {
        // The value returned by BGMMute is what gets saved as Option_Sound, and the sound effects
        // are switched by the same click.
        bool mute = SoundManager.singleton.BGMMute();
        SoundManager.singleton.SEMute();
        DataManager.SetBool(DataManager.boolData.Option_Sound, mute);

        ButtonSet();
    }

    public void _RecommendButton()
    {
        Application.OpenURL("market://details?id=com.example.game");
    }

    /// <summary>
    /// The banner is hidden while game info covers the window and shown again by
    /// _HideGameInfoButton.
    /// </summary>
    public void _ShowGameInfoButton()
    {
        gameInfoObejct.SetActive(true);
        AdManager.singleton.HideRectBanner();
    }

    public void _HideGameInfoButton()
    {
        gameInfoObejct.SetActive(false);
        AdManager.singleton.ShowRectBanner();
    }

    /// <summary>
    /// Quits only when Util.IsDevice returns true; otherwise the button does nothing.
    /// </summary>
    public void _ExitButton()
    {
        if (Util.IsDevice())
            Application.Quit();
    }

    void ButtonSet()
    {

        bool mute = SoundManager.singleton.IsBGMMute();

        // A muted state is shown with the sound icon at half opacity, and full opacity means sound
        // is on.
        if (mute) { SoundImage.color = new Color(1f, 1f, 1f, 0.5f); } else { SoundImage.color = new Color(1f, 1f, 1f, 1f); }

    }

    /// <summary>
    /// Sets the language for this session, saves it as an int, then fires LanguageEvent so
    /// SetLanguage and every other listener update their texts.
    /// </summary>
    public void _ENLanguageButton()
    {
        LanguageUtil.Language = SystemLanguage.English;
        DataManager.SaveIntData(DataManager.intData.Language, (int)SystemLanguage.English);
        EventManager.TriggerEvent(EventManager.Events.LanguageEvent);
    }

    public void _KOLanguageButton()
    {
        LanguageUtil.Language = SystemLanguage.Korean;
        DataManager.SaveIntData(DataManager.intData.Language, (int)SystemLanguage.Korean);
        EventManager.TriggerEvent(EventManager.Events.LanguageEvent);
    }

}
