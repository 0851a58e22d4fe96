using System.IO;
using UnityEngine;

/// <summary>
/// One entry of the games/list reply: {"id", "name", "unlocked", "built_in", "loadUrl"}, loadUrl
/// being where the machine bundle is downloaded from. The bundle is read from cacheUrl: the cache
/// folder, or the streaming assets for a game built into the app.
/// </summary>
public class GameInfo
{
	public int game_id;
	public string name;
	public bool unlocked;
	public bool built_in;
	public string loadUrl;

	public GameInfo(JSON json)
	{
		game_id = json.ToInt("id");
		name = json.ToString("name");
		unlocked = json.ToBoolean("unlocked");
		built_in = json.ToBoolean("built_in");
		loadUrl = json.ToString("loadUrl");
	}

	public int id
	{
		get { return game_id; }
	}

	public string cacheUrl
	{
		get { return Path.Combine(built_in ? Application.streamingAssetsPath : Application.persistentDataPath, "bundles", "game_" + game_id); }
	}
}
