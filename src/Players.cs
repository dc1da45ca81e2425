/*
 * The two sides of a battle and the battle's settings: mode, AI level and the rewards that level
 * gives. PutDinoDataIntoUserData copies the player's selected dino from the saved data into the
 * player's side; HP is changed only through SetHpToMax and SetHpPlus.
 */
using UnityEngine;

public class Players : Singleton<Players>
{
    public GameEnum.Mod gameMod = GameEnum.Mod.AI;
    public GameEnum.GameAILevel gameAILevel = GameEnum.GameAILevel.None;

    public int gameDicePoinMax;
    public int gameExpRewardMin;
    public int gameExpRewardMax;

    private PlayerData[] players =
    {
        new PlayerData(GameEnum.Player.Player),
        new PlayerData(GameEnum.Player.Enemy)
    };

    public PlayerData PlayerData(GameEnum.Player _player)
    {
        return players[(int)_player];
    }

    public void PlayerReset(GameEnum.Player _player)
    {
        players[(int)_player] = new PlayerData(_player);
    }

    public void PutDinoDataIntoUserData()
    {
        PlayerData user = PlayerData(GameEnum.Player.Player);
        DinoData.Dino dino = Singleton<GameData>.singleton.DinoData.data[user.dinoNumber];

        user.action = GameEnum.Action.None;
        user.skin = dino.currentSkin;
        user.attack = dino.currentAttack;
        user.smash = dino.currentSmash;
        user.defence = dino.currentDefence;
        user.stat = dino.stat;

        SetHpToMax(GameEnum.Player.Player);
    }

    public void SetHpToMax(GameEnum.Player _player)
    {
        PlayerData data = PlayerData(_player);

        data.maxHp = DinoDataFunction.GetStat(GameEnum.Stat.Vitality, data.stat.vitalityLevel);
        data.hp = data.maxHp;
    }

    /// <summary>
    /// The damage this side deals with the action: the stat of that action.
    /// </summary>
    public int GetDamage(GameEnum.Player _player, GameEnum.Action _action)
    {
        DinoData.Stat stat = PlayerData(_player).stat;

        switch (_action)
        {
            case GameEnum.Action.Attack: return DinoDataFunction.GetStat(GameEnum.Stat.Attack, stat.attackLevel);
            case GameEnum.Action.Smash: return DinoDataFunction.GetStat(GameEnum.Stat.Smash, stat.smashLevel);
            case GameEnum.Action.Defence: return DinoDataFunction.GetStat(GameEnum.Stat.Defence, stat.defenceLevel);
            default: return 0;
        }
    }

    /// <summary>
    /// Adds _value (negative for damage) to HP, kept between 0 and maxHp.
    /// </summary>
    public void SetHpPlus(GameEnum.Player _player, int _value)
    {
        PlayerData data = PlayerData(_player);

        data.hp = Mathf.Clamp(data.hp + _value, 0, data.maxHp);
    }

    public int GetHp(GameEnum.Player _player)
    {
        return PlayerData(_player).hp;
    }
}
