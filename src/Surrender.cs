/*
 * A surrender confirmation dialog that listens for the surrender-button event only while enabled.
 * Opening it pauses the game by setting timeScale to 0. Cancel hides it and sets timeScale back to
 * 1. Confirm hides it and opens the result window with the enemy as winner and the surrender flag
 * set, which hides both the victory and defeat groups there.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class Surrender : MonoBehaviour
{
    public Buttons buttons;
    [Space(10)]
    public GameResult gameResult;

    [Space(10)]
    public GameObject surrenderObject;

    [Header("UI Lnaguage Text")]
    public Text surrenderText;

    void OnEnable()
    {
        EventManager.AddListening(EventManager.Events.SurrenderButtonClick, SurrenderButtonClick);
    }

    /* set UI Text */
    void SetLanguage()
    {
        surrenderText.text = Xml.GetXmlString(Xml.BattleElement.SurrenderBattle);
    }

    void OnDisable()
    {
        EventManager.RemoveListening(EventManager.Events.SurrenderButtonClick, SurrenderButtonClick);
    }

    void SurrenderButtonClick()
    {
        // The texts are refreshed each time the dialog opens, not once when the component is
        // enabled.
        UIObejctDeepManager.SetFunctionEtc(false);
        SetLanguage();

        surrenderObject.SetActive(true);
        Time.timeScale = 0;
    }

    public void _SurrenderCancelButtonClick()
    {
        UIObejctDeepManager.SetFunctionEtc(true);

        surrenderObject.SetActive(false);
        buttons._CancelSound();
        Time.timeScale = 1;
    }

    public void _SurrenderOkButton()
    {
        surrenderObject.SetActive(false);
        gameResult.ViewResultWindow(GameEnum.Player.Enemy, true);
        buttons._ClickSound();
    }
}
