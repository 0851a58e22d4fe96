// The start: does Unity's part (scenes, prefabs, frames) and reads typed commands that stand in for taps and keys.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "http://127.0.0.1:8088/";
		string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "data";
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--server") server = args[i + 1];
			if (args[i] == "--data") data = args[i + 1];
		}
		GameHost.Boot(server, Path.GetFullPath(data));
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!GameHost.Execute(line, Console.Out)) break;
		}
		return 0;
	}
}
