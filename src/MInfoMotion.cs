/*
 * Drives the motion-selection panel for the dinosaur the info screen shows, with three button rows
 * (attack, smash, defence). Each row's visibility, highlight, lock icons and selection markers are
 * rebuilt from the per-dinosaur save data and the static settings. On enable it localizes the
 * labels, shows only the buttons the settings allow for the current skin, then refreshes every
 * row. Clicking an unlocked button stores the choice, plays it on the preview through MInfoSpine
 * and re-marks that row. Clicking a locked one opens the buy prompt, whose callback marks the slot
 * unlocked and refreshes the lock icons, the management card and the collection text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MInfoMotion : MonoBehaviour
{
    /// <summary>
    /// Per-dinosaur save data keyed by dinosaur number; choices and unlocks are written straight
    /// into its entries.
    /// </summary>
    private Dictionary<int, DinoData.Dino> data;
    /// <summary>
    /// Static per-dinosaur settings that say which motion buttons exist for each skin.
    /// </summary>
    private Dictionary<int, DinoSetting.Dino> setting;

    [Space]
    public Buttons buttons;
    [Space]
    public Management management;
    public MInfo mInfo;
    public MInfoSpine mInfoSpine;
    public MInfoCollect mInfoCollect;
    public MBuyQuestion mBuyQuestion;

    [Space]
    public Sprite[] rectButtonSprite;

    [Space]
    public Text attackNumberText;
    public Text smashNumberText;
    public Text defenceText;

    [Space]
    public Image[] attackButtonImage;
    public Image[] smashButtonImage;
    public Image[] defenceButtonImage;

    [Space]
    public GameObject[] attackLockObject;
    public GameObject[] smashLockObject;
    public GameObject[] defenceLockObject;

    [Space]
    public GameObject[] attackSelectObject;
    public GameObject[] smashSelectObject;
    public GameObject[] defenceSelectObject;

    [Header("UI Lnaguage Text")]
    public Text motion;
    public Text attack;
    public Text smash;
    public Text defence;

    /// <summary>
    /// Picks which of the three button rows a helper works on.
    /// </summary>
    enum Motion
    {
        Attack, Smash, Defence
    }

    /// <summary>
    /// Both caches are filled in Awake so they are ready before OnEnable, which Unity calls after
    /// Awake on the first activation.
    /// </summary>
    void Awake()
    {
        data = Singleton<GameData>.singleton.DinoData.data;
        setting = DinoSetting.setting;
    }

    /// <summary>
    /// Button visibility is set before UpdateAll so the refresh works on the rows the current skin
    /// actually uses.
    /// </summary>
    void OnEnable()
    {
        SetLanguageText();
        SetUseAttackButton(mInfo.dinoNumber);
        SetUseSmashButton(mInfo.dinoNumber);
        SetUseDefenceButton(mInfo.dinoNumber);
        UpdateAll(mInfo.dinoNumber);
    }

    void SetLanguageText()
    {
        motion.text = Xml.GetXmlString(Xml.UIElement.MotionSelect);
        attack.text = Xml.GetXmlString(Xml.DinoUIElement.Attack);
        smash.text = Xml.GetXmlString(Xml.DinoUIElement.Smash);
        defence.text = Xml.GetXmlString(Xml.DinoUIElement.Defence);
    }

    /// <summary>
    /// _motion is the button's position within the attack row. Each skin has its own unlock list,
    /// in which attack slots start at 0, smash at 3 and defence at 5.
    /// </summary>
    public void _AttackMotionButtonClick(int _motion)
    {
        int dinoNum = mInfo.dinoNumber;
        int dinoIndex = mInfo.dinoIndex;

        if (data[dinoNum].unlock.motion[data[dinoNum].currentSkin][_motion])
        {
            buttons._ClickSound();

            // The stored value folds in the skin: skin 2 with button 1 gives 1 + 2 * 3 = 7, and
            // UpdateButton and UpdateSelect subtract skin * 3 again to get back to button 1.
            data[dinoNum].currentAttack = _motion + (data[dinoNum].currentSkin * 3);

            mInfoSpine.PlayMotion(dinoIndex, dinoNum, MInfoSpine.Motion.Attack);
            UpdateButton(Motion.Attack, dinoNum);
            UpdateSelect(Motion.Attack, dinoNum);
        }

        else
        {
            buttons._CancelSound();

            // The callback reads currentSkin when it runs, so the slot it unlocks belongs to
            // whatever skin is current at that moment. It refreshes only the lock icons, not the
            // selection.
            mBuyQuestion.ViewBuyQuestion(MBuyQuestion.BuyType.Motion, () =>
            {
                data[dinoNum].unlock.motion[data[dinoNum].currentSkin][_motion] = true;
                management.CardSelectUpdate(dinoIndex, true);
                UpdateUnlock(Motion.Attack, dinoNum);
                mInfoCollect.UpdateCollectText(dinoNum);
            });
        }
    }

    /// <summary>
    /// Same flow as the attack handler, except the unlock slot is _motion + 3; the stored choice
    /// still uses _motion + skin * 3.
    /// </summary>
    public void _SmashButtonClick(int _motion)
    {
        int dinoNum = mInfo.dinoNumber;
        int dinoIndex = mInfo.dinoIndex;

        if (data[dinoNum].unlock.motion[data[dinoNum].currentSkin][_motion + 3])
        {
            buttons._ClickSound();

            data[dinoNum].currentSmash = _motion + (data[dinoNum].currentSkin * 3);

            mInfoSpine.PlayMotion(dinoIndex, dinoNum, MInfoSpine.Motion.Smash);
            UpdateButton(Motion.Smash, dinoNum);
            UpdateSelect(Motion.Smash, dinoNum);
        }

        else
        {
            buttons._CancelSound();

            mBuyQuestion.ViewBuyQuestion(MBuyQuestion.BuyType.Motion, () =>
            {
                data[dinoNum].unlock.motion[data[dinoNum].currentSkin][_motion + 3] = true;
                management.CardSelectUpdate(dinoIndex, true);
                UpdateUnlock(Motion.Smash, dinoNum);
                mInfoCollect.UpdateCollectText(dinoNum);
            });
        }
    }

    /// <summary>
    /// Same flow as the attack handler, with unlock slot _motion + 5; the stored choice uses
    /// _motion + skin * 3.
    /// </summary>
    public void _DefenceMotionButtonClick(int _motion)
    {
        int dinoNum = mInfo.dinoNumber;
        int dinoIndex = mInfo.dinoIndex;

        if (data[dinoNum].unlock.motion[data[dinoNum].currentSkin][_motion + 5])
        {
            buttons._ClickSound();

            data[dinoNum].currentDefence = _motion + (data[dinoNum].currentSkin * 3);

            mInfoSpine.PlayMotion(dinoIndex, dinoNum, MInfoSpine.Motion.Defence);
            UpdateButton(Motion.Defence, dinoNum);
            UpdateSelect(Motion.Defence, dinoNum);
        }

        else
        {
            buttons._CancelSound();

            mBuyQuestion.ViewBuyQuestion(MBuyQuestion.BuyType.Motion, () =>
            {
                data[dinoNum].unlock.motion[data[dinoNum].currentSkin][_motion + 5] = true;
                management.CardSelectUpdate(dinoIndex, true);
                UpdateUnlock(Motion.Defence, dinoNum);
                mInfoCollect.UpdateCollectText(dinoNum);
            });
        }
    }

    /// <summary>
    /// Full refresh of all three rows for the given dinosaur. Each pass writes different objects
    /// (sprites, lock icons, markers) and reads only save data, so their order is free.
    /// </summary>
    public void UpdateAll(int _number)
    {
        UpdateButton(Motion.Attack, _number);
        UpdateButton(Motion.Smash, _number);
        UpdateButton(Motion.Defence, _number);

        UpdateUnlock(Motion.Attack, _number);
        UpdateUnlock(Motion.Smash, _number);
        UpdateUnlock(Motion.Defence, _number);

        UpdateSelect(Motion.Attack, _number);
        UpdateSelect(Motion.Smash, _number);
        UpdateSelect(Motion.Defence, _number);
    }

    /// <summary>
    /// Highlights the row's chosen button. If the stored choice belongs to another skin, the
    /// subtraction falls out of range: currentAttack 4 with skin 2 gives 4 - 6 = -2, and every
    /// button keeps the plain sprite.
    /// </summary>
    void UpdateButton(Motion _motion, int _number)
    {
        int motionNum = GetMotionNum(_motion, _number) - data[_number].currentSkin * 3;
        Image[] buttonImage = GetButtonImage(_motion);

        for (int i = 0; i < buttonImage.Length; i++)
        {
            buttonImage[i].sprite = rectButtonSprite[1];
        }

        if (motionNum > -1 && motionNum < buttonImage.Length)
        {
            buttonImage[motionNum].sprite = rectButtonSprite[0];
        }
    }

    /// <summary>
    /// Shows a lock icon over each button whose slot in the current skin's unlock list is false;
    /// start is the row's offset into that list.
    /// </summary>
    void UpdateUnlock(Motion _motion, int _number)
    {
        int skinNum = data[_number].currentSkin;

        int start = 0;

        switch (_motion)
        {
            case Motion.Attack:
                start = 0;
                break;

            case Motion.Smash:
                start = 3;
                break;

            case Motion.Defence:
                start = 5;
                break;
        }

        GameObject[] lockObject = GetLockObject(_motion);

        // Reads one slot per lock object, so the length of each row's lock array decides how many
        // slots past start are read.
        for (int i = 0; i < lockObject.Length; i++)
        {
            bool isUnlock = data[_number].unlock.motion[skinNum][i + start];
            lockObject[i].SetActive(!isUnlock);
        }
    }

    /// <summary>
    /// Uses the same index arithmetic and range check as UpdateButton, but toggles selection
    /// markers; an out-of-range choice leaves every marker off.
    /// </summary>
    void UpdateSelect(Motion _motion, int _number)
    {
        int motionNum = GetMotionNum(_motion, _number) - data[_number].currentSkin * 3;
        GameObject[] selectObject = GetSelectObject(_motion);

        for (int i = 0; i < selectObject.Length; i++)
        {
            selectObject[i].SetActive(false);
        }

        if (motionNum > -1 && motionNum < selectObject.Length)
        {
            selectObject[motionNum].SetActive(true);
        }
    }

    /// <summary>
    /// Returns the raw stored value with the skin offset still included.
    /// </summary>
    int GetMotionNum(Motion _motion, int _number)
    {
        int motionNum = 0;

        switch (_motion)
        {
            case Motion.Attack:
                motionNum = data[_number].currentAttack;
                break;

            case Motion.Smash:
                motionNum = data[_number].currentSmash;
                break;

            case Motion.Defence:
                motionNum = data[_number].currentDefence;
                break;
        }

        return motionNum;
    }

    /// <summary>
    /// The empty array is returned only for a value outside the enum, in which case callers loop
    /// zero times.
    /// </summary>
    Image[] GetButtonImage(Motion _motion)
    {
        Image[] buttonImage = new Image[0];

        switch (_motion)
        {
            case Motion.Attack:
                buttonImage = attackButtonImage;
                break;

            case Motion.Smash:
                buttonImage = smashButtonImage;
                break;

            case Motion.Defence:
                buttonImage = defenceButtonImage;
                break;
        }

        return buttonImage;
    }

    GameObject[] GetSelectObject(Motion _motion)
    {
        GameObject[] selectObject = new GameObject[0];

        switch (_motion)
        {
            case Motion.Attack:
                selectObject = attackSelectObject;
                break;

            case Motion.Smash:
                selectObject = smashSelectObject;
                break;

            case Motion.Defence:
                selectObject = defenceSelectObject;
                break;

        }

        return selectObject;
    }

    GameObject[] GetLockObject(Motion _motion)
    {
        GameObject[] lockObject = new GameObject[0];

        switch (_motion)
        {
            case Motion.Attack:
                lockObject = attackLockObject;
                break;

            case Motion.Smash:
                lockObject = smashLockObject;
                break;

            case Motion.Defence:
                lockObject = defenceLockObject;
                break;

        }

        return lockObject;
    }

    /// <summary>
    /// Hides every attack button, then shows each one whose flag in the current skin's settings
    /// list is true; that list must not be longer than the button array.
    /// </summary>
    public void SetUseAttackButton(int _number)
    {
        DinoSetting.Motion motion = setting[_number].motion;

        int skinNum = data[_number].currentSkin;

        for (int i = 0; i < attackButtonImage.Length; i++)
        {
            attackButtonImage[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < motion.attack[skinNum].Count; i++)
        {
            attackButtonImage[i].gameObject.SetActive(motion.attack[skinNum][i]);
        }
    }

    /// <summary>
    /// Same as SetUseAttackButton, for the smash row and its settings list.
    /// </summary>
    public void SetUseSmashButton(int _number)
    {
        DinoSetting.Motion motion = setting[_number].motion;

        int skinNum = data[_number].currentSkin;

        for (int i = 0; i < smashButtonImage.Length; i++)
        {
            smashButtonImage[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < motion.smash[skinNum].Count; i++)
        {
            smashButtonImage[i].gameObject.SetActive(motion.smash[skinNum][i]);
        }
    }

    /// <summary>
    /// Same as SetUseAttackButton, for the defence row and its settings list.
    /// </summary>
    public void SetUseDefenceButton(int _number)
    {
        DinoSetting.Motion motion = setting[_number].motion;

        int skinNum = data[_number].currentSkin;

        for (int i = 0; i < defenceButtonImage.Length; i++)
        {
            defenceButtonImage[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < motion.defence[skinNum].Count; i++)
        {
            defenceButtonImage[i].gameObject.SetActive(motion.defence[skinNum][i]);
        }
    }

    /// <summary>
    /// Skin 0 shows the localized default label on all three rows; any other skin shows "1".
    /// </summary>
    public void SetMotionNumberText(int _number)
    {
        if (data[_number].currentSkin == 0)
        {
            attackNumberText.text = Xml.GetXmlString(Xml.UIElement.Default);
            smashNumberText.text = Xml.GetXmlString(Xml.UIElement.Default);
            defenceText.text = Xml.GetXmlString(Xml.UIElement.Default);
        }

        else
        {
            attackNumberText.text = "1";
            smashNumberText.text = "1";
            defenceText.text = "1";
        }
    }
}
