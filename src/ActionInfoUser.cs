/*
 * Handles the player's move choice. Each move button stores the chosen action on the player's
 * entry in the Players singleton, restyles the three buttons and updates the guide. The confirm
 * button hands control to Scene02GameFlow.PlayTurn once a move is stored. Index 0, 1 and 2 stands
 * for Attack, Smash and Defence throughout, and the three button arrays line up at those indices.
 */
using UnityEngine;

public class ActionInfoUser : MonoBehaviour
{
    public Buttons buttons;

    [Space]
    public GameGuide gameGuide;
    public Scene02GameFlow sceneFlow;

    [Space]
    public EasyTween tween;
    public GameObject blockObjecr;

    [Space]
    public GameObject[] initButton;
    public GameObject[] selectButton;
    public GameObject[] nonSelectButton;

    void SetLanguage()
    {
    }

    public void _AttackButton()
    {
        buttons._ClickSound();
        var players = Singleton<Players>.singleton;

        // The choice is only recorded here and nothing plays until _ActionButton confirms it, so
        // pressing several move buttons just overwrites the stored action.
        players.PlayerData(GameEnum.Player.Player).action = GameEnum.Action.Attack;

        SetButton(GameEnum.Action.Attack);
        gameGuide.SetGuideIcon(GameEnum.Action.Attack);
    }

    public void _SmashButton()
    {
        buttons._ClickSound();
        var players = Singleton<Players>.singleton;

        players.PlayerData(GameEnum.Player.Player).action = GameEnum.Action.Smash;

        SetButton(GameEnum.Action.Smash);
        gameGuide.SetGuideIcon(GameEnum.Action.Smash);
    }

    public void _DefenseButton()
    {
        buttons._ClickSound();
        var players = Singleton<Players>.singleton;

        players.PlayerData(GameEnum.Player.Player).action = GameEnum.Action.Defence;

        SetButton(GameEnum.Action.Defence);
        gameGuide.SetGuideIcon(GameEnum.Action.Defence);
    }

    public void _ActionButton()
    {
        var players = Singleton<Players>.singleton;

        // None means no move was picked yet, so confirming is refused with the cancel sound and
        // the turn does not start.
        if (players.PlayerData(GameEnum.Player.Player).action != GameEnum.Action.None)
        {
            // blockObjecr is switched on before the turn begins; nothing in this class switches it
            // off again.
            blockObjecr.SetActive(true);

            buttons._ClickSound();
            gameGuide.GuideReset();
            sceneFlow.PlayTurn();
        }
        else
        {
            buttons._CancelSound();
        }
    }

    // -----------------------------------
    // 플레이어가 선택한 값에 따른 버튼 값
    // -----------------------------------

    public void SetButton(GameEnum.Action _action)
    {
        // None restores the unselected look. Any move shows its own button in the selected style
        // and the other two in the non-selected style, after AllFalse clears every variant.
        switch (_action)
        {
            // 초기 화면
            case GameEnum.Action.None:
                InitButton();
                break;
            // 공격 선택창
            case GameEnum.Action.Attack:
                AllFalse();
                selectButton[0].SetActive(true);
                nonSelectButton[1].SetActive(true);
                nonSelectButton[2].SetActive(true);
                break;
            // 강타 선택창
            case GameEnum.Action.Smash:
                AllFalse();
                nonSelectButton[0].SetActive(true);
                selectButton[1].SetActive(true);
                nonSelectButton[2].SetActive(true);
                break;
            // 방어 선택창
            case GameEnum.Action.Defence:
                AllFalse();
                nonSelectButton[0].SetActive(true);
                nonSelectButton[1].SetActive(true);
                selectButton[2].SetActive(true);
                break;
        }
    }

    // -----------------------------------
    // 모두 false 초기 세팅
    // -----------------------------------

    void AllFalse()
    {
        // The loop runs to initButton.Length and indexes the other two arrays with the same i, so
        // selectButton and nonSelectButton need at least as many entries.
        for (int i = 0; i < initButton.Length; i++)
        {
            initButton[i].SetActive(false);
            selectButton[i].SetActive(false);
            nonSelectButton[i].SetActive(false);
        }
    }

    // -----------------------------------
    // 플레이어 초기 세팅
    // -----------------------------------

    void InitButton()
    {
        for (int i = 0; i < initButton.Length; i++)
        {
            initButton[i].SetActive(true);
            selectButton[i].SetActive(false);
            nonSelectButton[i].SetActive(false);
        }
    }
}
