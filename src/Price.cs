/*
 * Holds one currency offer read from a JSON object: its count, bonus percent, total, cost, packet
 * name and popularity flags. The constructor and Refresh both fill the fields through Parse, and
 * Refresh then raises OnRefresh so listeners see fully updated values.
 */
using System;
using UnityEngine;

public class Price
{
    public ECurrencyType currencyType;
    public int currencyCount;
    public int bonusPercent;
    public int currencyTotal;
    public float currencyCost;
    public bool isMostPopular;
    public bool isBestValue;
    public string packetName = string.Empty;
    /// <summary>
    /// Raised only by Refresh, after parsing finishes; construction never raises it.
    /// </summary>
    public Action OnRefresh;

    public Price(ECurrencyType currencyType, JSON json)
    {
        this.currencyType = currencyType;
        Parse(currencyType, json);
    }

    public void Refresh(ECurrencyType currencyType, JSON json)
    {
        Parse(currencyType, json);
        if (OnRefresh != null) { OnRefresh(); }
    }

    void Parse(ECurrencyType currencyType, JSON json)
    {
        packetName = json.ToString("packet");
        currencyCost = json.ToFloat("price");
        bonusPercent = json.ToInt("extra_percents");
        currencyCount = json.ToInt("count");
        // The total is read as given rather than computed from count and bonus percent.
        currencyTotal = json.ToInt("count_total");
        // Each parse sets the flags anew; an unknown or absent flag leaves both false.
        isMostPopular = false;
        isBestValue = false;
        string flag = json.ToString("flag");
        if (flag != null)
        {
            switch (flag)
            {
                case "most_popular": isMostPopular = true; break;
                case "best_value": isBestValue = true; break;
            }
        }
    }
}
