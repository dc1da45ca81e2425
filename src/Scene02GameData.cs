/*
 * Spawns both battle dinos in Awake and keeps the current DinoSpine for each side. The animation
 * code reads and replaces these through GetDinoSpine and SetDinoSpine, and the time getters always
 * query whichever object is current. BattleResult scores one round from both sides' chosen
 * actions, read from the Players singleton: attack beats smash, smash beats defence, and defence
 * beats attack.
 */
using UnityEngine;

public class Scene02GameData : MonoBehaviour
{
    public PublicData publicData;

    DinoSpine userDinoSpine;
    DinoSpine enemyDinoSpine;

    void Awake()
    {
        Init();
    }

    #region init

    void Init()
    {
        Players players = Singleton<Players>.singleton;

        // Pass 0 spawns the enemy and pass 1 the user. isUser equals i == 1, so the position
        // ternaries always pick the start point of the side being spawned.
        for (int i = 0; i < 2; i++)
        {
            bool isUser = i == 1;
            PlayerData player = (isUser) ? players.PlayerData(GameEnum.Player.Player) : players.PlayerData(GameEnum.Player.Enemy);

            int number = player.dinoNumber;
            int index = DinoDataFunction.GetNumberToIndex(number);
            bool isRobot = DinoDataFunction.GetIsRobot(number, player.skin);

            print("다이노 " + index + " / " + number);

            if (i == 1)
            {
                // Initial spawns always use the prefab without the double-root skin;
                // Scene02GameAction.ReInstantiate may replace it later.
                GameObject user = Instantiate(publicData.GetDinoSprite(index, number, false), (isUser) ? GameConst.PLAYER_VECTOR_START : GameConst.ENEMY_VECTOR_START, Quaternion.identity);
                userDinoSpine = user.GetComponent<DinoSpine>();
                userDinoSpine.Init();
                // Robot dinos keep the prefab's default skin here; their skin is set during the
                // transformation in Scene02GameAction.
                if(isRobot == false)
                {
                    InitSetSkin(GameEnum.Player.Player);
                }
            }
            else
            {
                GameObject enemy = Instantiate(publicData.GetDinoSprite(index, number, false), (isUser) ? GameConst.PLAYER_VECTOR_START : GameConst.ENEMY_VECTOR_START, Quaternion.identity);
                enemyDinoSpine = enemy.GetComponent<DinoSpine>();
                enemyDinoSpine.Init();
                if(isRobot == false)
                {
                    InitSetSkin(GameEnum.Player.Enemy);
                }
            }
        }
    }

    /// <summary>
    /// Skin numbers 0 to 3 map to none and skin1 to skin3, and any other number falls back to none.
    /// </summary>
    void InitSetSkin(GameEnum.Player _player)
    {
        int skin = Singleton<Players>.singleton.PlayerData(_player).skin;

        switch (_player)
        {
            case GameEnum.Player.Player:
                switch (skin)
                {
                    case 0:
                        userDinoSpine.SetSkin(SpineController.Skin.none);
                        break;
                    case 1:
                        userDinoSpine.SetSkin(SpineController.Skin.skin1);
                        break;
                    case 2:
                        userDinoSpine.SetSkin(SpineController.Skin.skin2);
                        break;
                    case 3:
                        userDinoSpine.SetSkin(SpineController.Skin.skin3);
                        break;
                    default:
                        userDinoSpine.SetSkin(SpineController.Skin.none);
                        break;
                }
                break;
            case GameEnum.Player.Enemy:
                switch (skin)
                {
                    case 0:
                        enemyDinoSpine.SetSkin(SpineController.Skin.none);
                        break;
                    case 1:
                        enemyDinoSpine.SetSkin(SpineController.Skin.skin1);
                        break;
                    case 2:
                        enemyDinoSpine.SetSkin(SpineController.Skin.skin2);
                        break;
                    case 3:
                        enemyDinoSpine.SetSkin(SpineController.Skin.skin3);
                        break;
                    default:
                        enemyDinoSpine.SetSkin(SpineController.Skin.none);
                        break;
                }
                break;
        }
    }

    #endregion

    #region result

    public GameEnum.RoundResult BattleResult()
    {
        // Draw is the starting value, so equal actions and any pairing not listed below stay a
        // draw.
        GameEnum.RoundResult roundReult = GameEnum.RoundResult.Draw;

        GameEnum.Action userAction = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Player).action;
        GameEnum.Action enemyAction = Singleton<Players>.singleton.PlayerData(GameEnum.Player.Enemy).action;

        if (userAction != enemyAction)
        {
            // attack
            if (userAction == GameEnum.Action.Attack)
            {
                if (enemyAction == GameEnum.Action.Smash)
                {
                    roundReult = GameEnum.RoundResult.Win;
                }
                else if (enemyAction == GameEnum.Action.Defence)
                {
                    roundReult = GameEnum.RoundResult.Lose;
                }
            }
            // smash
            else if (userAction == GameEnum.Action.Smash)
            {
                if (enemyAction == GameEnum.Action.Attack)
                {
                    roundReult = GameEnum.RoundResult.Lose;
                }
                else if (enemyAction == GameEnum.Action.Defence)
                {
                    roundReult = GameEnum.RoundResult.Win;
                }
            }
            // defence
            else if (userAction == GameEnum.Action.Defence)
            {
                if (enemyAction == GameEnum.Action.Attack)
                {
                    roundReult = GameEnum.RoundResult.Win;
                }
                else if (enemyAction == GameEnum.Action.Smash)
                {
                    roundReult = GameEnum.RoundResult.Lose;
                }
            }
        }

        return roundReult;
    }

    #endregion

    #region control

    public DinoSpine GetDinoSpine(GameEnum.Player _player)
    {
        switch (_player)
        {
            case GameEnum.Player.Player:
                return userDinoSpine;
            case GameEnum.Player.Enemy:
                return enemyDinoSpine;
        }

        // Returns null for player values other than Player and Enemy.
        return null;
    }


    public void SetDinoSpine(GameEnum.Player _player, DinoSpine _control)
    {
        switch (_player)
        {
            case GameEnum.Player.Player:
                userDinoSpine = _control;
                break;
            case GameEnum.Player.Enemy:
                enemyDinoSpine = _control;
                break;
        }
    }

    #endregion

    #region time

    /// <summary>
    /// Read from the current spine, so after a swap these report the new object's times.
    /// </summary>
    public float GetTime(GameEnum.Player _player)
    {
        return GetDinoSpine(_player).GetTime();
    }

    public float GetTightTime(GameEnum.Player _player)
    {
        return GetDinoSpine(_player).GetTightTime();
    }

    #endregion
}
