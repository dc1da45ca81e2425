/*
 * Sells coin packs through Unity IAP. On Start it registers five consumable products, each pairing
 * a Google Play ID with the Apple ID at the same index, and begins asynchronous initialization;
 * the result arrives in OnInitialized or OnInitializeFailed. The store controller and extension
 * provider are static, so one initialization serves every instance across scenes, and purchases
 * are ignored until both are set. BuyConsumable starts a purchase by index. ProcessPurchase then
 * validates the receipt, credits coins from GameConst.SHOP_COIN by the product's position, logs
 * analytics, triggers a resource update and cloud save, and completes the transaction.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.EventSystems;
using Firebase.Analytics;

/// <summary>
/// Implementing IStoreListener lets this instance be passed to UnityPurchasing.Initialize as the
/// target of every store callback below.
/// </summary>
public class IAPManager : Singleton<IAPManager>, IStoreListener{

    // アプリに表示するアイテムを格納する変数
    private static IStoreController m_StoreController;
    /// <summary>
    /// Both static fields are set only in OnInitialized, and IsInitialized requires both to be
    /// non-null.
    /// </summary>
    private static IExtensionProvider m_StoreExtensionProvider;

    /// <summary>
    /// Index i in this array and in appleConsumable names the same product. The Google Play ID
    /// doubles as the cross-store ID, and i also selects GameConst.SHOP_COIN[i] in ProcessPurchase,
    /// so all three must keep the same order.
    /// </summary>
    public static readonly string[] androConsumable = {
        "coin_1", "coin_2", "coin_3", "coin_4", "coin_5"
    };

    public static readonly string[] appleConsumable = {
        "consumable_1", "consumable_2", "consumable_3", "consumable_4", "consumable_5"
    };

    // Start is called before the first frame update
    void Start(){
        // 初期化が確認で花なかったら初期化処理を行う。
        // この作業は各シーンのStart関数で行う。
        if (m_StoreController == null) {
            InitializePurchasing();
        }
    }

    /// <summary>
    /// 課金システムの初期化
    /// </summary>
    private void InitializePurchasing(){

        // Returns early so products are not registered a second time once the controller and
        // provider exist.
        if (IsInitialized()){
            return;
        }

        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // The loop bound comes from the Google Play array but also indexes appleConsumable with
        // the same i, so the Apple array must be at least as long.
        for(int i = 0; i < androConsumable.Length; ++i){
            // 作成したIDを参照して商品を表示させます。
            builder.AddProduct(androConsumable[i], ProductType.Consumable, new IDs {
                { androConsumable[i], GooglePlay.Name },
                { appleConsumable[i], AppleAppStore.Name }
            });
        }

        // Unity IAP の初期化開始。
        // 結果は OnInitialized か OnInitializeFailed のどちらかで返されます。
        UnityPurchasing.Initialize(this, builder);

    }

    private bool IsInitialized(){
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    /// <summary>
    /// _idNum indexes androConsumable directly, so a value outside 0-4 throws
    /// IndexOutOfRangeException before the store is consulted.
    /// </summary>
    public void BuyConsumable(int _idNum) {
        BuyProductID(androConsumable[_idNum]);
    }

    /// <summary>
    /// 指定した商品IDで購入処理を開始します
    /// </summary>
    /// <param name="_productId"></param>
    // 商品を購入するときに使われる関数。
    private void BuyProductID(string _productId) {

        // If the store is not initialized, or the product is missing or unavailable, the request
        // ends here and no purchase callback follows.
        if (IsInitialized()) {
            //商品の情報を取得
            Product product = m_StoreController.products.WithID(_productId);
            if (product != null && product.availableToPurchase) {
                // 購入手続きを行います。
                m_StoreController.InitiatePurchase(product);
            }

            else {

            }
        }
        else {

        }

    }

    /// <summary>
    /// 購入の復元
    /// </summary>
    public void RestorePurchases() {

        if (!IsInitialized()) {
            return;
        }

        // Restoring is attempted only on iPhone and macOS players; other platforms return without
        // contacting the store.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer) {
            IAppleExtensions apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) => {
                //リストア不要なら削除して良い処理
            });
        }
        else {
        }
    }


    /// <summary>
    /// 課金システムの初期化成功
    /// </summary>
    /// <param name="controller"></param>
    /// <param name="extensions"></param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions){

        // Storing both objects makes IsInitialized true, which is what lets BuyProductID and
        // RestorePurchases proceed.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;

        // A restore is requested right after initialization, and neither branch acts on its
        // result.
        extensions.GetExtension<IAppleExtensions>().RestoreTransactions((result) => {
            if (result) {                
            } else {
                // 購入復元処理が失敗・キャンセルされた場合はここに来る
            }
        });

    }

    /// <summary>
    /// 課金システムの初期化失敗
    /// </summary>
    /// <param name="error"></param>
    public void OnInitializeFailed(InitializationFailureReason error){

        // The failure reason is shown to the user in an alert and also written to the log.
        Alert.instance.Execute("init \n: " + error.ToString());
        Debug.Log("IAP Init : " + error.ToString());

        switch (error) {
            case InitializationFailureReason.AppNotKnown:
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                break;
            case InitializationFailureReason.NoProductsAvailable:
                break;
        }
    }

    /// <summary>
    /// 購入時に呼ばれる処理
    /// </summary>
    /// <param name="args">購入された製品情報</param>
    /// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args){

        // アイテム付与前の検証が成功したか（検証に何らかの懸念点が検出されなかったか）
        bool validPurchase = true;

        // The validator checks the receipt's signature against the embedded tangle data for each
        // store and compares the receipt's bundle ID with this application's identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

        try {
            // 購入データの検証を行います。
            // Google Play ストアまたは Apple ストア以外からのデータであった場合
            // IAPSecurityException例外が発生します。
            var result = validator.Validate(args.purchasedProduct.receipt);
            // This loop only logs Apple transaction fields; it has no effect on whether coins are
            // granted.
            foreach (IPurchaseReceipt productReceipt in result) {
                // Google Pley　なら
                GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                if (null != google) {
                }

                // Apple のApp Storeなら
                AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                if (null != apple) {
                    Debug.Log("apple ID1 : " + apple.originalTransactionIdentifier);
                    Debug.Log("apple ID2 : " + apple.subscriptionExpirationDate);
                    Debug.Log("apple ID3 : " + apple.cancellationDate);
                    Debug.Log("apple ID4 : " + apple.quantity);
                }
            }
        } 
        catch (IAPSecurityException e) {
            // A validation exception clears the grant flag and shows the failure alert. Execution
            // still reaches the Complete return below, so the transaction finishes without coins.
            validPurchase = false;
            Alert.instance.Execute(Xml.GetXmlString(Xml.ResourceElement.PurchaseFailed));
            print("IAP / Purchase failed : " + e.Message);
        }

        // アイテム付与
        if (validPurchase) {

            // 付与するアイテムを確認する
            string purchasedId = args.purchasedProduct.definition.id;
            // 付与するアイテムの個数
            int coinNum = 0;
            // Finds the purchased ID's position using ordinal comparison, and every branch credits
            // SHOP_COIN at that index. Example: "coin_3" matches i = 2 and adds SHOP_COIN[2]. If
            // no ID matches, coinNum stays 0, which skips the analytics, save and alert below.
            for (int i = 0; i < androConsumable.Length; ++i) {
                if (String.Equals(purchasedId, androConsumable[i], StringComparison.Ordinal)) {
                    if(i == 0) {
                        Singleton<GameData>.singleton.SystemData.DinoCoin += GameConst.SHOP_COIN[i];
                        coinNum = GameConst.SHOP_COIN[i];
                        print("Consumable product1");
                        break;
                    }
                    else if (i == 1) {
                        Singleton<GameData>.singleton.SystemData.DinoCoin += GameConst.SHOP_COIN[i];
                        coinNum = GameConst.SHOP_COIN[i];
                        print("Consumable product2");
                        break;
                    }
                    else if (i == 2) {
                        Singleton<GameData>.singleton.SystemData.DinoCoin += GameConst.SHOP_COIN[i];
                        coinNum = GameConst.SHOP_COIN[i];
                        print("Consumable product3");
                        break;
                    }
                    else if (i == 3) {
                        Singleton<GameData>.singleton.SystemData.DinoCoin += GameConst.SHOP_COIN[i];
                        coinNum = GameConst.SHOP_COIN[i];
                        print("Consumable product4");
                        break;
                    }
                    else if (i == 4) {
                        Singleton<GameData>.singleton.SystemData.DinoCoin += GameConst.SHOP_COIN[i];
                        coinNum = GameConst.SHOP_COIN[i];
                        print("Consumable product5");
                        break;
                    }
                }
            }

            // コインが付与されるときの処理
            if(coinNum != 0) {
                //결제수단 이벤트.
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventAddPaymentInfo);

                //구매 이벤트.
                FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEcommercePurchase);

                //アイテム処理を行ったのでデータセーブ呼ぶ
                EventManager.TriggerEvent(EventManager.Events.UpdateResource);
                // The reward alert is not shown directly; it is handed over as the callback of the
                // TryCloudSave event.
                EventManager.TriggerEvent(EventManager.Events.TryCloudSave, () => { InstanceAlert(coinNum); });
            }
        }

        // 現在の購入手続きを完了し、保留中の取引ではなくします。
        // Unity IAPがバックグラウンドで管理しているトランザクションのキャッシュから、
        // トランザクションが削除されるのもこれが契機です。
        // Unity IAPの管理するキャッシュにずっとトランザクションが入ったままだと、
        // アプリのストレージ容量をどんどん圧迫していってしまいますから、
        // 課金処理が正常に完了したら必ずコールするようにしてください。
        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Places the coin count between two localized strings. Example: 500 yields text1 + "500" + " "
    /// + text2.
    /// </summary>
    void InstanceAlert(int _coin) {
        Alert.instance.Execute(Xml.GetXmlString(Xml.ResourceElement.WatchRewardResult1) + _coin.ToString() + " " + Xml.GetXmlString(Xml.ResourceElement.WatchRewardResult2));
    }

    /// <summary>
    /// 購入失敗時に実行される処理
    /// </summary>
    /// <param name="product">購入した製品のID</param>
    /// <param name="failureReason">失敗した理由</param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason){

        // Logs the store-specific ID, which is taken from the product definition rather than the
        // ID passed to BuyProductID.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}',PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));

        // Every listed reason except UserCancelled shows the same purchase-failed alert and log
        // line. A cancellation stays silent.
        switch (failureReason) {
            case PurchaseFailureReason.PurchasingUnavailable:
            case PurchaseFailureReason.ExistingPurchasePending:
            case PurchaseFailureReason.DuplicateTransaction:
            case PurchaseFailureReason.ProductUnavailable:
                Alert.instance.Execute(Xml.GetXmlString(Xml.ResourceElement.PurchaseFailed));
                print("IAP / Purchase failed : " + failureReason);
                break;
            case PurchaseFailureReason.UserCancelled:
                break;
            case PurchaseFailureReason.SignatureInvalid:
            case PurchaseFailureReason.PaymentDeclined:
            case PurchaseFailureReason.Unknown:
                Alert.instance.Execute(Xml.GetXmlString(Xml.ResourceElement.PurchaseFailed));
                print("IAP / Purchase failed : " + failureReason);
                break;
        }
    }

    /// <summary>
    /// 商品情報の取得
    /// </summary>
    /// <param name="_productId"></param>
    /// <returns></returns>
    public Product GetProduct(string _productId) {

        // Returns null before initialization instead of throwing, and WithID also yields null for
        // an unknown ID.
        if (m_StoreController != null) {
            return m_StoreController.products.WithID(_productId);
        }

        return null;
    }
}
