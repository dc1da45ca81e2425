/*
 * Drives the gacha presentation. An egg prefab is spawned under eggPosition and its opening
 * coroutine awaited. After that, a single draw grows the dino spine and shows the result UI on
 * GachaUI, while a multi draw hands its list to GContinueUI. Both draw paths call
 * gFunction.SetGachaRun(true) first; the single path clears it itself after a one-second pause,
 * and the multi path leaves clearing it to GContinueUI. A looping pulse on the level-up text is
 * kept in the anim handle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GAnimation : MonoBehaviour
{
    [Space(15)]
    public GachaUI gUI;
    public GFunction gFunction;
    public GSpine gSpine;
    public GContinueUI gContinue;
    [Space(15)]
    public GameObject eggPrefab;
    public GameObject backLightParticlePrefab;
    [Space(15)]
    public Transform LevelUpTextTrans;
    [Space(15)]
    public RectTransform eggPosition;
    [Space(15)]
    public EasyTween[] leafTween;
    public AudioClip[] leafClip;
    
    /// <summary>
    /// Handle of the running level-up pulse, so it can be stopped before a new one starts.
    /// </summary>
    Coroutine anim;

    void OnEnable()
    {
        PlayLeaf();
        // The three leaf clips play at 0s, 0.4s and 1.1s, so leafClip needs at least three
        // entries.
        StartCoroutine(IEPlayLeafSound());
    }

    void OnDisable()
    {
        PlayLeaf();
    }

    public void GAnimationReset()
    {
        // Clears the egg and back-light particles spawned under eggPosition by earlier draws.
        foreach (Transform _child in eggPosition)
        {
            Destroy(_child.gameObject);
        }
    }

    //------------- gacha animation ------------
    public void PlayGachaAnimation(List<int> _gachaItem)
    {
        StartCoroutine(IEPlayGachaAnimation(_gachaItem));
    }

    IEnumerator IEPlayGachaAnimation(List<int> _gachaItem)
    {
        // Element 0 is the item type: type 0 also spawns the back light, and type 2 skips the
        // early SetSkin.
        int type = _gachaItem[0];
        gFunction.SetGachaRun(true);
        yield return StartCoroutine(IEEggAnimation());
        if(type == 0)
            Instantiate(backLightParticlePrefab, eggPosition);
        gSpine.GachaCreate(_gachaItem);
        if (type != 2)
        {
            gSpine.SetSkin(_gachaItem);
        }

        // Grows the dino by 0.03 per frame until x reaches 0.5, then pins it there. Starting from
        // 0, that takes 17 frames (0.51, clamped to 0.5). Only x and y grow; z keeps its value.
        while (true)
        {
            if (gSpine.dinoPosition.localScale.x >= 0.5f) {
                gSpine.dinoPosition.localScale = new Vector3(0.5f, 0.5f, 1);
                gUI.ViewGachaInfo(true);
                gUI.ViewNewDinoText(type == 0);
                gUI.ViewOverlapAlert(true);
                gUI.ViewExpAlert(true);
                break;
            }
            gSpine.dinoPosition.localScale += new Vector3(0.03f, 0.03f);
            yield return null;
        }
        gSpine.GachaExecute(_gachaItem);
        // One frame passes between GachaExecute and the second SetSkin.
        yield return null;
        gSpine.SetSkin(_gachaItem);
        EventManager.TriggerEvent(EventManager.Events.GpgsClassExpUiUpdate);
        yield return new WaitForSeconds(1f);
        gFunction.SetGachaRun(false);
    }

    public void PlayGachaContinueAnimation(List<List<int>> _itemList)
    {
        StartCoroutine(IEPlayGachaContinueAnimation(_itemList));
    }

    IEnumerator IEPlayGachaContinueAnimation(List<List<int>> _itemList)
    {
        gFunction.SetGachaRun(true);
        yield return StartCoroutine(IEEggAnimation());
        gContinue.ViewContinueGacha(_itemList);
    }

    public IEnumerator IEEggAnimation()
    {
        GachaEgg gachaEgg = Instantiate(eggPrefab, eggPosition).GetComponent<GachaEgg>();
        yield return StartCoroutine(gachaEgg.IEEggOpen());
    }

    public void PlayLevelUpAnimation()
    {
        // Stopping first keeps at most one pulse coroutine alive.
        StopLevelUpAnimation();
        LevelUpTextTrans.gameObject.SetActive(true);
        anim = StartCoroutine(IELevelUpTextAnimation());
    }

    IEnumerator IELevelUpTextAnimation()
    {
        Vector3 scale = new Vector3(0.005f,0.005f);
        // Changes the text scale by 0.005 per frame and reverses once x passes 1.06 or drops below
        // 0.94, so it swings roughly between those bounds until stopped.
        while (true)
        {
            LevelUpTextTrans.localScale += scale;
            if(LevelUpTextTrans.localScale.x > 1.06f || LevelUpTextTrans.localScale.x < 0.94f)
            {
                scale *= -1;
            }
            yield return null;
        }
    }

    public void StopLevelUpAnimation()
    {
        LevelUpTextTrans.gameObject.SetActive(false);
        if(anim != null)
        {
            StopCoroutine(anim);
        }
    }

    void PlayLeaf()
    {
        foreach (EasyTween tween in leafTween)
        {
            tween.OpenCloseObjectAnimation();
        }
    }

    IEnumerator IEPlayLeafSound()
    {
        Singleton<SoundManager>.singleton.SEPlay(leafClip[0]);
        yield return new WaitForSeconds(0.4f);
        Singleton<SoundManager>.singleton.SEPlay(leafClip[1]);
        yield return new WaitForSeconds(0.7f);
        Singleton<SoundManager>.singleton.SEPlay(leafClip[2]);
    }
}
