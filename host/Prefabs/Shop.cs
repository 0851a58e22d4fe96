// Prefabs of the Shop area.
using UnityEngine;

public static partial class GameHost
{
	static void RegisterShopPrefabs()
	{
	}
}
