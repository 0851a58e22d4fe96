// Prefabs of the Bonus area.
using UnityEngine;

public static partial class GameHost
{
	static void RegisterBonusPrefabs()
	{
	}
}
