/*
 * Holds per-dinosaur save data keyed by integer id. The constructor seeds a fixed set of ids with
 * the first three unlocked, and DataReset returns every entry to a starting state. Each Dino
 * bundles current selection indices, an Unlock record of flags and a Stat record of level,
 * experience and stat levels. Stat.ExpUp converts experience into levels through LevelUp, taking
 * each level's threshold from DinoDataFunction.GetLevelToNeedExp.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public sealed class DinoData
{
    [SerializeField]
    public dictionary data = null;

    //도감에 등록된 공룡 개수
    public DinoData()
    {
        // Ids are not contiguous (6, 10 and 20 are absent, for example), so callers must use the
        // listed keys rather than a numeric range.
        dictionary _data = new dictionary();

        _data.Add(1, new Dino(true));  //unlock
        _data.Add(2, new Dino(true));
        _data.Add(3, new Dino(true));
        _data.Add(4, new Dino(false));
        _data.Add(5, new Dino(false));
        _data.Add(7, new Dino(false));
        _data.Add(8, new Dino(false));
        _data.Add(9, new Dino(false));
        _data.Add(11, new Dino(false));
        _data.Add(12, new Dino(false));
        _data.Add(13, new Dino(false));
        _data.Add(14, new Dino(false));
        _data.Add(15, new Dino(false));
        _data.Add(16, new Dino(false));
        _data.Add(17, new Dino(false));
        _data.Add(18, new Dino(false));
        _data.Add(19, new Dino(false));
        _data.Add(21, new Dino(false));
        _data.Add(22, new Dino(false));
        _data.Add(23, new Dino(false));
        _data.Add(24, new Dino(false));
        _data.Add(26, new Dino(false));
        _data.Add(31, new Dino(false));
        _data.Add(42, new Dino(false));
        _data.Add(46, new Dino(false));
        _data.Add(60, new Dino(false));
        _data.Add(61, new Dino(false));
        _data.Add(62, new Dino(false));
        _data.Add(63, new Dino(false));
        _data.Add(64, new Dino(false));
        _data.Add(65, new Dino(false));
        _data.Add(66, new Dino(false));
        _data.Add(67, new Dino(false));

        data = _data;
    }

    public void DataReset()
    {
        int starterCount = 0;

        // Unlocks whichever three entries the enumeration yields first, whereas the constructor
        // names ids 1, 2 and 3 explicitly.
        foreach(KeyValuePair<int, Dino> keyValue in data)
        {
            keyValue.Value.currentAttack = 0;
            keyValue.Value.currentSmash = 0;
            keyValue.Value.currentDefence = 0;
            keyValue.Value.currentSkin = 0;

            // Replacing Unlock and Stat restores their field initializers: skin slot 0 owned,
            // level 1, and stat levels at GameConst.MIN_STAT.
            keyValue.Value.unlock = new Unlock();
            keyValue.Value.stat = new Stat();

            if(starterCount < 3)
            {
                starterCount++;
                keyValue.Value.unlock.dino = true;
            }
        }
    }

    [System.Serializable]
    public class Dino
    {
        public int currentAttack;
        public int currentSmash;
        public int currentDefence;
        public int currentSkin;

        public Unlock unlock = new Unlock();
        public Stat stat = new Stat();

        public Dino(bool _unlock = false)
        {
            this.unlock.dino = _unlock;
        }
    }

    [System.Serializable]
    public class Unlock
    {
        public bool dino = false;
        public bool story = false;
        /// <summary>
        /// Four skin flags with only the first set; motion has four rows of seven flags, and only
        /// row 0 has any set.
        /// </summary>
        public List<bool> skin = new List<bool> { true, false, false, false };
        public List <DoubleList.BoolList> motion = new List<DoubleList.BoolList>
        {
            new DoubleList.BoolList { true, false, false, true, false, true, false },
            new DoubleList.BoolList { false, false, false, false, false, false, false },
            new DoubleList.BoolList { false, false, false, false, false, false, false },
            new DoubleList.BoolList { false, false, false, false, false, false, false }
        };
    }

    [System.Serializable]
    public class Stat
    {
        [SerializeField]
        private int Exp;

        [SerializeField]
        private int Level = 1;

        /// <summary>
        /// The setter is private, so only LevelUp, ExpUp and SetLevel change the level; the
        /// serialized backing fields carry it into saved data.
        /// </summary>
        public int level
        {
            get { return Level; }
            private set { Level = value; }
        }

        public int exp
        {
            get { return Exp; }
            private set { Exp = value; }
        }

        public int attackLevel = GameConst.MIN_STAT;
        public int smashLevel = GameConst.MIN_STAT;
        public int defenceLevel = GameConst.MIN_STAT;
        public int vitalityLevel = GameConst.MIN_STAT;

        /// <summary>
        /// Adds _value only if the result stays at or below MAX_LEVEL. Otherwise it clamps to
        /// MAX_LEVEL, clears exp and returns false, which ends ExpUp's loop.
        /// </summary>
        public bool LevelUp(int _value)
        {
            if(level + _value <= GameConst.MAX_LEVEL)
            {
                this.level += _value;

                return true;
            }
            else
            {
                level = GameConst.MAX_LEVEL;
                exp = 0;

                return false;
            }
        }

        public void ExpUp(int _value)
        {
            if(level < GameConst.MAX_LEVEL)
            {
                int _needExp = DinoDataFunction.GetLevelToNeedExp(level);

                this.exp += _value;

                // One large gain can cross several levels. For example, with thresholds of 100
                // then 150, adding 300 gives 200 after the first level-up and 50 after the second,
                // leaving two levels gained and 50 exp.
                while(exp >= _needExp)
                {
                    exp -= _needExp;
                    if(!LevelUp(1))
                    {
                        break;
                    }

                    _needExp = DinoDataFunction.GetLevelToNeedExp(level);
                }
            }
            else
            {
                // Experience gained at max level is discarded, and exp stays 0.
                level = GameConst.MAX_LEVEL;
                exp = 0;
            }
        }

        /// <summary>
        /// Sets the level directly without checking MAX_LEVEL and leaves exp unchanged.
        /// </summary>
        public void SetLevel(int _setLevel)
        {
            level = _setLevel;
        }
    }

    /// <summary>
    /// Gives DictionarySerialization&lt;int, Dino&gt; a named serializable type for the data field.
    /// </summary>
    [System.Serializable]
    public class dictionary : DictionarySerialization<int, Dino>
    {
    }
}
