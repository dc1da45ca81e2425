/*
 * Runs the paid coin shop screen. On opening, it fills labels for each consumable coin pack the
 * store reports as purchasable and registers the window; on closing, it returns to the main view.
 * The pack buttons pass a fixed index 0 to 4 to IAPManager.BuyConsumable, matching the rows filled
 * by SetProductUI. The reward button plays an ad when Main allows it. A completed ad stamps the
 * reward time, adds 5 coins, refreshes listeners and requests a cloud save before the result alert
 * appears.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class Shop : MonoBehaviour
{
    public Main main;
    public Buttons buttons;
    public ResourceBanner resourceBanner;

    [Space]
    public Text[] rewardInfoText;

    [Space]
    public Text shopString;
    public Text thankString;

    [Space]
    public Text[] ConsumableproductNameText;
    public Text[] ConsumableproductInfoText;
    public Text[] ConsumableproductPriceText;

    private void OnEnable()
    {
        SetLanguage();
        UIObejctDeepManager.PushWindow(gameObject);
        resourceBanner.ResourceMoveShop();
    }

    private void OnDisable()
    {
        main.ViewMain();
        resourceBanner.ResourceMoveMain();
    }

    /// <summary>
    /// 언어에 따른 문자열 변경
    /// </summary>
    private void SetLanguage()
    {
        SetProductUI();
        shopString.text = Xml.GetXmlString(Xml.ResourceElement.PaidShop);
        thankString.text = Xml.GetXmlString(Xml.ResourceElement.ThankPurchase);
        rewardInfoText[0].text = Xml.GetXmlString(Xml.ResourceElement.WatchReward);
        rewardInfoText[1].text = Xml.GetXmlString(Xml.ResourceElement.WatchReward);
    }

    /// <summary>
    /// 버튼 시스템에서 사용
    /// </summary>
    public void _ShopCancelButton()
    {
        UIObejctDeepManager.EscapeKeyDown();
    }

    /// <summary>
    /// 프로덕트 설정
    /// </summary>
    private void SetProductUI()
    {
        // Row i uses androConsumable[i] and also SHOP_COIN, SHOP_DOLLAR and SHOP_WON at index i,
        // so those arrays and the three text arrays are read in parallel with the product list. A
        // missing or unavailable product leaves its row's texts as they were.
        for (int i = 0; i < IAPManager.androConsumable.Length; i++)
        {
            Product consumableProduct = IAPManager.singleton.GetProduct(IAPManager.androConsumable[i]);
            if (consumableProduct != null && consumableProduct.availableToPurchase)
            {
                ConsumableproductNameText[i].text = Xml.GetXmlString(Xml.ResourceElement.DinoCoin);
                // For example, row 1 reads the coin name followed by " X 65".
                ConsumableproductInfoText[i].text = Xml.GetXmlString(Xml.ResourceElement.DinoCoin) + " X " + GameConst.SHOP_COIN[i].ToString();
                // Any exception while building the price is caught and ignored. In that case the
                // row's price text stays as it was, while its name and info have already been set.
                try
                {
                    string str = string.Empty;
                    // SelectString picks one of two strings, both for the amount and for the
                    // currency suffix, which is wrapped in a size 18 rich-text tag. For example,
                    // row 0 shows either "0.99 USD" or "1,100 ₩".
                    str += LanguageUtil.SelectString(GameConst.SHOP_DOLLAR[i], GameConst.SHOP_WON[i]);
                    str += " " + "<size=18>" + LanguageUtil.SelectString("USD", "₩") + "</size>";
                    ConsumableproductPriceText[i].text = str;
                }
                catch
                {
                }
            }
        }
    }

    /// <summary>
    /// 버튼 시스템에서 사용
    /// </summary>
    public void _Consumable1()
    {
        IAPManager.singleton.BuyConsumable(0);
    }

    /// <summary>
    /// 버튼 시스템에서 사용
    /// </summary>
    public void _Consumable2()
    {
        IAPManager.singleton.BuyConsumable(1);
    }

    /// <summary>
    /// 버튼 시스템에서 사용
    /// </summary>
    public void _Consumable3()
    {
        IAPManager.singleton.BuyConsumable(2);
    }

    /// <summary>
    /// 버튼 시스템에서 사용
    /// </summary>
    public void _Consumable4()
    {
        IAPManager.singleton.BuyConsumable(3);
    }

    /// <summary>
    /// 버튼 시스템에서 사용
    /// </summary>
    public void _Consumable5()
    {
        IAPManager.singleton.BuyConsumable(4);
    }

    /// <summary>
    /// 버튼 시스템에서 사용
    /// </summary>
    public void _ShowVideoRewardButton()
    {
        // CheckRewardTime gates the ad; when it returns false, only the cancel sound plays.
        if (!main.CheckRewardTime())
        {
            buttons._CancelSound();
            return;
        }

        buttons._ClickSound();
        AdManager.singleton.ShowReward((bool reward) => {
            if (reward == true)
            {
                // RewardTime is stamped only when reward is true, so a failed ad leaves it as it
                // was.
                GameData.singleton.SystemData.RewardTime = DateTime.Now;
                GameData.singleton.SystemData.DinoCoin += 5;
                EventManager.TriggerEvent(EventManager.Events.UpdateResource);
                // The success alert is passed as the callback of TryCloudSave, so it appears only
                // when that event's handler invokes it.
                EventManager.TriggerEvent(EventManager.Events.TryCloudSave, () =>
                {
                    Alert.instance.Execute(Xml.GetXmlString(Xml.ResourceElement.WatchRewardResult1) + "5 " + Xml.GetXmlString(Xml.ResourceElement.WatchRewardResult2), 32);
                });
            }

            else
            {
                print("reward_Error");
                Alert.instance.Execute(Xml.GetXmlString(Xml.ResourceElement.RewardFailGetCoin), 32);
            }
        });

    }
}
