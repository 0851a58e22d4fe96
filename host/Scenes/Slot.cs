// The slot scene.
using UnityEngine;

public static partial class GameHost
{
	static void BuildSlot()
	{
		Engine.Create<DialogManager>("DialogManager");
		Engine.Create<ScreenSlot>("ScreenSlot");
	}
}
