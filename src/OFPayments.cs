/*
 * Builds a JSON catalogue of purchasable packs for three shops (coins, gems and symbols), with
 * each pack's amount raised by a bonus percentage. GetPaymentsJSON first loads a stored extra
 * percent from PlayerPrefs into a static field. It then converts each OFPrice to JSON, and each
 * conversion adds that shared value to the pack's own extra_percent to compute count_total.
 * SetExtraPersent writes the same key, so a new value shows up only in catalogues built
 * afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class OFPayments
{
    public class OFPrice
    {
        public string title = string.Empty;
        public string description = string.Empty;
        public string packet;
        public float price;
        public string flag;
        public int extra_percent;
        public string kind;
        public int count;
        public int count_total;

        /// <summary>
        /// Besides returning the fields, this sets count_total on the instance. For example,
        /// money_100 with a stored percent of 0 gives percent 500, a bonus of 500000 * 500 * 0.01 =
        /// 2500000, and so a count_total of 3000000.
        /// </summary>
        public JSON ToJSON()
        {
            // Adds the pack's own bonus to the stored one. If this is called before
            // GetPaymentsJSON has loaded the stored value, the static field is still 0 or holds
            // the last loaded value.
            float percent = extra_percent + current_percent;
            // The bonus is rounded to the nearest whole unit. For example, gems_5 gets 50 * 28 *
            // 0.01 = 14 extra, for a count_total of 64.
            count_total = count + Mathf.RoundToInt(count * percent * 0.01f);
            JSON fields = new JSON();
            fields.fields.Add("packet", packet);
            fields.fields.Add("price", price);
            fields.fields.Add("flag", flag);

            // The value under "extra_percents" is the combined percentage, not only this pack's
            // own extra_percent.
            fields.fields.Add("extra_percents", percent);
            fields.fields.Add("title", title);
            fields.fields.Add("description", description);
            fields.fields.Add("kind", kind);
            fields.fields.Add("count", count);
            fields.fields.Add("count_total", count_total);
            return fields;
        }
    }

    /// <summary>
    /// Shared by every OFPrice.ToJSON call and refreshed at the start of each GetPaymentsJSON, so
    /// all packs in one catalogue use the same stored bonus.
    /// </summary>
    private static int current_percent;

    public static JSON GetPaymentsJSON()
    {
        // The key must match the one in SetExtraPersent. When nothing has been saved yet, the
        // default of 0 leaves only each pack's own bonus.
        current_percent = PlayerPrefs.GetInt("EXTRA_PERSENT", 0);

        List<JSON> coins_shop = new List<JSON>();
        // Entries are added from most to least expensive, and the array keeps this order.
        coins_shop.Add(new OFPrice
        {
            packet = "money_100",
            price = 99.99f,
            count = 500000,
            kind = "coin",
            extra_percent = 500,
            flag = "best_value"
        }.ToJSON());

        coins_shop.Add(new OFPrice
        {
            packet = "money_50",
            price = 49.99f,
            count = 250000,
            kind = "coin",
            extra_percent = 150,
            flag = ""
        }.ToJSON());

        coins_shop.Add(new OFPrice
        {
            packet = "money_25",
            price = 24.99f,
            count = 125000,
            kind = "coin",
            extra_percent = 100,
            flag = "most_popular"
        }.ToJSON());

        coins_shop.Add(new OFPrice
        {
            packet = "money_15",
            price = 14.99f,
            count = 75000,
            kind = "coin",
            extra_percent = 50,
            flag = ""
        }.ToJSON());

        coins_shop.Add(new OFPrice
        {
            packet = "money_8",
            price = 7.99f,
            count = 40000,
            kind = "coin",
            extra_percent = 25,
            flag = ""
        }.ToJSON());

        coins_shop.Add(new OFPrice
        {
            packet = "money_5",
            price = 4.99f,
            count = 25000,
            kind = "coin",
            extra_percent = 0,
            flag = ""
        }.ToJSON());

        coins_shop.Add(new OFPrice
        {
            packet = "money_2",
            price = 1.99f,
            count = 10000,
            kind = "coin",
            extra_percent = 0,
            flag = ""
        }.ToJSON());

        List<JSON> gems_shop = new List<JSON>();
        gems_shop.Add(new OFPrice
        {
            packet = "gems_100",
            price = 99.99f,
            count = 1000,
            kind = "gem",
            extra_percent = 200,
            flag = "best_value"
        }.ToJSON());

        gems_shop.Add(new OFPrice
        {
            packet = "gems_50",
            price = 49.99f,
            count = 500,
            kind = "gem",
            extra_percent = 120,
            flag = ""
        }.ToJSON());

        gems_shop.Add(new OFPrice
        {
            packet = "gems_25",
            price = 24.99f,
            count = 250,
            kind = "gem",
            extra_percent = 100,
            flag = "most_popular"
        }.ToJSON());

        gems_shop.Add(new OFPrice
        {
            packet = "gems_10",
            price = 9.99f,
            count = 100,
            kind = "gem",
            extra_percent = 60,
            flag = ""
        }.ToJSON());

        gems_shop.Add(new OFPrice
        {
            packet = "gems_5",
            price = 4.99f,
            count = 50,
            kind = "gem",
            extra_percent = 28,
            flag = ""
        }.ToJSON());

        gems_shop.Add(new OFPrice
        {
            packet = "gems_3",
            price = 2.99f,
            count = 30,
            kind = "gem",
            extra_percent = 10,
            flag = ""
        }.ToJSON());

        List<JSON> symbols_shop = new List<JSON>();
        // Symbol packs set no flag, so "flag" holds null here, while title and description keep
        // their empty-string defaults.
        symbols_shop.Add(new OFPrice
        {
            packet = "bonus",
            price = 2.99f,
            count = 1000,
            kind = "bonus",
            extra_percent = 0
        }.ToJSON());

        symbols_shop.Add(new OFPrice
        {
            packet = "scatter",
            price = 2.99f,
            count = 500,
            kind = "scatter",
            extra_percent = 0
        }.ToJSON());

        symbols_shop.Add(new OFPrice
        {
            packet = "wild",
            price = 2.99f,
            count = 250,
            kind = "wild",
            extra_percent = 0
        }.ToJSON());

        // Each shop list becomes an array under its own key in the returned object.
        JSON fields = new JSON();
        fields.fields.Add("coins_shop", coins_shop.ToArray());
        fields.fields.Add("gems_shop", gems_shop.ToArray());
        fields.fields.Add("symbols_shop", symbols_shop.ToArray());
        return fields;
    }

    /// <summary>
    /// Saves at once so the value persists, but JSON already built keeps its old totals until
    /// GetPaymentsJSON runs again.
    /// </summary>
    public static void SetExtraPersent(int amount) 
    {
        PlayerPrefs.SetInt("EXTRA_PERSENT", amount);
        PlayerPrefs.Save();
    }
}
