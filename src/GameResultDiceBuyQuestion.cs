/*
 * Confirmation dialog for buying a dice slot. ViewBuyQuestion stores the caller's unlock callback,
 * fills in localized texts, the coin balance and the price for the chosen slot, then shows itself.
 * OK deducts the price and runs the callback only when enough coins are held; otherwise it plays
 * the cancel sound, shows the coin alert and stays open.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResultDiceBuyQuestion : MonoBehaviour {

    // ### 컨트롤 ### 
    public Buttons buttons;

    // ### 참조 ###
    [Space]
    public Text coinText;

    // ### 계산 ###
    [Space]
    public Text diceBuyText;
    public Text diceBuyInfoText;
    public Text priceText;
    public Text priceNumberText;

    /// <summary>
    /// Set by SetPrice and read by _OkButton, so it reflects the dialog most recently shown.
    /// </summary>
    private int price;
    // ### 콜백 ###
    private System.Action unlockAction;

    // ### 계산끝 ###

    public void ViewBuyQuestion(int _buyDice, System.Action _unlockAction) {

        unlockAction = _unlockAction;

        SetText();
        SetPrice(_buyDice);
        this.gameObject.SetActive(true);
    }

    private void SetText() {
        coinText.text = "" + Singleton<GameData>.singleton.SystemData.DinoCoin;

        diceBuyText.text = Xml.GetXmlString(Xml.ResourceElement.DiceBuy);
        diceBuyInfoText.text = Xml.GetXmlString(Xml.ResourceElement.DiceBuyInfo);

        priceText.text = Xml.GetXmlString(Xml.ResourceElement.Price) + " : ";
    }

    private void SetPrice(int _buyDice) {
        // The price table is indexed by the same dice number the caller passes to ViewBuyQuestion.
        price = GameConst.DICE_PRCIE[_buyDice];
        priceNumberText.text = "" + price;
    }

    public void _OkButton() {
        // An equal balance is enough: 50 coins buys a 50-coin slot and leaves 0.
        if (Singleton<GameData>.singleton.SystemData.DinoCoin >= price) {
            Singleton<GameData>.singleton.SystemData.DinoCoin -= price;
            buttons._ClickSound();
            // The callback runs after the coins are deducted and before the dialog closes.
            unlockAction();
            this.gameObject.SetActive(false);
        } else {
            buttons._CancelSound();
            CoinAlert.instance.Execute();
        }
    }

    public void _CancelButton() {
        buttons._CancelSound();
        this.gameObject.SetActive(false);
    }

}
