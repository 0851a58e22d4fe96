// Stand-in for the game's server: level-up, daily, timed and rewarded-video bonuses.
using System;
using System.Collections.Generic;

namespace GameServerStandIn
{
    public partial class Server
    {
        public const int BonusInterval = 4 * 3600, DailyInterval = 24 * 3600;
        static readonly string[] PrizeKinds = { "money1", "money2", "wild", "scatter", "bonus" };

        void RegisterBonus()
        {
            routes["bonus/levelup_collect"] = r =>
            {
                PlayerData p = r.P;
                double amount = p.LevelUpReward;
                p.Money1 += amount;
                p.LevelUpReward = 0;
                return J("player", PlayerJson(p), "amount", amount);
            };
            // Pays the daily prize that bonus/info announced, then draws the next one.
            routes["bonus/daily_collect"] = r =>
            {
                PlayerData p = r.P;
                if (Left(p.DailyAt) > 0) throw new Fail("daily bonus is not ready");
                Give(p, p.DailyKind, p.DailyAmount);
                p.DailyAt = DateTime.UtcNow.AddSeconds(DailyInterval);
                DrawDaily(p);
                return BonusInfo(p);
            };
            routes["bonus/info"] = r => BonusInfo(r.P);
            routes["bonus/collect"] = r =>
            {
                PlayerData p = r.P;
                if (Left(p.BonusAt) > 0) throw new Fail("bonus is not ready");
                int amount = 400 + 100 * p.Level;
                p.Money1 += amount;
                p.BonusAt = DateTime.UtcNow.AddSeconds(BonusInterval);
                Dictionary<string, object> reply = BonusInfo(p);
                reply["bonus_money1"] = amount;
                return reply;
            };
            routes["bonus/rewardvideo_bonus_collect"] = r =>
            {
                PlayerData p = r.P;
                if (p.RewardVideoLeft <= 0) throw new Fail("no reward videos left");
                p.RewardVideoLeft--;
                p.Money1 += RewardVideoMoney1;
                return J("game_settings", J("ad_rewardvideo_left", p.RewardVideoLeft, "ad_rewardvideo_money1", RewardVideoMoney1), "player", PlayerJson(p));
            };
        }

        static int Left(DateTime at) { return Math.Max(0, (int)Math.Ceiling((at - DateTime.UtcNow).TotalSeconds)); }

        static void Give(PlayerData p, string kind, int n)
        {
            switch (kind)
            {
                case "money1": p.Money1 += n; break;
                case "money2": p.Money2 += n; break;
                case "wild": p.Wild += n; break;
                case "scatter": p.Scatter += n; break;
                case "bonus": p.Bonus += n; break;
            }
        }

        static void DrawDaily(PlayerData p)
        {
            p.DailyId++;
            p.DailyKind = PrizeKinds[p.Rng.Next(PrizeKinds.Length)];
            p.DailyAmount = p.DailyKind == "money1" ? 500 * p.Rng.Next(1, 5) : p.DailyKind == "money2" ? p.Rng.Next(2, 6) : p.Rng.Next(1, 4);
        }

        static Dictionary<string, object> BonusInfo(PlayerData p)
        {
            return J("player", PlayerJson(p),
                "bonus", J("time_left", Left(p.BonusAt), "time_interval", BonusInterval),
                "daily_bonus", J("time_left", Left(p.DailyAt), "id", p.DailyId, "kind", p.DailyKind, "amount", p.DailyAmount));
        }
    }
}
