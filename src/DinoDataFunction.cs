/*
 * Lookups over the dinosaur table and the saved dino data: positions, names, EXP per level, stat
 * values and points, collection counts and the robot / double-root forms.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class DinoDataFunction
{
    private static Dictionary<int, DinoData.Dino> Data
    {
        get { return Singleton<GameData>.singleton.DinoData.data; }
    }

    public static int GetNumberToIndex(int _number)
    {
        return DinoSetting.setting[_number].index;
    }

    /// <summary>
    /// EXP needed to go from this level to the next: EXP_TO_LEVEL per level (level 1 needs 3).
    /// </summary>
    public static int GetLevelToNeedExp(int _level)
    {
        return _level * GameConst.EXP_TO_LEVEL;
    }

    /// <summary>
    /// [unlocked dinos, all dinos]
    /// </summary>
    public static List<int> GetDinoUnlockCount()
    {
        return SumOverDinos(GetDinoUnlockCount);
    }

    /// <summary>
    /// [1 if the dino is unlocked else 0, 1]
    /// </summary>
    public static List<int> GetDinoUnlockCount(int _number)
    {
        return new List<int> { Data[_number].unlock.dino ? 1 : 0, 1 };
    }

    /// <summary>
    /// [unlocked, all] stories, skins and motions of every dino.
    /// </summary>
    public static List<int> GetEtcUnlockCount()
    {
        return SumOverDinos(GetEtcUnlockCount);
    }

    private static List<int> SumOverDinos(System.Func<int, List<int>> _count)
    {
        List<int> count = new List<int> { 0, 0 };

        foreach (int number in DinoSetting.setting.Keys)
        {
            List<int> one = _count(number);
            count[0] += one[0];
            count[1] += one[1];
        }

        return count;
    }

    /// <summary>
    /// [unlocked, all] of one dino's story, its skins and the motion slots of those skins; none
    /// count as unlocked while the dino itself is locked. Motion slots sit in
    /// DinoData.Unlock.motion as attack 0..2, smash 3..4, defence 5..6.
    /// </summary>
    public static List<int> GetEtcUnlockCount(int _number)
    {
        DinoData.Unlock unlock = Data[_number].unlock;
        DinoSetting.Motion motion = DinoSetting.setting[_number].motion;
        int current = unlock.story ? 1 : 0;
        int max = 1;

        for (int i = 0; i < motion.skin.Count; i++)
        {
            if (!motion.skin[i])
            {
                continue;
            }

            max++;
            if (unlock.skin[i]) current++;

            CountSlots(motion.attack[i], unlock.motion[i], 0, ref current, ref max);
            CountSlots(motion.smash[i], unlock.motion[i], 3, ref current, ref max);
            CountSlots(motion.defence[i], unlock.motion[i], 5, ref current, ref max);
        }

        if (!unlock.dino)
        {
            current = 0;
        }

        return new List<int> { current, max };
    }

    private static void CountSlots(List<bool> _slots, DoubleList.BoolList _unlock, int _offset, ref int _current, ref int _max)
    {
        for (int j = 0; j < _slots.Count; j++)
        {
            if (!_slots[j])
            {
                continue;
            }

            _max++;
            if (_unlock[j + _offset]) _current++;
        }
    }

    public static string GetDinoName(int _number)
    {
        return Xml.GetXmlString(ref Xml.DinoName, "Dino" + _number);
    }

    /// <summary>
    /// Skin 0 is the default skin; skins 1..3 are named per dino in DinoSkinName1..3.
    /// </summary>
    public static string GetSkinName(int _number, int _skin)
    {
        switch (_skin)
        {
            case 1: return Xml.GetXmlString(ref Xml.DinoSkinName1, "Dino" + _number);
            case 2: return Xml.GetXmlString(ref Xml.DinoSkinName2, "Dino" + _number);
            case 3: return Xml.GetXmlString(ref Xml.DinoSkinName3, "Dino" + _number);
            default: return Xml.GetXmlString(Xml.DinoUIElement.Skin0);
        }
    }

    /// <summary>
    /// Skin 3 is the robot form: it has the robot (R_) animations.
    /// </summary>
    public static bool GetIsRobot(int _number, int _skin)
    {
        return _skin == 3 && DinoSetting.setting[_number].motion.skin[3];
    }

    /// <summary>
    /// Dinos whose robot form is a second prefab (PublicData's dino16/31/46 _R objects).
    /// </summary>
    public static bool GetIsDoubleRootDino(int _number)
    {
        return _number == 16 || _number == 31 || _number == 46;
    }

    public static bool GetIsDoubleRootSkin(int _number, int _skin)
    {
        return GetIsDoubleRootDino(_number) && GetIsRobot(_number, _skin);
    }

    /// <summary>
    /// Stat value at a stat level: the base value at level 1, plus the increase per level above.
    /// </summary>
    public static int GetStat(GameEnum.Stat _stat, int _level)
    {
        switch (_stat)
        {
            case GameEnum.Stat.Attack: return GameConst.ATTACK_BASE + (_level - 1) * GameConst.ATTACK_INCREASE;
            case GameEnum.Stat.Smash: return GameConst.SMASH_BASE + (_level - 1) * GameConst.SMASH_INCREASE;
            case GameEnum.Stat.Defence: return GameConst.DEFENCE_BASE + (_level - 1) * GameConst.DEFENCE_INCREASE;
            default: return GameConst.VITALITY_BASE + (_level - 1) * GameConst.VITALITY_INCREASE;
        }
    }

    /// <summary>
    /// Points earned over these levels: LEVEL_TO_STAT_POINT per level. A dino at level L has
    /// earned GetAllStatPoint(L - 1).
    /// </summary>
    public static int GetAllStatPoint(int _level)
    {
        return _level * GameConst.LEVEL_TO_STAT_POINT;
    }

    /// <summary>
    /// Points left to spend: those earned up to this level less those spent, each stat starting
    /// at level 1. _statLevels is [attack, smash, defence, vitality].
    /// </summary>
    public static int GetReaminingPoint(int _level, int[] _statLevels)
    {
        int spent = 0;

        foreach (int statLevel in _statLevels)
        {
            spent += statLevel - GameConst.MIN_STAT;
        }

        return GetAllStatPoint(_level - 1) - spent;
    }

    /// <summary>
    /// Sum of the levels of the dinos the player owns (unlocked).
    /// </summary>
    public static int GetAllLevel()
    {
        int total = 0;

        foreach (DinoData.Dino dino in Data.Values)
        {
            if (dino.unlock.dino) total += dino.stat.level;
        }

        return total;
    }
}
