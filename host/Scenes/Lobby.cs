// The lobby scene.
using UnityEngine;

public static partial class GameHost
{
	static void BuildLobby()
	{
		Engine.Create<DialogManager>("DialogManager");
		Engine.Create<LobbyScreen>("LobbyScreen");
	}
}
