/*
 * Holds the level-up center's exp display and control states. Opening registers the window, sets
 * the localized text and moves the resource banner to its gacha position; closing hides the exp
 * display and moves the banner back. SetExpSlider shows the dino's current level and exp.
 * IEExpUpSliderAnimation animates a gain and then writes it to the dino's data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LUI : MonoBehaviour
{
    private Dictionary<int, DinoData.Dino> data;

    public ResourceBanner resourceBanner;

    [Space]
    public LevelUpCenter  levelUpCenter;
    public LAnimation     lAnimation;

    [Space]
    public GameObject     expObject;
    public Slider         expSlider;
    public Text           expText;
    [Space]
    public CanvasGroup    cancelCanvasGroup;
    public CanvasGroup    expUpCanvasGroup;

    [Space]
    public AudioClip      levelUpClip;
    public AudioClip      expUpClip;

    [Header("UI Lnaguage")]
    public Text           expUp;
    public Text           levelUpCenterInfo;

    private void OnEnable()
    {
        UIObejctDeepManager.PushWindow( gameObject );
        SetLanguageText();
        resourceBanner.ResourceMoveGacha();
    }

    private void OnDisable()
    {
        levelUpCenterInfo.gameObject.SetActive( false );
        expObject.SetActive( false );
        resourceBanner.ResourceMoveMain();
    }

    private void SetLanguageText()
    {
        expUp.text = Xml.GetXmlString( Xml.UIElement.ExpUp );
        levelUpCenterInfo.text = Xml.GetXmlString( Xml.UIElement.LevelUpCenterInfo );
    }

    public void SetExpSlider( int _dinoNum )
    {
        data = Singleton<GameData>.singleton.DinoData.data;
        int level = data[_dinoNum].stat.level;
        int exp = data[_dinoNum].stat.exp;
        int needExp = DinoDataFunction.GetLevelToNeedExp( level );

        expSlider.maxValue = needExp;
        expSlider.value = exp;
        expText.text = "Lv " + level;
    }

    public IEnumerator IEExpUpSliderAnimation( int _dinoNum, int _exp )
    {
        data = Singleton<GameData>.singleton.DinoData.data;

        int level = data[_dinoNum].stat.level;
        int exp = data[_dinoNum].stat.exp;
        int needExp = DinoDataFunction.GetLevelToNeedExp( level );

        // Ten frames per exp point: each frame adds 0.10001, so ten frames add just over 1.0 and a
        // whole point is crossed despite float rounding.
        int upExpCount = _exp * 10;

        float sliderValue = exp;

        // At MAX_LEVEL the slider keeps its fixed full state.
        if ( level < GameConst.MAX_LEVEL )
        {
            expSlider.maxValue = needExp;
            expSlider.value = exp;
        }

        for ( int up = 0; up < upExpCount; up++ )
        {
            sliderValue += 0.10001f;
            if ( up % 10 == 0 )
                Singleton<SoundManager>.singleton.SEScenePlay( expUpClip );

            // On reaching the requirement the level ticks up and the bar restarts from 0, dropping
            // any overshoot. Example with a requirement of 3: starting at exp 2 with a gain of 2,
            // step ten reaches 3.0001, the level rises, and the last ten steps end near 1.0.
            if ( sliderValue >= needExp )
            {
                Singleton<SoundManager>.singleton.SEPlay( levelUpClip );
                // Reaching the max level pins the bar full at 10 of 10 and ends the animation
                // early.
                if ( (level + 1) >= GameConst.MAX_LEVEL)
                {
                    expSlider.value    = 10;
                    expSlider.maxValue = 10;
                    lAnimation.PlayLevelUpAnimation();
                    break;
                }
                else
                {
                    level++;
                    needExp = DinoDataFunction.GetLevelToNeedExp( level );
                    expSlider.maxValue = needExp;
                    sliderValue = 0;
                    lAnimation.PlayLevelUpAnimation();
                }
            }

            expSlider.value = sliderValue;

            yield return null;
        }
        // The real exp and level change only here, after the animation; the label then shows the
        // stored level.
        data[_dinoNum].stat.ExpUp( _exp );

        int current = data[_dinoNum].stat.level;
        expText.text = "Lv " + current;

        EventManager.TriggerEvent( EventManager.Events.GpgsClassExpUiUpdate );

        if ( current >= GameConst.MAX_LEVEL )
        {
            expSlider.maxValue = 10;
            expSlider.value = 10;
        }
    }

    public void SetCancelCanvas( bool _set )
    {
        cancelCanvasGroup.interactable = _set;
        // A disabled group is dimmed to 0.7 alpha; SetExpUpCanvas below works the same way.
        cancelCanvasGroup.alpha = _set ? 1.0f : 0.7f;
    }

    public void SetExpUpCanvas( bool _set )
    {
        expUpCanvasGroup.interactable = _set;
        expUpCanvasGroup.alpha = _set ? 1.0f : 0.7f;
    }
}
