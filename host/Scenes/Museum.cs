// The museum scene.
using UnityEngine;

public static partial class GameHost
{
	static void BuildMuseum()
	{
		Engine.Create<DialogManager>("DialogManager");
		Engine.Create<ScreenMuseum>("ScreenMuseum");
	}
}
