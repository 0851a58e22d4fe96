// The museum scene: the games' list in a scroll view, the two expositions that slide in turn, and the buttons.
using UnityEngine;

public static partial class GameHost
{
	static void BuildMuseum()
	{
		Engine.Create<DialogManager>("DialogManager");
		ScreenMuseum screen = Engine.Create<ScreenMuseum>("ScreenMuseum");
		Transform root = screen.currentRoot.transform;
		screen.scrollItems.transform.SetParent(root, false);
		screen.scrollItems.transform.localPosition = new Vector3(95, 0, 0);
		// The frame is a child of the list so it moves with it.
		screen.selectedFrame.transform.SetParent(screen.scrollItems.transform, false);
		for (int id = 1; id <= MuseumPacks; id++)
		{
			// Items are 270 apart from x 0, and their ids match museum_pack_<id>.
			MuseumGameItem item = LobbyPart<MuseumGameItem>(screen.scrollItems.transform, "item_" + id, 270 * (id - 1), 260);
			item.id = id;
			screen.items.Add(item);
		}
		screen.expositions = new MuseumExposition[2];
		// The second exposition starts 1280 to the right of the first.
		for (int i = 0; i < 2; i++) screen.expositions[i] = LobbyPart<MuseumExposition>(root, "exposition_" + i, i == 0 ? 0 : 1280, -40);
		LobbyButton(root, "ButtonPrev", "BTN_PREV", -560, 260);
		LobbyButton(root, "ButtonNext", "BTN_NEXT", 560, 260);
		LobbyButton(root, "ButtonLobby", "BTN_LOBBY", -560, 320);
	}
}
