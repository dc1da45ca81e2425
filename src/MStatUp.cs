/*
 * Shows one owned dinosaur's level, experience and four stat levels, and lets the player spend
 * stat points on them or pay coins to set all four back to level 1. A caller picks the dinosaur
 * with ViewStatUp, which stores its index and number and then activates the object. OnEnable then
 * rebuilds the spine model, name, level bar, stats and point counter from those fields. Every stat
 * change writes straight into the dino data dictionary taken from GameData in Awake, then
 * refreshes this screen and the info and management views. The coin banner is moved to its stat-up
 * position while the screen is open and back to the main position when it closes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MStatUp : MonoBehaviour
{
    /// <summary>
    /// Holds the dictionary reference taken from GameData in Awake, so edits made here change the
    /// game's shared dinosaur data. It is keyed by dinosaur number, and every lookup throws
    /// KeyNotFoundException if dinoNum is not a key.
    /// </summary>
    private Dictionary<int, DinoData.Dino> data;

    /// <summary>
    /// dinoNum is the key into data, and dinoIndex is passed only to the spine lookup. Both stay 0
    /// until ViewStatUp sets them, and they must be set before the object is enabled because
    /// OnEnable reads them.
    /// </summary>
    private int dinoNum;
    private int dinoIndex;

    [Space]
    public PublicData publicData;
    public Buttons buttons;
    public ResourceBanner resourceBanner;
    [Space]
    public Management management;
    public MInfoStat mInfoStat;
    [Space]
    public Transform dinoPostion;
    [Space]
    public Text dinoNameText;
    public Text StatPointText;

    [Space]
    public Text levelText;
    public Slider levelSlider;

    [Space]
    public Text[] statLevelText;
    public Text[] statText;

    [Header("UI Lnaguage Text")]
    public Text attack;
    public Text smash;
    public Text defence;
    public Text vitality;
    public Text attackDamage;
    public Text smashDamage;
    public Text defenceDamage;
    public Text vitalityIncrease;
    public Text statPoint;
    public Text statPointReset;

    /// <summary>
    /// 보유 다이노
    /// </summary>
    private DinoSpine dinoSpine;

    /// <summary>
    /// Unity runs Awake before the first OnEnable on the same object, so data is ready when
    /// OnEnable's updates index it.
    /// </summary>
    private void Awake()
    {
        data = GameData.singleton.DinoData.data;
    }

    /// <summary>
    /// Order matters here: SetSpine and the update methods all read dinoNum, which ViewStatUp
    /// assigns before SetActive(true) triggers this method. The window is pushed onto the same
    /// UIObejctDeepManager whose EscapeKeyDown _cancelButton calls.
    /// </summary>
    private void OnEnable()
    {
        UIObejctDeepManager.PushWindow(gameObject);
        SetLanguageText();
        SetSpine();
        UpdateDinoUI();
        UpdateStatUI();
        UpdateFunctionUI();
        resourceBanner.ResourceMoveStatUp();
    }

    /// <summary>
    /// Moving the banner back to the main layout also destroys the sorting canvas that the stat-up
    /// position added.
    /// </summary>
    private void OnDisable()
    {
        resourceBanner.ResourceMoveMain();
    }

    /// <summary>
    /// 언어 설정에 따른 텍스트 변경
    /// </summary>
    private void SetLanguageText()
    {
        attack.text = Xml.GetXmlString(Xml.DinoUIElement.Attack);
        smash.text = Xml.GetXmlString(Xml.DinoUIElement.Smash);
        defence.text = Xml.GetXmlString(Xml.DinoUIElement.Defence);
        vitality.text = Xml.GetXmlString(Xml.DinoUIElement.Vitality);
        attackDamage.text = Xml.GetXmlString(Xml.DinoUIElement.Value);
        smashDamage.text = Xml.GetXmlString(Xml.DinoUIElement.Value);
        defenceDamage.text = Xml.GetXmlString(Xml.DinoUIElement.Value);
        vitalityIncrease.text = Xml.GetXmlString(Xml.DinoUIElement.Value);
        statPoint.text = Xml.GetXmlString(Xml.DinoUIElement.StatPoint);
        statPointReset.text = Xml.GetXmlString(Xml.DinoUIElement.StatPointReset);
    }

    /// <summary>
    /// 보유 다이노 설정
    /// </summary>
    private void SetSpine()
    {
        // Clears any model left from a previous opening so that only one dinosaur stays under
        // dinoPostion. Destroy takes effect at the end of the frame, so the old children still
        // exist while the new one is instantiated.
        foreach (Transform child in dinoPostion)
        {
            Destroy(child.gameObject);
        }

        bool isDoubleRoot = false;
        GameObject spriteDino = publicData.GetDinoUI(dinoIndex, dinoNum, isDoubleRoot);
        GameObject inGameDino = Instantiate(spriteDino, dinoPostion);
        dinoSpine = inGameDino.GetComponent<DinoSpine>();

        // Expects the instantiated prefab to carry a DinoSpine component, since SetSkin calls it
        // directly.
        SetSkin(this.data[dinoNum].currentSkin);
    }


    /// <summary>
    /// 스킨 설정
    /// </summary>
    private void SetSkin(int _skinNum)
    {
        // Maps the saved skin number 0 to 3 onto the spine skin enum. Any other value matches no
        // case and leaves the model's skin unchanged.
        switch (_skinNum)
        {
            case 0:
                dinoSpine.SetSkin(SpineController.Skin.none);
                break;

            case 1:
                dinoSpine.SetSkin(SpineController.Skin.skin1);
                break;

            case 2:
                dinoSpine.SetSkin(SpineController.Skin.skin2);
                break;

            case 3:
                dinoSpine.SetSkin(SpineController.Skin.skin3);
                break;
        }
    }

    /// <summary>
    /// 내부에서 사용하는 함수, 스텟 업 화면 열기
    /// </summary>
    public void ViewStatUp(int _selectIndex, int _selectNumber)
    {
        // SetActive(true) runs OnEnable only when the object was inactive. Calling this while the
        // screen is already open therefore updates the fields but does not redraw.
        dinoNum = _selectNumber;
        dinoIndex = _selectIndex;

        gameObject.SetActive(true);
    }

    /// <summary>
    /// 버튼 시스템에서 사용, 스탯 레벨업
    /// </summary>
    public void _StatLevelUpButton(int _select)
    {
        // A point is spent only if GetReaminingPoint, given the dinosaur's level and its four
        // current stat levels, reports more than zero left. The switch then raises one stat by 1,
        // up to MAX_STAT (100).
        int level = data[dinoNum].stat.level;
        if (DinoDataFunction.GetReaminingPoint(level, GetStats()) > 0)
        {
            // _select follows the GameEnum.Stat order: 0 attack, 1 smash, 2 defence, 3 vitality.
            // Any other value changes nothing and plays no sound, but the views below are still
            // refreshed.
            switch (_select)
            {
                // 공격력
                case 0:
                    // At the cap the point is kept and only the cancel sound plays; for example,
                    // an attackLevel of 100 stays 100.
                    if (data[dinoNum].stat.attackLevel < GameConst.MAX_STAT)
                    {
                        data[dinoNum].stat.attackLevel++;
                        buttons._ClickSound();
                    }
                    else
                    {
                        buttons._CancelSound();
                    }

                    break;

                // 스매시
                case 1:
                    if (data[dinoNum].stat.smashLevel < GameConst.MAX_STAT)
                    {
                        data[dinoNum].stat.smashLevel++;
                        buttons._ClickSound();
                    }
                    else
                    {
                        buttons._CancelSound();
                    }

                    break;

                // 방어력
                case 2:
                    if (data[dinoNum].stat.defenceLevel < GameConst.MAX_STAT)
                    {
                        data[dinoNum].stat.defenceLevel++;
                        buttons._ClickSound();
                    }
                    else
                    {
                        buttons._CancelSound();
                    }

                    break;

                // 체력
                case 3:
                    if (data[dinoNum].stat.vitalityLevel < GameConst.MAX_STAT)
                    {
                        data[dinoNum].stat.vitalityLevel++;
                        buttons._ClickSound();
                    }
                    else
                    {
                        buttons._CancelSound();
                    }

                    break;
            }

            // These refreshes run after any increment, so the point counter and the linked info
            // and management screens show the new levels.
            UpdateStatUI();
            UpdateFunctionUI();
            mInfoStat.UpdateStat(dinoNum);
            management.UpdateInfo(dinoNum);
        }

        else
        {
            buttons._CancelSound();
        }
    }

    /// <summary>
    /// 버튼 시스템에서 사용, 스탯 리셋
    /// </summary>
    public void _StatResetButton()
    {
        // Level 1 is refused outright. Above it, the reset is refused when the remaining points
        // equal the total GetAllStatPoint gives for level - 1, meaning no point has been spent.
        int level = data[dinoNum].stat.level;

        if (level > GameConst.MIN_LEVEL)
        {
            int allPoint = DinoDataFunction.GetAllStatPoint(level - 1);
            int reamaining = DinoDataFunction.GetReaminingPoint(level, GetStats());

            if (allPoint == reamaining)
            {
                buttons._CancelSound();
            }

            else
            {
                // Costs LEVELUP_CENTER_PRICE (10) coins; for example, 25 coins become 15. The coin
                // change is announced through UpdateResource so that listeners such as
                // ResourceBanner redraw the balance.
                if (GameData.singleton.SystemData.DinoCoin >= GameConst.LEVELUP_CENTER_PRICE)
                {
                    GameData.singleton.SystemData.DinoCoin -= GameConst.LEVELUP_CENTER_PRICE;
                    buttons._ClickSound();
                    EventManager.TriggerEvent(EventManager.Events.UpdateResource);
                    // All four stat levels go back to 1, so the next remaining-point count returns
                    // every spent point.
                    data[dinoNum].stat.attackLevel = GameConst.MIN_STAT;
                    data[dinoNum].stat.smashLevel = GameConst.MIN_STAT;
                    data[dinoNum].stat.defenceLevel = GameConst.MIN_STAT;
                    data[dinoNum].stat.vitalityLevel = GameConst.MIN_STAT;
                    UpdateStatUI();
                    UpdateFunctionUI();
                    mInfoStat.UpdateStat(dinoNum);
                    management.UpdateInfo(dinoNum);
                }

                else
                {
                    // Without enough coins, the coin alert is shown and the stats and balance stay
                    // unchanged.
                    CoinAlert.instance.Execute();
                    buttons._CancelSound();
                }
            }
        }

        else
        {
            buttons._CancelSound();
        }
    }

    /// <summary>
    /// 버튼 시스템에서 사용, 닫기
    /// </summary>
    public void _cancelButton()
    {
        UIObejctDeepManager.EscapeKeyDown();
    }

    /// <summary>
    /// 화면에 보이는 다이노 네임 업데이트
    /// </summary>
    public void UpdateDinoUI()
    {
        // 이름
        dinoNameText.text = DinoDataFunction.GetDinoName(dinoNum);

        // 레벨
        int level = data[dinoNum].stat.level;
        int experience = data[dinoNum].stat.exp;
        // Below MAX_LEVEL the slider spans the experience needed for the current level. At
        // MAX_LEVEL (100) it is pinned full at 10 of 10 instead of asking for another level's
        // requirement.
        if (level != GameConst.MAX_LEVEL)
        {
            levelSlider.maxValue = DinoDataFunction.GetLevelToNeedExp(level);
            levelSlider.value = experience;
        }

        else
        {
            levelSlider.maxValue = 10;
            levelSlider.value = 10;
        }

        levelText.text = "Lv " + level;
    }

    /// <summary>
    /// 화면에 보이는 다이노 새로운 능력치 업데이트
    /// </summary>
    public void UpdateStatUI()
    {
        // 공격력
        statText[0].text = DinoDataFunction.GetStat(GameEnum.Stat.Attack, data[dinoNum].stat.attackLevel).ToString();

        // 스매시
        statText[1].text = DinoDataFunction.GetStat(GameEnum.Stat.Smash, data[dinoNum].stat.smashLevel).ToString();

        // 방어력
        statText[2].text = DinoDataFunction.GetStat(GameEnum.Stat.Defence, data[dinoNum].stat.defenceLevel).ToString();

        // 체력
        statText[3].text = DinoDataFunction.GetStat(GameEnum.Stat.Vitality, data[dinoNum].stat.vitalityLevel).ToString();

        statLevelText[0].text = "Lv " + data[dinoNum].stat.attackLevel;
        statLevelText[1].text = "Lv " + data[dinoNum].stat.smashLevel;
        statLevelText[2].text = "Lv " + data[dinoNum].stat.defenceLevel;
        statLevelText[3].text = "Lv " + data[dinoNum].stat.vitalityLevel;
    }

    /// <summary>
    /// 사용가능한 스탯 포인트 보여준다.
    /// </summary>
    public void UpdateFunctionUI()
    {
        // The counter reads remaining / total, where the total is GetAllStatPoint for level - 1;
        // for example, "3 / 10" means 3 of 10 points are still unspent.
        int level = data[dinoNum].stat.level;
        int allPoint = DinoDataFunction.GetAllStatPoint(level - 1);
        int reamaining = DinoDataFunction.GetReaminingPoint(level, GetStats());

        StatPointText.text = reamaining + " / " + allPoint;
    }

    /// <summary>
    /// 다이노 넘버에 해당하는 다이노 스탯을 가지고온다.
    /// </summary>
    private int[] GetStats()
    {
        // Array positions follow the GameEnum.Stat values 0 to 3, which is the order in which
        // GetReaminingPoint receives them.
        int[] stat = new int[4];

        stat[(int)GameEnum.Stat.Attack] = data[dinoNum].stat.attackLevel;
        stat[(int)GameEnum.Stat.Smash] = data[dinoNum].stat.smashLevel;
        stat[(int)GameEnum.Stat.Defence] = data[dinoNum].stat.defenceLevel;
        stat[(int)GameEnum.Stat.Vitality] = data[dinoNum].stat.vitalityLevel;

        return stat;
    }
}
