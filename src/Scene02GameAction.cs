/*
 * Drives the battle dinos' Spine animations for each side: moving, attack, smash and defence
 * motions, the robot transformation coroutine, and revival, which is handed to the flow object.
 * The DinoSpine for a side is always fetched from Scene02GameData. ReInstantiate destroys that
 * object, spawns a replacement at the same position and writes it back, so later lookups see the
 * new one. IETrans reassigns its local control after each swap for the same reason.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Scene02GameAction : MonoBehaviour
{
    public PublicData publicData;
    public Scene02GameData sceneData;
    public Scene02GameFlow sceneFlow;

    #region spine motion

    public void ActionMove(GameEnum.Player _player)
    {
        // Move is always told the dino is not a robot, whatever the player's dino and skin are.
        bool isRobot = false;
        sceneData.GetDinoSpine(_player).Move(isRobot, _player);
    }

    /// <summary>
    /// Same steps as ActionMotion: the acting side gets sorting order 1 and is drawn above the
    /// other side at 0, then the motion for its chosen action plays.
    /// </summary>
    public void TransMotion(GameEnum.Player _player)
    {
        PlayerData data = Singleton<Players>.singleton.PlayerData(_player);
        DinoSpine control = sceneData.GetDinoSpine(_player);

        bool isRobot = DinoDataFunction.GetIsRobot(data.dinoNumber, data.skin);

        switch (_player)
        {
            case GameEnum.Player.Player:
                sceneData.GetDinoSpine(GameEnum.Player.Player).SetSortingOrder(1);
                sceneData.GetDinoSpine(GameEnum.Player.Enemy).SetSortingOrder(0);
                break;
            case GameEnum.Player.Enemy:
                sceneData.GetDinoSpine(GameEnum.Player.Player).SetSortingOrder(0);
                sceneData.GetDinoSpine(GameEnum.Player.Enemy).SetSortingOrder(1);
                break;
        }

        // The action picks both the animation and the matching value from PlayerData. Any other
        // action plays no motion.
        switch (data.action)
        {
            case GameEnum.Action.Attack:
                control.Attack(data.attack, isRobot);
                break;
            case GameEnum.Action.Smash:
                control.Smash(data.smash, isRobot);
                break;
            case GameEnum.Action.Defence:
                control.Defence(data.defence, isRobot);
                break;
        }
    }

    /// <summary>
    /// Coroutine that ends at once for non-robots. Double-root dinos may be replaced by a new
    /// object during it, and each branch waits the spine's tight time so callers can chain after
    /// it.
    /// </summary>
    public IEnumerator IETrans(GameEnum.Player _player)
    {
        PlayerData playerData = Singleton<Players>.singleton.PlayerData(_player);
        DinoSpine control = sceneData.GetDinoSpine(_player);

        int dinoNum = playerData.dinoNumber;
        int dinoIndex = DinoDataFunction.GetNumberToIndex(dinoNum);
        int skin = playerData.skin;

        bool isRobot = DinoDataFunction.GetIsRobot(playerData.dinoNumber, playerData.skin);
        bool isDoubleRootDino = DinoDataFunction.GetIsDoubleRootDino(dinoNum);
        bool isDoubleRootSkin = DinoDataFunction.GetIsDoubleRootSkin(dinoNum, skin);

        if (isRobot == false)
        {
            yield break;
        }

        if (isDoubleRootDino)
        {
            if (isDoubleRootSkin)
            {
                // Dino 16 transforms on the existing object first, and is replaced only after the
                // wait. It is then set standing and reskinned, because the new instance starts
                // without the skin.
                if (dinoNum == 16)
                {
                    control.Trans(skin, isRobot); // 16 (0, 1 으로가기)
                    SetSkin(control, skin);

                    yield return new WaitForSeconds(control.GetTightTime()); // 대기
                    control = ReInstantiate(_player, control, dinoIndex, dinoNum, skin); // 리폴드
                    control.SetStand(isRobot); // 16 크리스탈(리폴드)
                    SetSkin(control, skin);
                }
                else
                {
                    // Other double-root skins are swapped to the matching prefab before the
                    // transformation plays, and the skin is set on the new object.
                    control = ReInstantiate(_player, control, dinoIndex, dinoNum, skin); // 16이 아닌 리폴드 다이노들

                    control.Trans(skin, isRobot);

                    SetSkin(control, skin);
                    yield return new WaitForSeconds(control.GetTightTime());
                }
            }
            else
            {
                control = ReInstantiate(_player, control, dinoIndex, dinoNum, skin); // 리폴드가 아닌 리폴드 다이노들

                control.Trans(skin, isRobot);
                SetSkin(control, skin);
                yield return new WaitForSeconds(control.GetTightTime());
            }
        }
        else
        {
            // Single-root robots transform in place. After one frame the skin is reset to none,
            // then the coroutine waits the tight time.
            control.Trans(skin, isRobot);
            yield return null;

            SetSkin(control, 0);
            yield return new WaitForSeconds(control.GetTightTime());
        }
    }

    /// <summary>
    /// Skin numbers outside 0 to 3 leave the current skin unchanged.
    /// </summary>
    void SetSkin(DinoSpine _control, int _skin)
    {
        switch (_skin)
        {
            case 0:
                _control.SetSkin(SpineController.Skin.none);
                break;
            case 1:
                _control.SetSkin(SpineController.Skin.skin1);
                break;
            case 2:
                _control.SetSkin(SpineController.Skin.skin2);
                break;
            case 3:
                _control.SetSkin(SpineController.Skin.skin3);
                break;
        }
    }

    public DinoSpine ReInstantiate(GameEnum.Player _player, DinoSpine _control, int _index, int _number, int _skin)
    {
        // The position is read before Destroy; Unity removes the object only at the end of the
        // frame, so the new one appears where the old one stood.
        Vector3 swapPosition = _control.transform.position;
        Destroy(_control.gameObject);

        bool IsDoubleSkin = DinoDataFunction.GetIsDoubleRootSkin(_number, _skin);
        // The prefab depends on the dino index, the dino number and whether this skin uses the
        // double root.
        GameObject dino = publicData.GetDinoSprite(_index, _number, IsDoubleSkin);

        switch (_player)
        {
            case GameEnum.Player.Player:

                GameObject user = Instantiate(dino, swapPosition, Quaternion.identity);
                DinoSpine userControl = user.GetComponent<DinoSpine>(); // control 은 인스펙터창에 미리 등록이 되는..
                sceneData.SetDinoSpine(_player, userControl);

                return userControl;

            case GameEnum.Player.Enemy:

                GameObject enemy = Instantiate(dino, swapPosition, Quaternion.identity);
                // Enemy copies are mirrored on x, matching the enemy side.
                enemy.transform.localScale = new Vector3(-1, 1, 1);
                DinoSpine enemyControl = enemy.GetComponent<DinoSpine>(); // control 은 인스펙터창에 미리 등록이 되는..
                sceneData.SetDinoSpine(_player, enemyControl);

                return enemyControl;
        }

        // Reached only for player values other than Player and Enemy. By then the old object has
        // already been destroyed.
        return null;
    }

    public void ActionMotion(GameEnum.Player _player)
    {
        PlayerData data = Singleton<Players>.singleton.PlayerData(_player);
        DinoSpine control = sceneData.GetDinoSpine(_player);

        bool isRobot = DinoDataFunction.GetIsRobot(data.dinoNumber, data.skin);

        switch (_player)
        {
            case GameEnum.Player.Player:
                sceneData.GetDinoSpine(GameEnum.Player.Player).SetSortingOrder(1);
                sceneData.GetDinoSpine(GameEnum.Player.Enemy).SetSortingOrder(0);
                break;
            case GameEnum.Player.Enemy:
                sceneData.GetDinoSpine(GameEnum.Player.Player).SetSortingOrder(0);
                sceneData.GetDinoSpine(GameEnum.Player.Enemy).SetSortingOrder(1);
                break;
        }

        switch (data.action)
        {
            case GameEnum.Action.Attack:
                control.Attack(data.attack, isRobot);
                break;
            case GameEnum.Action.Smash:
                control.Smash(data.smash, isRobot);
                break;
            case GameEnum.Action.Defence:
                control.Defence(data.defence, isRobot);
                break;
        }
    }

    #endregion

    #region dino revive

    /// <summary>
    /// Revival is left entirely to Scene02GameFlow.
    /// </summary>
    public void ActionRevive(GameEnum.Player _player)
    {
        sceneFlow.ReviveFlow(_player);
    }

    #endregion
}
