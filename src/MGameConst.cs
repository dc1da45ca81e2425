/*
 * Collects the game's fixed tuning numbers and shared enums: scene and resource names, coin
 * prices, level and stat limits, base stat values, rank thresholds, gacha and dice probability
 * tables, shop pack contents and prices, and a player class experience table. Screens read these
 * values directly. For example, the shop pairs SHOP_COIN, SHOP_DOLLAR and SHOP_WON by index, and
 * the stat-up screen caps each stat at MAX_STAT and charges LEVELUP_CENTER_PRICE for a reset.
 */
using UnityEngine;

public sealed class GameConst
{
    public const string MAIN = "Main";
    public const string IN_GAME = "InGame";
    public const string PATH_UI_OPTION = "Option/Option";

    public static readonly int[] NEW_UPDATE_DINO_NUMBERS = { 24, 26, 42 };

    /// <summary>
    /// Not a true constant: the value is computed on each read from the count of
    /// DinoSetting.setting.
    /// </summary>
    public static int DINO_COUNT { get { return DinoSetting.setting.Count; } }

    /// <summary>
    /// The player and enemy positions mirror each other across x = 0 at the same height of -4.5.
    /// </summary>
    public static readonly Vector2 PLAYER_VECTOR_START = new Vector2(15.0f, -4.5f);
    public static readonly Vector2 PLAYER_VECTOR_END = new Vector2(4.0f, -4.5f);
    public static readonly Vector2 ENEMY_VECTOR_START = new Vector2(-15.0f, -4.5f);
    public static readonly Vector2 ENEMY_VECTOR_END = new Vector2(-4.0f, -4.5f);

    public const float HP_BAR_COLOR_BLUE = 100f;
    public const float HP_BAR_COLOR_YELLOW = 50f;
    public const float HP_SLIDER_MOVE_UNIT = 1f;

    public const int PAGE_MAX_COUNT = 16;
    public const int PRICE_DINO = 20;
    public const int PRICE_STORY = 10;
    public const int PRICE_MOTION = 6;
    public const int PRICE_SKIN = 10;
    public const int GACHA_PRICE = 3;
    public const int LEVELUP_CENTER_PRICE = 10;

    public const int MIN_LEVEL = 1;
    public const int MAX_LEVEL = 100;

    public const int MIN_STAT = 1;
    /// <summary>
    /// _StatLevelUpButton checks MAX_STAT before raising a stat, and the stat-up reset sets every
    /// stat back to 1.
    /// </summary>
    public const int MAX_STAT = 100;

    public const int EXP_TO_LEVEL = 3;
    public const int LEVEL_TO_STAT_POINT = 2;

    /// <summary>
    /// Rank values rise in steps of 5 from UN_RANK at 10 to SS_RANK at 50, and SSS_RANK sits one
    /// above at 51.
    /// </summary>
    public const int UN_RANK = 10;
    public const int F_RANK = 15;
    public const int E_RANK = 20;
    public const int D_RANK = 25;
    public const int C_RANK = 30;
    public const int B_RANK = 35;
    public const int A_RANK = 40;
    public const int S_RANK = 45;
    public const int SS_RANK = 50;
    public const int SSS_RANK = 51;

    public const int ATTACK_BASE = 10;
    public const int SMASH_BASE = 10;
    public const int DEFENCE_BASE = 10;
    public const int VITALITY_BASE = 40;

    public const int ATTACK_INCREASE = 1;
    public const int SMASH_INCREASE = 1;
    public const int DEFENCE_INCREASE = 1;
    public const int VITALITY_INCREASE = 1;

    public const int OVERLAP_ITEM_EXP = 1;
    public const int OVERLAP_DINO_EXP = 10;
    public const int OVERLAP_SKIN_EXP = 3;


    public const float GACHA_DINO_PERCENT = 1f;
    public const float GACHA_SKIN_PERCENT = 3f;

    /// <summary>
    /// 아이템 다이노, 스킨 확률
    /// </summary>
    public static readonly float[] ITEM_DINO_SKIN_PERCENT = { 96.0f, 1.0f, 3.0f };
    /// <summary>
    /// Like ITEM_DINO_SKIN_PERCENT above (96 + 1 + 3), each of these splits totals 100.
    /// </summary>
    public static readonly float[] ITEM_DONO_PERCENT = { 99.0f, 1.0f };
    public static readonly float[] ITEM_SKIN_PERCENT = { 97.0f, 3.0f };
    
    /// <summary>
    /// 다이노, 스킨 가차
    /// </summary>
    public static readonly float[] DINO_SKIN_PERCENT = { 1.0f, 3.0f };

    /// <summary>
    /// 획득 경험치 확률
    /// </summary>
    public static readonly float[] GET_EXP_PERCENT = { 80.0f, 20.0f };

    /// <summary>
    /// 주사위 확률
    /// </summary>
    public static readonly float[] DICE_POINT_PERCENT = { 16.6f, 16.6f, 16.6f, 16.6f, 16.6f, 16.6f };

    /// <summary>
    /// 주사위 1 확률
    /// </summary>
    public static readonly float[] DICE_POINT_1_PERCENT = { 9, 15, 20, 20, 19, 17};

    /// <summary>
    /// 주사위 6 확률
    /// </summary>
    public static readonly float[] DICE_POINT_6_PERCENT = {17, 19, 20, 20, 15, 9};

    /// <summary>
    /// These arrays are indexed in parallel: pack i gives SHOP_COIN[i] coins and shows
    /// SHOP_DOLLAR[i] or SHOP_WON[i] as display text. All three therefore need five entries in the
    /// same order as the store products; for example, index 2 is 110 coins shown as "4.99" or
    /// "5,500".
    /// </summary>
    public static readonly int[] SHOP_COIN = { 20, 65, 110, 240, 780 };
    public static readonly string[] SHOP_DOLLAR = {"0.99", "2.99", "4.99", "9.49", "28.49" };
    public static readonly string[] SHOP_WON = { "1,100", "3,300", "5,500", "11,000", "33,000" };
    public static readonly int[] DICE_PRCIE = { 50, 200, 500 };

    /// <summary>
    /// Forty ascending thresholds starting at 0. The gap between neighbours grows in stages from 20
    /// up to 4000, ending with 35000 to 39000.
    /// </summary>
    public static readonly int[] PLAYER_CLASS_EXP =
    {
        0, 20, 40, 60, 80,
        100, 150, 200, 250, 300,
        400, 500, 600, 700, 800,
        1000, 1200, 1400, 1600, 1800,
        2000, 2500, 3000, 3500, 4000,
        5000, 6000, 7000, 8000, 9000,
        11000, 13000, 15000, 17000, 19000,
        23000, 27000, 31000, 35000, 39000
    };
}

public class GameEnum
{
    public enum GameResult : int
    {
        Win,
        Lose,
    }

    public enum Mod : int
    {
        AI,
        Multiplay,
    }

    public enum GameAILevel : int
    {
        None,
        Easy,
        Normal,
        Hard,
        VeryHard,
        Expert
    }

    public enum PlayerType : int
    {
        User,
        Computer,
        Opponent
    }

    public enum Player : int
    {
        Player,
        Enemy
    }

    /// <summary>
    /// The values 0 to 3 double as array positions in the stat-up screen's GetStats and as the
    /// indices its level-up buttons pass in.
    /// </summary>
    public enum Stat : int
    {
        Attack,
        Smash,
        Defence,
        Vitality
    }

    public enum Action : int
    {
        None,
        Attack,
        Smash,
        Defence
    }

    public enum RoundResult : int
    {
        Win,
        Lose,
        Draw
    }

    public enum GachaSelect : int
    {
        Dino,
        Story,
        Skin,
        Motion
    }
}
