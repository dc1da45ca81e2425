/*
 * Shows the result window of a multi-item draw. ViewContinueGacha stores the list, disables the
 * buttons and calls GContinueReset, which applies every item's unlock or duplicate experience to
 * Gacha.data before anything is shown. IEViewWindow then fades the window in, pops the item
 * buttons in one by one, silently selects the last item, re-enables the buttons and ends the gacha
 * run begun by GAnimation. Selecting an item rebuilds the dino spine under dinoPostion, plays the
 * motion that matches the item's type and fills the info panel. Elements 0 to 3 of each item are
 * read as type, dino number, skin number and motion number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GContinueUI : MonoBehaviour
{
    #region variable
    /// <summary>
    /// Items of the current draw, index-aligned with items and itemTrans, so both arrays need at
    /// least this many entries.
    /// </summary>
    List<List<int>> itemList;
    /// <summary>
    /// Index of the selected item; -1 means none is selected.
    /// </summary>
    int currentItemNum = -1;
    DinoSpine dinoSpine;
    [Space(15)]
    public PublicData publicData;
    public Buttons buttons;

    [Space(15)]
    public GFunction gFunction;
    public GachaUI gUI;
    public GachaItem[] items;
    [Space(15)]
    public Transform dinoPostion;
    [Space(15)]
    public AudioClip stompClip;
    [Space(15)]
    public GameObject infoObject;
    public Text infoText;
    public Image infoIcon;
    [Space(15)]
    public ParticleSystem backParticle;
    [Space(15)]
    public GameObject overlapAlertObject;
    public Text overlapText;
    public Text expUpText;
    [Space(15)]
    public CanvasGroup okCanvasGroup;
    public CanvasGroup windowCanvasGroup;
    [Space(15)]
    public Transform[] itemTrans;
    /// <summary>
    /// Cleared around the automatic selection, so only user clicks play the click sound.
    /// </summary>
    bool clickSound = true;
    #endregion


    public void ViewContinueGacha(List<List<int>> _itemList)
    {
        // Order matters: GContinueReset reads itemList, so the list is assigned before the reset
        // runs.
        UIObejctDeepManager.PushWindow(gameObject);
        itemList = _itemList;
        SetAllButton(false);
        windowCanvasGroup.alpha = 0f;
        gameObject.SetActive(true);
        GContinueReset();
        StartCoroutine(IEViewWindow());
    }

    IEnumerator IEViewWindow()
    {
        while (true)
        {
            // Alpha rises by 0.3 per frame, so the fourth step reaches 1 and the sequence
            // continues.
            windowCanvasGroup.alpha += 0.3f;
            yield return null;
            if (windowCanvasGroup.alpha >= 1f)
            {
                yield return StartCoroutine(IEItemButtonViewAnimation(itemList.Count));
                clickSound=false;
                // Preselects the last item; turning the sound off around this call keeps the
                // automatic selection quiet.
                _ItemClickButton(itemList.Count - 1);
                clickSound=true;
                yield return new WaitForSeconds(0.5f);
                EventManager.TriggerEvent(EventManager.Events.GpgsClassExpUiUpdate);
                SetAllButton(true);
                // Ends the gacha run set by GAnimation.IEPlayGachaContinueAnimation, and only
                // after the buttons are usable again.
                gFunction.SetGachaRun(false);
                yield break;
            }
        }
    }

    public void _ItemClickButton(int _selectNum)
    {
        // Clicking the item that is already selected only plays the cancel sound; nothing is
        // rebuilt.
        if (currentItemNum != _selectNum)
        {
            if (currentItemNum != -1)
            {
                items[currentItemNum].SetClickButtonImage(false);

            }
            overlapAlertObject.SetActive(items[_selectNum].overlap);
            items[_selectNum].SetClickButtonImage(true);
            currentItemNum = _selectNum;
            if (clickSound)
            {
                buttons._ClickSound();
            }
            // Order matters: CreateItemSpine sets dinoSpine, which GachaExecute then uses.
            CreateItemSpine(_selectNum);
            GachaExecute(itemList[_selectNum]);
            SetDinoInfo(_selectNum);
        }
        else
        {
            buttons._CancelSound();
        }
    }

    public void _OkClickButton()
    {
        UIObejctDeepManager.EscapeKeyDown();
    }

    void CreateItemSpine(int _itemNum)
    {
        // Destroy is deferred, so the old spine still exists for the rest of this frame.
        foreach (Transform _child in dinoPostion)
        {
            Destroy(_child.gameObject);
        }
        int type = itemList[_itemNum][0];
        int dinoNum = itemList[_itemNum][1];
        int skinNum = itemList[_itemNum][2];
        int motionNum = itemList[_itemNum][3];
        int dinoIndex = DinoDataFunction.GetNumberToIndex(dinoNum);

        bool isDoubleRoot = false;
        GameObject prefab = publicData.GetDinoUI(dinoIndex, dinoNum, isDoubleRoot);
        GameObject instantiateObject = Instantiate(prefab, dinoPostion);

        dinoSpine = instantiateObject.GetComponent<DinoSpine>();
    }

    void GachaExecute(List<int> _gachaItem)
    {
        // A motion starts only on a spine that exists and is currently in N_stand.
        if (dinoSpine == null) return;
        if (!dinoSpine.CompareCurrentMotion(SpineController.motion.N_stand))
            return;
        int type = _gachaItem[0];
        int dinoNum = _gachaItem[1];
        int skinNum = _gachaItem[2];
        int motionNum = _gachaItem[3];
        bool loop = false;
        SetSkin(skinNum);
        if(type == 0)
        { 
            // Checking isStopped keeps a running particle from restarting when several type 0
            // items are clicked in turn.
            if(backParticle.isStopped)
            {
                backParticle.gameObject.SetActive(true);
                backParticle.Play();
            }
        }
        else
        {
            backParticle.gameObject.SetActive(false);
            backParticle.Stop();
        }

        // Dino Animation
        switch (type)
        {
            case 0:// dino unlock
                dinoSpine.Cry(loop);
                break;
            case 1:// story unlock
                dinoSpine.Cry(loop);
                break;
            case 2:// skin unlock
                // Skin 0 plays no transform motion.
                if(skinNum != 0)
                {
                    dinoSpine.Trans(skinNum, loop);
                }
                break;

            case 3:// attack
                // The motion index is offset per kind and shifted by three per skin. Attack with
                // motionNum 2 and skin 1 gives 2 + 3 = 5; smash with motionNum 4 and skin 1 gives
                // 4 - 3 + 3 = 4; defence with motionNum 6 and skin 0 gives 1.
                dinoSpine.Attack(motionNum + skinNum * 3, loop);
                break;
            case 4:// smash
                dinoSpine.Smash(motionNum - 3 + skinNum * 3, loop);
                break;
            case 5:// defence
                dinoSpine.Defence(motionNum - 5 + skinNum * 3, loop);
                break;
        }
    }

    void SetSkin(int _skinNum)
    {
        // Values outside 0 to 3 leave the current skin unchanged.
        switch (_skinNum)
        {
            case 0:
                dinoSpine.SetSkin(SpineController.Skin.none);
                break;
            case 1:
                dinoSpine.SetSkin(SpineController.Skin.skin1);
                break;
            case 2:
                dinoSpine.SetSkin(SpineController.Skin.skin2);
                break;
            case 3:
                dinoSpine.SetSkin(SpineController.Skin.skin3);
                break;
        }
    }

    void GContinueReset()
    {
        currentItemNum = -1;
        dinoSpine = null;
        infoObject.SetActive(false);
        infoText.text = string.Empty;
        overlapAlertObject.SetActive(false);
        overlapText.text = Xml.GetXmlString(Xml.UIElement.OverlapItem);
        // The level is read before any experience is added, so SetItemInfo can compare it. An
        // already unlocked target gets experience and is marked as overlap; otherwise it is
        // unlocked. Flags are set as the loop runs, so a target drawn twice in one batch counts as
        // overlap the second time. Type 1 always sets the story flag and is never marked as
        // overlap.
        for (int i = 0; i < itemList.Count; i++)
        {
            int type = itemList[i][0];
            int dinoNum = itemList[i][1];
            int skinNum = itemList[i][2];
            int motionNum = itemList[i][3];
            int beforeLevel = Gacha.data[dinoNum].stat.level;
            items[i].SetClickButtonImage(false);
            items[i].ItemSet(itemList[i]);
            items[i].SetHide(true);
            bool overlap = false;
            switch (type)
            {
                case 0:// dino unlock
                    if(Gacha.data[dinoNum].unlock.dino)
                    {
                        Gacha.data[dinoNum].stat.ExpUp(GameConst.OVERLAP_DINO_EXP);
                        overlap = true;
                    }
                    else
                    Gacha.data[dinoNum].unlock.dino = true;
                    break;
                case 1:// story unlock
                    Gacha.data[dinoNum].unlock.story = true;
                    break;
                case 2:// skin unlock
                    if(Gacha.data[dinoNum].unlock.skin[skinNum])
                    {
                        Gacha.data[dinoNum].stat.ExpUp(GameConst.OVERLAP_SKIN_EXP);
                        overlap = true;
                    }
                    else
                    Gacha.data[dinoNum].unlock.skin[skinNum] = true;
                    break;

                case 3:// attack
                case 4:// smash
                case 5:// defence
                    if(Gacha.data[dinoNum].unlock.motion[skinNum][motionNum])
                    {
                        Gacha.data[dinoNum].stat.ExpUp(GameConst.OVERLAP_ITEM_EXP);
                        overlap = true;
                    }
                    else
                    Gacha.data[dinoNum].unlock.motion[skinNum][motionNum] = true;
                    break;
            }
            items[i].overlap = overlap;
            items[i].SetItemInfo(beforeLevel);
        }
        foreach (Transform _child in dinoPostion)
        {
            Destroy(_child.gameObject);
        }
    }

    void SetDinoInfo(int _num)
    {
        int type = itemList[_num][0];
        int dinoNum = itemList[_num][1];
        int skinNum = itemList[_num][2];
        int motionNum = itemList[_num][3];

        infoObject.SetActive(true);
        infoText.text = gFunction.GetDinoInfoString(itemList[_num]);
        // Types 0 to 2 each have their own icon; types 3 and above all share icon 3.
        infoIcon.sprite = gUI.iconSprites[type < 3 ? type : 3];
        infoIcon.SetNativeSize();

        switch (type)
        {
            case 0:// dino unlock
                if (Gacha.data[dinoNum].unlock.dino)
                {
                    expUpText.text = $"{Xml.GetXmlString(Xml.UIElement.Exp)} {10} {Xml.GetXmlString(Xml.UIElement.Up)}";
                }
                break;
            case 1:// story unlock
                Gacha.data[dinoNum].unlock.story = true;
                break;
            case 2:// skin unlock
                if (Gacha.data[dinoNum].unlock.skin[skinNum])
                {
                    expUpText.text = $"{Xml.GetXmlString(Xml.UIElement.Exp)} {3} {Xml.GetXmlString(Xml.UIElement.Up)}";
                }
                break;

            case 3:// attack
            case 4:// smash
            case 5:// defence
                if (Gacha.data[dinoNum].unlock.motion[skinNum][motionNum])
                {
                    expUpText.text = $"{Xml.GetXmlString(Xml.UIElement.Exp)} {1} {Xml.GetXmlString(Xml.UIElement.Up)}";
                }
                break;
        }
        // Here the before-level passed is -1, whereas the reset passes the real level.
        items[_num].SetItemInfo(-1);
    }

    void SetAllButton(bool _set)
    {
        okCanvasGroup.interactable = _set;
        // Disabled buttons stay visible at 0.8 alpha.
        okCanvasGroup.alpha = _set ? 1f : 0.8f;
        foreach (GachaItem item in items)
            item.SetButtonCanvas(_set);
    }

    IEnumerator IEItemButtonViewAnimation(int _listMaxNum)
    {
        // Starts each button's animation 0.1s apart without waiting for it to finish. With 11
        // items the last one starts after 1.0s and may still be shrinking when this returns.
        for(int btn = 0; btn < _listMaxNum; btn++)
        {
            StartCoroutine(IEButtonAnimation(btn));
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator IEButtonAnimation(int _buttonNum)
    {
        // Each button appears at 1.3 scale and waits 0.1s. It then shrinks by 0.1 per frame (1.2,
        // 1.1, about 1.0) until it is at or below 1, snaps to exactly 1 and plays the stomp sound.
        Vector3 scale = new Vector3(0.1f, 0.1f);
        itemTrans[_buttonNum].localScale = new Vector3(1.3f, 1.3f);
        items[_buttonNum].SetHide(false);
        yield return new WaitForSeconds(0.1f);
        while (true)
        {
            itemTrans[_buttonNum].localScale -= scale;
            yield return null;
            if (itemTrans[_buttonNum].localScale.x <= 1f)
            {
                itemTrans[_buttonNum].localScale = new Vector3(1f, 1f);
                Singleton<SoundManager>.singleton.SEPlay(stompClip);
                yield break;
            }
        }
    }

}
