/*
 * Holds the battle screen's UI pieces and gives Scene02GameFlow one place to drive them,
 * forwarding most calls by side to the info panels, the two action info boxes and GameIcon. On
 * Awake it picks a random background and fills both info panels. While enabled, it refreshes
 * localized text whenever the language event fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scene02GameUI : MonoBehaviour
{
    [Space]
    public InfoContainer playerInfo;
    public InfoContainer enemyInfo;

    public ActionInfoUser userAction;
    public ActionInfoEnemy enemyAction;

    public GameIcon gameIcon;

    [Space]
    public Image BackgroundImage;
    [Space]
    public Sprite[] mapSprites;

    private void Awake()
    {
        init();
    }

    private void OnEnable()
    {
        // Adding here and removing in OnDisable keeps the listener registered only while this
        // object is active.
        EventManager.AddListening(EventManager.Events.LanguageEvent, SetLanguage);
    }

    private void OnDisable()
    {
        EventManager.RemoveListening(EventManager.Events.LanguageEvent, SetLanguage);
    }

    void SetLanguage()
    {
        playerInfo.SetName(GameEnum.Player.Player);
        enemyInfo.SetName(GameEnum.Player.Enemy);
        // Re-running SetText redraws the enemy's move label from its stored pick, so the language
        // can change mid-round without a new roll.
        enemyAction.SetText();
    }

    void init()
    {
        SetBackground();

        playerInfo.SetInfo(GameEnum.Player.Player);
        enemyInfo.SetInfo(GameEnum.Player.Enemy);

        UpdateInfoContainer(GameEnum.Player.Player);
        UpdateInfoContainer(GameEnum.Player.Enemy);
    }

    void SetBackground()
    {
        // Integer Random.Range excludes the upper bound, so any sprite can be chosen; the array
        // needs at least one entry.
        BackgroundImage.sprite = mapSprites[Random.Range(0, mapSprites.Length)];
    }

    public void UpdateInfoContainer(GameEnum.Player _player)
    {
        switch (_player)
        {
            case GameEnum.Player.Player:
                playerInfo.UpdateInfo(GameEnum.Player.Player);
                break;
            case GameEnum.Player.Enemy:
                enemyInfo.UpdateInfo(GameEnum.Player.Enemy);
                break;
        }
    }

    public void PlayDefalteAnimation(GameEnum.Player _player, bool _reverse)
    {
        switch (_player)
        {
            case GameEnum.Player.Player:
                playerInfo.PlayBrushAnimation(_reverse);
                break;
            case GameEnum.Player.Enemy:
                enemyInfo.PlayBrushAnimation(_reverse);
                break;
        }
    }

    public void PlayActionInfoAnimation()
    {
        userAction.tween.OpenCloseObjectAnimation();
        enemyAction.tween.OpenCloseObjectAnimation();
    }

    public void PlayIconAnimation(GameEnum.Player _player)
    {
        gameIcon.PlayIconAnimation(_player);
    }

    public void PlayWinIconAnimation(GameEnum.Player _player)
    {
        gameIcon.PlayWin(_player);
    }

    public void PlayLoseIconAnimation(GameEnum.Player _player)
    {
        gameIcon.PlayLose(_player);
    }

    public void PlayDrawIconAnimation()
    {
        gameIcon.PlayDraw();
    }

    public void ResetIconAnimation(GameEnum.Player _player)
    {
        gameIcon.ResetIconAnimation(_player);
    }

    public void PlaySelectAnimation(GameEnum.Player _player, bool _play)
    {
        gameIcon.SelectAnimation(_player, _play);
    }

    public void ActionInfoSet()
    {
        // Only rolls the enemy's pick; nothing is shown until ActionInfoUpdate runs at round
        // start.
        enemyAction.SetRandom();
    }

    public void ActionInfoUpdate()
    {
        enemyAction.SetIcon();
        enemyAction.SetText();
    }
}
