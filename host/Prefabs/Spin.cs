// Prefabs of the Spin area.
using UnityEngine;

public static partial class GameHost
{
	static void RegisterSpinPrefabs()
	{
	}
}
