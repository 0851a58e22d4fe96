using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's price lists and purchases.
/// </summary>
public class PriceManager : MonoBehaviour
{
	public static PriceManager current;

	void Awake()
	{
		current = this;
	}

	public static void Init()
	{
	}

	public static void OpenShopDialog(EBuyDialogType type)
	{
	}

	public static void Buy(string packetName)
	{
	}

	public void GetPrices()
	{
	}

	public List<Price> GetPriceListByType(ECurrencyType type)
	{
		return new List<Price>();
	}
}
