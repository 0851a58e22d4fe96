// The lobby scene: the game tiles under a scroll view, the old carousel, the lobby's buttons. Positions are in NGUI pixels.
using UnityEngine;

public static partial class GameHost
{
	static void BuildLobby()
	{
		Engine.Create<DialogManager>("DialogManager");
		LobbyScreen screen = Engine.Create<LobbyScreen>("LobbyScreen");
		Transform root = screen.currentRoot.transform;
		// The tiles: game 1 is built into the app; each tile's lock holds its three lockers.
		Transform games = LobbyPart<UIScrollView>(root, "Games", 0, 80).transform;
		for (int id = 1; id <= 3; id++)
		{
			LobbyGameItem item = LobbyPart<LobbyGameItem>(games, "game_" + id, -400 + 400 * (id - 1), 0);
			item.game_id = item.server_game_id = id;
			item.isBuildin = id == 1;
			LobbyPart<UILabel>(item.gameSprite.transform, "caption", 0, 120).text = "game_" + id;
			LobbyCaption(item.loadSprite.transform, "BTN_DOWNLOAD", 0, 0);
			LobbyCaption(item.lockTransform, "TEXT_LOCKED", 0, 60);
			Transform[] lockers = { item.locker1, item.locker2, item.locker3 };
			for (int i = 0; i < 3; i++)
			{
				lockers[i].SetParent(item.lockTransform, false);
				lockers[i].localPosition = new Vector3(-80 + 80 * i, -40, 0);
				LobbyPart<UILabel>(lockers[i], "padlock", 0, 0).text = "lock";
			}
		}
		// The old carousel: a tile a game around the circle; the curves are over the angle, 180 = front.
		LobbyGameSelector selector = LobbyPart<LobbyGameSelector>(root, "LobbyGameSelector", 0, -200);
		selector.posCurve = new AnimationCurve(new Keyframe(-180, 0), new Keyframe(-90, -1), new Keyframe(0, 0), new Keyframe(90, 1), new Keyframe(180, 0));
		selector.deptCurve = new AnimationCurve(new Keyframe(-180, -1), new Keyframe(-90, 0), new Keyframe(0, 1), new Keyframe(90, 0), new Keyframe(180, -1));
		selector.rotationCurve = new AnimationCurve(new Keyframe(-180, 0), new Keyframe(-90, -45), new Keyframe(0, 0), new Keyframe(90, 45), new Keyframe(180, 0));
		for (int id = 1; id <= 3; id++)
		{
			LobbyGameItem_old old = LobbyPart<LobbyGameItem_old>(selector.transform, "old_" + id, 0, 0);
			old.game_id = id;
			LobbyCaption(old.lockTransform, "TEXT_LOCKED", 0, 0);
			selector.itemsList.Add(old);
		}
		// Buttons: the museum's EventDelegate calls Game.LoadScene("museum") (tap Game LoadScene museum).
		LobbyButton(root, "ButtonMenu", "BTN_MENU", -560, 320);
		LobbyButton(root, "ButtonMap", "BTN_MAP", -560, -320);
		LobbyButton(root, "ButtonMuseum", "BTN_MUSEUM", -360, -320);
		LobbyButton(root, "ButtonOtherGames", "BTN_MORE_GAMES", 360, -320);
		LobbyButton(root, "ButtonPromo", "BTN_PROMO_PLAY_NOW", 560, -320);
		// Shop (tap LobbyScreen OnShopClick coins|gems|extra) and Facebook (tap FacebookManager Login).
		LobbyButton(root, "ButtonShop", "BTN_SHOP", 560, 320);
		LobbyButton(root, "ButtonFacebook", "BTN_FACEBOOK", 360, 320);
		// Daily wheel (tap LobbyScreen OnWheelClick) and timed bonus (tap LobbyScreen OnBonusClick), with their timers.
		LobbyButton(root, "ButtonWheel", "BTN_WHEEL", -360, 320);
		LobbyButton(root, "ButtonBonus", "BTN_BONUS", -160, 320);
		Engine.Create("BonusTimers", null, typeof(TimerBonus), typeof(TimerDailyBonus));
	}

	// An object under parent at (x, y) carrying T, its serialized references filled.
	static T LobbyPart<T>(Transform parent, string name, float x, float y) where T : Component
	{
		T c = Engine.Create<T>(name, parent);
		c.transform.localPosition = new Vector3(x, y, 0);
		return c;
	}

	// A label showing a Localization key.
	static UILabel LobbyCaption(Transform parent, string key, float x, float y)
	{
		UILabel l = LobbyPart<UILabel>(parent, "label", x, y);
		l.gameObject.AddComponent<UILocalize>().key = key;
		return l;
	}

	// A button with its caption. It carries no EventDelegate: `tap` calls by name the handler that one would call.
	static UIButton LobbyButton(Transform parent, string name, string key, float x, float y)
	{
		UIButton b = LobbyPart<UIButton>(parent, name, x, y);
		b.gameObject.AddComponent<BoxCollider>();
		LobbyCaption(b.transform, key, 0, 0);
		return b;
	}
}
