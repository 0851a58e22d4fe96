// Prefabs of the Lobby area.
using UnityEngine;

public static partial class GameHost
{
	static void RegisterLobbyPrefabs()
	{
	}
}
