/*
 * Keeps a list of purchases in PlayerPrefs as one JSON string under a single key, shaped as
 * {"purchases":[{"sku":...,"receipt":...}]}. Every call re-reads the whole list through Parse, and
 * AddPurchase and DeletePurchase write the full list back through Save, so nothing is cached
 * between calls.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class OldPurchases 
{
  public OldPurchases()
  {
  }
  private static string PURCHASE_KEY = "OldPurchases";

  public static List<Purchase> GetPurchses()
  {
    return Parse();
  }

  static List<Purchase> Parse()
  {
    List<Purchase> list = new List<Purchase>();
    if (PlayerPrefs.HasKey(PURCHASE_KEY))
    {
      string str = PlayerPrefs.GetString(PURCHASE_KEY);
      JSON json = new JSON(str);
      JSON[] purchJSON = json.ToArray<JSON>("purchases");
      for (int i = 0; i < purchJSON.Length; i++)
      {
        string sku = purchJSON[i].ToString("sku");
        string receipt = purchJSON[i].ToString("receipt");
        Purchase purch = OnePF.Purchase.CreateForIOS(sku, receipt);
        list.Add(purch);
      }
    }
    return list;
  }

  public static void AddPurchase(Purchase purchase)
  {
    List<Purchase> list = Parse();
    list.Add(purchase);
    Save(list);
  }

  public static void DeletePurchase(Purchase purchase)
  {
    List<Purchase> list = Parse();
    // A match needs both sku and signature; only when nothing matches are all entries with that
    // sku dropped.
    int removecount = list.RemoveAll(p => (p.Sku == purchase.Sku) && (p.Signature == purchase.Signature));
    if (removecount == 0)
    {
      list.RemoveAll(p => p.Sku == purchase.Sku);
    }
    Save(list);
  }

  private static void Save(List<Purchase> list)
  {
    // An empty list deletes the key rather than storing an empty array; Parse returns an empty
    // list either way.
    if (list.Count == 0)
    {
      if (PlayerPrefs.HasKey(PURCHASE_KEY))
      {
        PlayerPrefs.DeleteKey(PURCHASE_KEY);
      }
    }
    else
    {
      JSON json = new JSON();
      List<JSON> purchasesList = new List<JSON>();
      foreach(Purchase p in list)
      {
        JSON item = new JSON();
        item.fields.Add("sku", p.Sku);
        // The signature is stored under "receipt", the field Parse passes back to CreateForIOS.
        item.fields.Add("receipt", p.Signature);
        purchasesList.Add(item);
      }

      json.fields.Add("purchases", purchasesList.ToArray());

      string str = json.serialized;
      PlayerPrefs.SetString(PURCHASE_KEY, str);
    }
    PlayerPrefs.Save();
  }
}
