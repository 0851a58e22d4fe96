// Stand-in for the game's server: boosts, the no-money offer, the house ad and the cross-promotion list.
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
            // image_url is relative: the client puts its server address in front.
            routes["other_games/list"] = r => J("list", new List<object>
            {
                J("title", "Gem Miner", "url", BaseUrl + "promo/1", "image_url", "images/other_1.png", "is_icon", true, "is_game", true),
                J("title", "Card Castle", "url", BaseUrl + "promo/2", "image_url", "images/other_2.png", "is_icon", true, "is_game", true),
                J("title", "Puzzle Garden", "url", BaseUrl + "promo/3", "image_url", "images/other_3.png", "is_icon", true, "is_game", false),
                J("title", "Gem Miner", "url", BaseUrl + "promo/1", "image_url", "images/other_banner_1.png", "is_icon", false, "is_game", true),
            });
        }
    }
}
