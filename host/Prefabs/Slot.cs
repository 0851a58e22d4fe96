// Prefabs of the Slot area: the machine bundles' prefabs (game_<id>, placeholder art), the games' icons
// (gameicons/map_<id>) and the slot's paytable and congratulations dialogs. Positions are in NGUI pixels.
using System;
using System.Reflection;
using UnityEngine;

public static partial class GameHost
{
	// Reel columns and row height: the x_positions and y_positions of src/Data/paylines.json.
	static readonly int[] ReelX = { -428, -214, 0, 214, 428 };
	const int Symbols = 12, Machines = 3;

	static void RegisterSlotPrefabs()
	{
		for (int id = 1; id <= Machines; id++)
		{
			int game = id;
			Engine.RegisterPrefab("game_" + game, () => BuildMachine(game));
			Engine.RegisterAsset("gameicons/map_" + game, typeof(Sprite));
		}
		Engine.RegisterPrefab("Dialogs/" + EDialogType.PaytableDialog, BuildPayTable);
		Engine.RegisterPrefab("Dialogs/" + EDialogType.CongratulationsDialog, BuildCongratulations);
	}

	static T SlotPart<T>(Transform parent, string name, float x, float y) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go.AddComponent<T>();
	}

	static UILabel SlotLabel(Transform parent, string name, string text, float x, float y)
	{
		UILabel label = SlotPart<UILabel>(parent, name, x, y);
		label.text = text;
		return label;
	}

	// Symbols 1..8 plain, 9 wild, 10 scatter, 11 bonus, 12 coin (the server's strips use the same ids).
	static SymbolInfo SlotSymbol(int id)
	{
		ESymbolType type = id <= 8 ? ESymbolType.symbol : new[] { ESymbolType.wild, ESymbolType.scatter, ESymbolType.bonus, ESymbolType.coin }[id - 9];
		EAnimationType anim = type == ESymbolType.wild ? EAnimationType.wild : type == ESymbolType.scatter ? EAnimationType.scatter : type == ESymbolType.bonus ? EAnimationType.bonus : EAnimationType.none;
		return new SymbolInfo { id = id, symbolType = type, normalSprite = new Sprite { name = "symbol_" + id }, activeFrameId = 1, activeAnimationType = anim, activePrefabScale = Vector2.one };
	}

	// The machine: a GameResourcesPack with its symbols, frame, text animations and sounds, and five reels of three rows.
	static GameObject BuildMachine(int id)
	{
		GameObject root = new GameObject("game_" + id);
		GameResourcesPack pack = root.AddComponent<GameResourcesPack>();
		foreach (FieldInfo f in typeof(GameResourcesPack).GetFields())
			if (f.FieldType == typeof(AudioClip) || f.FieldType == typeof(Sprite))
			{
				UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(f.FieldType);
				asset.name = f.Name;
				f.SetValue(pack, asset);
			}
		pack.game_id = id;
		pack.game_name = "game_" + id;
		pack.symbols = new System.Collections.Generic.List<SymbolInfo>();
		for (int s = 1; s <= Symbols; s++) pack.symbols.Add(SlotSymbol(s));
		pack.frames = new[] { new FrameInfo { id = 1, frameSprite = new Sprite { name = "frame" }, spriteBg = new Sprite { name = "frame_bg" } } };
		foreach (EAnimationType t in new[] { EAnimationType.wild, EAnimationType.scatter, EAnimationType.bonus })
		{
			SpriteVideoData v = new SpriteVideoData { name = t + "_text", animationType = t };
			for (int n = 1; n <= 2; n++) v.spriteList.Add(new Sprite { name = t + "_text_" + n });
			pack.extraAnimations.Add(v);
		}
		pack.reelsContainer = new UIReel[ReelX.Length];
		for (int i = 0; i < ReelX.Length; i++)
		{
			UIReel reel = SlotPart<UIReel>(root.transform, "Reel " + i, ReelX[i], 0);
			reel.id = i;
			for (int row = 0; row < 3; row++)
			{
				UISymbol symbol = SlotPart<UISymbol>(reel.transform, "Row " + row, 0, 220 - 220 * row);
				reel.symbols_on_reel.Add(symbol);
			}
			pack.reelsContainer[i] = reel;
		}
		return root;
	}

	// Three pages: the symbols (their sprites in marksContainers), the special symbols, the pay lines.
	static GameObject BuildPayTable()
	{
		UIPayTable d = new GameObject("UIPayTable").AddComponent<UIPayTable>();
		string[] pages = { "PAYTABLE 1/3: symbols 1-8 pay 3, 4 or 5 in a row from the left", "PAYTABLE 2/3: wild (9) substitutes; 3 scatters (10) give free spins; 3 bonus (11) start the bonus game; coins (12) fill the coin game", "PAYTABLE 3/3: 20 pay lines" };
		d.pages = new Transform[pages.Length];
		for (int i = 0; i < pages.Length; i++)
		{
			d.pages[i] = new GameObject("page" + (i + 1)).transform;
			d.pages[i].SetParent(d.transform, false);
			SlotLabel(d.pages[i], "text", pages[i], 0, 300);
		}
		for (int s = 1; s <= 8; s++) d.marksContainers.Add(SlotPart<UI2DSprite>(d.pages[0], "symbol" + s, -525 + 150 * (s - 1), 0));
		Engine.Fill(d);
		return d.gameObject;
	}

	// Each part carries its caption: the part that does not apply is hidden by the dialog.
	static GameObject BuildCongratulations()
	{
		CongratulationsDialog d = new GameObject("CongratulationsDialog").AddComponent<CongratulationsDialog>();
		d.freeSpinsPart = new GameObject("freeSpinsPart");
		d.freeSpinsPart.transform.SetParent(d.transform, false);
		SlotLabel(d.freeSpinsPart.transform, "text", "FREE SPINS!", 0, 100);
		d.bonusGamePart = new GameObject("bonusGamePart");
		d.bonusGamePart.transform.SetParent(d.transform, false);
		SlotLabel(d.bonusGamePart.transform, "text", "BONUS GAME!", 0, 100);
		Engine.Fill(d);
		// No closing animation: a spin that starts free spins and a bonus game opens this dialog twice in a row,
		// and a copy still closing would keep the second from opening (one dialog of a type at a time).
		d.scaleObject = null;
		return d.gameObject;
	}
}
