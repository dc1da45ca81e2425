/*
 * Coordinates the end-of-match window. ViewResultWindow hides the lower UI, lets
 * GameResultFunction compute the stage unlock and rewards, and prepares GameResultUI with both
 * action buttons hidden. It then shows the window and starts GameResultAnimation, which reveals
 * the buttons when its sequence ends. The game clock stays frozen while the window is enabled, and
 * the buttons then return to the main scene with the coin payout, continue the match after an ad,
 * or buy another dice slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResult : MonoBehaviour {
    // ### 참조 ###
    public Buttons buttons;
    public InGame scene02;
    [Space]
    public GameResultUI gameResultUI;
    public GameResultFunction gameResultFunction;
    public GameResultAnimation gameResultAnimation;
    public GameResultDiceBuyQuestion gameResultDiceBuy;

    private void OnEnable() {
        // A timeScale of 0 pauses gameplay, so the result animations must wait in real time;
        // OnDisable restores normal speed.
        Time.timeScale = 0;
    }
    private void OnDisable() {
        Time.timeScale = 1;
    }

    public void ViewResultWindow(GameEnum.Player _winner, bool _isGiveUp) {
        // 하단 UI 숨기기
        UIObejctDeepManager.SetFunctionEtc(false);
        // Runs before the animation starts, because the animation reads the reward experience and
        // dice this computes.
        gameResultFunction.Init(_winner);
        gameResultUI.Init(_winner, _isGiveUp);
        gameResultUI.SetOkButtonUI(false);
        gameResultUI.SetAdButtonUI(false);
        this.gameObject.SetActive(true);
        gameResultAnimation.StartResultFlow(_winner);
    }

    public void _OkButton() {
        LoadingScene.Execute(GameConst.MAIN, 2);
        UIObejctDeepManager.SetFunctionEtc(true);
        buttons._ClickSound();
        scene02._StopBGM();
        // The payout is the product of the unlocked dice and is read when OK is pressed, so a slot
        // bought on this screen counts.
        Singleton<GameData>.singleton.SystemData.DinoCoin += gameResultFunction.GetRewardCoin();
    }

    public void _AdButton() {
        buttons._ClickSound();
        // Off device the continue is granted without an ad; on device it depends on the reward
        // callback, and the lower UI is restored in both outcomes.
        if (Util.IsDevice()) {
            Singleton<AdManager>.singleton.ShowReward(rewardSuccess => {
                if (rewardSuccess) {
                    gameResultFunction.GameContinue();
                } else {
                    Alert.instance.Execute(Xml.GetXmlString(Xml.ResourceElement.RewardFailContinue), 32);
                }
                UIObejctDeepManager.SetFunctionEtc(true);
            });
        } else {
            gameResultFunction.GameContinue();
            UIObejctDeepManager.SetFunctionEtc(true);
        }
    }

    public void _DiceLockButton(int _dice) {
        buttons._ClickSound();
        gameResultDiceBuy.ViewBuyQuestion(_dice, () => {
            // Stores _dice + 2 as the dice count, so button 0 raises it to 2 and button 1 to 3;
            // GetRewardCoin then multiplies that many dice.
            Singleton<GameData>.singleton.SystemData.DiceNumber = (_dice + 2);
            buttons._ClickSound();
            gameResultUI.SetDiceLockImage();
            gameResultUI.SetDiceLockFunction();
            gameResultUI.SetCoinRewardText();
        });
    }

}
