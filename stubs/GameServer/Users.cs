// Stand-in for the game's server: users/new, users/login, users/info and the player record.
using System.Collections.Generic;

namespace GameServerStandIn
{
    public partial class Server
    {
        public const int RewardVideoMoney1 = 250;

        void RegisterUsers()
        {
            routes["users/new"] = r =>
            {
                PlayerData p = NewPlayer(null);
                return J("user", J("key", p.Key, "secret", p.Secret));
            };
            // A key this server does not know (e.g. kept by the client from an earlier run) gets a new player.
            routes["users/login"] = r =>
            {
                PlayerData p = r.Player ?? NewPlayer(r.Str("key"));
                return J("user", J("key", p.Key, "secret", p.Secret), "player", PlayerJson(p), "game_settings", Settings(p));
            };
            routes["users/info"] = r => J("player", PlayerJson(r.P));
        }

        public static long ExpStart(int level) { return 50L * (level - 1) * level; }
        public static long ExpNext(int level) { return 50L * level * (level + 1); }

        public static Dictionary<string, object> PlayerJson(PlayerData p)
        {
            return J("id", p.Id, "level", p.Level, "exp_start", ExpStart(p.Level), "exp_next", ExpNext(p.Level),
                "experience", p.Experience, "money1", p.Money1, "money2", p.Money2, "wild", p.Wild, "scatter", p.Scatter,
                "bonus", p.Bonus, "artefacts_level", p.ArtefactsLevel, "active_boost", p.ActiveBoost);
        }

        static Dictionary<string, object> Settings(PlayerData p)
        {
            return J("ad_show_after_launch", "video_interstitial", "ad_show_in_lobby", "static_interstitial", "ad_show_before_exit", "video_interstitial",
                "ad_rewardvideo_left", p.RewardVideoLeft, "ad_rewardvideo_money1", RewardVideoMoney1,
                "ad_banner_platforms", new[] { "seldatra" },
                "ad_static_platforms", new[] { "seldatra", "applovin", "chartboost" },
                "ad_video_platforms", new[] { "applovin", "adcolony" },
                "ad_rewardvideo_platforms", new[] { "applovin", "adcolony", "chartboost" },
                "update_url", "");
        }
    }
}
