/*
 * The AI's choice each round. SetAIActionPercent (called as each round begins) deals the AI
 * level's odds out to attack, smash and defence in a random order, draws the enemy's action by
 * those odds, and clears the player's action so a new one must be picked. The lower the level,
 * the more the enemy leans on one action, so the odds shown to the player tell more.
 */
using UnityEngine;

public static class AIFunction
{
    /// <summary>
    /// Odds of the current round in percent, ordered [attack, smash, defence].
    /// </summary>
    private static int[] percent = { 34, 33, 33 };

    public static int[] GetPercent()
    {
        return percent;
    }

    public static void SetAIActionPercent()
    {
        Players players = Singleton<Players>.singleton;

        int[] odds = GetLevelOdds(players.gameAILevel);
        int first = Random.Range(0, 3);
        int second = (first + Random.Range(1, 3)) % 3;
        int third = 3 - first - second;

        percent = new int[3];
        percent[first] = odds[0];
        percent[second] = odds[1];
        percent[third] = odds[2];

        float[] weights = { percent[0], percent[1], percent[2] };
        players.PlayerData(GameEnum.Player.Enemy).action = GameEnum.Action.Attack + GameMath.GetRandomInt(weights);
        players.PlayerData(GameEnum.Player.Player).action = GameEnum.Action.None;
    }

    private static int[] GetLevelOdds(GameEnum.GameAILevel _level)
    {
        switch (_level)
        {
            case GameEnum.GameAILevel.Easy: return new int[] { 70, 20, 10 };
            case GameEnum.GameAILevel.Normal: return new int[] { 60, 25, 15 };
            case GameEnum.GameAILevel.Hard: return new int[] { 50, 30, 20 };
            case GameEnum.GameAILevel.VeryHard: return new int[] { 45, 35, 20 };
            case GameEnum.GameAILevel.Expert: return new int[] { 40, 35, 25 };
            default: return new int[] { 34, 33, 33 };
        }
    }
}
