// Starts the stand-in server in-process and the program as the host does, and drives it with the host's commands.
using System;
using System.IO;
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
		Server = new Server(seed);
		if (startServer) Server.Start(0);
		DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "slots-test-" + Guid.NewGuid().ToString("N"));
	}

	/// <summary>Boots the program against the server (or the given URL) and runs the first frames.</summary>
	public Harness Boot(string serverUrl = null, float seconds = 3)
	{
		GameServer.key = null;
		Engine.LogWriter = log;
		GameHost.Boot(serverUrl ?? Server.BaseUrl, DataDir);
		Engine.Run(seconds);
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

	public void Dispose()
	{
		Engine.Reset();
		Server.Stop();
		try { Directory.Delete(DataDir, true); } catch (IOException) { }
	}
}
