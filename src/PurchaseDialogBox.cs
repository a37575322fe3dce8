/*
 * Runs the coin shop dialog and its in-app purchases. Start registers the instance, hides the
 * dialog, picks which deal to show and initializes Unity IAP with six consumable coin packs; the
 * store then calls back into OnInitialized, ProcessPurchase or OnPurchaseFailed. Each time the
 * dialog is enabled, IAPLoyaltyRewardCalculator rescales the pack amounts by loyalty and player
 * level and refreshes the labels. A buy click maps the selected toggle to a product index and
 * starts the purchase. A completed purchase credits the matching pack from givenDefaultValues,
 * saves, updates the UI and reports analytics.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Game.SlotGame.Server;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

public class PurchaseDialogBox : CrossHandler, IStoreListener
{
	/// <summary>
	/// Set back to true 0.2 s after a failed purchase through DisableDialogFlag.
	/// </summary>
	private bool ShowDialogFlag = true;

	public static PurchaseDialogBox PurchaseDialogBox_go;

	public UILabel[] actualCoinsLabel;

	public UILabel[] givenCoinsLabel;

	public UILabel[] ConcessionLabels;

	public UIToggle[] toggles;

	public UILabel[] dollarLabels;

	public GameObject IAPContents;

	public GameObject Transparent;

	public GameObject EarnCoinsButton;

	/// <summary>
	/// Shown coin amounts per pack before the deal concession. IAPLoyaltyRewardCalculator
	/// overwrites these start values each time the dialog is enabled.
	/// </summary>
	public long[] actualDefaultValues = new long[6]
	{
		60000000L, 130000000L, 300000000L, 700000000L, 1400000000L, 3000000000L
	};

	/// <summary>
	/// Coins credited per pack after the concession. OnSuccessfulPurchase reads these, so they hold
	/// the most recently recalculated values.
	/// </summary>
	public long[] givenDefaultValues = new long[6]
	{
		72000000L, 156000000L, 390000000L, 980000000L, 2100000000L, 6000000000L
	};

	public GameObject purchasefailed_screen;

	public GameObject purchaseSuccess_Screen;

	private int iap_SelectedItemIndex = -1;

	public static bool purchaseOpen;

	private bool isWeekend;

	private bool isFirstDeal;

	private string ToggleName;

	public UILabel UserLoyaltyReward;

	public UILabel LoyalityReward_SuccessDialog;

	public UILabel PurchaseCoin_SuccessDialog;

	private int EarnedLoyalityPoints;

	private long PurchasedCoins;

	/// <summary>
	/// Set in OnInitialized and needed by purchase, so it is null until the store finishes
	/// initializing.
	/// </summary>
	public IStoreController iap_controller;

	/// <summary>
	/// Blocks purchase from starting a second InitiatePurchase. It is cleared on success, on
	/// failure and when the success dialog closes.
	/// </summary>
	public bool iap_PurchaseInProgress;

	/// <summary>
	/// Unity IAP calls this once initialization succeeds. It keeps the controller for purchase and
	/// logs the products that can be bought.
	/// </summary>
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		iap_controller = controller;
		NGUIDebug.Log("Available items:");
		foreach (Product item in controller.products.all)
		{
			if (item.availableToPurchase)
			{
				Debug.Log(string.Join(" - ", item.metadata.localizedTitle, item.metadata.localizedDescription, item.metadata.isoCurrencyCode, item.metadata.localizedPrice.ToString(), item.metadata.localizedPriceString, item.transactionID, item.receipt));
			}
		}
		int num;
		for (num = 0; num < controller.products.all.Length; num++)
		{
			_ = controller.products.all[num];
			NGUIDebug.Log("item..." + controller.products.all[num] + "length..." + controller.products.all.Length);
		}
	}

	/// <summary>
	/// The store calls this for a completed payment. It hands the product id to
	/// OnSuccessfulPurchase and returns Complete, so the store treats the consumable as delivered
	/// and does not report it again.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
		NGUIDebug.Log("Receipt: " + e.purchasedProduct.receipt);
		iap_PurchaseInProgress = false;
		Debug.Log("ids...." + e.purchasedProduct.definition.id);
		OnSuccessfulPurchase(e.purchasedProduct.definition.id);
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// Hides the loading overlay and shows the failure screen, which PurchaseFailedOkButton
	/// dismisses.
	/// </summary>
	public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
	{
		Debug.Log("Purchase failed: " + item.definition.id);
		Debug.Log(r);
		iap_PurchaseInProgress = false;
		MachineLoading.Activate(false);
		purchasefailed_screen.SetActive(true);
		Invoke("DisableDialogFlag", 0.2f);
	}

	/// <summary>
	/// Only logs the reason. iap_controller stays null, so purchases remain unavailable.
	/// </summary>
	public void OnInitializeFailed(InitializationFailureReason error)
	{
		NGUIDebug.Log("Billing failed to initialize!");
		switch (error)
		{
		case InitializationFailureReason.AppNotKnown:
			NGUIDebug.Log("Is your App correctly uploaded on the relevant publisher console?");
			break;
		case InitializationFailureReason.PurchasingUnavailable:
			NGUIDebug.Log("Billing disabled!");
			break;
		case InitializationFailureReason.NoProductsAvailable:
			NGUIDebug.Log("No products available for purchase!");
			break;
		}
	}

	private void OnEnable()
	{
		// Hides the earn-coins button once the stored ad count reaches 4. A missing key reads as
		// 0, so the button shows by default.
		if (PlayerPrefs.GetInt("Ads_Number") >= 4)
		{
			EarnCoinsButton.SetActive(value: false);
		}
		else
		{
			EarnCoinsButton.SetActive(value: true);
		}
		// Refreshes prices and labels on every opening, because loyalty level and player level may
		// have changed.
		IAPLoyaltyRewardCalculator();
	}

	private void Start()
	{
		// Registers the static instance and then hides the object. ActiveDialogBox later
		// re-enables it, which runs OnEnable.
		PurchaseDialogBox_go = this;
		base.gameObject.SetActive(value: false);
		// Deal flags are evaluated once per start, and a first-time deal takes priority over the
		// regular deal.
		PlayerLocalData.IsWeekendDealActivated = IsWeekendDealActivated();
		PlayerLocalData.IsFirstDealActivated = IsFirstDealActivated();
		if (PlayerLocalData.IsFirstDealActivated) Instantiate(Resources.Load("Deals/FirstTimeDeal"), base.transform.parent);
		else DealsCalculator.ShowDeal();
		Array values = Enum.GetValues(typeof(Constants.IAPKeys));
		string[] array = new string[values.Length];
		int num = 0;
		foreach (Constants.IAPKeys item in values)
		{
			array[num] = item.ToString();
			num++;
		}
		// Declares six consumable products, Product1 to Product6, each mapped to a store id from
		// Constants.IAPKeys for Google Play. Initialization reports back through OnInitialized or
		// OnInitializeFailed.
		StandardPurchasingModule instance = StandardPurchasingModule.Instance();
		ConfigurationBuilder instance2 = ConfigurationBuilder.Instance(instance);
		string productId = "Product1";
		ProductType consumable = ProductType.Consumable;
		IDs ids = new IDs();
		ids.Add(Constants.IAPKeys.coinscl_1.ToString(), "GooglePlay");
		instance2.AddProduct(productId, consumable, ids);
		string productId2 = "Product2";
		ProductType consumable2 = ProductType.Consumable;
		ids = new IDs();
		ids.Add(Constants.IAPKeys.coinscl_2.ToString(), "GooglePlay");
		instance2.AddProduct(productId2, consumable2, ids);
		string productId3 = "Product3";
		ProductType consumable3 = ProductType.Consumable;
		ids = new IDs();
		ids.Add(Constants.IAPKeys.coinscl_3.ToString(), "GooglePlay");
		instance2.AddProduct(productId3, consumable3, ids);
		string productId4 = "Product4";
		ProductType consumable4 = ProductType.Consumable;
		ids = new IDs();
		ids.Add(Constants.IAPKeys.coinscl_4.ToString(), "GooglePlay");
		instance2.AddProduct(productId4, consumable4, ids);
		string productId5 = "Product5";
		ProductType consumable5 = ProductType.Consumable;
		ids = new IDs();
		ids.Add(Constants.IAPKeys.coinscl_5.ToString(), "GooglePlay");
		instance2.AddProduct(productId5, consumable5, ids);
		string productId6 = "Product6";
		ProductType consumable6 = ProductType.Consumable;
		ids = new IDs();
		ids.Add(Constants.IAPKeys.coinscl_6.ToString(), "GooglePlay");
		instance2.AddProduct(productId6, consumable6, ids);
		UnityPurchasing.Initialize(this, instance2);
	}

	public void CloseAddButton()
	{
		// Hides the button only when the count equals 4. Higher counts are handled by OnEnable on
		// the next opening.
		if (PlayerPrefs.GetInt("Ads_Number") == 4)
		{
			EarnCoinsButton.SetActive(value: false);
		}
	}

	private void DisableDialogFlag()
	{
		ShowDialogFlag = true;
	}

	private void OnDestroy()
	{
		PurchaseDialogBox_go = null;
	}

	private void OnSuccessfulPurchase(string tempKey)
	{
		// Loyalty points earned by the pack. The value stays 0 when the product id matches no
		// case.
		int num = 0;
		Debug.Log("get in");
		// Coins are credited here only for guests, or for logged-in players with an internet
		// connection.
		if (PlayerLocalData.LoginTypeProp == LoginType.GUEST || (API.IsInternetAvailable() && API.state == OnlineState.LOGGED_IN))
		{
			Debug.Log("into");
			PlayerLocalData.IsBankrupt = false;
			// Each product id sets the loyalty points, adds one givenDefaultValues entry to the
			// coin total, keeps that amount for the success dialog and logs the purchase with a
			// USD price.
			switch (tempKey)
			{
			case "Product1":
				num = 2;
				EconomyManager.totalCoins += givenDefaultValues[5];
				PurchasedCoins = givenDefaultValues[5];
				FacebookScript.fbmanager.LogPurchasedEvent(1, "coins", Constants.IAPKeys.coinscl_1.ToString(), "USD", 1.99);
				break;
			case "Product2":
				num = 5;
				EconomyManager.totalCoins += givenDefaultValues[0];
				PurchasedCoins = givenDefaultValues[0];
				FacebookScript.fbmanager.LogPurchasedEvent(1, "coins", Constants.IAPKeys.coinscl_2.ToString(), "USD", 4.99);
				break;
			case "Product3":
				num = 10;
				EconomyManager.totalCoins += givenDefaultValues[1];
				PurchasedCoins = givenDefaultValues[1];
				FacebookScript.fbmanager.LogPurchasedEvent(1, "coins", Constants.IAPKeys.coinscl_3.ToString(), "USD", 9.99);
				break;
			case "Product4":
				num = 25;
				EconomyManager.totalCoins += givenDefaultValues[2];
				PurchasedCoins = givenDefaultValues[2];
				FacebookScript.fbmanager.LogPurchasedEvent(1, "coins", Constants.IAPKeys.coinscl_4.ToString(), "USD", 19.99);
				break;
			case "Product5":
				num = 50;
				EconomyManager.totalCoins += givenDefaultValues[3];
				PurchasedCoins = givenDefaultValues[3];
				FacebookScript.fbmanager.LogPurchasedEvent(1, "coins", Constants.IAPKeys.coinscl_5.ToString(), "USD", 49.99);
				break;
			case "Product6":
				num = 100;
				EconomyManager.totalCoins += givenDefaultValues[4];
				PurchasedCoins = givenDefaultValues[4];
				FacebookScript.fbmanager.LogPurchasedEvent(1, "coins", Constants.IAPKeys.coinscl_6.ToString(), "USD", 99.99);
				break;
			}
			// Points are added to the lifetime IAP total. Once that total is nonzero,
			// IsFirstDealActivated returns false on later starts.
			EarnedLoyalityPoints = num;
			EconomyManager.saveData.TotalIAPmade += num;
			Show_Coins_LoyalityRewards_OnSuccessDialog();
			EconomyManager.SaveDataToFile();
			GamePlayTopUi.UpdateLabel(EconomyManager.totalCoins);
			EventManager.ChangeTotalCoins(EconomyManager.totalCoins);
			// Records the product id with the loyalty points as the amount.
			Analytics.Transaction(tempKey, num, "USD", null, null);
			Analytics.CustomEvent(Constants.CustomEvents.IAPMade.ToString(), new Dictionary<string, object>
			{
				{
					"Level",
					EconomyManager.currentLevel
				},
				{
					"Buy amount",
					num
				}
			});
		}
		else
		{
			PlayerLocalData.LastPurchase = num;
		}
	}

	private void Show_Coins_LoyalityRewards_OnSuccessDialog()
	{
		purchaseSuccess_Screen.SetActive(value: true);
		// The text is built from the values OnSuccessfulPurchase stored just before this call.
		LoyalityReward_SuccessDialog.text = EarnedLoyalityPoints + " LoyalityPoints";
		PurchaseCoin_SuccessDialog.text = PurchasedCoins + " Coins";
	}

	public void Deactive_PurchaseSuccessDialog()
	{
		purchaseSuccess_Screen.SetActive(value: false);
		iap_PurchaseInProgress = false;
	}

	private void setToggle()
	{
		// The last toggle that is on wins. If none is on, ToggleName keeps its previous value,
		// which is null at first.
		UIToggle[] array = toggles;
		foreach (UIToggle uIToggle in array)
		{
			if (uIToggle.value)
			{
				ToggleName = uIToggle.transform.parent.name;
			}
		}
	}

	public void ChangeLoyalityPoints()
	{
		setToggle();
		// The shown point values, 2, 5, 10, 25, 50 and 100, are the same values
		// OnSuccessfulPurchase awards.
		if (ToggleName == "Item6")
		{
			UserLoyaltyReward.text = "2 Loyalty Points";
		}
		else if (ToggleName == "Item1")
		{
			UserLoyaltyReward.text = "5 Loyalty Points";
		}
		else if (ToggleName == "Item2")
		{
			UserLoyaltyReward.text = "10 Loyalty Points";
		}
		else if (ToggleName == "Item3")
		{
			UserLoyaltyReward.text = "25 Loyalty Points";
		}
		else if (ToggleName == "Item4")
		{
			UserLoyaltyReward.text = "50 Loyalty Points";
		}
		else if (ToggleName == "Item5")
		{
			UserLoyaltyReward.text = "100 Loyalty Points";
		}
	}

	public void OnClickFiberOfferWall()
	{
		GamePlayTopUi.instance.OnFreeCoins_ButtonClicked();
	}

	public void PurchaseButtonCheck()
	{
		purchaseOpen = true;
		iap_PurchaseInProgress = false;
		NGUIDebug.Log("purchase111..." + iap_PurchaseInProgress);
		setToggle();
		// Item1 to Item5 buy product indices 1 to 5, and Item6 buys index 0. A name with no match
		// buys nothing.
		switch (ToggleName)
		{
		case "Item1":
			purchase(1);
			break;
		case "Item2":
			purchase(2);
			break;
		case "Item3":
			purchase(3);
			break;
		case "Item4":
			purchase(4);
			break;
		case "Item5":
			purchase(5);
			break;
		case "Item6":
			purchase(0);
			break;
		}
	}

	public void purchase(int key)
	{
		NGUIDebug.Log("purchase..." + iap_PurchaseInProgress);
		if (!iap_PurchaseInProgress)
		{
			// key indexes controller.products.all, so it must be 0 to 5 for the six registered
			// products.
			iap_controller.InitiatePurchase(iap_controller.products.all[key]);
			iap_PurchaseInProgress = true;
		}
	}

	public void IAPLoyaltyRewardCalculator()
	{
		Debug.Log("loyalty..." + EconomyManager.LoyaltyLevel + "toatliapmade" + EconomyManager.saveData.TotalIAPmade);
		// The multiplier is the loyalty factor times the player-level factor. For example, loyalty
		// level 3 (factor 2) at player level 60 (factor 2) gives 4, so each pack shows four times
		// its Constants base.
		float num = 1f;
		switch (EconomyManager.LoyaltyLevel)
		{
		case 1:
			num = 1f;
			break;
		case 2:
			num = 1.5f;
			break;
		case 3:
			num = 2f;
			break;
		case 4:
			num = 4f;
			break;
		case 5:
			num = 7f;
			break;
		case 6:
			num = 10f;
			break;
		case 7:
			num = 15f;
			break;
		case 8:
			num = 15f;
			break;
		// Loyalty levels outside 1 to 8 use factor 1.
		default:
			num = 1f;
			break;
		}
		// The level bands are below 20 ×1, 20–49 ×1.5, 50–99 ×2, 100–199 ×5, 200–299 ×10, and 300
		// or more ×15.
		if (EconomyManager.currentLevel < 20)
		{
			num *= 1f;
		}
		else if (EconomyManager.currentLevel >= 20 && EconomyManager.currentLevel < 50)
		{
			num *= 1.5f;
		}
		else if (EconomyManager.currentLevel >= 50 && EconomyManager.currentLevel < 100)
		{
			num *= 2f;
		}
		else if (EconomyManager.currentLevel >= 100 && EconomyManager.currentLevel < 200)
		{
			num *= 5f;
		}
		else if (EconomyManager.currentLevel >= 200 && EconomyManager.currentLevel < 300)
		{
			num *= 10f;
		}
		else if (EconomyManager.currentLevel >= 300)
		{
			num *= 15f;
		}
		// The loop length comes from Constants, so both value arrays and all three label arrays
		// need at least that many entries.
		for (int i = 0; i < Constants.actualDefaultValues.Length; i++)
		{
			// The product is computed in float, so large bases are rounded to float precision
			// before truncation to long.
			actualDefaultValues[i] = (long)((float)Constants.actualDefaultValues[i] * num);
			givenDefaultValues[i] = DealsCalculator.givenDealAfterConcession(actualDefaultValues[i], i);
			// Uses the weekend concession table when DealsCalculator.isWeekend reports today as a
			// weekend, and the weekday table otherwise.
			if (DealsCalculator.isWeekend(DateTime.Now))
			{
				ConcessionLabels[i].text = Constants.weekendDealConcession[i] + "%";
			}
			else
			{
				ConcessionLabels[i].text = Constants.weekDaysDealConcession[i] + "%";
			}
			actualCoinsLabel[i].text = StringHelper.GetFormattedNumber(actualDefaultValues[i]);
			givenCoinsLabel[i].text = StringHelper.GetFormattedNumber(givenDefaultValues[i]);
		}
	}

	public static void ActiveDialogBox(bool first = true)
	{
		// Requires Start to have set the static instance first.
		PurchaseDialogBox_go.gameObject.SetActive(value: true);
		PurchaseDialogBox component = PurchaseDialogBox_go.GetComponent<PurchaseDialogBox>();
		component.IAPContents.GetComponent<TweenScale>().PlayForward();
		component.Transparent.GetComponent<TweenAlpha>().PlayForward();
	}

	public override void ReverseAnimation()
	{
		IAPContents.GetComponent<TweenScale>().PlayReverse();
		Transparent.GetComponent<TweenAlpha>().PlayReverse();
		// Deactivation waits 0.7 s so the reversed tweens can play before the object is hidden.
		Invoke("DelayForDeactive", 0.7f);
	}

	public override void DelayForDeactive()
	{
		base.gameObject.SetActive(value: false);
	}

	private bool IsWeekendDealActivated()
	{
		// On weekdays the purchased flag is cleared, so the deal returns the next Saturday. On
		// weekends the deal stays active until it is bought.
		DayOfWeek dayOfWeek = DateTime.Today.DayOfWeek;
		bool flag = dayOfWeek == DayOfWeek.Saturday || dayOfWeek == DayOfWeek.Sunday;
		if (!flag)
		{
			PlayerLocalData.IsWeekendDealPurchased = false;
		}
		if (flag)
		{
			return !PlayerLocalData.IsWeekendDealPurchased;
		}
		return false;
	}

	private bool IsFirstDealActivated()
	{
		// Once FirstDealTime has passed, the deal is marked purchased. It is active only before
		// that time and only while no purchase has been made.
		TimeSpan timeSpan = PlayerLocalData.FirstDealTime.Subtract(DateTime.Now);
		if (timeSpan.TotalSeconds <= 0.0)
		{
			PlayerLocalData.IsFirstDealPurchased = true;
		}
		if (EconomyManager.saveData.TotalIAPmade == 0)
		{
			return !PlayerLocalData.IsFirstDealPurchased;
		}
		return false;
	}

	public string GetFormattedNumber(long v)
	{
		// "N" with en-US gives two decimals, and removing three characters drops them. For
		// example, 1500 becomes "1,500.00" and then "1,500".
		string text = string.Format(new CultureInfo("en-US"), "{0:N}", v);
		List<char> list = new List<char>(text.ToCharArray());
		list.RemoveAt(list.Count - 1);
		list.RemoveAt(list.Count - 1);
		list.RemoveAt(list.Count - 1);
		return new string(list.ToArray());
	}

	public void PurchaseFailedOkButton()
	{
		purchasefailed_screen.SetActive(value: false);
	}
}
