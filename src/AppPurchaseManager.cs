/*
 * Buys coin packs through Unity IAP, acting as the store listener. Awake registers one consumable
 * product for each entry in BuyItemPopUp.coins and starts initialization. OnInitialized then keeps
 * the controller and Apple extensions and copies each available product's price into
 * BuyItemPopUp.prices. BuyItem and buyReviveTicket start a purchase only when none is in progress,
 * and they need OnInitialized to have run first, since m_Controller is set only there.
 * ProcessPurchase matches the product id to its index in itemIDs, adds that many coins, plays a
 * sound and closes the pause popup. OnPurchaseFailed clears the same flag and popup.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using UnityEngine.UI;

using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

public class AppPurchaseManager : SingletonMonoBehaviour<AppPurchaseManager>, IStoreListener
{
    /// <summary>
    /// Filled in registration order by Awake; ProcessPurchase uses an id's position here to pick
    /// the coin amount.
    /// </summary>
    private List<string> itemIDs = new List<string>();
	private IStoreController m_Controller;
	private IAppleExtensions m_AppleExtensions;
	/// <summary>
	/// Blocks overlapping purchases: set after InitiatePurchase, cleared in ProcessPurchase and
	/// OnPurchaseFailed.
	/// </summary>
	private bool m_PurchaseInProgress;
    private Selectable m_InteractableSelectable;
    /// <summary>
    /// Stays -1 until OnInitialized finds at least one product, then becomes 0.
    /// </summary>
    private int m_SelectedItemIndex = -1;

    #region IStoreListener

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
        // Deferred purchases are only logged; the in-progress flag and popup stay as they were
        // until a later callback.
        m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
        
        
        //get prices
        int i = 0;
        // i counts every product, available or not, so prices slot i comes from the i-th entry of
        // products.all, and an unavailable product leaves its slot unchanged.
        foreach(Product prod in controller.products.all)
        {
            if(prod.availableToPurchase)
            {
                // localizedPrice is a decimal, so this stores the bare number without the currency
                // symbol that localizedPriceString carries.
                BuyItemPopUp.prices[i] = prod.metadata.localizedPrice.ToString();

                Debug.Log(string.Join(" - ",
                    new[]
                    {
                        prod.definition.id,
                        prod.metadata.localizedTitle,
                        prod.metadata.localizedDescription,
                        prod.metadata.isoCurrencyCode,
                        prod.metadata.localizedPrice.ToString(),
                        prod.metadata.localizedPriceString
                    }));
            }
            
            ++i;
        }
        
        if (m_Controller.products.all.Length > 0)
        {
            m_SelectedItemIndex = 0;
        }
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
    	string purchasedId = e.purchasedProduct.definition.id;
        Debug.Log("Purchase Item ID: " + purchasedId); 
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);

        m_PurchaseInProgress = false;
       	
       	// Example: an id ending in "3" was added third, so it has index 2 and grants
       	// BuyItemPopUp.coins[2].
       	int purchasedIndex = itemIDs.IndexOf( purchasedId );
		
		GoogleAnalyticsManager.LogPurchasedItem( purchasedId.ToString() );

        DataManager.AddCredit(BuyItemPopUp.coins[purchasedIndex]);
		
		//SE
		SingletonMonoBehaviour<PointManager>.Instance.AddCoinSE( (purchasedIndex + 1) );
		
        PopUpManager.DeleteTempGameStopPopUp();
        
        // Complete tells Unity IAP the consumable has been delivered, so it does not redeliver it.
        return PurchaseProcessingResult.Complete;
    }
  
  
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);

        // Sometimes the device deems a purchase as eligible but then proceeds to fail it immediately after prompting the user, setting m_PurchaseInProgress to false in that situation is valid
        m_PurchaseInProgress = false;
        // Closes the pause popup that BuyItem opened.
        PopUpManager.DeleteTempGameStopPopUp();
    }

    /// <summary>
    /// Failures are only logged; m_Controller stays null, so purchase calls cannot work afterwards.
    /// </summary>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");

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
    #endregion

    public void Awake()
    {
        var module = StandardPurchasingModule.Instance();
        // The fake store used outside real stores shows its standard user dialogs.
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
        var builder = ConfigurationBuilder.Instance(module);
         builder.Configure<IGooglePlayConfiguration> ().SetPublicKey ("GOOGLE_PLAY_PUBLIC_KEY");
         
         //アイテム

         for (int i = 0; i < BuyItemPopUp.coins.Length; i++)
         {
             ProductType item = ProductType.Consumable;
             // Ids are itemURI followed by a 1-based number; with three coin entries they end in
             // 1, 2 and 3.
             string id = BuyItemPopUp.itemURI + (i + 1).ToString();
             
             itemIDs.Add( id );
             
             // The same id string is used for both the App Store and Google Play.
             builder.AddProduct(id, item, new IDs
              {
                  {id, AppleAppStore.Name, GooglePlay.Name},
              });

         }
         
        // Initialization runs asynchronously and ends in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }
    
    private void OnTransactionsRestored(bool success)
    {
        Debug.Log("Transactions restored.:" + success);
    }

    void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }
    
    #region purchase functions
    
    /// <summary>
    /// Always buys products.all[0] and, unlike BuyItem, opens no pause popup.
    /// </summary>
    public void buyReviveTicket()
    {
        if (m_PurchaseInProgress == true)
        {
            return;
        }

        m_Controller.InitiatePurchase(m_Controller.products.all[0]);

        m_PurchaseInProgress = true;
    }

    /// <summary>
    /// i is a position in products.all; the pause popup opens after the purchase starts and is
    /// closed by ProcessPurchase or OnPurchaseFailed.
    /// </summary>
    public void BuyItem(int i)
    {
        if (m_PurchaseInProgress == true)
        {
            return;
        }

        Debug.Log("buy:" + m_Controller.products.all[i]);
        m_Controller.InitiatePurchase(m_Controller.products.all[i]);

        m_PurchaseInProgress = true;
        
        PopUpManager.TempGameStopPopUp();
    }
    
    public void restoreItem()
    {
        // Uses the Apple extension obtained in OnInitialized; the result is only logged.
        m_AppleExtensions.RestoreTransactions(OnTransactionsRestored);
    }
    #endregion
}
