/*
 * Drives the login button of the Play Games panel. Signing in is followed by a cloud load, and
 * signing out is preceded by a cloud save; the panel also runs automatic cloud saves and shows the
 * class icon and experience bar. SetLogingAnimPlay sets the loging flag and clickBlockObject
 * together, starts or stops the spinning button and refreshes the sign text, and each flow calls
 * it with false when a result arrives. The listeners for language, cloud-save and class-update
 * events, and the cloud save on each scene load, are registered only while the component is
 * enabled.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class GameServiceUI : MonoBehaviour
{
    public GameCheat gameCheat;
    public Buttons buttons;
    public Main scene01;

    [Space]
    public Sprite rotationSprite;
    public Sprite loginSprite;

    [Space]
    public GameObject clickBlockObject;
    public Button loginButton;
    public Image loginButtonImage;
    public Text nameText;

    [Space]
    public EasyTween tween;
    #region UI Lnaguage
    [Header("UI Lnaguage")]
    public Text sign;
    public Text signInfo;
    #endregion

    #region Visual Control
    /// <summary>
    /// Re-entry guard for _SingAndLoad. It is written through SetLogingAnimPlay and cleared
    /// directly when the logout question is cancelled.
    /// </summary>
    bool loging = false;

    /// <summary>
    /// Handle of the button-spin coroutine, kept so that StopAnimation can end it.
    /// </summary>
    Coroutine loginAnim;
    #endregion
    
    #region UI Class
    public Slider expSlider;
    public Text expText;
    public Image classIcon;
    /// <summary>
    /// Indexed in step with GameConst.PLAYER_CLASS_EXP, so it needs at least as many entries as
    /// that array.
    /// </summary>
    public Sprite[] classSprites;
    #endregion


    #region Function
    private void Start()
    {
        SetLanguage();
        UpdateClassIconAndExpSlider();
    }

    private void OnEnable()
    {
        EventManager.AddListening(EventManager.Events.LanguageEvent, SetLanguage);
        EventManager.AddListening(EventManager.Events.TryCloudSave, TryCloudSave);
        EventManager.AddListening(EventManager.Events.GpgsClassExpUiUpdate, UpdateClassIconAndExpSlider);
        SceneManager.sceneLoaded += LevelWasLoaded;
    }

    private void OnDisable()
    {
        EventManager.RemoveListening(EventManager.Events.LanguageEvent, SetLanguage);
        EventManager.RemoveListening(EventManager.Events.TryCloudSave, TryCloudSave);
        EventManager.RemoveListening(EventManager.Events.GpgsClassExpUiUpdate, UpdateClassIconAndExpSlider);
        SceneManager.sceneLoaded -= LevelWasLoaded;
    }

    /// <summary>
    /// Every scene load tries a cloud save. When the player is signed out, GPGSCloud answers
    /// NotSign at once, and TryCloudSave then only lifts the click blocker.
    /// </summary>
    void LevelWasLoaded(Scene scene, LoadSceneMode mode)
    {
        TryCloudSave();
    }

    /// <summary>
    /// Refreshes the localized texts and the class label. It runs again on each LanguageEvent while
    /// the panel is enabled.
    /// </summary>
    void SetLanguage()
    {
        SetSignText(Stat.End);
        this.signInfo.text = Xml.GetXmlString(Xml.GameServiceElement.LoginInfo);

        UpdateClassIconAndExpSlider();
    }

    enum Stat { Run, End, }
    /// <summary>
    /// Run hides the sign label while the button spins. End shows the label with Logout or Login
    /// text, and shows the hint text only when the player is signed out.
    /// </summary>
    void SetSignText(Stat _stat)
    {
        switch (_stat)
        {
            case Stat.Run:
                this.sign.gameObject.SetActive(false);
                break;

            case Stat.End:
                this.sign.gameObject.SetActive(true);
                if (GameService.GetSign)
                {
                    this.sign.text = Xml.GetXmlString(Xml.GameServiceElement.Logout);
                    this.signInfo.gameObject.SetActive(false);
                }
                else
                {
                    this.sign.text = Xml.GetXmlString(Xml.GameServiceElement.Login);
                    this.signInfo.gameObject.SetActive(true);
                }
                break;
        }
    }

    /// <summary>
    /// Tries a silent sign-in only after an earlier interactive sign-in has stored
    /// CheckDeletedBefore. On success it shows the name and class and keeps the flag set; the
    /// spinner is stopped whether or not it succeeds.
    /// </summary>
    public void SilentLogin()
    {
        bool checkDeletedBefore = DataManager.GetBool(DataManager.boolData.CheckDeletedBefore);
        if (checkDeletedBefore)
        {
            SetLogingAnimPlay(true, false);

            GameService.SilentLogin((bool success) =>
            {
                if (success)
                {
                    PlayTween();

                    this.nameText.text = GameService.GetName();

                    DataManager.SetBool(DataManager.boolData.CheckDeletedBefore, true);

                    UpdateClassIconAndExpSlider();
                }

                SetLogingAnimPlay(false, true);
            });
        }
    }


    /// <summary>
    /// Toggle for the login button. When signed out, it signs in and then loads the cloud file,
    /// creating the file from local data if it is empty; a load or open failure signs the player
    /// out again. When signed in, it asks for confirmation, saves to the cloud, and signs out only
    /// if the save succeeded.
    /// </summary>
    public void _SingAndLoad()
    {
        this.buttons._ClickSound();

        // Clicks while a flow runs are ignored; otherwise other UI functions are switched off
        // until the flow ends.
        if (loging == true)
            return;
        else
            UIObejctDeepManager.SetFunctionOption(false);

        this.loging = true;
        SetLogingAnimPlay(true, true);
        if (GameService.GetSign == false)
        {
            GameService.SignIn((bool success) =>
            {
                if (success)
                {
                    GameService.CloudLoad((GPGSCloud.CallbackState cloudStat) => {
                        switch (cloudStat)
                        {
                            case GPGSCloud.CallbackState.LoadSuccess:
                                EventManager.TriggerEvent(EventManager.Events.UpdateResource);
                                this.nameText.text = GameService.GetName();
                                PlayTween();
                                SetLogingAnimPlay(false, true);
                                Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.SuccessLogin));
                                DataManager.SetBool(DataManager.boolData.CheckDeletedBefore, true);

                                UpdateClassIconAndExpSlider();

                                {
                                    // After the dino data has been replaced, the player's selected
                                    // dino is reset to number 1 and the scene preview is
                                    // refreshed.
                                    Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber = 1;
                                    scene01.SetSelectSpine();
                                }
                                break;

                            case GPGSCloud.CallbackState.LoadFail:
                                GameService.SignOut();
                                SetLogingAnimPlay(false, true);
                                Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.FailLogin));
                                break;

                            case GPGSCloud.CallbackState.FileEmpty:
                                // An empty cloud file is initialized by saving the current local
                                // data. The spinner stops only after that save answers.
                                GameService.CloudSave((GPGSCloud.CallbackState save) => {
                                    switch (save)
                                    {
                                        case GPGSCloud.CallbackState.SaveSuccess:
                                            this.nameText.text = GameService.GetName();
                                            PlayTween();
                                            Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.SuccessLogin));
                                            DataManager.SetBool(DataManager.boolData.CheckDeletedBefore, true);

                                            UpdateClassIconAndExpSlider();
                                            break;

                                        case GPGSCloud.CallbackState.SaveFail:
                                            GameService.SignOut();
                                            Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.FailLogin));
                                            break;

                                        case GPGSCloud.CallbackState.DataOpenFail:
                                            GameService.SignOut();
                                            Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.FailOpen));
                                            break;
                                    }

                                    SetLogingAnimPlay(false, true);
                                });
                                break;

                            case GPGSCloud.CallbackState.DataOpenFail:
                                GameService.SignOut();
                                SetLogingAnimPlay(false, true);
                                Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.FailOpen));
                                break;
                        }
                    });
                }
                else
                {
                    SetLogingAnimPlay(false, true);
                    Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.FailLogin));
                }
                // Runs as soon as the sign-in callback returns, without waiting for the cloud load
                // started above.
                UIObejctDeepManager.SetFunctionOption(true);
            });
        }
        else
        {
            AlertWindow.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.LogoutQuestion),
            () =>
            {
                GameService.CloudSave((GPGSCloud.CallbackState save) => {
                    switch (save)
                    {
                        // Sign-out happens only after a confirmed save, so a failed save leaves
                        // the player signed in with local data untouched.
                        case GPGSCloud.CallbackState.SaveSuccess:
                            GameService.SignOut();
                            {
                                Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber = 1;
                                scene01.SetSelectSpine();
                            }
                            PlayTween();
                            gameCheat._Cheat_Reset();
                            Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.SuccessSave));
                            break;

                        case GPGSCloud.CallbackState.SaveFail:
                            Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.FailSave));
                            break;

                        case GPGSCloud.CallbackState.DataOpenFail:
                            Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.FailOpen));
                            break;
                    }

                    SetLogingAnimPlay(false, true);
                    UIObejctDeepManager.SetFunctionOption(true);
                });
            },
            () =>
            {
                // On cancel nothing was started, so only the guard, the spinner and the UI lock
                // are restored.
                this.loging = false;
                SetLogingAnimPlay(false, true);
                UIObejctDeepManager.SetFunctionOption(true);
            }
            );
        }
    }

    /// <summary>
    /// Sets a flow's busy state: _run switches the re-entry flag, the full-screen click blocker and
    /// the spinner together.
    /// </summary>
    void SetLogingAnimPlay(bool _run, bool _block = true)
    {
        this.loging = _run;
        this.clickBlockObject.SetActive(_run);

        if (_run == true)
        {
            this.loginAnim = PlayAnimation();
            SetSignText(Stat.Run);
        }
        else
        {
            if (this.loginAnim != null)
            {
                // animation stop
                StopAnimation(this.loginAnim);
            }
            SetSignText(Stat.End);
        }
    }

    /// <summary>
    /// Saves to the cloud while blocking clicks. Passing an action also shows the loading animation
    /// and calls the action once a result is reported, whatever that result is. Only SaveSuccess,
    /// SaveFail and DataOpenFail show an alert.
    /// </summary>
    public void TryCloudSave(Action _action = null)
    {
        if (_action != null)
        {
            LoadingAnimation.instance.Play();
        }
        this.clickBlockObject.SetActive(true);

        // Starting this while another cloud request is pending replaces GPGSCloud's stored
        // callback, so that request's result arrives here instead.
        GameService.CloudSave(
            (GPGSCloud.CallbackState state) =>
            {
                this.clickBlockObject.SetActive(false);

                if (_action != null)
                {
                    LoadingAnimation.instance.Stop();
                }

                switch (state)
                {
                    case GPGSCloud.CallbackState.SaveSuccess:
                        Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.SuccessSave));
                        break;

                    case GPGSCloud.CallbackState.SaveFail:
                        Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.FailSave));
                        break;

                    case GPGSCloud.CallbackState.DataOpenFail:
                        Alert.instance.Execute(Xml.GetXmlString(Xml.GameServiceElement.FailOpen));
                        break;
                }

                if (_action != null)
                    _action();
            });
    }


    /// <summary>
    /// Finds the first threshold in GameConst.PLAYER_CLASS_EXP that is above the summed dino levels
    /// and shows the class just before it. For example, with thresholds {0, 10, 30} and a total of
    /// 12, the loop passes 0 and 10 and stops at index 2, showing classSprites[1] and (12/30). A
    /// total at or above the last threshold shows the last sprite with a full 10 of 10 bar.
    /// </summary>
    void UpdateClassIconAndExpSlider()
    {
        int total = DinoDataFunction.GetAllLevel();

        for (int i = 0; i < GameConst.PLAYER_CLASS_EXP.Length; i++)
        {
            int exp = GameConst.PLAYER_CLASS_EXP[i];

            if (total < exp)
            {
                this.classIcon.sprite = this.classSprites[i - 1];
                this.expText.text = Xml.GetXmlString(Xml.UIElement.TotalSumLevel) + " (" + total + "/" + exp + ")";
                this.expSlider.maxValue = exp;
                // total / exp * exp gives back total, so the bar fills as total against a maxValue
                // of exp.
                this.expSlider.value = (float)total / exp * exp;
                break;
            }
            else
            {
                if (i == (GameConst.PLAYER_CLASS_EXP.Length - 1))
                {
                    this.classIcon.sprite = this.classSprites[i];
                    this.expSlider.maxValue = 10;
                    this.expSlider.value = 10;
                }
            }
        }
        // Resizes the icon to the chosen sprite's own pixel size.
        this.classIcon.SetNativeSize();
    }
    #endregion    

    #region Animation
    void PlayTween()
    {
        this.tween.OpenCloseObjectAnimation();
    }

    /// <summary>
    /// Swaps the button to the rotation sprite and starts a spin with no end; the returned handle
    /// must be kept for StopAnimation.
    /// </summary>
    Coroutine PlayAnimation()
    {
        this.sign.gameObject.SetActive(false);

        this.loginButtonImage.sprite = this.rotationSprite;
        return StartCoroutine(IERotationAnimation());
    }
    /// <summary>
    /// After stopping the spin, restores the label, an upright button and the login sprite.
    /// </summary>
    void StopAnimation(Coroutine _coroutine)
    {
        StopCoroutine(_coroutine);

        this.sign.gameObject.SetActive(true);

        this.loginButtonImage.transform.rotation = Quaternion.identity;
        this.loginButtonImage.sprite = this.loginSprite;
    }

    /// <summary>
    /// Rotates about the z axis at 30 degrees per second, scaled by Time.deltaTime so the speed
    /// does not depend on frame rate, until it is stopped from outside.
    /// </summary>
    IEnumerator IERotationAnimation()
    {
        this.loginButtonImage.sprite = this.rotationSprite;

        Transform trans = this.loginButtonImage.transform;
        Vector3 dir = new Vector3(0f, 0f, 1f);
        float speed = 30.0f;
        
        while (true)
        {
            trans.Rotate(dir, speed * Time.deltaTime);
            yield return null;
        }
    }
    #endregion
}
