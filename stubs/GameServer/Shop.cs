// Stand-in for the game's server: boosts, the no-money offer, the house ad, the cross-promotion list, purchases and Facebook login.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
    public partial class Server
    {
        public const int BoostSpins = 20, OfferSeconds = 3600;
        // boost id -> price in gems, multiplier
        static readonly int[][] Boosts = { null, new[] { 5, 2 }, new[] { 10, 3 }, new[] { 20, 5 } };
        int adCounter;
        static readonly string[] PromoTitles = { "Gem Miner", "Card Castle", "Puzzle Garden", "Rocket Rally", "Pirate Cove", "Farm Friends" };
        // The store catalogue's packs (the client's OFPayments): sku, what it credits, count, bonus percent.
        static readonly string[] Packs =
        {
            "money_100 money1 500000 500", "money_50 money1 250000 150", "money_25 money1 125000 100", "money_15 money1 75000 50",
            "money_8 money1 40000 25", "money_5 money1 25000 0", "money_2 money1 10000 0",
            "gems_100 money2 1000 200", "gems_50 money2 500 120", "gems_25 money2 250 100", "gems_10 money2 100 60",
            "gems_5 money2 50 28", "gems_3 money2 30 10", "bonus bonus 1000 0", "scatter scatter 500 0", "wild wild 250 0",
        };
        // Receipts already credited; Facebook ids -> player key and name.
        readonly HashSet<string> receipts = new HashSet<string>();
        /// <summary>Receipts the store has paid. No store takes money here: only a test's own call fills it.</summary>
        public readonly HashSet<string> PaidReceipts = new HashSet<string>();
        readonly Dictionary<string, string[]> fbUsers = new Dictionary<string, string[]>();

        void RegisterShop()
        {
            routes["boost/list"] = r =>
            {
                Dictionary<string, object> list = J();
                for (int i = 1; i < Boosts.Length; i++) list[i.ToString()] = J("price_money2", Boosts[i][0], "value", Boosts[i][1]);
                return J("boosts_list", list);
            };
            // The multiplier goes to player.active_boost for BoostSpins spins.
            routes["boost/buy"] = r =>
            {
                PlayerData p = r.P;
                int id = r.Int("boost");
                if (id < 1 || id >= Boosts.Length) throw new Fail("unknown boost");
                if (p.Money2 < Boosts[id][0]) throw new Fail("not enough money2");
                p.Money2 -= Boosts[id][0];
                p.ActiveBoost = Boosts[id][1];
                p.BoostSpins = BoostSpins;
                return J("player", PlayerJson(p));
            };
            // The first check opens an offer for OfferSeconds; while it runs every check shows it, afterwards none.
            routes["promotion/check_no_money_spin"] = r =>
            {
                PlayerData p = r.P;
                if (p.OfferUntil == default(DateTime)) p.OfferUntil = DateTime.UtcNow.AddSeconds(OfferSeconds);
                List<object> commands = new List<object>();
                if (Left(p.OfferUntil) > 0)
                    commands.Add(Cmd("ShowPromotionWindow", J("background", "images/offer_bg.png?v=1", "packet_name", "money_8", "remain_time", Left(p.OfferUntil))));
                return J("commands", commands);
            };
            routes["ad/get_banner"] = r =>
            {
                int n = adCounter++ % 2 + 1;
                return J("ad", J("banner_url", BaseUrl + "images/house_ad_" + n + ".png", "url", BaseUrl + "promo/" + n));
            };
            // A paid store purchase: each receipt the store paid credits its pack once; a receipt sent again answers without crediting.
            routes["payments/verify"] = r =>
            {
                PlayerData p = r.P;
                string sku = r.Str("sku"), receipt = r.Str("receipt");
                string pack = Array.Find(Packs, x => x.Split(' ')[0] == sku);
                if (pack == null) throw new Fail("unknown sku");
                if (!PaidReceipts.Contains(receipt)) throw new Fail("receipt not paid");
                int n = 0;
                if (receipts.Add(receipt))
                {
                    string[] w = pack.Split(' ');
                    int count = int.Parse(w[2]);
                    n = count + (int)Math.Round(count * int.Parse(w[3]) * 0.01);
                    Give(p, w[1], n);
                }
                return J("player", PlayerJson(p), "credited", n);
            };
            // Facebook login: a Facebook id seen before logs in its own player; a new one is linked to the caller's player.
            routes["users/fb_login"] = r =>
            {
                string id = r.Str("fb_id");
                if (id.Length == 0 || r.Str("fb_token").Length == 0) throw new Fail("no facebook session");
                string[] fb;
                if (!fbUsers.TryGetValue(id, out fb)) fbUsers[id] = fb = new[] { r.P.Key, r.Str("fb_name") };
                PlayerData p = Players[fb[0]];
                return J("user", J("key", p.Key, "secret", p.Secret), "player", PlayerJson(p));
            };
            // Friends' rows: the Facebook-linked players by level.
            routes["users/fb_friends"] = r =>
            {
                List<object> list = new List<object>();
                foreach (KeyValuePair<string, string[]> f in fbUsers)
                    list.Add(J("facebook_id", f.Key, "name", f.Value[1], "level", Players[f.Value[0]].Level));
                list.Sort((a, b) => ((int)((Dictionary<string, object>)b)["level"]).CompareTo((int)((Dictionary<string, object>)a)["level"]));
                for (int i = 0; i < list.Count; i++) ((Dictionary<string, object>)list[i])["index"] = i + 1;
                return J("friends", list);
            };
            // image_url is relative: the client puts its server address in front.
            // Twelve icons (two pages of the client's list) and two banners; a banner's game is one of the icons.
            routes["other_games/list"] = r =>
            {
                List<object> list = new List<object>();
                for (int i = 1; i <= 14; i++)
                {
                    int n = i > 12 ? i - 12 : i;
                    list.Add(J("title", PromoTitles[(n - 1) % PromoTitles.Length] + (n > PromoTitles.Length ? " 2" : ""), "url", BaseUrl + "promo/" + n,
                        "image_url", "images/other_" + (i > 12 ? "banner_" : "") + n + ".png", "is_icon", i <= 12, "is_game", n % 3 != 0));
                }
                return J("list", list);
            };
        }
    }
}
