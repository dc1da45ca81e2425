/*
 * Runs the dino gacha screen: each draw handler first clears the previous result with GachaReset,
 * checks unlock state through gUI, spends DinoCoin, raises UpdateResource, then hands the drawn
 * ids to the UI and animation helpers. A single draw keeps its ids in gachaItem so a later dino
 * click can pass them to gSpine. Disabling the object resets the screen and returns to the main
 * view.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gacha : MonoBehaviour
{
    public static Dictionary<int, DinoData.Dino> data;
    public static Dictionary<int, DinoSetting.Dino> setting;
    /// <summary>
    /// Ids from the latest single draw; the continue draw does not update this field.
    /// </summary>
    List<int> gachaItem;

    [Space]
    public Main main;

    [Space]
    public PublicData publicData;

    public Buttons buttons;

    [Space]
    public GachaUI gUI;
    public GAnimation gAnimation;
    public GFunction gFunction;
    public GSpine gSpine;

    void Awake()
    {
        data = Singleton<GameData>.singleton.DinoData.data;
        setting = DinoSetting.setting;
    }

    void OnDisable()
    {
        GachaReset();
        main.ViewMain();
    }

    public void _GachaButton()
    {
        GachaReset();

        // A null unlock state blocks the draw before any coins are spent.
        if (gUI.CheckAllUnlock() == null)
        {
            buttons._CancelSound();
            return;
        }

        // Uses >=, so a balance exactly equal to the price still buys a draw.
        if (Singleton<GameData>.singleton.SystemData.DinoCoin >= GameConst.GACHA_PRICE)
        {
            Singleton<GameData>.singleton.SystemData.DinoCoin -= GameConst.GACHA_PRICE;

            EventManager.TriggerEvent(EventManager.Events.UpdateResource);

            buttons._ClickSound();

            gachaItem = gFunction.GetGachaItem();
            gUI.SetGachaInfo(gachaItem);
            gAnimation.PlayGachaAnimation(gachaItem);
        }
        else
        {
            buttons._CancelSound();
            CoinAlert.instance.Execute();
        }
    }

    public void _GachaContinueButton()
    {
        GachaReset();

        bool? allUnlock = gUI.CheckAllUnlock();

        if (allUnlock == null)
        {
            buttons._CancelSound();
            return;
        }

        // The continue draw runs only when CheckAllUnlock returns true; both null and false cancel
        // it.
        if (allUnlock == false)
        {
            buttons._CancelSound();
            return;
        }

        // The continue draw charges a fixed 30 coins rather than GACHA_PRICE.
        if (Singleton<GameData>.singleton.SystemData.DinoCoin >= 30)
        {
            Singleton<GameData>.singleton.SystemData.DinoCoin -= 30;

            EventManager.TriggerEvent(EventManager.Events.UpdateResource);

            buttons._ClickSound();

            List<List<int>> gachaItems = gFunction.GetGachaItemList();
            gAnimation.PlayGachaContinueAnimation(gachaItems);
        }
        else
        {
            buttons._CancelSound();
            CoinAlert.instance.Execute();
        }
    }

    public void _GachaCancelButton()
    {
        UIObejctDeepManager.EscapeKeyDown();
    }

    public void _GachaDinoClick()
    {
        gSpine.GachaExecute(gachaItem);
    }

    public void GachaReset()
    {
        gSpine.GSpineReset();
        gAnimation.GAnimationReset();
        gAnimation.StopLevelUpAnimation();

        gUI.ViewOverlapAlert(false);
        gUI.ViewExpAlert(false);
        gUI.SetHowToDeActive();
        gUI.ViewGachaInfo(false);
        gUI.ViewNewDinoText(false);

        // Buttons are re-enabled once every alert and info panel has been hidden.
        gUI.SetButtons(true);
    }
}
