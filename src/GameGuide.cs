/*
 * Drives the move guide panel. On Start it toggles the panel when the saved GameGuide flag is
 * false, and its button flips that flag and toggles the panel. When the player picks a move,
 * SetGuideIcon grays every move but the chosen one and restarts a pulsing scale coroutine on the
 * three arrows, hiding one arrow per move. GuideReset returns to the neutral state with no gray
 * and all arrows shown.
 */
using System.Collections;
using UnityEngine;

public class GameGuide : MonoBehaviour
{
    public EasyTween tween;
    public GameObject[] grayObject;
    public Transform[] arrowImage;

    private void Start()
    {
        var isOpen = DataManager.GetBool(DataManager.boolData.GameGuide);

        if (!isOpen)
        {
            GuideReset();
            tween.OpenCloseObjectAnimation();
        }

    }

    public void _GuideButton()
    {
        var isOpen = DataManager.GetBool(DataManager.boolData.GameGuide);

        // The stored flag flips on each press in step with the panel toggle, so it decides whether
        // the guide opens automatically the next time Start runs.
        DataManager.SetBool(DataManager.boolData.GameGuide, !isOpen);

        tween.OpenCloseObjectAnimation();
    }

    public void GuideReset()
    {
        // Stopping first also ends the arrow pulse, so the neutral state has every arrow back at
        // scale 1.
        StopArrowAnimation();

        foreach (var i in grayObject)
        {
            i.SetActive(false);
        }

        foreach (var i in arrowImage)
        {
            i.gameObject.SetActive(true);
        }
    }

    public void SetGuideIcon(GameEnum.Action _action)
    {
        IconSelect(_action);
        ArrowFunction(_action);
    }

    void IconSelect(GameEnum.Action _action)
    {
        foreach (var i in grayObject)
        {
            i.SetActive(true);
        }

        // Any action other than the three moves, such as None, leaves every gray overlay on.
        switch (_action)
        {
            case GameEnum.Action.Attack:
                grayObject[0].SetActive(false);
                break;
            case GameEnum.Action.Smash:
                grayObject[1].SetActive(false);
                break;
            case GameEnum.Action.Defence:
                grayObject[2].SetActive(false);
                break;
        }
    }

    void ArrowFunction(GameEnum.Action _action)
    {
        // The old pulse is stopped and the arrows re-shown before a new pulse starts, so pulses do
        // not stack. The switch then hides the single arrow for this move, while None keeps all
        // three.
        StopArrowAnimation();
        PlayArrowAnimation(_action);

        switch (_action)
        {
            case GameEnum.Action.Attack:
                arrowImage[0].gameObject.SetActive(true);
                arrowImage[1].gameObject.SetActive(true);
                arrowImage[2].gameObject.SetActive(false);
                break;
            case GameEnum.Action.Smash:
                arrowImage[0].gameObject.SetActive(false);
                arrowImage[1].gameObject.SetActive(true);
                arrowImage[2].gameObject.SetActive(true);
                break;
            case GameEnum.Action.Defence:
                arrowImage[0].gameObject.SetActive(true);
                arrowImage[1].gameObject.SetActive(false);
                arrowImage[2].gameObject.SetActive(true);
                break;

        }
    }

    void PlayArrowAnimation(GameEnum.Action _action)
    {
        StartCoroutine(IEArrowAnimation(_action));
    }

    IEnumerator IEArrowAnimation(GameEnum.Action _action)
    {
        var wait = new WaitForFixedUpdate();
        var scale = 1f;
        var speed = 0.02f;

        while (true)
        {
            arrowImage[0].localScale = new Vector2(scale, scale);
            arrowImage[1].localScale = new Vector2(scale, scale);
            arrowImage[2].localScale = new Vector2(scale, scale);

            // Scale is applied before it changes. Starting at 1 it drops 0.02 per fixed step to
            // just under 0.9, the speed flips, it climbs to just over 1.1, flips again, and keeps
            // pulsing until stopped.
            scale -= speed;

            if (scale < 0.9f || scale > 1.1f)
            {
                speed *= -1;
            }

            yield return wait;
        }
    }

    void StopArrowAnimation()
    {
        StopAllCoroutines();
        arrowImage[0].localScale = Vector2.one;
        arrowImage[1].localScale = Vector2.one;
        arrowImage[2].localScale = Vector2.one;
        arrowImage[0].gameObject.SetActive(true);
        arrowImage[1].gameObject.SetActive(true);
        arrowImage[2].gameObject.SetActive(true);
    }
}
