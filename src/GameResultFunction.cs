/*
 * Computes what a finished match grants. Init first advances the AI stage unlock on a win, then
 * draws the reward experience and four dice faces, which the result animation reads. Dice are
 * drawn from weighted tables, and the table used for each die depends on the previous face.
 * GetRewardCoin multiplies the first DiceNumber faces, and GameContinue revives the player and
 * hides this object instead of ending the match.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameResultFunction : MonoBehaviour {
    // ### 참조 ###
    public Scene02GameAction sceneAction;

    // ### 계산 ###
    public bool isContinue { get; private set; }
    public int rewardExp { get; private set; }
    /// <summary>
    /// Four faces, each from 1 up to dicePoinMax; only valid after Init has run.
    /// </summary>
    public int[] dice { get; private set; }

    // ### 계산끝 ###

    public void Init(GameEnum.Player _winner) {
        SetStageUnlock(_winner);
        SetRewardExp();
        SetRewardDice();
    }
    public void GameContinue() {
        isContinue = true;
        sceneAction.ActionRevive(GameEnum.Player.Player);
        this.gameObject.SetActive(false);
    }
    private void SetRewardExp() {
        // Integer Random.Range excludes its upper bound, so the + 1 lets the maximum itself be
        // drawn; with min 10 and max 20 the result is 10 to 20.
        rewardExp = Random.Range(Singleton<Players>.singleton.gameExpRewardMin, Singleton<Players>.singleton.gameExpRewardMax + 1);
    }
    private void SetRewardDice() {
        int dicePoinMax = Singleton<Players>.singleton.gameDicePoinMax;

        dice = new int[4];

        // Each table is cut to its first dicePoinMax weights, so no face above that cap can be
        // picked.
        float[] normalPercent
            = new List<float>(GameConst.DICE_POINT_PERCENT).GetRange(0, dicePoinMax).ToArray();
        float[] afterOnePercent
            = new List<float>(GameConst.DICE_POINT_1_PERCENT).GetRange(0, dicePoinMax).ToArray();
        float[] afterSixPercent
            = new List<float>(GameConst.DICE_POINT_6_PERCENT).GetRange(0, dicePoinMax).ToArray();

        float[] dicePercent = normalPercent;
        for (int index = 0; index < dice.Length; index++) {
            // Faces are stored 1-based, which is what the animation's diceSprite[point - 1]
            // expects.
            dice[index] = GameMath.GetRandomInt(dicePercent) + 1;
            // A 1 or a 6 switches the next die to its own table, and any other face switches back
            // to the normal one; faces 6 then 2 use the after-six table for the second die and the
            // normal table for the third.
            if (dice[index] == 1) {
                dicePercent = afterOnePercent;
            } else if (dice[index] == 6) {
                dicePercent = afterSixPercent;
            } else {
                dicePercent = normalPercent;
            }
        }
    }
    public int GetRewardCoin() {
        int diceNumber = Singleton<GameData>.singleton.SystemData.DiceNumber;
        int point = 1;
        // A product, not a sum: with DiceNumber 3 and faces 2, 5 and 4 the reward is 40.
        // DiceNumber must be from 0 to 4, and 0 gives a reward of 1.
        for (int i = 0; i < diceNumber; i++) {
            point *= dice[i];
        }
        return point;
    }
    private void SetStageUnlock(GameEnum.Player _winner) {
        if (_winner == GameEnum.Player.Enemy) {
            return;
        }
        // Each difficulty unlocks the next stage only when the saved stage equals that
        // difficulty's position, so stages open one at a time in order; a Hard win at stage 1
        // changes nothing.
        int aiStage = Singleton<GameData>.singleton.SystemData.AIStateUnlock;
        switch (Singleton<Players>.singleton.gameAILevel) {
            case GameEnum.GameAILevel.Easy:
                if (aiStage == 0) {
                    Singleton<GameData>.singleton.SystemData.AIStateUnlock = 1;
                }
                break;
            case GameEnum.GameAILevel.Normal:
                if (aiStage == 1) {
                    Singleton<GameData>.singleton.SystemData.AIStateUnlock = 2;
                }
                break;
            case GameEnum.GameAILevel.Hard:
                if (aiStage == 2) {
                    Singleton<GameData>.singleton.SystemData.AIStateUnlock = 3;
                }
                break;
            case GameEnum.GameAILevel.VeryHard:
                if (aiStage == 3) {
                    Singleton<GameData>.singleton.SystemData.AIStateUnlock = 4;
                }
                break;
            default:
                break;
        }

    }
}
