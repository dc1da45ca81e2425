/*
 * Plays the result screen as a timed sequence of pop-in effects. A win runs, in order, the result
 * text, the experience label, the experience bar and its fill, the coin label, four dice rolls and
 * the reward coin, then enables OK and the dice-lock controls. A loss only shows the result text
 * before enabling OK and the ad button. Waits use real time and unscaled deltas because GameResult
 * holds timeScale at 0 while this window is open. The dice faces and reward experience come from
 * GameResultFunction, and the experience fill commits the gain to the dinosaur's stats when it
 * finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameResultAnimation : MonoBehaviour {
    // ### 참조 ###
    private Dictionary<int, DinoData.Dino> data;

    public GameResultFunction gameResultFunction;
    public GameResultUI gameResultUI;

    // 레벨업 텍스트
    [Space]
    public Transform levelUpTextTrans;

    // 팀 승/패 텍스트
    public Transform resultTextTrnas;

    // 게임 경험치 텍스트
    public Transform expRewardTrans;

    // 경험치 슬라이드
    public Transform expSlideTrans;

    // 공룡 코인
    public Transform dinoCoinTextTrans;

    // 보상 코인
    public Transform rewardCoinTrans;

    [Space]
    public Slider expSlider;
    public Text expText;

    // ### 사운드 ###
    [Space]
    public AudioClip levelUpClip;
    public AudioClip expUpClip;
    public AudioClip diceRollClip;
    public AudioClip stompClip;

    // ### 계산 ###
    [Space]
    // 계산 : 주사위
    public ParticleSystem[] diceRollEndParticle;
    [Space]
    public Sprite[] diceSprite;
    public Image[] diceImage;
    // 계산 : 주사위 레이아웃 스케일 텍스트
    public GameObject[] diceXText;
    // 계산 : 주사위 가격 텍스트
    public GameObject[] dicePrice;
    // 계산 : 주사위 트랜스폼
    public Transform[] diceTrans;
    public Transform[] dicePrcieTrans;
    /// <summary>
    /// Handle of the running level-up pulse, kept so that a new level-up can stop the previous
    /// pulse first.
    /// </summary>
    private Coroutine anim;

    // ### 계산끝 ###

    public void StartResultFlow(GameEnum.Player _winner) {
        // Only Player and Enemy start a flow; any other value shows nothing and leaves both
        // buttons hidden as GameResult set them.
        switch (_winner) {
            case GameEnum.Player.Player:
                StartCoroutine(IEVictoryResultFlow());
                break;
            case GameEnum.Player.Enemy:
                StartCoroutine(IEDefeatResultFlow());
                break;
            default:
                break;
        }
    }
    private IEnumerator IEVictoryResultFlow() {
        // Read first because the experience fill needs the number of the dinosaur whose stats it
        // updates.
        int dinoNum = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).dinoNumber;

        // 승리 텍스트
        yield return new WaitForSecondsRealtime(0.5f);
        yield return StartCoroutine(IEResultTextAnimation());
        // 경험치 텍스트
        yield return new WaitForSecondsRealtime(0.5f);
        yield return StartCoroutine(IEExpRewardAnimation());
        // 슬라이드
        yield return new WaitForSecondsRealtime(0.5f);
        yield return StartCoroutine(IEExpSlideAnimation());
        yield return new WaitForSecondsRealtime(0.2f);
        // The fill starts only after the bar has popped in, and rewardExp was already fixed by
        // GameResultFunction.Init.
        yield return StartCoroutine(IEExpUpSliderAnimation(dinoNum, gameResultFunction.rewardExp));
        // 공룡 코인 텍스트
        yield return new WaitForSecondsRealtime(0.5f);
        yield return StartCoroutine(IEdinoCoinTextTransAnimation());
        // 주사위 굴러가는 연출효과
        yield return new WaitForSecondsRealtime(0.5f);
        yield return StartCoroutine(IEDiceAnimation());
        // 보상 코인
        yield return new WaitForSecondsRealtime(0.5f);
        yield return StartCoroutine(IERewardCoinAnimation());

        yield return new WaitForSecondsRealtime(0.5f);
        // Enabled last, after every die has been revealed and the reward coin shown.
        gameResultUI.SetOkButtonUI(true);
        gameResultUI.SetDiceLockFunction();
    }
    private IEnumerator IEDefeatResultFlow() {
        // 패배텍스트
        yield return new WaitForSecondsRealtime(0.5f);
        // Started without waiting for it, so the buttons appear 0.5 seconds later however long the
        // text takes.
        StartCoroutine(IEResultTextAnimation());

        yield return new WaitForSecondsRealtime(0.5f);
        gameResultUI.SetOkButtonUI(true);
        gameResultUI.SetAdButtonUI(true);
    }

    // 계산 : 주사위 끝나고 파티클 재생
    private void PlayDiceRollEndParticle(int _dice) {
        StartCoroutine(IEDiceRollEndParticle(_dice));
    }
    /// <summary>
    /// Steps the particle system by hand with unscaled deltas so it advances while the game clock
    /// is frozen, and stops after just over one second of real time.
    /// </summary>
    private IEnumerator IEDiceRollEndParticle(int _dice) {
        float timeOut = 1f;
        float time = 0;

        while (true) {
            time += Time.unscaledDeltaTime;
            diceRollEndParticle[_dice].Simulate(Time.unscaledDeltaTime, true, false);

            if (time > timeOut) {
                yield break;
            }
            yield return null;
        }
    }
    private IEnumerator IEDiceAnimation() {
        // Dice are revealed one after another: each die's pop-in scale runs alongside its roll,
        // and the next die starts only when the roll finishes. Only the first three get a
        // diceXText object after them.
        for (int dice = 0; dice < 4; dice++) {
            StartCoroutine(IEDiceTransAnimation(dice));
            yield return StartCoroutine(IEDiceRollAnimation(dice));
            dicePrice[dice].SetActive(true);
            if (dice < 3) {
                diceXText[dice].SetActive(true);
            }
        }
    }
    private IEnumerator IEDiceTransAnimation(int _dice) {
        // Shrinks by 0.05 per frame from 1.2 toward 1, then is set to exactly 1 to clear
        // floating-point drift.
        Vector3 scale = new Vector3(0.05f, 0.05f);
        diceTrans[_dice].localScale = new Vector3(1.2f, 1.2f, 1);
        diceTrans[_dice].gameObject.SetActive(true);
        while (diceTrans[_dice].localScale.x >= 1) {
            if (diceTrans[_dice].localScale.x <= 1) break;
            diceTrans[_dice].localScale -= scale;
            yield return null;
        }
        diceTrans[_dice].localScale = Vector3.one;
    }
    private IEnumerator IEDiceRollAnimation(int _dice) {
        // Random faces come only from the first dicePoinMax sprites, the same cap
        // GameResultFunction uses for the real result.
        int dicePoinMax = Singleton<Players>.singleton.gameDicePoinMax;

        Singleton<SoundManager>.singleton.SEPlay(diceRollClip);
        // Twenty flickers at 0.05 seconds of real time give about one second of rolling per die.
        for (int count = 0; count < 20; count++) {
            diceImage[_dice].sprite = diceSprite[Random.Range(0, dicePoinMax)];
            yield return new WaitForSecondsRealtime(0.05f);
        }
        PlayDiceRollEndParticle(_dice);
        Singleton<SoundManager>.singleton.SEPlay(stompClip);
        int point = gameResultFunction.dice[_dice];
        gameResultUI.SetDiceOutline(_dice, point);
        // Faces are 1-based, so a point of 3 shows diceSprite[2].
        diceImage[_dice].sprite = diceSprite[point - 1];
    }
    /// <summary>
    /// Pop-in pattern shared by the text animations below: start at 1.2 scale, shrink by 0.05 per
    /// frame until below 1, play the stomp sound, then snap to exactly 1.
    /// </summary>
    private IEnumerator IEResultTextAnimation() {
        Vector3 scale = new Vector3(0.05f, 0.05f);
        resultTextTrnas.localScale = new Vector3(1.2f, 1.2f, 1);
        resultTextTrnas.gameObject.SetActive(true);
        while (resultTextTrnas.localScale.x >= 1) {
            resultTextTrnas.localScale -= scale;
            yield return null;
        }
        Singleton<SoundManager>.singleton.SEPlay(stompClip);
        resultTextTrnas.localScale = Vector3.one;
    }
    private IEnumerator IEExpRewardAnimation() {
        Vector3 scale = new Vector3(0.05f, 0.05f);
        expRewardTrans.localScale = new Vector3(1.2f, 1.2f, 1);
        expRewardTrans.gameObject.SetActive(true);
        while (expRewardTrans.localScale.x >= 1) {
            expRewardTrans.localScale -= scale;
            yield return null;
        }
        Singleton<SoundManager>.singleton.SEPlay(stompClip);
        expRewardTrans.localScale = Vector3.one;
    }
    private IEnumerator IEExpSlideAnimation() {
        Vector3 scale = new Vector3(0.05f, 0.05f);
        expSlideTrans.localScale = new Vector3(1.2f, 1.2f, 1);
        expSlideTrans.gameObject.SetActive(true);
        while (expSlideTrans.localScale.x >= 1) {
            expSlideTrans.localScale -= scale;
            yield return null;
        }
        Singleton<SoundManager>.singleton.SEPlay(stompClip);
        expSlideTrans.localScale = Vector3.one;
    }
    private IEnumerator IEdinoCoinTextTransAnimation() {
        Vector3 scale = new Vector3(0.05f, 0.05f);
        dinoCoinTextTrans.localScale = new Vector3(1.2f, 1.2f, 1);
        dinoCoinTextTrans.gameObject.SetActive(true);
        while (dinoCoinTextTrans.localScale.x >= 1) {
            dinoCoinTextTrans.localScale -= scale;
            yield return null;
        }
        Singleton<SoundManager>.singleton.SEPlay(stompClip);
        dinoCoinTextTrans.localScale = Vector3.one;
    }
    private IEnumerator IERewardCoinAnimation() {
        Vector3 scale = new Vector3(0.05f, 0.05f);
        rewardCoinTrans.localScale = new Vector3(1.2f, 1.2f, 1);
        rewardCoinTrans.gameObject.SetActive(true);
        while (rewardCoinTrans.localScale.x >= 1) {
            rewardCoinTrans.localScale -= scale;
            yield return null;
        }
        Singleton<SoundManager>.singleton.SEPlay(stompClip);
        rewardCoinTrans.localScale = Vector3.one;
    }


    // 계산 : 경험치 바 업 애니메이션
    public IEnumerator IEExpUpSliderAnimation(int _dinoNum, int _exp) {
        // Reloaded on each call rather than cached.
        data = Singleton<GameData>.singleton.DinoData.data;

        int level = data[_dinoNum].stat.level;
        int exp = data[_dinoNum].stat.exp;
        int needExp = DinoDataFunction.GetLevelToNeedExp(level);
        // The bar moves about 0.1 per frame, so _exp points take _exp * 10 frames; for example, 25
        // experience animates over 250 frames.
        int upExpCount = _exp * 10;

        float sliderValue = exp;

        // At or above MAX_LEVEL the bar is not animated and no experience is added here.
        if (level < GameConst.MAX_LEVEL) {
            expSlider.maxValue = needExp;
            expSlider.value = exp;
        }

        if (level < GameConst.MAX_LEVEL) {
            for (int up = 0; up < upExpCount; up++) {
                // Each frame adds just over 0.1 to the displayed value.
                sliderValue += 0.1f + 0.00001f;

                // The tick sound plays on every tenth step, about once per point of experience.
                if (up % 10 == 0) {
                    Singleton<SoundManager>.singleton.SEScenePlay(expUpClip);
                }
                // Crossing the requirement raises the displayed level, loads the next requirement
                // and resets the bar to 0; this only moves the visuals, and the stored stats
                // change after the loop.
                if (sliderValue >= needExp) {
                    Singleton<SoundManager>.singleton.SEPlay(levelUpClip);
                    // Reaching the cap pins the bar full at 10 out of 10 and ends the loop early,
                    // but ExpUp still receives the whole amount afterwards.
                    if (level + 1 >= GameConst.MAX_LEVEL) {
                        expSlider.value = 10f;
                        expSlider.maxValue = 10f;
                        PlayLevelUpAnimation();
                        break;
                    }
                    level++;
                    needExp = DinoDataFunction.GetLevelToNeedExp(level);
                    expSlider.maxValue = needExp;
                    sliderValue = 0;
                    PlayLevelUpAnimation();
                }

                expSlider.value = sliderValue;
                yield return null;
            }
            // The stats are updated once, after the animation, from the original _exp amount.
            data[_dinoNum].stat.ExpUp(_exp);
        }

        // The label comes from the stored stats, not from the animated level counter.
        int currentLevel = data[_dinoNum].stat.level;
        expText.text = "Lv " + currentLevel;

        // A dinosaur at max level always shows a full bar.
        if (currentLevel >= GameConst.MAX_LEVEL) {
            expSlider.maxValue = 10f;
            expSlider.value = 10f;
        }
    }

    // === 레벨업 === //
    public void PlayLevelUpAnimation() {
        // Stopping first keeps two pulse coroutines from running at once when several levels are
        // gained in one fill.
        StopLevelUpAnimation();
        levelUpTextTrans.gameObject.SetActive(true);
        anim = StartCoroutine(IELevelUpTextAnimation());
    }
    public void StopLevelUpAnimation() {
        levelUpTextTrans.gameObject.SetActive(false);
        if (anim != null) {
            StopCoroutine(anim);
        }
    }
    private IEnumerator IELevelUpTextAnimation() {
        // The scale grows 0.005 per frame and reverses direction once it passes 1.06 or drops
        // below 0.94, until StopLevelUpAnimation ends it.
        Vector3 scale = new Vector3(0.005f, 0.005f);
        while (true) {
            levelUpTextTrans.localScale += scale;
            if (levelUpTextTrans.localScale.x > 1.06f || levelUpTextTrans.localScale.x < 0.94f) {
                scale *= -1;
            }
            yield return null;
        }
    }



}
