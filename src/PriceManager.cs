/*
 * Keeps one list of Price objects per currency type, filled from the payment catalogue's coins,
 * gems and symbols shops, and opens the buy dialog with the list a shop button asks for. Init
 * creates the object that persists across scenes with its billing component on the first call
 * (AddComponent runs Awake, which sets current), then rebuilds the prices. Purchases go to
 * OpenIABManager by pack name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The shop's price lists, built from the store catalogue, and purchases.
/// </summary>
public class PriceManager : MonoBehaviour
{
	public static PriceManager current;

	Dictionary<ECurrencyType, List<Price>> prices = new Dictionary<ECurrencyType, List<Price>>();

	void Awake()
	{
		current = this;
	}

	/// <summary>
	/// Creates the kept shop object with its billing on first use, then builds the price lists.
	/// </summary>
	public static void Init()
	{
		if (current == null)
		{
			GameObject g = new GameObject("PriceManager");
			g.AddComponent<PriceManager>();
			g.AddComponent<OpenIABManager>();
			DontDestroyOnLoad(g);
		}
		current.GetPrices();
	}

	public static void OpenShopDialog(EBuyDialogType type)
	{
		List<Price> list = new List<Price>();
		// The extra dialog lists wild, then scatter, then bonus packs.
		if (type == EBuyDialogType.extra)
		{
			list.AddRange(current.GetPriceListByType(ECurrencyType.wild));
			list.AddRange(current.GetPriceListByType(ECurrencyType.scatter));
			list.AddRange(current.GetPriceListByType(ECurrencyType.bonus));
		}
		else
			list.AddRange(current.GetPriceListByType(type == EBuyDialogType.coins ? ECurrencyType.coin : ECurrencyType.gem));

		Dictionary<string, object> p = new Dictionary<string, object>();
		p.Add("dialogType", (int)type);
		p.Add("list", list);
		DialogManager.ShowDialog(EDialogType.BuyDialog, p);
	}

	public static void Buy(string packetName)
	{
		OpenIABManager.current.BuyProduct(packetName);
	}

	/// <summary>
	/// Re-reads the catalogue: known packs are refreshed in place, so open shop rows follow them.
	/// </summary>
	public void GetPrices()
	{
		JSON catalogue = OFPayments.GetPaymentsJSON();
		Dictionary<ECurrencyType, int> count = new Dictionary<ECurrencyType, int>();
		foreach (string shop in new[] { "coins_shop", "gems_shop", "symbols_shop" })
		{
			foreach (JSON json in catalogue.ToArray<JSON>(shop))
			{
				ECurrencyType type;
				// Entries whose kind names no ECurrencyType are skipped.
				if (!Enum.TryParse(json.ToString("kind"), out type))
					continue;
				List<Price> list = GetPriceListByType(type);
				// n is the entry's position among entries of its kind in this read: the third coin
				// entry gets n = 2, refreshing list[2] if it exists, otherwise appended.
				int n;
				count.TryGetValue(type, out n);
				count[type] = n + 1;
				if (n < list.Count)
					list[n].Refresh(type, json);
				else
					list.Add(new Price(type, json));
			}
		}
		EventAggregator.CallEvent(ESlotEvent.SlotEventPriceUpdated, null);
	}

	public List<Price> GetPriceListByType(ECurrencyType type)
	{
		List<Price> list;
		// An unknown type gets a stored empty list, so later reads fill that same instance.
		if (!prices.TryGetValue(type, out list))
			prices[type] = list = new List<Price>();
		return list;
	}

	public Price GetPrice(string packetName)
	{
		foreach (List<Price> list in prices.Values)
		{
			// Returns the first match across the lists, or null.
			Price p = list.Find(x => x.packetName == packetName);
			if (p != null)
				return p;
		}
		return null;
	}
}
