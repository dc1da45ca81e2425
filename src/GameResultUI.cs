/*
 * Fills the end-of-game result panel from a winner and a surrender flag. Init hides or shows the
 * victory and defeat groups, then sets the illustration, localized texts, result sound, experience
 * bar, dice slot visuals and coin reward, in that order. Reward amounts and the continue flag come
 * from the linked GameResultFunction. The winner's level and exp come from the GameData singleton,
 * keyed by that side's dino number. The dice methods share one boundary: DiceNumber minus one
 * separates the unlocked slots from the locked ones.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameResultUI : MonoBehaviour
{
    /// <summary>
    /// Cache of dino data keyed by dino number, refilled from GameData on each SetExpSlider call.
    /// </summary>
    Dictionary<int, DinoData.Dino> data;

    public PublicData publicData;
    [Space(10)]
    public GameResultFunction gameResultFunction;
    public GameResultAnimation gameResultAnimation;


    [Space(10)]
    public GameObject victoryObejcts;
    public GameObject defeatObjects;
    [Space(10)]
    public Text gameResultText;
    public Text rewardAgainText;
    public Text dinoCoinText;
    [Space(10)]
    public Text gameRewardExpText;
    public Text gameRewardCoinText;
    [Space(10)]
    public Button okButton;
    public Button adButton;
    [Space(10)]
    public Image ilustImage;
    [Space(10)]
    public Slider expSlider;
    public Text expText;

    [Space(10)]
    public GameObject[] diceLockObject;
    public Image[] diceImage;
    public Button[] diceLockButton;
    public CanvasGroup[] dicePriceCanvasGroup;
    public Outline[] diceOutline;

    [Space(10)]
    public AudioClip audioClipViectory;
    public AudioClip audioClipDefeat;


    /// <summary>
    /// Nothing in this class reactivates the result text, so it stays inactive after the panel is
    /// hidden and shown again.
    /// </summary>
    void OnDisable()
    {
        gameResultText.gameObject.SetActive(false);
    }

    public void Init(GameEnum.Player _winner, bool _isGiveUp)
    {
        // Taken from the winner, so after a defeat the exp bar shows the enemy's dino.
        int dinoNumber = Singleton<Players>.singleton.PlayerData(_winner).dinoNumber;

        GameResultSetActive(_winner, _isGiveUp);

        SetIllust(_winner);
        SetLanguageText(_winner);

        PlaySound(_winner);

        SetExpRewardText();
        SetExpSlider(dinoNumber);
        SetDiceLockImage();
        SetDicePrice();
        SetCoinRewardText();
    }

    void SetLanguageText(GameEnum.Player _winner)
    {
        rewardAgainText.text = Xml.GetXmlString(Xml.BattleElement.AdContinue);
        dinoCoinText.text = Xml.GetXmlString(Xml.ResourceElement.DinoCoin);

        // Only Player and Enemy are handled; any other value leaves the previous result text in
        // place.
        switch (_winner)
        {
            case GameEnum.Player.Player:
                gameResultText.text = Xml.GetXmlString(Xml.BattleElement.Victory) + "!";
                break;
            case GameEnum.Player.Enemy:
                gameResultText.text = Xml.GetXmlString(Xml.BattleElement.Defeat);
                break;
        }
    }

    public void SetCoinRewardText()
    {
        // A reward of 30 coins gives " X 30".
        gameRewardCoinText.text = " X " + gameResultFunction.GetRewardCoin();
    }

    public void SetExpRewardText()
    {
        // Shows the localized exp label, then " : ", the reward amount and a trailing space, e.g.
        // "Exp : 50 ".
        gameRewardExpText.text = Xml.GetXmlString(Xml.UIElement.Exp) + " : " + gameResultFunction.rewardExp + " ";
    }

    public void SetOkButtonUI(bool _set)
    {
        okButton.interactable = _set;
    }

    public void SetAdButtonUI(bool _set)
    {
        adButton.interactable = _set;
    }

    public void SetExpSlider(int _dinoNum)
    {
        data = Singleton<GameData>.singleton.DinoData.data;
        // The dictionary is indexed by dino number, not by array index; a missing number throws
        // KeyNotFoundException.
        int lv = data[_dinoNum].stat.level;
        int exp = data[_dinoNum].stat.exp;
        int level_exp = DinoDataFunction.GetLevelToNeedExp(lv);

        // Below max level the bar shows exp against the amount this level needs, e.g. level 3
        // needing 100 with 40 exp gives 40/100. At max level the bar is forced full at 10/10,
        // whatever the exp value.
        if (lv < GameConst.MAX_LEVEL)
        {
            expSlider.maxValue = level_exp;
            expSlider.value = exp;
        }
        else
        {
            expSlider.maxValue = 10;
            expSlider.value = 10;
        }

        expText.text = "Lv " + lv;
    }

    void GameResultSetActive(GameEnum.Player _winner, bool _isGiveUp)
    {
        // A surrender hides both groups, whichever side is passed as winner.
        if (_isGiveUp)  // 항복
        {
            victoryObejcts.SetActive(false);
            defeatObjects.SetActive(false);
        }
        else
        {
            switch (_winner)
            {
                case GameEnum.Player.Player:
                    victoryObejcts.SetActive(true);
                    defeatObjects.SetActive(false);
                    break;
                case GameEnum.Player.Enemy:
                    victoryObejcts.SetActive(false);
                    
                    // 패배 / 이어하기
                    if(gameResultFunction.isContinue == true)
                    {
                        defeatObjects.SetActive(false);      
                    }
                    else
                    {
                        defeatObjects.SetActive(true);
                    }
                    break;
            }
        }
    }

    #region dice reset

    /// <summary>
    /// Example: DiceNumber 3 gives a boundary of 2, so slots 0 and 1 show white and unlocked, and
    /// slots 2 and up show grey with the lock. Every lock button is disabled here;
    /// SetDiceLockFunction enables one. The other dice arrays must be at least as long as
    /// diceLockObject.
    /// </summary>
    public void SetDiceLockImage()
    {
        int diceNumber = Singleton<GameData>.singleton.SystemData.DiceNumber - 1;

        for (int i = 0; i < diceLockObject.Length; i++)
        {
            diceLockButton[i].interactable = false;

            if (i < diceNumber)
            {
                diceLockObject[i].SetActive(false);
                diceImage[i].color = new Color32(255, 255, 255, 255);
            }
            else
            {
                diceLockObject[i].SetActive(true);
                diceImage[i].color = new Color32(156, 156, 156, 255);
            }
        }
    }

    /// <summary>
    /// Only the slot at the boundary index becomes clickable, which is the first locked slot; e.g.
    /// DiceNumber 3 enables slot 2 only.
    /// </summary>
    public void SetDiceLockFunction()
    {
        int diceNumber = Singleton<GameData>.singleton.SystemData.DiceNumber - 1;

        for (int i = 0; i < diceLockObject.Length; i++)
        {
            if (i == diceNumber)
            {
                diceLockButton[i].interactable = true;
            }
            else
            {
                diceLockButton[i].interactable = false;
            }
        }
    }

    /// <summary>
    /// Uses the same boundary as SetDiceLockImage: prices of unlocked slots fade to alpha 0, and
    /// locked slots show theirs at alpha 1.
    /// </summary>
    public void SetDicePrice()
    {
        int diceNumber = Singleton<GameData>.singleton.SystemData.DiceNumber - 1;

        for (int i = 0; i < dicePriceCanvasGroup.Length; i++)
        {
            if (i < diceNumber)
            {
                dicePriceCanvasGroup[i].alpha = 0;
            }
            else
            {
                dicePriceCanvasGroup[i].alpha = 1;
            }
        }
    }

    public void SetDiceOutline(int _dice, int _dicePoint)
    {
        // Disabled first, so points 1 to 3 or any unlisted value end with no outline. Points 4, 5
        // and 6 each enable a different color.
        diceOutline[_dice].enabled = false;

        switch (_dicePoint)
        {
            case 1:
            case 2:
            case 3:
                break;
            case 4:
                diceOutline[_dice].effectColor = new Color32(112, 212, 255, 255);
                diceOutline[_dice].enabled = true;
                break;
            case 5:
                diceOutline[_dice].effectColor = new Color32(255, 206, 0, 255);
                diceOutline[_dice].enabled = true;
                break;
            case 6:
                diceOutline[_dice].effectColor = new Color32(255, 126, 253, 255);
                diceOutline[_dice].enabled = true;
                break;
        }
    }

    #endregion

    #region illust change

    void SetIllust(GameEnum.Player _winner)
    {
        int dinoNumber = Singleton<Players>.singleton.PlayerData(_winner).dinoNumber;
        // The sprite array is indexed by position, so the dino number is converted to an index
        // first.
        int dinoIndex = DinoDataFunction.GetNumberToIndex(dinoNumber);

        ilustImage.sprite = publicData.illustSprite[dinoIndex];

        // An enemy win mirrors the illustration horizontally.
        if(_winner == GameEnum.Player.Enemy)
        {
            ilustImage.transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    #endregion

    #region audio

    void PlaySound(GameEnum.Player _winner)
    {
        // Any other winner value plays no sound.
        switch (_winner)
        {
            case GameEnum.Player.Player:
                Singleton<SoundManager>.singleton.SEPlay(audioClipViectory);
                break;
            case GameEnum.Player.Enemy:
                Singleton<SoundManager>.singleton.SEPlay(audioClipDefeat);
                break;
        }
    }

    #endregion
}
