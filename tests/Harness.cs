// Starts the stand-in server in-process and the program as the host does, and drives it with the host's commands.
using System;
using System.IO;
using System.Reflection;
using GameServerStandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Harness : IDisposable
{
	public readonly Server Server;
	public readonly string DataDir;
	readonly StringWriter log = new StringWriter();

	public Harness(int seed = 1, string dataDir = null, bool startServer = true)
	{
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));
		Server = new Server(seed, Path.Combine(Directory.CreateDirectory(DataDir).FullName, "players.json"));
		if (startServer) Server.Start(0);
	}

	/// <summary>Boots the program against the server (or the given URL) and runs the first frames.</summary>
	public Harness Boot(string serverUrl = null)
	{
		ResetStatics();
		Engine.LogWriter = log;
		GameHost.Boot(serverUrl ?? Server.BaseUrl, DataDir);
		Engine.Run(3);
		return this;
	}

	/// <summary>Runs host commands, one a line; returns what they and the game printed.</summary>
	public string Run(params string[] commands)
	{
		int from = log.GetStringBuilder().Length;
		foreach (string c in commands) GameHost.Execute(c, log);
		return log.ToString().Substring(from);
	}

	public string Show() { return GameHost.Show(); }

	public string Log { get { return log.ToString(); } }

	// Engine.Reset runs no OnDestroy and keeps statics: a boot starts as a fresh process does, with no static listeners,
	// lists or objects of the last run, the SDK stand-ins unloaded and logged out, no key, the first random seed.
	static void ResetStatics()
	{
		Type[] sdks = { typeof(AppLovin), typeof(OnePF.OpenIAB), typeof(Facebook.Unity.FB), typeof(Facebook.Unity.AccessToken) };
		foreach (Type t in typeof(Game).Assembly.GetTypes())
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				Type ft = f.FieldType;
				if (f.IsLiteral || t.Name.Contains("<") || t.ContainsGenericParameters || t.Namespace == "UnityEngine") continue;
				if (!f.IsInitOnly && (typeof(Delegate).IsAssignableFrom(ft) || typeof(UnityEngine.Object).IsAssignableFrom(ft)
					|| Array.IndexOf(sdks, t) >= 0 && ft != typeof(string) && ft != typeof(int)))
					f.SetValue(null, ft.IsValueType ? Activator.CreateInstance(ft) : null);
				else if (ft.Name == "List`1" || ft.Name == "HashSet`1")
					ft.GetMethod("Clear").Invoke(f.GetValue(null), null);
			}
		GameServer.key = null;
		UnityEngine.Random.InitState(0);
	}

	public void Dispose()
	{
		Engine.Reset();
		Server.Stop();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
