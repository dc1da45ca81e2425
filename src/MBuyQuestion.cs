/*
 * Shows a purchase confirmation for one of four item kinds, spending the player's DinoCoin and
 * running a caller-supplied unlock callback when the balance is enough. A caller uses
 * ViewBuyQuestion, which stores the callback, fills in the text and price for the kind, then
 * activates the dialog, whose OnEnable registers it on the window stack. The OK handler either
 * completes the purchase and closes the window, or plays a cancel sound and shows a
 * not-enough-coins alert that a coroutine fades out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class MBuyQuestion : MonoBehaviour
{
	public Buttons buttons;
	public Text infoText;
	public Text priceText;
	public Text priceNumberText;
	[Space]
	public GameObject alert;
	public Image alertImage;
	public Text alertText1;
	public Text alertText2;

	public enum BuyType
	{
		Dino,
		Story,
		Motion,
		Skin,
	}

	/// <summary>
	/// Price of the item now on screen; set by SetBuyQuestion and compared with DinoCoin when OK is
	/// pressed.
	/// </summary>
	private int price;

	private System.Action unlockAction;

	void OnEnable()
	{
		UIObejctDeepManager.PushWindow(gameObject);
	}

	void OnDisable()
	{
		// Hides an alert left over from a failed purchase so the dialog reopens without it.
		alert.SetActive(false);
	}

	public void ViewBuyQuestion(BuyType _buyType, System.Action _unlockAction)
	{
		// The callback is stored before activation so it is ready when OK is pressed; each call
		// replaces the previous one.
		unlockAction = _unlockAction;
		SetBuyQuestion(_buyType);
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 文面と価格を設定する
	/// </summary>
	private void SetBuyQuestion(BuyType _buyType)
	{
		switch (_buyType)
		{
			case BuyType.Dino:
				infoText.text = Xml.GetXmlString(Xml.UIElement.BuyDino);
				price = GameConst.PRICE_DINO;
				break;
			case BuyType.Story:
				infoText.text = Xml.GetXmlString(Xml.UIElement.BuyStory);
				price = GameConst.PRICE_STORY;
				break;
			case BuyType.Motion:
				infoText.text = Xml.GetXmlString(Xml.UIElement.BuyMotion);
				price = GameConst.PRICE_MOTION;
				break;
			case BuyType.Skin:
				infoText.text = Xml.GetXmlString(Xml.UIElement.BuySkin);
				price = GameConst.PRICE_SKIN;
				break;
		}
		priceText.text = Xml.GetXmlString(Xml.ResourceElement.Price) + " : ";
		priceNumberText.text = price.ToString();
	}

	public void _OkButtonClick()
	{
		// A balance equal to the price is enough, e.g. 100 coins buy a 100-coin item and leave 0.
		if (Singleton<GameData>.singleton.SystemData.DinoCoin >= price)
		{
			Singleton<GameData>.singleton.SystemData.DinoCoin -= price;

			buttons._ClickSound();
			// Coins are deducted before the unlock runs, and UpdateResource is raised afterwards
			// so listeners read the new balance.
			unlockAction.Invoke();

			EventManager.TriggerEvent(EventManager.Events.UpdateResource);
			UIObejctDeepManager.PopWindow();
			gameObject.SetActive(false);
		}
		else
		{
			buttons._CancelSound();
			ViewAlert();
		}
	}

	public void _BuyQuestionCancelButton()
	{
		UIObejctDeepManager.EscapeKeyDown();
	}

	private void ViewAlert()
	{
		alertText1.text = Xml.GetXmlString(Xml.UIElement.CoinEnough);
		alertText2.text = Xml.GetXmlString(Xml.UIElement.CoinGetTip);
		alert.SetActive(true);
		// Ends a fade still running from an earlier failure so repeated presses restart the alert
		// at full opacity.
		StopAllCoroutines();
		StartCoroutine(IEAlert());
	}

	private IEnumerator IEAlert()
	{
		// Holds the alert visible for one second, then lowers both alphas by 0.04 per frame; the
		// image starts at 0.8 and the text at 1, so the image clears first and the loop ends on
		// the text after about 25 frames.
		float imageAlpha = 0.8f;
		float textAlpha = 1;
		alertImage.color = new Color(alertImage.color.r, alertImage.color.g, alertImage.color.b, imageAlpha);
		alertText1.color = new Color(alertText1.color.r, alertText1.color.g, alertText1.color.b, textAlpha);
		alertText2.color = new Color(alertText2.color.r, alertText2.color.g, alertText2.color.b, textAlpha);
		yield return new WaitForSeconds(1);
		while (true)
		{
			alertImage.color = new Color(alertImage.color.r, alertImage.color.g, alertImage.color.b, imageAlpha);
			alertText1.color = new Color(alertText1.color.r, alertText1.color.g, alertText1.color.b, textAlpha);
			alertText2.color = new Color(alertText2.color.r, alertText2.color.g, alertText2.color.b, textAlpha);
			if (alertText1.color.a <= 0)
			{
				alert.SetActive(false);
				break;
			}
			imageAlpha -= 0.04f;
			textAlpha -= 0.04f;
			yield return null;
		}
	}
}
