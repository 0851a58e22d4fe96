/*
 * Shows the first price entry for each of the scatter, wild and bonus currencies and lets the
 * player buy any of them. Init fills three count labels and three cost labels from PriceManager.
 * Each buy button passes that entry's packet name to PriceManager.Buy. Start subscribes to the
 * purchase event so that a finished purchase hides the dialog. HideDialog removes the listener
 * before handing off to the base class.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ExtraShopDialog is a simplified checkout dialog
/// <ul class="square">
/// <li><see cref="EDialogType.ExtraShopDialog">EDialogType.ExtraShopDialog</see></li>
/// </ul> 
/// </summary>
public class ExtraShopDialog : DialogBase {
	public UILabel scatterCountText;
	public UILabel wildCountText;
	public UILabel bonusCountText;
	
	[Space(10)]
	public UILabel scatterCostText;
	public UILabel wildCostText;
	public UILabel bonusCostText;

	public override EDialogType GetDialogType() {
		return EDialogType.ExtraShopDialog;
	}

	void Start(){
		EventAggregator.AddListener (ESlotEvent.SlotEventOnPurchaseEvent, OnPurchaseEvent);
	}

	void OnPurchaseEvent( EventMessage mes ){
		HideDialog ();
	}

	/// <summary>
	///  Initialization.
	/// </summary>
	public override void Init(Dictionary<string, object> parameters){
		// Only index 0 of each currency's price list is used, here and in all three buy handlers.
		// The count gets a leading "+", so a total of 50 shows as "+50".
		scatterCountText.text = "+" + PriceManager.current.GetPriceListByType(ECurrencyType.scatter)[0].currencyTotal.ToString();
		wildCountText.text = 	"+" + PriceManager.current.GetPriceListByType(ECurrencyType.wild)[0].currencyTotal.ToString();
		bonusCountText.text = 	"+" + PriceManager.current.GetPriceListByType(ECurrencyType.bonus)[0].currencyTotal.ToString();

		// The format "0.##" keeps at most two decimals and drops trailing zeros: 4.99 gives
		// "$4.99", 1.5 gives "$1.5" and 5.0 gives "$5".
		scatterCostText.text = string.Format("${0:0.##}",PriceManager.current.GetPriceListByType(ECurrencyType.scatter)[0].currencyCost);
		wildCostText.text = string.Format("${0:0.##}",PriceManager.current.GetPriceListByType(ECurrencyType.wild)[0].currencyCost);
		bonusCostText.text = string.Format("${0:0.##}",PriceManager.current.GetPriceListByType(ECurrencyType.bonus)[0].currencyCost);
	}

	public void OnScatterBuyClick(){
		PriceManager.Buy( PriceManager.current.GetPriceListByType(ECurrencyType.scatter)[0].packetName );
	}

	public void OnWildBuyClick(){
		PriceManager.Buy( PriceManager.current.GetPriceListByType(ECurrencyType.wild)[0].packetName );
	}

	public void OnBonusBuyClick(){
		PriceManager.Buy( PriceManager.current.GetPriceListByType(ECurrencyType.bonus)[0].packetName );
	}

	/// <summary>
	/// Handles the back button press.
	/// </summary>
	public override bool OnBackPress(){
		HideDialog ();
		return false;
	}

	/// <summary>
	/// Close dialog directly, using animation
	/// </summary>
	public override void HideDialog(){
		// Both close paths, back press and the purchase event, go through here, so the listener is
		// removed however the dialog closes.
		EventAggregator.RemoveListener (ESlotEvent.SlotEventOnPurchaseEvent, OnPurchaseEvent);
		base.HideDialog ();
	}
}
