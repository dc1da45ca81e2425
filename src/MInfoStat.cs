/*
 * Fills the stat panel for the current dinosaur. Each of four stored stat levels is turned into a
 * value through DinoDataFunction.GetStat, and the panel shows both that number and a letter rank.
 * The arrays are ordered attack, smash, defence, vitality. It refreshes on enable, and _ViewStatUp
 * opens the stat-up screen for the same dinosaur.
 */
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
        // Each value comes from GetStat with the stat type and the stored level; the same value
        // feeds both the number and the rank.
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

    /// <summary>
    /// Checks the limits in order and returns the rank of the first one the value is below, so a
    /// value equal to a limit falls into the next rank: exactly F_RANK gives "E" if it is below
    /// E_RANK. A value below UN_RANK shows "-", and one at or above SS_RANK shows "SSS". The chain
    /// assumes the limits rise in this order.
    /// </summary>
    string GetRank(int _level)
    {
        if (_level < GameConst.UN_RANK)
        {
            return "-";
        }

        else if (_level < GameConst.F_RANK)
        {
            return "F";
        }

        else if (_level < GameConst.E_RANK)
        {
            return "E";
        }

        else if (_level < GameConst.D_RANK)
        {
            return "D";
        }

        else if (_level < GameConst.C_RANK)
        {
            return "C";
        }

        else if (_level < GameConst.B_RANK)
        {
            return "B";
        }

        else if (_level < GameConst.A_RANK)
        {
            return "A";
        }

        else if (_level < GameConst.S_RANK)
        {
            return "S";
        }

        else if (_level < GameConst.SS_RANK)
        {
            return "SS";
        }

        else
        {
            return "SSS";
        }
    }
}
