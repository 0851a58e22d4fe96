// The museum scene.
using UnityEngine;

public static partial class GameHost
{
	static void BuildMuseum()
	{
		Engine.Create<ScreenMuseum>("ScreenMuseum");
	}
}
