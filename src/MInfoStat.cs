using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MInfoStat : MonoBehaviour
{
    private Dictionary<int, DinoData.Dino> data;

    [Space]
    public MInfo mInfo;
    public MStatUp mStatUp;

    [Space]
    public Text[] levelText;
    public Text[] statRankText;

    [Header("UI Lnaguage Text")]
    public Text Stat;

    void Awake()
    {
        data = Singleton<GameData>.singleton.DinoData.data;
    }

    void OnEnable()
    {
        SetLanguageText();
        UpdateStat(mInfo.dinoNumber);
    }

    void SetLanguageText()
    {
        Stat.text = Xml.GetXmlString(Xml.DinoUIElement.Stat);
    }

    public void _ViewStatUp()
    {
        mStatUp.ViewStatUp(mInfo.dinoIndex, mInfo.dinoNumber);
    }

    public void UpdateStat(int _dinoNum)
    {
        int attackLevel = DinoDataFunction.GetStat(GameEnum.Stat.Attack, data[_dinoNum].stat.attackLevel);
        int smashLevel = DinoDataFunction.GetStat(GameEnum.Stat.Smash, data[_dinoNum].stat.smashLevel);
        int defenceLevel = DinoDataFunction.GetStat(GameEnum.Stat.Defence, data[_dinoNum].stat.defenceLevel);
        int vitalityLevel = DinoDataFunction.GetStat(GameEnum.Stat.Vitality, data[_dinoNum].stat.vitalityLevel);

        // Level
        levelText[0].text = (attackLevel).ToString();
        levelText[1].text = (smashLevel).ToString();
        levelText[2].text = (defenceLevel).ToString();
        levelText[3].text = (vitalityLevel).ToString();

        // Rank
        statRankText[0].text = GetRank(attackLevel);
        statRankText[1].text = GetRank(smashLevel);
        statRankText[2].text = GetRank(defenceLevel);
        statRankText[3].text = GetRank(vitalityLevel);
    }

    string GetRank(int _level)
    {
        if (_level < 10)
        {
            return "-";
        }

        else if (_level < 15)
        {
            return "F";
        }

        else if (_level < 20)
        {
            return "E";
        }

        else if (_level < 25)
        {
            return "D";
        }

        else if (_level < 30)
        {
            return "C";
        }

        else if (_level < 35)
        {
            return "B";
        }

        else if (_level < 40)
        {
            return "A";
        }

        else if (_level < 45)
        {
            return "S";
        }

        else if (_level < 50)
        {
            return "SS";
        }

        else
        {
            return "SSS";
        }
    }
}
