/*
 * Handles in-app purchases of consumable packs through Unity IAP. Awake registers each
 * kakinItemList entry as a consumable under its name for Google Play and under a prefixed name for
 * the Apple store, then starts initialization. OnInitialized stores the controller, which
 * PressKakin needs. A completed purchase is matched by product id against the list and credits
 * that entry's amount of red crystals, then saves. m_PurchaseInProgress blocks a second purchase
 * until success or failure clears it.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;

[System.Serializable]
public class KakinItem
{
    /// <summary>
    /// Store product id, and also the key that ProcessPurchase matches against.
    /// </summary>
    public string productName;
    /// <summary>
    /// Red crystals credited per purchase.
    /// </summary>
    public int amount;
}


/// 課金のマネージャー
public class KakinManager : MonoBehaviour, IStoreListener
{
    public KakinItem[] kakinItemList;

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {

        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();

        // Logs the title, description, currency code and prices of each purchasable product.
        foreach(var product in controller.products.all)
        {
            if(product.availableToPurchase)
            {
                Debug.Log(string.Join(" - ",
                new[]
                {
                    product.metadata.localizedTitle,
                    product.metadata.localizedDescription,
                    product.metadata.isoCurrencyCode,
                    product.metadata.localizedPrice.ToString(),
                    product.metadata.localizedPriceString
                }));
            }
        }

        if(m_Controller.products.all.Length > 0)
        {
            m_SelectedItemIndex = 0;
        }
    }

    //キー(ProductID)からプロダクト選択
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("購入成功。買ったのは: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        // The flag clears on success, so PressKakin accepts the next request.
        m_PurchaseInProgress = false;
        for (int i = 0; i < kakinItemList.Length; i++)
        {
            // Ordinal comparison, so ids must match exactly, including case. Only the first
            // matching entry is credited.
            if(string.Equals(e.purchasedProduct.definition.id, kakinItemList[i].productName, System.StringComparison.Ordinal))
            {
                SavableSingleton<SaveData>.Instance.moneyData.redCrystal += kakinItemList[i].amount;
                SavableSingleton<SaveData>.Instance.Save();
                Header.s_header.SetMoneyText();
                break;
            }
        }

        // Complete tells the store the consumable was delivered, which finishes the transaction.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("購入失敗。購入しようとしたのは⇒ " + item.definition.id);
        Debug.Log("失敗の理由は:" + r);
        m_PurchaseInProgress = false;
    }

    public void Awake()
    {
        var module = StandardPurchasingModule.Instance();
        module.useMockBillingSystem = true;
        var builder = ConfigurationBuilder.Instance(module, new IPurchasingModule[0]);
        //ここで、GooglePlayのライセンスキーを入れる
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        
        //ターゲットプラットフォーム上に、プロダクトとストアで
        //使われるプロパティを入力する
        for(int i = 0;i < kakinItemList.Length;i++)
        {
            // Each product gets an Android id equal to its name and an Apple id with a fixed
            // prefix.
            builder.AddProduct(kakinItemList[i].productName, ProductType.Consumable,
            new IDs()
            {
                //ストア上に、プロダクトの追加。
                //通常はAndroidのマーケットで使うプロダクト名
                { string.Empty + kakinItemList[i].productName, GooglePlay.Name },
                // Apple App Store向けのプロダクト
                { "com.ralbevia.yupara." + kakinItemList[i].productName, AppleAppStore.Name },
            });
        }

        // Initialization is asynchronous, and OnInitialized or OnInitializeFailed is called later.
        UnityPurchasing.Initialize(this, builder);
    }

    public void Update()
    {
    }

    // 外部課金処理（コンビニ決済など）で決済した場合
    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("課金の初期化処理失敗");
        // Each failure reason only logs a message, and nothing retries.
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    /// <summary>
    /// selectNum indexes the store's product array, not kakinItemList. OnInitialized must have run
    /// first so that m_Controller is set.
    /// </summary>
    public void PressKakin(int selectNum)
    {
        if (m_PurchaseInProgress)
        {
            return;
        }
        m_Controller.InitiatePurchase(m_Controller.products.all[selectNum]);
        // Set after the purchase starts. ProcessPurchase or OnPurchaseFailed clears it.
        m_PurchaseInProgress = true;
    }

    IStoreController m_Controller;
    IAppleExtensions m_AppleExtensions;
    bool m_PurchaseInProgress;

    Selectable m_InteractableSelectable;
    int m_SelectedItemIndex = -1;
}
