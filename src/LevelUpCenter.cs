/*
 * Controls the level-up center screen. On enable it loads the selected dino number from saved data
 * (default 0) and spawns its spine. It also enables the exp-up button only below MAX_LEVEL.
 * Closing the screen returns to the main view. The level-up button charges LEVELUP_CENTER_PRICE
 * dino coins and starts LAnimation's exp-up flow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelUpCenter : MonoBehaviour
{
    private Dictionary<int, DinoData.Dino> data;

    private       int                     number;

    public Main                           main;
    [Space]
    public Buttons                        buttons;
    [Space]
    public LAnimation                     lAnimation;
    public LUI                            lUI;

    private void Awake()
    {
        data = Singleton<GameData>.singleton.DinoData.data;
    }

    private void OnEnable()
    {
        number = DataManager.LoadIntData( DataManager.intData.playerNumber, 0 );
        lAnimation.CreateDinoSpine( number );
        LevelCheck();
    }

    void OnDisable()
    {
        main.ViewMain();
    }

    private bool LevelCheck()
    {
        // Returns true at MAX_LEVEL, with the exp-up controls disabled.
        if ( data[number].stat.level >= GameConst.MAX_LEVEL )
        {
            lUI.SetExpUpCanvas( false );
            return true;
        }
        else
        {
            lUI.SetExpUpCanvas( true );
        }
        return false;
    }

    public void _CancelButton()
    {
        UIObejctDeepManager.EscapeKeyDown();
    }

    public void _LevelUpButton()
    {
        lUI.levelUpCenterInfo.gameObject.SetActive( false );
        if ( LevelCheck() )
        {
            buttons._CancelSound();

            return;
        }
        // Coins are spent and UpdateResource is fired before the animation begins; the exp itself
        // is applied when the animation ends. Without enough coins, the cancel sound plays and the
        // coin alert opens.
        if ( Singleton<GameData>.singleton.SystemData.DinoCoin >= GameConst.LEVELUP_CENTER_PRICE )
        {
            Singleton<GameData>.singleton.SystemData.DinoCoin -= GameConst.LEVELUP_CENTER_PRICE;
            EventManager.TriggerEvent( EventManager.Events.UpdateResource );
            buttons._ClickSound();
            lAnimation.StartExpUpFlow( number );
        }
        else
        {
            buttons._CancelSound();
            CoinAlert.instance.Execute();
        }
    }
}
