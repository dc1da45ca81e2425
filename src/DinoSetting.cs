/*
 * The fixed table of the 33 dinosaurs, keyed by dino number in the order of DinoData: each one's
 * position (index, used for the card and art arrays), its group, and which skins and motion slots
 * it has. Per skin there are 3 attack, 2 smash and 2 defence slots; skin 3 is the robot form.
 */
using System.Collections.Generic;

public sealed class DinoSetting
{
    public enum Group
    {
        All,
        StormDragon,
        HolyDino,
        DoubleTarget,
        BlackUnion,
        MachineCorps,
        PteranLab,
        BladeOfNinja,
        Independent
    }

    public class Dino
    {
        public int index;
        public Group group;
        public Motion motion;
    }

    public class Motion
    {
        public List<bool> skin;
        public List<List<bool>> attack;
        public List<List<bool>> smash;
        public List<List<bool>> defence;
    }

    public static readonly Dictionary<int, Dino> setting = new Dictionary<int, Dino>
    {
        { 1,  Create(0,  Group.StormDragon) },
        { 2,  Create(1,  Group.StormDragon) },
        { 3,  Create(2,  Group.StormDragon) },
        { 4,  Create(3,  Group.StormDragon) },
        { 5,  Create(4,  Group.HolyDino) },
        { 7,  Create(5,  Group.HolyDino) },
        { 8,  Create(6,  Group.HolyDino) },
        { 9,  Create(7,  Group.HolyDino) },
        { 11, Create(8,  Group.DoubleTarget) },
        { 12, Create(9,  Group.DoubleTarget) },
        { 13, Create(10, Group.DoubleTarget) },
        { 14, Create(11, Group.DoubleTarget) },
        { 15, Create(12, Group.BlackUnion) },
        { 16, Create(13, Group.BlackUnion) },
        { 17, Create(14, Group.BlackUnion) },
        { 18, Create(15, Group.BlackUnion) },
        { 19, Create(16, Group.MachineCorps) },
        { 21, Create(17, Group.MachineCorps) },
        { 22, Create(18, Group.MachineCorps) },
        { 23, Create(19, Group.MachineCorps) },
        { 24, Create(20, Group.PteranLab) },
        { 26, Create(21, Group.PteranLab) },
        { 31, Create(22, Group.PteranLab) },
        { 42, Create(23, Group.PteranLab) },
        { 46, Create(24, Group.BladeOfNinja) },
        { 60, Create(25, Group.BladeOfNinja) },
        { 61, Create(26, Group.BladeOfNinja) },
        { 62, Create(27, Group.BladeOfNinja) },
        { 63, Create(28, Group.Independent) },
        { 64, Create(29, Group.Independent) },
        { 65, Create(30, Group.Independent) },
        { 66, Create(31, Group.Independent) },
        { 67, Create(32, Group.Independent) },
    };

    /// <summary>
    /// Every dino has the four skins. The slots follow the animations DinoSpine plays: skins 1 and
    /// 2 have one smash (motions 3 and 6), skins 0 and 3 have two.
    /// </summary>
    private static Dino Create(int _index, Group _group)
    {
        return new Dino
        {
            index = _index,
            group = _group,
            motion = new Motion
            {
                skin = new List<bool> { true, true, true, true },
                attack = new List<List<bool>>
                {
                    new List<bool> { true, true, true },
                    new List<bool> { true, true, true },
                    new List<bool> { true, true, true },
                    new List<bool> { true, true, true }
                },
                smash = new List<List<bool>>
                {
                    new List<bool> { true, true },
                    new List<bool> { true, false },
                    new List<bool> { true, false },
                    new List<bool> { true, true }
                },
                defence = new List<List<bool>>
                {
                    new List<bool> { true, true },
                    new List<bool> { true, true },
                    new List<bool> { true, true },
                    new List<bool> { true, true }
                }
            }
        };
    }
}
