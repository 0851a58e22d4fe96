// Prefabs of the Slot area.
using UnityEngine;

public static partial class GameHost
{
	static void RegisterSlotPrefabs()
	{
	}
}
