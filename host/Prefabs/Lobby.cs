// Prefabs of the Lobby area: the lobby's, menu's and museum's dialogs, and the museum packs (placeholder art).
// A dialog's content sits under its scaleObject ("window"); positions are in NGUI pixels.
using UnityEngine;

public static partial class GameHost
{
	// Museum packs shipped as data: StreamingAssets/Museum/museum_pack_<id>, asset museum_pack_<id>.
	const int MuseumPacks = 3;

	static void RegisterLobbyPrefabs()
	{
		// A dialog's prefab key is "Dialogs/" followed by its enum name.
		Engine.RegisterPrefab("Dialogs/" + EDialogType.LoadGameDialog, BuildLoadGameDialog);
		Engine.RegisterPrefab("Dialogs/" + EDialogType.GameIsLockedDialog, () => LobbyDone(LobbyDialog<GameIsLockedDialog>("TEXT_GAME_LOCKED", "BTN_CLOSE")));
		Engine.RegisterPrefab("Dialogs/" + EDialogType.MenuDialog, BuildMenuDialog);
		Engine.RegisterPrefab("Dialogs/" + EDialogType.SettingsDialog, BuildSettingsDialog);
		Engine.RegisterPrefab("Dialogs/" + EDialogType.LanguageSelectorDialog, BuildLanguageDialog);
		Engine.RegisterPrefab("Dialogs/" + EDialogType.ConfirmExitGameDialog, () => LobbyDone(LobbyDialog<ConfirmExitGameDialog>("TEXT_EXIT_GAME", "BTN_EXIT", "BTN_CANCEL")));
		Engine.RegisterPrefab("Dialogs/" + EDialogType.WeaponDiscriptionDialog, BuildWeaponDialog);
		Engine.RegisterPrefab("Dialogs/" + EDialogType.MapDialog, BuildMapDialog);
		Engine.RegisterPrefab("Dialogs/" + EDialogType.OtherGameDialog, BuildOtherGamesDialog);
		for (int id = 1; id <= MuseumPacks; id++)
		{
			// The copy gives each lambda its own pack. The loop variable is shared, so without it
			// every builder would see 4.
			int pack = id;
			Engine.RegisterPrefab("museum_pack_" + pack, () => BuildMuseumPack(pack));
		}
	}

	// A dialog with its window, a header and buttons named after their captions' keys.
	static T LobbyDialog<T>(string header, params string[] buttons) where T : DialogBase
	{
		GameObject root = new GameObject(typeof(T).Name);
		T d = root.AddComponent<T>();
		d.scaleObject = new GameObject("window");
		d.scaleObject.transform.SetParent(root.transform, false);
		// The header sits at y 280. Buttons sit at y -280, 400 apart from x -200, giving -200 and
		// 200 for two and adding 600 for a third. Each button is named after its caption key, so
		// taps can name it.
		if (header != null) LobbyCaption(d.scaleObject.transform, header, 0, 280);
		for (int i = 0; i < buttons.Length; i++) LobbyButton(d.scaleObject.transform, buttons[i], buttons[i], -200 + 400 * i, -280);
		return d;
	}

	// Fills what the builder left null and gives the prefab's root.
	static GameObject LobbyDone(DialogBase d)
	{
		// Must come last, so that only what the builder left null gets filled.
		Engine.Fill(d);
		return d.gameObject;
	}

	static GameObject BuildLoadGameDialog()
	{
		LoadGameDialog d = LobbyDialog<LoadGameDialog>(null, "BTN_LOAD", "BTN_CANCEL");
		d.text = LobbyPart<UILabel>(d.scaleObject.transform, "text", 0, 100);
		return LobbyDone(d);
	}

	static GameObject BuildMenuDialog()
	{
		// The header is BTN_MENU. BTN_SETTINGS and BTN_LANGUAGE are the two bottom buttons.
		MenuDialog d = LobbyDialog<MenuDialog>("BTN_MENU", "BTN_SETTINGS", "BTN_LANGUAGE");
		Transform w = d.scaleObject.transform;
		// Sound and music are parents of their icon and label.
		Transform sound = LobbyPart<UIButton>(w, "buttonSound", -200, 120).transform, music = LobbyPart<UIButton>(w, "buttonMusic", 200, 120).transform;
		d.soundIcon = LobbyPart<UI2DSprite>(sound, "icon", -100, 0);
		d.soundText = LobbyPart<UILabel>(sound, "label", 0, 0);
		d.musicIcon = LobbyPart<UI2DSprite>(music, "icon", -100, 0);
		d.musicText = LobbyPart<UILabel>(music, "label", 0, 0);
		d.buttonPayouts = LobbyButton(w, "buttonPayouts", "BTN_PAYTABLE", 0, 0).transform;
		d.buttonLobby = LobbyButton(w, "buttonLobby", "BTN_LOBBY", 0, -120).transform;
		d.buttonQuit = LobbyButton(w, "buttonQuit", "BTN_QUIT", 0, -120).transform;
		d.buttonLogout = LobbyPart<UIButton>(w, "buttonLogout", 0, -200).transform;
		LobbyPart<UILabel>(d.buttonLogout, "label", 0, 0);
		return LobbyDone(d);
	}

	static GameObject BuildSettingsDialog()
	{
		SettingsDialog d = LobbyDialog<SettingsDialog>("BTN_SETTINGS");
		Transform w = d.scaleObject.transform;
		d.toggleVoices = LobbyToggle(w, "toggleVoices", "TEXT_VOICES", 120);
		d.toggleFx = LobbyToggle(w, "toggleFx", "TEXT_SOUND", 0);
		d.toggleMusic = LobbyToggle(w, "toggleMusic", "TEXT_MUSIC", -120);
		return LobbyDone(d);
	}

	static UIToggle LobbyToggle(Transform parent, string name, string key, float y)
	{
		UIToggle t = LobbyPart<UIToggle>(parent, name, 0, y);
		// The collider lets the toggle take a touch.
		t.gameObject.AddComponent<BoxCollider>();
		LobbyCaption(t.transform, key, 0, 0);
		return t;
	}

	// One item a language of the localization file; an item's label must read as Localization.language does.
	static GameObject BuildLanguageDialog()
	{
		LanguageSelectorDialog d = LobbyDialog<LanguageSelectorDialog>("BTN_LANGUAGE");
		Transform w = d.scaleObject.transform;
		d.currentLanguage = LobbyPart<UILabel>(w, "currentLanguage", 0, 200);
		d.currentFlag = LobbyPart<UI2DSprite>(w, "currentFlag", -150, 200);
		string[] languages = Localization.knownLanguages;
		for (int i = 0; i < languages.Length; i++)
		{
			// Rows are 70 apart from y 120, so the third sits at -20.
			UIToggle t = LobbyPart<UIToggle>(w, languages[i], 0, 120 - 70 * i);
			// Toggles sharing a group switch each other off, so only one language stays checked.
			t.group = 1;
			t.gameObject.AddComponent<BoxCollider>();
			LobbyPart<UILabel>(t.transform, "label", 0, 0).text = languages[i];
			// A flag sprite is named "flag_" plus its language.
			LobbyPart<UI2DSprite>(t.transform, "flag", -150, 0).sprite2D = new Sprite { name = "flag_" + languages[i] };
			d.items.Add(t.gameObject);
		}
		return LobbyDone(d);
	}

	static GameObject BuildWeaponDialog()
	{
		WeaponDiscriptionDialog d = LobbyDialog<WeaponDiscriptionDialog>(null, "BTN_CLOSE");
		Transform w = d.scaleObject.transform;
		d.textName = LobbyPart<UILabel>(w, "textName", 0, 200);
		d.textPlace = LobbyPart<UILabel>(w, "textPlace", 0, 130);
		d.textDesigned = LobbyPart<UILabel>(w, "textDesigned", 0, 60);
		d.textWeight = LobbyPart<UILabel>(w, "textWeight", 0, -10);
		d.textLength = LobbyPart<UILabel>(w, "textLength", 0, -80);
		d.textCartridge = LobbyPart<UILabel>(w, "textCartridge", 0, -150);
		return LobbyDone(d);
	}

	// A spot a game on the map, joined by the line's segments (one a pair of neighbours).
	static GameObject BuildMapDialog()
	{
		MapDialog d = LobbyDialog<MapDialog>(null);
		d.mapTransform = new GameObject("mapTransform").transform;
		d.mapTransform.SetParent(d.scaleObject.transform, false);
		// Five spots give four segments.
		Vector3[] spots = { new Vector3(-600, -200), new Vector3(-250, 100), new Vector3(100, -150), new Vector3(450, 150), new Vector3(800, -100) };
		d.ui_line = LobbyPart<UIBezierLine>(d.mapTransform, "ui_line", 0, 0);
		for (int i = 0; i < spots.Length; i++)
		{
			MapObject m = LobbyPart<MapObject>(d.mapTransform, "map_" + (i + 1), spots[i].x, spots[i].y);
			m.id = i + 1;
			d.mapObjects.Add(m);
			// The first spot has no neighbour to join.
			if (i == 0) continue;
			// Control points sit at the thirds of the chord, the first raised by 120 and the
			// second lowered by 120. From (-600,-200) to (-250,100): p1 is (-483.3, 20) and p2 is
			// (-366.7, -120).
			Vector3 a = spots[i - 1], b = spots[i], bend = new Vector3(0, 120);
			d.ui_line.line.segments.Add(new BezierSegment { p0 = a, p1 = a + (b - a) / 3 + bend, p2 = a + (b - a) * 2 / 3 - bend, p3 = b, segments_per_line = 6 });
		}
		d.buttonLobby = LobbyButton(d.scaleObject.transform, "buttonLobby", "BTN_LOBBY", -560, 320);
		return LobbyDone(d);
	}

	// The single banner, or the paged list: items are copies of blankItem, under the scroll (with a SpringPanel, off).
	static GameObject BuildOtherGamesDialog()
	{
		OtherGamesDialog d = LobbyDialog<OtherGamesDialog>(null, "BTN_CLOSE");
		Transform w = d.scaleObject.transform;
		d.DialogSingle = new GameObject("DialogSingle");
		d.DialogSingle.transform.SetParent(w, false);
		d.singleItem = LobbyPart<OtherGamesDialogItem>(d.DialogSingle.transform, "singleItem", 0, 0);
		d.DialogList = new GameObject("DialogList");
		d.DialogList.transform.SetParent(w, false);
		d.scroll = LobbyPart<UIScrollView>(d.DialogList.transform, "scroll", 0, 0);
		d.scroll.gameObject.AddComponent<SpringPanel>().enabled = false;
		d.blankItem = LobbyPart<OtherGamesDialogItem>(d.scroll.transform, "blankItem", 0, 0);
		LobbyButton(d.DialogList.transform, "ButtonPrev", "BTN_PREV", -500, 0);
		LobbyButton(d.DialogList.transform, "ButtonNext", "BTN_NEXT", 500, 0);
		return LobbyDone(d);
	}

	// A museum pack: its title (the first label, which GameIsLockedDialog hides), four artifacts and their descriptions.
	static GameObject BuildMuseumPack(int id)
	{
		GameObject root = new GameObject("museum_pack_" + id);
		// Created before the artifacts, so it is the first label under the pack.
		LobbyPart<UILabel>(root.transform, "title", 0, 240).text = "Collection " + id;
		MuseumGamePack p = root.AddComponent<MuseumGamePack>();
		UI2DSprite[] art = new UI2DSprite[4];
		string[] descr = new string[4];
		for (int n = 0; n < 4; n++)
		{
			// Artifacts sit at x -450, -150, 150 and 450.
			art[n] = LobbyPart<UI2DSprite>(root.transform, "artifact" + (n + 1), -450 + 300 * n, 0);
			LobbyPart<UILabel>(art[n].transform, "label", 0, -120).text = "artifact " + id + "-" + (n + 1);
			// Pack 2, artifact 3 gives Designed 1900, Weight 4 kg, Length 110 cm and Cartridge 9
			// mm.
			descr[n] = string.Format("Exhibit {0}-{1}\nHall {0}\nDesigned {2}\nWeight {3} kg\nLength {4} cm\nCartridge {5} mm",
				id, n + 1, 1850 + 20 * id + 5 * n, 2 + n, 90 + 10 * n, 7 + n);
		}
		// The pack has four fixed slots, so exactly four artifacts are built.
		p.artifact1 = art[0]; p.artifact2 = art[1]; p.artifact3 = art[2]; p.artifact4 = art[3];
		p.descr1 = descr[0]; p.descr2 = descr[1]; p.descr3 = descr[2]; p.descr4 = descr[3];
		return root;
	}
}
