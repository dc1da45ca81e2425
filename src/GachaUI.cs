/*
 * Gacha screen UI. Enabling it binds Gacha.data and Gacha.setting to the game's dino data,
 * localizes the labels and disables draw buttons that the remaining item list cannot fill.
 * SetGachaInfo applies one drawn item to Gacha.data: it unlocks the item, or for a duplicate adds
 * experience and fills the level and experience widgets through SetOverlap. The private overlap
 * flag set there decides whether ViewNewDinoText, ViewOverlapAlert and ViewExpAlert show anything.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GachaUI : MonoBehaviour
{
    public ResourceBanner resourceBanner;
    [Space(15)]
    public GAnimation gAnimation;
    public GFunction gFunction;
    [Space(15)]
    public Sprite[] iconSprites;
    [Space(15)]
    public GameObject overlapAlertObject;
    public GameObject expUpObject;
    public Text levelText;
    public Slider expSlider;
    [Header("New Dino Alert")]
    public UIGradient textGradient;
    [Header("Item Info")]
    public GameObject gachaInfoObject;
    public Text gachaInfoText;
    public Image infoIconImage;
    [Header("Interactable UI")]
    public CanvasGroup[] canvasGroups;
    [Header("UI Lnaguage Text")]
    public Text gacha;
    public Text gacha11;
    public Text howTo;
    public Text howToExp;
    public Text gachaAllUnlock;
    public Text overlapItem;
    public Text expUp;
    public Text expValue;
    public Text newDinoText;

    private bool overlap;

    private void OnEnable()
    {
        // Rebound on every enable, so the static fields point at the current game data.
        Gacha.data = Singleton<GameData>.singleton.DinoData.data;
        Gacha.setting = DinoSetting.setting;
        UIObejctDeepManager.PushWindow(gameObject);
        SetLanguageText();
        CheckAllUnlock();
        resourceBanner.ResourceMoveGacha();
    }

    private void OnDisable()
    {
        resourceBanner.ResourceMoveMain();
    }

    private void SetLanguageText()
    {
        gacha.text = Xml.GetXmlString(Xml.UIElement.Gacha);
        gacha11.text = "10 + 1 " + Xml.GetXmlString(Xml.UIElement.Gacha);
        howTo.text = Xml.GetXmlString(Xml.UIElement.HowTo);
        howToExp.text = Xml.GetXmlString(Xml.UIElement.HowToExp);
        overlapItem.text = Xml.GetXmlString(Xml.UIElement.OverlapItem);
        newDinoText.text = Xml.GetXmlString(Xml.UIElement.New) + " " + Xml.GetXmlString(Xml.DinoUIElement.Dino) + "!";
        gachaAllUnlock.text = Xml.GetXmlString(Xml.UIElement.AllUnlock);
    }

    public void SetHowToDeActive()
    {
        howTo.gameObject.SetActive(false);
        howToExp.gameObject.SetActive(false);
    }

    public void SetButtons(bool _set)
    {
        foreach (CanvasGroup cv in canvasGroups)
        {
            cv.alpha = _set ? 1f : 0.7f;
            cv.interactable = _set;
        }
    }

    /// <summary>
    /// Returns null when nothing remains to draw, disabling both groups 0 and 1. Returns false when
    /// fewer than 11 remain, disabling only group 1, which matches the 10 + 1 draw. Returns true
    /// otherwise. The branches that disable nothing also re-enable nothing.
    /// </summary>
    public bool? CheckAllUnlock()
    {
        List<List<int>> gachaList = gFunction.GetGachaItemList();
        if (gachaList.Count == 0)
        {
            SetHowToDeActive();
            gachaAllUnlock.gameObject.SetActive(true);
            canvasGroups[0].interactable = false;
            canvasGroups[0].alpha = 0.7f;
            canvasGroups[1].interactable = false;
            canvasGroups[1].alpha = 0.7f;
            return null;
        }
        else if (gachaList.Count < 11)
        {
            gachaAllUnlock.gameObject.SetActive(false);
            canvasGroups[1].interactable = false;
            canvasGroups[1].alpha = 0.7f;
            return false;
        }
        else
        {
            gachaAllUnlock.gameObject.SetActive(false);
            return true;
        }
    }

    public void ViewNewDinoText(bool _set)
    {
        // Stays hidden for a duplicate even when requested.
        newDinoText.gameObject.SetActive(_set && !overlap);
    }

    public void ViewGachaInfo(bool _set)
    {
        gachaInfoObject.SetActive(_set);
    }

    public void SetOverlap(int _beforeLevel, int _dinoNum, bool _set)
    {
        // Passing false only clears the flag and leaves the level widgets untouched.
        overlap = _set;
        if (_set)
        {
            int afterLevel = Gacha.data[_dinoNum].stat.level;
            levelText.text = "LV " + afterLevel;
            // A level change caused by the added experience starts the pulsing level-up text.
            if(_beforeLevel != afterLevel)
            {
                gAnimation.PlayLevelUpAnimation();
            }

            // Below max level the slider shows experience toward the next level; at max level it
            // is forced full at 10 of 10.
            if (afterLevel < GameConst.MAX_LEVEL)
            {
                expSlider.maxValue = DinoDataFunction.GetLevelToNeedExp(afterLevel);
                expSlider.value = Gacha.data[_dinoNum].stat.exp;
            }
            else
            {
                expSlider.maxValue = 10;
                expSlider.value = 10;
            }

        }
    }

    public void ViewOverlapAlert(bool _set)
    {
        overlapAlertObject.SetActive(_set && overlap);
    }

    public void ViewExpAlert(bool _set)
    {
        expUpObject.SetActive(_set && overlap);
    }

    public void SetGachaInfo(List<int> _selectItem)
    {
        int type = _selectItem[0];
        int dinoNum = _selectItem[1];
        int skinNum = _selectItem[2];
        int motionNum = _selectItem[3];
        // Clears the overlap flag from the previous draw before deciding for this one.
        SetOverlap(0, dinoNum, false);

        // Captured before ExpUp so SetOverlap can detect a level change; for example, level 3
        // before and 4 after plays the level-up animation.
        int beforeLevel = Gacha.data[dinoNum].stat.level;
        

        switch (type) {
            case 0:
                // Each branch either sets the unlock flag or, when the flag is already set, adds
                // that type's duplicate experience and shows it; for example, a skin drawn twice
                // adds OVERLAP_SKIN_EXP. Type 1 only sets the story flag and never counts as a
                // duplicate.
                if (!Gacha.data[dinoNum].unlock.dino)
                {
                    Gacha.data[dinoNum].unlock.dino = true;
                }
                else
                {
                    Gacha.data[dinoNum].stat.ExpUp(GameConst.OVERLAP_DINO_EXP);
                    expUp.text =$"{Xml.GetXmlString(Xml.UIElement.Exp)} {GameConst.OVERLAP_DINO_EXP} {Xml.GetXmlString(Xml.UIElement.Up)}";
                    expValue.text = $"+{GameConst.OVERLAP_DINO_EXP}EXP";
                    SetOverlap(beforeLevel,dinoNum,true);
                }
                break;
            case 1:
                Gacha.data[dinoNum].unlock.story = true;
                break;
            case 2:
                if (!Gacha.data[dinoNum].unlock.skin[skinNum])
                {
                    Gacha.data[dinoNum].unlock.skin[skinNum] = true;
                }
                else
                {
                    Gacha.data[dinoNum].stat.ExpUp(GameConst.OVERLAP_SKIN_EXP);
                    expUp.text = $"{Xml.GetXmlString(Xml.UIElement.Exp)} {GameConst.OVERLAP_SKIN_EXP} {Xml.GetXmlString(Xml.UIElement.Up)}";
                    expValue.text = $"+{GameConst.OVERLAP_SKIN_EXP}EXP";
                    SetOverlap(beforeLevel, dinoNum, true);
                }
                break;
            case 3:
            case 4:
            case 5:
                if (!Gacha.data[dinoNum].unlock.motion[skinNum][motionNum])
                {
                    Gacha.data[dinoNum].unlock.motion[skinNum][motionNum] = true;
                }
                else
                {
                    Gacha.data[dinoNum].stat.ExpUp(GameConst.OVERLAP_ITEM_EXP);
                    expUp.text = $"{Xml.GetXmlString(Xml.UIElement.Exp)} {GameConst.OVERLAP_ITEM_EXP} {Xml.GetXmlString(Xml.UIElement.Up)}";
                    expValue.text = $"+{GameConst.OVERLAP_ITEM_EXP}EXP";
                    SetOverlap(beforeLevel, dinoNum, true);
                }
                break;
        }

        // Types 3 to 5 share icon 3.
        infoIconImage.sprite = iconSprites[type < 3 ? type : 3];
        infoIconImage.SetNativeSize();

       gachaInfoText.text = gFunction.GetDinoInfoString(_selectItem);
    }
}
