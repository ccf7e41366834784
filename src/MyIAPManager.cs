/*
 * Runs Unity IAP purchasing. Start registers every entry of the static purchaseIDController array
 * plus one subscription and initializes the store; five seconds later the entries are sorted into
 * gold and cash lists. Each buy method sets a kind flag, and BuyProductID records the product ID
 * and amount before starting the purchase. ProcessPurchase then validates the receipt and grants
 * the reward only when the product ID matches the recorded one, choosing by product type and flag.
 * The static array must be filled before Start runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class MyIAPManager : MonoBehaviour, IStoreListener
{
	public static string kProductIDSubscription = "subscription";

	[SerializeField]
	private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";

	[SerializeField]
	private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original";

	private CrossPlatformValidator validator;

	private string m_LastTransationID;

	private string m_LastReceipt;

	private IStoreController controller;

	private IExtensionProvider extensions;

	/// <summary>
	/// Holds the ID of the pending purchase; ProcessPurchase grants content only for a purchase
	/// whose ID equals this exactly.
	/// </summary>
	private string currentPurchaseID;

	/// <summary>
	/// Holds the amount granted with the pending purchase. UnlockAll and RemoveAds pass the array
	/// index here, and RestorePurchases passes 0.
	/// </summary>
	private int coinsToAdd;

	public static PurchaseID_Controller[] purchaseIDController;
	public static string currentPurchaseIDs;
	private int itemtypeIndex;

	[HideInInspector]
	public List<PurchaseID_Controller> goldList = new List<PurchaseID_Controller>();

	[HideInInspector]
	public List<PurchaseID_Controller> cashList = new List<PurchaseID_Controller>();

	/// <summary>
	/// Set by the buy methods and cleared by ProcessPurchase when it grants that kind.
	/// </summary>
	private bool isGoldPurchase;

	private bool isCashPurchase;

	private bool isremoveAds;

	private bool isUnlockAll;

	public void Start()
	{
		DontDestroyOnLoad(base.gameObject);
		StandardPurchasingModule config = StandardPurchasingModule.Instance();
		ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(config);
		string appReceipt = configurationBuilder.Configure<IAppleConfiguration>().appReceipt;
		bool flag = configurationBuilder.Configure<IAppleConfiguration>().canMakePayments;
		PurchaseID_Controller[] array = purchaseIDController;
		// Each configured entry is registered under its own ID and product type.
		foreach (PurchaseID_Controller purchaseID_Controller in array)
		{
			configurationBuilder.AddProduct(purchaseID_Controller.purchaseID, purchaseID_Controller.purchaseableType);
		}
		// The subscription uses one ID in code, mapped to separate store IDs for Google Play and
		// the Mac App Store.
		configurationBuilder.AddProduct(kProductIDSubscription, ProductType.Subscription, new IDs
		{
			{
				kProductNameGooglePlaySubscription,
				new string[1]
				{
					"GooglePlay"
				}
			},
			{
				kProductNameAppleSubscription,
				new string[1]
				{
					"MacAppStore"
				}
			}
		});
		UnityPurchasing.Initialize(this, configurationBuilder);
		// GoldInApp and CashInApp index the lists built here, so they rely on this delayed call
		// having run.
		Invoke("getSpecificItemList",5);
	}

	private void getSpecificItemList()
	{
		// The lists keep array order, so a list index counts only entries of that kind: with Cash,
		// Gold, Gold, gold index 1 is array entry 2.
		for (int i = 0; i < purchaseIDController.Length; i++)
		{
			if (purchaseIDController[i].itemType == ItemType.Gold)
			{
				goldList.Add(purchaseIDController[i]);
			}
		}
		for (int j = 0; j < purchaseIDController.Length; j++)
		{
			if (purchaseIDController[j].itemType == ItemType.Cash)
			{
				cashList.Add(purchaseIDController[j]);
			}
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		// Storing both makes IsInitialized true, which BuyProductID and RestorePurchases require.
		this.controller = controller;
		this.extensions = extensions;
		// Restored transactions come back through ProcessPurchase, where they are granted only if
		// their ID matches currentPurchaseID.
		extensions.GetExtension<IAppleExtensions>().RestoreTransactions(delegate (bool result)
		{
			if (result)
			{
				Debug.Log("Result for restoration started is true");
			}
		});
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		bool receiptValidation = true;
		m_LastTransationID = e.purchasedProduct.transactionID;
		m_LastReceipt = e.purchasedProduct.receipt;
		// The validator checks the receipt against Google Play and Apple key data and the app
		// identifier; an IAPSecurityException marks the receipt invalid.
		validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
		try
		{
			IPurchaseReceipt[] array = validator.Validate(e.purchasedProduct.receipt);
			foreach (IPurchaseReceipt purchaseReceipt in array)
			{
				Debug.Log(purchaseReceipt.productID);
				Debug.Log(purchaseReceipt.purchaseDate);
				Debug.Log(purchaseReceipt.transactionID);
			}
		}
		catch (IAPSecurityException)
		{
			Debug.Log("Invalid receipt, not unlocking content");
			receiptValidation = false;
		}
		// An invalid receipt or an ID that is not the pending one still reaches the Complete
		// return, so the store finishes the transaction without granting anything.
		if (receiptValidation)
		{
			Debug.Log("Purchase is valid");
			if (string.Equals(e.purchasedProduct.definition.id, currentPurchaseID, StringComparison.Ordinal))
			{
				Debug.Log("Product Type : " + e.purchasedProduct.definition.type);
				if (e.purchasedProduct.definition.type == ProductType.Consumable)
				{
					// Cash takes precedence if both consumable flags are set.
					if (isCashPurchase)
					{
						isCashPurchase = false;
						Data.CoinsAddition(coinsToAdd);
						Debug.Log("Add Cash: " + coinsToAdd);
					}
					else if (isGoldPurchase)
					{
						isGoldPurchase = false;
						Data.GoldAddition(coinsToAdd);
						// Gold is added to the saved Total_Coins, which falls back to
						// GameConstants._TotalCoins when unset: 500 saved plus 100 bought stores
						// 600.
						PlayerPrefs.SetInt("Total_Coins", PlayerPrefs.GetInt("Total_Coins",GameConstants._TotalCoins) + coinsToAdd);
						if (MainMenuScript._instance != null)
						{
							MainMenuScript._instance.InitializeCoins();
						}
						Debug.Log("Add Gold : " + coinsToAdd);
					}
				}
				else if (e.purchasedProduct.definition.type == ProductType.NonConsumable)
				{
					// Remove ads is checked before unlock all.
					if (isremoveAds)
					{
						isremoveAds = false;
						Debug.Log("Remove Ads Purchased");
						Data.RemoveAdsPurchased();
						if (MainMenuScript._instance != null)
						{
							MainMenuScript._instance.checkRemoveAds();
						}
					}
					else if (isUnlockAll)
					{
						isUnlockAll = false;
						Data.UnlockAllPurchased();
					}
				}
				Debug.LogError("Target Purchased Succefully of ID " + e.purchasedProduct.definition.id);
			}
		}
		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
	}

	/// <summary>
	/// id is a position in goldList, not in the full array; coins is the amount granted once the
	/// purchase is processed.
	/// </summary>
	public void GoldInApp(int id, int coins)
	{
		isGoldPurchase = true;
		BuyProductID(goldList[id].purchaseID, coins);
	}

	public void CashInApp(int id, int coins)
	{
		isCashPurchase = true;
		BuyProductID(cashList[id].purchaseID, coins);
	}

	public void BuyProductID(string productId, int value = 0)
	{
		// These are recorded before the initialization check, so even a failed attempt replaces
		// the pending ID and amount.
		currentPurchaseID = productId;
		coinsToAdd = value;
		Debug.Log("Purchasing id received is " + productId);
		Debug.Log(string.Format("Purchasing product id is ", productId));
		if (IsInitialized())
		{
			Product product = controller.products.WithID(productId);
			// WithID gives null for an unknown ID, so both cases fall to the failure log.
			if (product != null && product.availableToPurchase)
			{
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				controller.InitiatePurchase(product);
			}
			else
			{
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
			}
		}
		else
		{
			Debug.Log("BuyProductID FAIL. Not initialized.");
		}
	}

	private bool IsInitialized()
	{
		return controller != null && extensions != null;
	}

	public void UnlockAll()
	{
		isUnlockAll = true;
		// Only the first UnlockAll entry is bought, with its array index as the amount.
		for (int i = 0; i < purchaseIDController.Length; i++)
		{
			if (purchaseIDController[i].itemType == ItemType.UnlockAll)
			{
				BuyProductID(purchaseIDController[i].purchaseID, i);
				break;
			}
		}
	}

	public void RemoveAds()
	{
		isremoveAds = true;
		for (int i = 0; i < purchaseIDController.Length; i++)
		{
			if (purchaseIDController[i].itemType == ItemType.RemoveAds)
			{
				BuyProductID(purchaseIDController[i].purchaseID, i);
				break;
			}
		}
	}

	public void RestorePurchases()
	{
		if (!IsInitialized())
		{
			Debug.Log("RestorePurchases FAIL. Not initialized.");
		}
		else if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");
			IAppleExtensions extension = extensions.GetExtension<IAppleExtensions>();
			extension.RestoreTransactions(delegate (bool result)
			{
				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				// After the restore callback, each non-consumable in the array goes through
				// BuyProductID with amount 0.
				for (int i = 0; i < purchaseIDController.Length; i++)
				{
					if (purchaseIDController[i].purchaseableType == ProductType.NonConsumable)
					{
						BuyProductID(purchaseIDController[i].purchaseID, 0);
					}
				}
			});
		}
		else
		{
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
}
