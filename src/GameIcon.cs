/*
 * Animates the two round icons, index 0 for the player and 1 for the enemy, plus the bobbing
 * selection marker. PlayIconAnimation resets a side, enables the icon for its stored action and
 * pops it from scale 1.4 down to about 1. PlayWin, PlayLose and PlayDraw then grow, fade-and-drop
 * or shake the icons. ResetIconAnimation undoes scale, position, alpha and visibility for the next
 * round.
 */
using System.Collections;
using UnityEngine;

public class GameIcon : MonoBehaviour
{
    public GameObject[] playerAction;
    public GameObject[] enemyAction;

    [Space]
    public RectTransform[] iconRect;
    public CanvasGroup[] group;

    [Space]
    public RectTransform[] selectRect;

    Coroutine selectAnimationCoroutine;

    public void PlayIconAnimation(GameEnum.Player _player)
    {
        ResetIconAnimation(_player);
        SetIcon(_player);
        StartCoroutine(IEIconEffect(_player));
    }

    IEnumerator IEIconEffect(GameEnum.Player _player)
    {
        var select = _player == GameEnum.Player.Player ? 0 : 1;

        // 크기
        iconRect[select].gameObject.SetActive(true);
        // Shrinks 0.06 per step. From 1.4 it takes seven steps and ends at about 0.98, because the
        // loop stops at the first scale at or below 1.
        var scaleSize = new Vector3(.18f / 3, .18f / 3);
        iconRect[select].localScale = new Vector2(1.4f, 1.4f);
        yield return new WaitForSeconds(.2f);
        while (true)
        {
            iconRect[select].localScale -= scaleSize;

            if (iconRect[select].localScale.x <= 1)
            {
                yield break;
            }
            // Waiting Time.deltaTime seconds lasts roughly one frame.
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }

    private void SetIcon(GameEnum.Player _player)
    {
        var action = Singleton<Players>.singleton.PlayerData(_player).action;
        // Any action outside the three moves, None included, keeps index 0 and so shows the first
        // icon.
        var actionNumber = 0;

        switch (action)
        {
            case GameEnum.Action.Attack:
                actionNumber = 0;
                break;
            case GameEnum.Action.Smash:
                actionNumber = 1;
                break;
            case GameEnum.Action.Defence:
                actionNumber = 2;
                break;
            default:
                break;
        }

        switch (_player)
        {
            case GameEnum.Player.Player:
                playerAction[actionNumber].SetActive(true);
                break;
            case GameEnum.Player.Enemy:
                enemyAction[actionNumber].SetActive(true);
                break;
        }
    }

    public void SelectAnimation(GameEnum.Player _player, bool _play)
    {
        // Only one coroutine handle is kept for both sides, so a new call stops whatever bobbing
        // was running.
        var player = _player == GameEnum.Player.Player ? 0 : 1;


        selectRect[player].gameObject.SetActive(_play);

        if (selectAnimationCoroutine != null)
        {
            StopCoroutine(selectAnimationCoroutine);
            // The marker returns to the origin before a new loop starts, because IEAnimation
            // captures the current position as the centre of its bob.
            selectRect[player].localPosition = new Vector3(0, 0);
        }

        if (_play)
        {
            selectAnimationCoroutine = StartCoroutine(IEAnimation(player));
        }
    }

    IEnumerator IEAnimation(int _player)
    {
        var wait = new WaitForFixedUpdate();
        var animSpeed = 9f;
        var animSize = 6f;
        Vector3 v = selectRect[_player].localPosition;
        while (true)
        {
            // Bobs the marker 6 units up and down around the captured position; at speed 9 one
            // full cycle takes about 0.7 seconds.
            selectRect[_player].localPosition = new Vector3(v.x, v.y + Mathf.Sin(Time.time * animSpeed) * animSize, v.z);
            yield return wait;
        }
    }

    public void PlayWin(GameEnum.Player _player)
    {
        StartCoroutine(IEPlayWinEffect(_player));
    }

    public void PlayLose(GameEnum.Player _player)
    {
        StartCoroutine(IEPlayFailEffect(_player));
    }

    public void PlayDraw()
    {
        StartCoroutine(IEPlayDrawEffect());
    }

    private IEnumerator IEPlayWinEffect(GameEnum.Player _player)
    {
        var wait = new WaitForFixedUpdate();
        var select = _player == GameEnum.Player.Player ? 0 : 1;


        while (true)
        {
            // Checked before growing, so from about 0.98 the scale goes 1.04, 1.10, 1.16, 1.22 and
            // then stops a little above 1.2.
            if (iconRect[select].localScale.x >= 1.2f)
            {
                yield break;
            }
            iconRect[select].localScale += new Vector3(.18f / 3, .18f / 3);

            yield return wait;
        }
    }

    private IEnumerator IEPlayFailEffect(GameEnum.Player _player)
    {
        var wait = new WaitForFixedUpdate();
        var select = _player == GameEnum.Player.Player ? 0 : 1;

        Vector2 down = new Vector2(0, 4);
        float alpha = .05f;

        while (true)
        {
            // Each fixed step drops the icon 4 units and fades it by 0.05, so it takes about 20
            // steps and 80 units to vanish.
            iconRect[select].anchoredPosition -= down;
            group[select].alpha -= alpha;
            if (group[select].alpha <= 0)
            {
                yield break;
            }
            yield return wait;
        }
    }

    private IEnumerator IEPlayDrawEffect()
    {
        var wait = new WaitForFixedUpdate();
        Vector2 shake = new Vector2(12, 0);

        // Six moves of +12, -12, +12, -12, +12, -12 on x leave both icons back where they started.
        for (int i = 0; i < 6; i++)
        {
            iconRect[0].anchoredPosition += shake;
            iconRect[1].anchoredPosition += shake;
            yield return new WaitForSeconds(Time.deltaTime);
            shake *= -1;
        }

        yield return wait;
    }

    public void ResetIconAnimation(GameEnum.Player _player)
    {
        var select = _player == GameEnum.Player.Player ? 0 : 1;

        SetAllFalse(_player);
        // Position is reset to zero here, which undoes the drop from the lose effect and any
        // offset left by the shake.
        IconTrnasReset(_player);

        iconRect[select].gameObject.SetActive(false);
        // Alpha goes back to 1 because the lose effect fades the group down to 0.
        group[select].alpha = 1;
    }

    private void SetAllFalse(GameEnum.Player _player)
    {
        switch (_player)
        {
            case GameEnum.Player.Player:
                foreach (var i in playerAction)
                {
                    i.SetActive(false);
                }
                break;
            case GameEnum.Player.Enemy:
                foreach (var i in enemyAction)
                {
                    i.SetActive(false);
                }
                break;
        }
    }

    private void IconTrnasReset(GameEnum.Player _player)
    {
        switch (_player)
        {
            case GameEnum.Player.Player:
                iconRect[0].localScale = new Vector3(1, 1, 1);
                iconRect[0].localPosition = new Vector3(0, 0, 0);
                break;
            case GameEnum.Player.Enemy:
                iconRect[1].localScale = new Vector3(1, 1, 1);
                iconRect[1].localPosition = new Vector3(0, 0, 0);
                break;
        }
    }
}
