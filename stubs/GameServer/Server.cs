// Stand-in for the game's server (the real one cannot be had here): HTTP on 127.0.0.1, routing, state per player key, files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServerStandIn
{
    public class Fail : Exception
    {
        public Fail(string message) : base(message) { }
    }

    /// <summary>One request: path, form fields (urlencoded, multipart and query merged; repeated names joined by ","), player.</summary>
    public class Req
    {
        public string Path;
        public Dictionary<string, string> Form = new Dictionary<string, string>();
        public PlayerData Player;

        public string Str(string name) { string v; return Form.TryGetValue(name, out v) ? v : string.Empty; }
        public double Num(string name, double def = 0)
        {
            double d;
            return double.TryParse(Str(name).Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : def;
        }
        public int Int(string name, int def = 0) { return (int)Num(name, def); }
        /// <summary>Every integer in the field ("1,2,3", "[1,2,3]" or repeated fields), also under name[].</summary>
        public List<int> Ints(string name)
        {
            List<int> list = new List<int>();
            foreach (Match m in Regex.Matches(Str(name) + "," + Str(name + "[]"), "-?\\d+")) list.Add(int.Parse(m.Value));
            return list;
        }
        public PlayerData P { get { if (Player == null) throw new Fail("unknown key"); return Player; } }
    }

    public partial class Server
    {
        public readonly int Seed;
        public int Port;
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }
        public List<string> Log = new List<string>();
        public Dictionary<string, PlayerData> Players = new Dictionary<string, PlayerData>();
        public bool Echo;
        /// <summary>Balance of a new player (setting --money1 / GAME_SERVER_MONEY1), e.g. low to reach the no-money offer.</summary>
        public double StartMoney1 = 10000;

        readonly Dictionary<string, Func<Req, Dictionary<string, object>>> routes = new Dictionary<string, Func<Req, Dictionary<string, object>>>();
        readonly Random keys;
        /// <summary>The players' file (setting --data / GAME_DATA_DIR: players.json there), so a later run finds them; null keeps them in memory.</summary>
        readonly string playersFile;
        static readonly JsonSerializerOptions Fields = new JsonSerializerOptions { IncludeFields = true };
        HttpListener listener;
        Thread thread;

        public Server(int seed, string file = null)
        {
            Seed = seed;
            keys = new Random(seed);
            playersFile = file;
            if (File.Exists(file)) Players = JsonSerializer.Deserialize<Dictionary<string, PlayerData>>(File.ReadAllText(file), Fields);
            foreach (PlayerData p in Players.Values) p.Rng = new Random(Seed * 7919 + p.Id);
            RegisterUsers();
            RegisterGames();
            RegisterBonus();
            RegisterShop();
        }

        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener = new HttpListener();
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "GameServerStandIn" };
            thread.Start();
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
        }

        void Loop()
        {
            HttpListener l = listener;
            while (l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = l.GetContext(); } catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            try
            {
                int status = 200;
                string type = "application/json";
                byte[] body;
                lock (this) body = Handle(ctx.Request, ref status, ref type);
                ctx.Response.StatusCode = status;
                ctx.Response.ContentType = type;
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("game server stand-in: " + e.Message);
                try { ctx.Response.Abort(); } catch { }
            }
        }

        byte[] Handle(HttpListenerRequest http, ref int status, ref string type)
        {
            Req r = new Req { Path = http.Url.AbsolutePath.Trim('/') };
            ReadForm(http, r.Form);
            PlayerData p;
            if (Players.TryGetValue(r.Str("key"), out p)) r.Player = p;
            string line = r.Path + " key=" + r.Str("key");
            Log.Add(line);
            if (Echo) Console.WriteLine(http.HttpMethod + " " + line);

            byte[] file = ServeFile(r.Path, ref type);
            if (file != null) return file;

            Dictionary<string, object> reply;
            Func<Req, Dictionary<string, object>> handler;
            if (!routes.TryGetValue(r.Path, out handler))
            {
                status = 404;
                reply = J("error", "unknown request");
            }
            else
            {
                try { reply = handler(r); }
                catch (Fail f) { reply = J("error", f.Message); }
                finally { if (playersFile != null) File.WriteAllText(playersFile, JsonSerializer.Serialize(Players, Fields)); }
            }
            return JsonSerializer.SerializeToUtf8Bytes(reply);
        }

        static void ReadForm(HttpListenerRequest http, Dictionary<string, string> form)
        {
            foreach (string k in http.QueryString.AllKeys) if (k != null) Add(form, k, http.QueryString[k]);
            if (!http.HasEntityBody) return;
            byte[] data;
            using (MemoryStream ms = new MemoryStream()) { http.InputStream.CopyTo(ms); data = ms.ToArray(); }
            string text = Encoding.UTF8.GetString(data);
            string ct = http.ContentType ?? string.Empty;
            Match b = Regex.Match(ct, "boundary=\"?([^\";]+)");
            if (ct.StartsWith("multipart/form-data") && b.Success)
            {
                foreach (string part in text.Split("--" + b.Groups[1].Value))
                {
                    int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                    Match n = Regex.Match(part, "name=\"([^\"]*)\"");
                    if (split < 0 || !n.Success) continue;
                    string value = part.Substring(split + 4);
                    if (value.EndsWith("\r\n")) value = value.Substring(0, value.Length - 2);
                    Add(form, n.Groups[1].Value, value);
                }
                return;
            }
            foreach (string pair in text.Split('&'))
            {
                if (pair.Length == 0) continue;
                int eq = pair.IndexOf('=');
                Add(form, WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq)), eq < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(eq + 1)));
            }
        }

        static void Add(Dictionary<string, string> form, string k, string v)
        {
            form[k] = form.ContainsKey(k) ? form[k] + "," + v : v;
        }

        // A 1x1 PNG: every image url handed out answers with it.
        static readonly byte[] Png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");

        /// <summary>GET files: bundles/game_&lt;id&gt; and bundles/museum_pack_&lt;id&gt; (asset names, one a line), images/*, promo/*.</summary>
        byte[] ServeFile(string path, ref string type)
        {
            Match m = Regex.Match(path, "^bundles/((game|museum_pack)_\\d+)$");
            if (m.Success) { type = "text/plain"; return Encoding.UTF8.GetBytes(m.Groups[1].Value + "\n"); }
            if (path.StartsWith("images/")) { type = "image/png"; return Png; }
            if (path.StartsWith("promo/")) { type = "text/plain"; return Encoding.UTF8.GetBytes("promoted game page " + path.Substring(6) + "\n"); }
            return null;
        }

        /// <summary>A JSON object from name/value pairs.</summary>
        public static Dictionary<string, object> J(params object[] kv)
        {
            Dictionary<string, object> d = new Dictionary<string, object>();
            for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
            return d;
        }

        PlayerData NewPlayer(string key)
        {
            while (string.IsNullOrEmpty(key) || Players.ContainsKey(key)) key = Hex(16);
            PlayerData p = new PlayerData { Key = key, Secret = Hex(16), Id = Players.Count + 1, Money1 = StartMoney1 };
            p.Rng = new Random(Seed * 7919 + p.Id);
            p.DailyAt = p.BonusAt = DateTime.UtcNow;
            DrawDaily(p);
            Players[key] = p;
            return p;
        }

        string Hex(int n)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < n; i++) sb.Append(keys.Next(16).ToString("x"));
            return sb.ToString();
        }

        public static void Main(string[] args)
        {
            string port = Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "8088";
            string seed = Environment.GetEnvironmentVariable("GAME_SERVER_SEED") ?? "1";
            string money1 = Environment.GetEnvironmentVariable("GAME_SERVER_MONEY1") ?? "10000";
            string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--port") port = args[i + 1];
                if (args[i] == "--seed") seed = args[i + 1];
                if (args[i] == "--money1") money1 = args[i + 1];
                if (args[i] == "--data") data = args[i + 1];
            }
            if (data != null) Directory.CreateDirectory(data);
            Server s = new Server(int.Parse(seed), data == null ? null : Path.Combine(data, "players.json")) { Echo = true, StartMoney1 = double.Parse(money1, CultureInfo.InvariantCulture) };
            s.Start(int.Parse(port));
            Console.WriteLine("game server stand-in on " + s.BaseUrl + " seed " + seed);
            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (o, e) => { e.Cancel = true; quit.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (o, e) => quit.Set();
            quit.WaitOne();
            s.Stop();
        }
    }

    /// <summary>Everything the server keeps for one player key. Public so tests can set it.</summary>
    public class PlayerData
    {
        public string Key, Secret;
        public int Id, Level = 1;
        public long Experience;
        public double Money1 = 10000, Money2 = 30;
        public int Wild = 2, Scatter = 2, Bonus = 2;
        public int ArtefactsLevel, ActiveBoost, BoostSpins, Spins, RewardVideoLeft = 5;
        public double LevelUpReward;
        public DateTime DailyAt, BonusAt, OfferUntil;
        public int DailyId;
        public string DailyKind;
        public int DailyAmount;
        /// <summary>Set by a test: the next spin stops every reel at these strip positions (then cleared).</summary>
        public int[] ForceStops;
        /// <summary>Set by a test: bonus game started by 3 bonus symbols (boxes, fs_boxes, match3, coins).</summary>
        public string ForceBonusGame;
        /// <summary>Set by a test: the next spin's wins name this symbol id (then cleared).</summary>
        public int? ForceWinSymbol;
        public Dictionary<int, GameState> Games = new Dictionary<int, GameState>();
        [JsonIgnore] public Random Rng;

        public GameState Game(int id)
        {
            GameState g;
            if (!Games.TryGetValue(id, out g)) Games[id] = g = new GameState();
            return g;
        }
    }

    /// <summary>State of one machine for one player.</summary>
    public class GameState
    {
        public int FreeSpins, CurrentFreeSpin, NewFreeSpins, Coins;
        public double FreeSpinsWin, CoinsBonus, LastBet = 1;
        public int LastLines = 20;
        public string Mode = "normal";
        public int[] Stops;
        /// <summary>Options of the bonus game waiting for games/bonus_choice (null when none).</summary>
        [JsonIgnore] public Dictionary<string, object> PendingBonus;
    }
}
