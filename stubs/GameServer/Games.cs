// Stand-in for the game's server: games/list, start_game, config, state, spin, bonus_choice.
//
// Reels: 5 strips of 30 symbols per game (ids 1..8 normal, 9 wild, 10 scatter, 11 bonus, 12 coin), fixed per game id.
// A spin draws one stop per reel with the player's seeded Random (seed*7919 + player id), or takes PlayerData.ForceStops.
// reels.values[reel][row] = strip[(stop + row) % 30], row 0 = top row (the row index paylines.json "cells" use).
// config.start_positions are the last stops in the same sense. Lines 1..lines of paylines.json pay left to right, wild substitutes.
//
// What triggers each spin command (p = PlayerData, g = its GameState for the game):
//   ShowExtraSymbol       p.Wild/Scatter/Bonus > 0 and a 1-in-3 draw: one held extra is put on the grid (values keep the old symbol).
//   HighlightSymbols      3+ scatters (10) anywhere: their positions, sent with StartFreeSpins.
//   StartFreeSpins        3+ scatters anywhere: options = 10/15/20 spins; g.Mode "freeSpins"; free spins cost nothing.
//   ShowFreeSpinsWin      the last free spin of a series (g.FreeSpins reaches 0).
//   StartBonusGame        3+ bonus symbols (11) anywhere: game by id (1 boxes, 2 match3, 3 fs_boxes) or p.ForceBonusGame;
//                         or the 10th coin collected (g.Coins reaches 10): game "coins" with coins_bonus = g.CoinsBonus.
//   HighlightCoin         a coin symbol (12) visible: g.Coins++, g.CoinsBonus += bet*lines*2.
//   ShowBoostMultiplier   p.ActiveBoost > 0 (bought with boost/buy, lasts 20 spins) and the spin wins.
//   ShowLevelUpBonus      experience (+bet*lines per paid spin) crosses exp_next = 50*level*(level+1).
//   NewGameAvailable      the level reaches a game's unlock level (game 3 at level 3); games/list then shows it unlocked.
//   ShowArtefactsLevelUp  every 20th spin of the player while p.ArtefactsLevel < 7.
//   ShowRateUs            the player's 30th spin.
//   ShowPromotionWindow   the player's 50th spin.
//   ShowAds               every 40th spin (kind static_interstitial).
//   big_win / mega_win    total win >= 10x / >= 25x the stake (bet*lines).
// LockReel, ShiftReel and HighlightBigSymbols belong to machines this stand-in does not have; they are never sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServerStandIn
{
    public partial class Server
    {
        public class GameDef
        {
            public int Id, UnlockLevel;
            public string Name, Bonus;
            public bool BuiltIn;
        }

        public static readonly GameDef[] GameDefs =
        {
            new GameDef { Id = 1, Name = "Sunken Temple", UnlockLevel = 1, BuiltIn = true, Bonus = "boxes" },
            new GameDef { Id = 2, Name = "Desert Caravan", UnlockLevel = 1, Bonus = "match3" },
            new GameDef { Id = 3, Name = "Frozen Peak", UnlockLevel = 3, Bonus = "fs_boxes" },
        };

        public const int Wild = 9, Scatter = 10, BonusSym = 11, Coin = 12, Rows = 3, ReelCount = 5, MaxArtefacts = 7;
        static readonly int[] LineSteps = { 1, 5, 10, 15, 20 };
        static readonly double[] BetSteps = { 1, 2, 5, 10, 25, 50, 100 };
        // Pay per line bet for 3, 4, 5 of a kind; index = symbol id (9 = five wilds etc.).
        static readonly int[][] Pays =
        {
            null, new[] { 5, 10, 25 }, new[] { 5, 15, 30 }, new[] { 10, 20, 50 }, new[] { 10, 25, 75 }, new[] { 15, 40, 100 },
            new[] { 20, 50, 150 }, new[] { 25, 75, 250 }, new[] { 50, 150, 500 }, new[] { 100, 300, 1000 },
        };

        static int[][] paylines;
        static readonly Dictionary<int, int[][]> strips = new Dictionary<int, int[][]>();

        void RegisterGames()
        {
            if (paylines == null) paylines = LoadPaylines();
            routes["games/list"] = r => J("games_list", GameDefs.Select(d => (object)GameInfo(r.P, d)).ToList());
            routes["games/start_game"] = r =>
            {
                GameDef d = Def(r);
                return J("config", Config(r.P, d), "state", StateJson(r.P.Game(d.Id)), "player", PlayerJson(r.P));
            };
            routes["games/config"] = r => J("config", Config(r.P, Def(r)));
            routes["games/state"] = r => J("state", StateJson(r.P.Game(Def(r).Id)), "player", PlayerJson(r.P));
            routes["games/spin"] = Spin;
            routes["games/bonus_choice"] = BonusChoice;
        }

        static int[][] LoadPaylines()
        {
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "paylines.json"))))
            {
                return doc.RootElement.GetProperty("lines").EnumerateArray()
                    .OrderBy(l => l.GetProperty("number").GetInt32())
                    .Select(l => l.GetProperty("cells").EnumerateArray().Select(c => c.GetInt32()).ToArray()).ToArray();
            }
        }

        public static int[][] Strips(int gameId)
        {
            lock (strips)
            {
                int[][] s;
                if (strips.TryGetValue(gameId, out s)) return s;
                s = new int[ReelCount][];
                for (int reel = 0; reel < ReelCount; reel++)
                {
                    // 24 normal, 2 wilds, 3 scatters and bonuses (2+1 or 1+2 by reel), 1 coin: 30 symbols.
                    int[] counts = { 0, 4, 4, 4, 3, 3, 3, 2, 1, 2, 2 - reel % 2, 1 + reel % 2, 1 };
                    List<int> strip = new List<int>();
                    for (int sym = 1; sym < counts.Length; sym++) for (int k = 0; k < counts[sym]; k++) strip.Add(sym);
                    Shuffle(strip, new Random(gameId * 100 + reel));
                    s[reel] = strip.ToArray();
                }
                return strips[gameId] = s;
            }
        }

        /// <summary>A stop that shows the symbol on the row of the reel (for PlayerData.ForceStops); -1 if the strip lacks it.</summary>
        public static int StopFor(int gameId, int reel, int symbol, int row)
        {
            int[] s = Strips(gameId)[reel];
            int i = Array.IndexOf(s, symbol);
            return i < 0 ? -1 : (i - row + s.Length) % s.Length;
        }

        static void Shuffle(List<int> list, Random rnd)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = rnd.Next(i + 1);
                int t = list[i]; list[i] = list[j]; list[j] = t;
            }
        }

        static int[] Shuffled(Random rnd, params int[] values)
        {
            List<int> list = values.ToList();
            Shuffle(list, rnd);
            return list.ToArray();
        }

        public static double MaxBet(int level) { return level < 2 ? 5 : level < 3 ? 10 : level < 4 ? 25 : level < 5 ? 50 : 100; }

        static GameDef Def(Req r)
        {
            GameDef d = GameDefs.FirstOrDefault(g => g.Id == r.Int("game_id"));
            if (d == null) throw new Fail("unknown game");
            if (r.P.Level < d.UnlockLevel) throw new Fail("game is locked");
            return d;
        }

        Dictionary<string, object> GameInfo(PlayerData p, GameDef d)
        {
            bool unlocked = p.Level >= d.UnlockLevel;
            return J("id", d.Id, "game_id", d.Id, "name", d.Name, "unlocked", unlocked, "locked", !unlocked, "built_in", d.BuiltIn,
                "loadUrl", BaseUrl + "bundles/game_" + d.Id, "fb_image", "images/fb_game_" + d.Id + ".png", "level", d.UnlockLevel);
        }

        static Dictionary<string, object> SpinMode(int duration, bool canSpin, bool anticipation, bool loopLines)
        {
            return J("directions", new[] { 1, 1, 1, 1, 1 }, "spinSpeed", 12, "spinDuration", duration,
                "spinStartDelay", new[] { 0, 100, 200, 300, 400 }, "spinStartAcceleration", 100, "spinAccelerationRatio", 0.1,
                "spinStopDeceleration", 100, "spinDecelerationRatio", 0.1, "spinStopDelay", new[] { 0, 200, 400, 600, 800 },
                "bounceDuration", 200, "bounceImpositionPxl", 40, "bounceStopDuration", 200, "bounceStopImpositionPxl", 40,
                "canSpin", canSpin, "canStop", true, "useSingleStopSound", true, "useAnticipation", anticipation,
                "win", J("show_all_win_lines", true, "time_all_win_lines", 2000, "show_win_animations", true, "loop_single_win_lines", loopLines));
        }

        Dictionary<string, object> Config(PlayerData p, GameDef d)
        {
            GameState g = p.Game(d.Id);
            int[][] s = Strips(d.Id);
            if (g.Stops == null) g.Stops = s.Select(strip => p.Rng.Next(strip.Length)).ToArray();
            return J("line_increment", LineSteps.Where(l => l <= paylines.Length).ToArray(),
                "bet_increment", BetSteps.Where(b => b <= MaxBet(p.Level)).ToArray(),
                "reels", Enumerable.Range(0, ReelCount).Select(i => (object)J("id", i, "slot", s[i])).ToList(),
                "start_positions", g.Stops,
                "spinModes", new object[] { J("normal", SpinMode(1500, true, true, true)), J("freeSpins", SpinMode(1000, false, true, false)), J("autoSpin", SpinMode(1000, true, false, false)) },
                "anticipationParameters", J("reelSpeed", 16, "addTimeRotation", 1500, "bounceDuration", 200, "bounceImpositionPxl", 20,
                    "anticipationSymbols", new[] { Scatter, BonusSym }, "symbolsCount", 2, "activateSymbols", true, "anticipationReels", new[] { 0, 1, 2, 3 }),
                "extra_scatter_support", true, "extra_wild_support", true, "extra_bonus_support", true);
        }

        public static Dictionary<string, object> StateJson(GameState g)
        {
            return J("new_free_spins", g.NewFreeSpins, "current_free_spin", g.CurrentFreeSpin, "free_spins", g.FreeSpins,
                "free_spins_win", g.FreeSpinsWin, "coins", g.Coins, "last_bet", g.LastBet, "last_lines", g.LastLines,
                "mode", g.Mode, "coins_bonus", g.CoinsBonus);
        }

        static Dictionary<string, object> Cmd(string name, object options)
        {
            return J("name", name, "options", options ?? J());
        }

        /// <summary>Positions of a symbol as pos[reel] = rows.</summary>
        static int[][] Find(int[][] grid, int sym)
        {
            return grid.Select(col => Enumerable.Range(0, Rows).Where(row => col[row] == sym).ToArray()).ToArray();
        }

        Dictionary<string, object> Spin(Req r)
        {
            PlayerData p = r.P;
            GameDef d = Def(r);
            GameState g = p.Game(d.Id);
            int[][] s = Strips(d.Id);
            bool free = g.FreeSpins > 0;
            double bet = free ? g.LastBet : r.Num("bet");
            int lines = free ? g.LastLines : r.Int("lines");
            if (bet <= 0 || lines < 1 || lines > paylines.Length) throw new Fail("wrong bet or lines");
            double stake = bet * lines, cost = free ? 0 : stake;
            if (p.Money1 < cost) throw new Fail("not enough money1");

            List<object> commands = new List<object>();
            p.Money1 -= cost;
            p.Spins++;
            g.NewFreeSpins = 0;
            if (free) { g.FreeSpins--; g.CurrentFreeSpin++; }
            else { g.CurrentFreeSpin = 0; g.FreeSpinsWin = 0; g.LastBet = bet; g.LastLines = lines; }

            int[] stops = new int[ReelCount];
            for (int i = 0; i < ReelCount; i++)
                stops[i] = p.ForceStops != null ? ((p.ForceStops[i] % s[i].Length) + s[i].Length) % s[i].Length : p.Rng.Next(s[i].Length);
            p.ForceStops = null;
            g.Stops = stops;
            int[][] values = Enumerable.Range(0, ReelCount).Select(i => Enumerable.Range(0, Rows).Select(row => s[i][(stops[i] + row) % s[i].Length]).ToArray()).ToArray();
            int[][] grid = values.Select(c => (int[])c.Clone()).ToArray();

            // A held extra symbol lands on the grid; the client swaps it in after the reels stop.
            List<string> held = new List<string>();
            if (p.Wild > 0) held.Add("wild");
            if (p.Scatter > 0) held.Add("scatter");
            if (p.Bonus > 0) held.Add("bonus");
            if (held.Count > 0 && p.Rng.Next(3) == 0)
            {
                string kind = held[p.Rng.Next(held.Count)];
                int x = p.Rng.Next(ReelCount), y = p.Rng.Next(Rows);
                int sym = kind == "wild" ? Wild : kind == "scatter" ? Scatter : BonusSym;
                if (kind == "wild") p.Wild--; else if (kind == "scatter") p.Scatter--; else p.Bonus--;
                grid[x][y] = sym;
                commands.Add(Cmd("ShowExtraSymbol", J("kind", kind, "position", new[] { x, y }, "symbol", sym)));
            }

            List<object> winList = new List<object>();
            double lineSum = 0;
            for (int l = 0; l < lines; l++)
            {
                int[] cells = paylines[l];
                int sym, count;
                LineWin(grid, cells, out sym, out count);
                if (count < 3) continue;
                double w = Pays[sym][count - 3] * bet;
                lineSum += w;
                int[][] pos = Enumerable.Range(0, ReelCount).Select(i => i < count ? new[] { cells[i] } : new int[0]).ToArray();
                winList.Add(J("line", l + 1, "win", w, "symbol", p.ForceWinSymbol ?? sym, "pos", pos, "multiplier", 1));
            }
            p.ForceWinSymbol = null;
            int boost = p.ActiveBoost > 0 ? p.ActiveBoost : 1;
            double total = lineSum * boost;
            if (p.ActiveBoost > 0 && --p.BoostSpins <= 0) p.ActiveBoost = 0;
            if (total > 0 && boost > 1) commands.Add(Cmd("ShowBoostMultiplier", J("multiplier", boost)));
            p.Money1 += total;
            if (free) g.FreeSpinsWin += total;

            int[][] scat = Find(grid, Scatter);
            int scatters = scat.Sum(c => c.Length);
            if (scatters >= 3)
            {
                int award = scatters == 3 ? 10 : scatters == 4 ? 15 : 20;
                g.FreeSpins += award;
                g.NewFreeSpins = award;
                g.Mode = "freeSpins";
                commands.Add(Cmd("HighlightSymbols", J("pos", scat, "symbol_id", Scatter)));
                commands.Add(Cmd("StartFreeSpins", award));
            }
            bool bonusStarted = false;
            if (Find(grid, BonusSym).Sum(c => c.Length) >= 3)
            {
                commands.Add(Cmd("StartBonusGame", StartBonus(p, g, p.ForceBonusGame ?? d.Bonus, stake)));
                bonusStarted = true;
            }
            int[][] coins = Find(grid, Coin);
            if (coins.Any(c => c.Length > 0))
            {
                g.Coins++;
                g.CoinsBonus += stake * 2;
                commands.Add(Cmd("HighlightCoin", J("symbol_id", Coin, "pos", coins)));
                if (g.Coins >= 10 && !bonusStarted)
                {
                    g.Coins = 0;
                    commands.Add(Cmd("StartBonusGame", StartBonus(p, g, "coins", stake)));
                }
            }
            if (free && g.FreeSpins == 0)
            {
                g.Mode = "normal";
                commands.Add(Cmd("ShowFreeSpinsWin", J("hide", false)));
            }

            int addExp = free ? 0 : Math.Max(1, (int)Math.Round(stake));
            p.Experience += addExp;
            while (p.Experience >= ExpNext(p.Level))
            {
                p.Level++;
                double reward = 250 * p.Level;
                p.LevelUpReward += reward;
                commands.Add(Cmd("ShowLevelUpBonus", J("level", p.Level, "amount", reward, "max_level_bet", MaxBet(p.Level), "max_level_lines", paylines.Length)));
                foreach (GameDef u in GameDefs.Where(u => u.UnlockLevel == p.Level))
                    commands.Add(Cmd("NewGameAvailable", J("game_id", u.Id, "fb_image", "images/fb_game_" + u.Id + ".png")));
            }
            if (p.Spins % 20 == 0 && p.ArtefactsLevel < MaxArtefacts)
            {
                p.ArtefactsLevel++;
                commands.Add(Cmd("ShowArtefactsLevelUp", J("artefacts_level", p.ArtefactsLevel, "fb_image", "images/fb_artefact_" + p.ArtefactsLevel + ".png")));
            }
            if (p.Spins == 30) commands.Add(Cmd("ShowRateUs", null));
            if (p.Spins == 50)
                commands.Add(Cmd("ShowPromotionWindow", J("kind", "image", "background", "images/promo_bg.png", "image", "images/promo_1.png", "packet_name", "money_8", "remain_time", 3600)));
            if (p.Spins % 40 == 0) commands.Add(Cmd("ShowAds", J("kind", "static_interstitial")));

            return J("player", PlayerJson(p), "state", StateJson(g), "reels", J("values", values),
                "win", J("total", total, "list", winList), "commands", commands, "add_exp", addExp, "sub_money1", cost,
                "big_win", total >= 10 * stake && total < 25 * stake, "mega_win", total >= 25 * stake);
        }

        /// <summary>Best pay on one line: leading wilds alone, or the first other symbol with the wilds around it.</summary>
        static void LineWin(int[][] grid, int[] cells, out int sym, out int count)
        {
            int wilds = 0;
            while (wilds < ReelCount && grid[wilds][cells[wilds]] == Wild) wilds++;
            sym = Wild;
            count = wilds;
            if (wilds == ReelCount) return;
            int s = grid[wilds][cells[wilds]], c = wilds;
            if (s < 1 || s > 8) return;
            while (c < ReelCount && (grid[c][cells[c]] == s || grid[c][cells[c]] == Wild)) c++;
            if (c >= 3 && (count < 3 || Pays[s][c - 3] > Pays[Wild][count - 3])) { sym = s; count = c; }
        }

        /// <summary>Options of a StartBonusGame command, kept in g.PendingBonus until games/bonus_choice.</summary>
        Dictionary<string, object> StartBonus(PlayerData p, GameState g, string game, double stake)
        {
            Random rnd = p.Rng;
            Dictionary<string, object> o = J("game", game);
            if (game == "coins")
            {
                if (g.CoinsBonus <= 0) g.CoinsBonus = stake * 10;
                o["coins_bonus"] = (int)g.CoinsBonus;
                o["stage1"] = Shuffled(rnd, 1, 2, 2, 4, 4, 5, 5, 10, 10, 20);
                o["stage2"] = Shuffled(rnd, 1, 1, 2, 2, 2, 3, 3, 4, 5, 10);
                o["stage3"] = Shuffled(rnd, 0, 0, 0, 1, 1, 2, 2, 3, 3, 5);
            }
            else if (game != "match3")
            {
                string[] kinds = { "money1", "money1", "money2", "wild", "scatter", "bonus", "free_spins" };
                Dictionary<string, object> awards = J();
                for (int i = 1; i <= 6; i++)
                {
                    string kind = game == "fs_boxes" ? "free_spins" : kinds[rnd.Next(kinds.Length)];
                    int amount = kind == "money1" ? (int)(stake * rnd.Next(3, 16)) : kind == "free_spins" ? 5 * rnd.Next(1, 5) : kind == "money2" ? rnd.Next(1, 6) : rnd.Next(1, 4);
                    awards[i.ToString()] = J(kind, amount);
                }
                o["awards"] = awards;
            }
            g.PendingBonus = o;
            return o;
        }

        Dictionary<string, object> BonusChoice(Req r)
        {
            PlayerData p = r.P;
            GameState g = p.Game(Def(r).Id);
            Dictionary<string, object> b = g.PendingBonus;
            string game = r.Str("game");
            if (b == null || (string)b["game"] != game) throw new Fail("no bonus game " + game);
            List<int> choice = r.Ints("choice");
            if (game == "coins")
            {
                int win = 0;
                int[][] st = { (int[])b["stage1"], (int[])b["stage2"], (int[])b["stage3"] };
                if (choice.Any(c => c < 0 || c > 9)) throw new Fail("wrong choice");
                if (choice.Count > 0) win = (int)b["coins_bonus"] / st[0][choice[0]];
                if (choice.Count > 1) win *= st[1][choice[1]];
                if (choice.Count > 2) win *= st[2][choice[choice.Count - 1]];
                p.Money1 += win;
                p.Money2 = Math.Max(0, p.Money2 - r.Int("price_money2"));
                g.CoinsBonus = 0;
            }
            else if (game == "match3")
            {
                p.Money1 += Math.Max(0, r.Int("bonus_money1"));
                p.Wild += Math.Max(0, r.Int("bonus_wild"));
                p.Scatter += Math.Max(0, r.Int("bonus_scatter"));
                p.Money2 = Math.Max(0, p.Money2 - r.Int("price_money2"));
            }
            else
            {
                object prize;
                if (choice.Count == 0 || !((Dictionary<string, object>)b["awards"]).TryGetValue(choice[0].ToString(), out prize)) throw new Fail("wrong choice");
                foreach (KeyValuePair<string, object> kv in (Dictionary<string, object>)prize)
                {
                    int n = (int)kv.Value;
                    if (kv.Key != "free_spins") Give(p, kv.Key, n);
                    else { g.FreeSpins += n; g.NewFreeSpins = n; g.Mode = "freeSpins"; }
                }
            }
            g.PendingBonus = null;
            return J("player", PlayerJson(p), "state", StateJson(g));
        }
    }
}
