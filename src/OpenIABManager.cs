using System.Collections.Generic;
using UnityEngine;
using OnePF;

/// <summary>
/// In-app billing through OpenIAB. Only a paid purchase is sent to the game server, which credits
/// it; until the server has answered, the purchase is kept with OldPurchases and sent again on the
/// next start.
/// </summary>
public class OpenIABManager : MonoBehaviour
{
	public static OpenIABManager current;

	void Awake()
	{
		current = this;
		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent += OnPurchaseFailed;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupported;

		Options options = new Options();
		options.verifyMode = OptionsVerifyMode.VERIFY_SKIP;
		options.prefferedStoreNames = new string[] { OpenIAB_Android.STORE_GOOGLE };
		OpenIAB.init(options);
	}

	void Start()
	{
		// Purchases still unanswered from an earlier run are sent again.
		foreach (Purchase p in OldPurchases.GetPurchses())
			Verify(p);
	}

	void OnDestroy()
	{
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceeded;
		OpenIABEventManager.purchaseFailedEvent -= OnPurchaseFailed;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupported;
	}

	public void BuyProduct(string sku)
	{
		Game.current.googleAnalytics.LogEvent("Google Analytics", "Purchase", "Start " + sku, 0L);
		OpenIAB.purchaseProduct(sku, GameServer.key);
	}

	void OnBillingNotSupported(string error)
	{
		Debug.LogWarning("Billing not supported: " + error);
	}

	/// <summary>
	/// A purchase that is not paid credits nothing.
	/// </summary>
	void OnPurchaseFailed(int code, string error)
	{
		// The events are static, so only the current instance acts and a purchase is not credited
		// twice.
		if (current != this)
			return;
		Debug.LogWarning("Purchase failed (" + code + "): " + error);
		Game.current.googleAnalytics.LogEvent("Google Analytics", "Purchase", "Failed", code);
	}

	void OnPurchaseSucceeded(Purchase purchase)
	{
		if (current != this)
			return;
		// Saved before sending, so a failed request or a crash leaves it for the next start.
		OldPurchases.AddPurchase(purchase);
		Verify(purchase);
	}

	void Verify(Purchase purchase)
	{
		Dictionary<string, object> p = new Dictionary<string, object>();
		p.Add("sku", purchase.Sku);
		p.Add("receipt", purchase.Signature);
		p.Add("os", Player.GetOS());
		GameServer.current.Request("payments/verify", "POST", p, req => OnVerified(purchase, req));
	}

	void OnVerified(Purchase purchase, RequestData req)
	{
		// The player is updated only when the reply carries one.
		if (req.Result.fields.ContainsKey("player"))
			Player.UpdatePlayer(req.Result.ToJSON("player"));
		// Removed and consumed only after the server has answered. A purchase without a token is
		// not consumed.
		OldPurchases.DeletePurchase(purchase);
		if (purchase.Token != null)
			OpenIAB.consumeProduct(purchase);

		Price price = PriceManager.current.GetPrice(purchase.Sku);
		// The value is in hundredths, so 1.99 logs 199. An unknown SKU logs 0.
		Game.current.googleAnalytics.LogEvent("Google Analytics", "Purchase", "Paid " + purchase.Sku, price != null ? (long)Mathf.Round(price.currencyCost * 100) : 0L);
		EventAggregator.CallEvent(ESlotEvent.SlotEventOnPurchaseEvent, null);
	}
}
