// Prefabs of the Bonus area: the box game, the coin drop and the match-3 board, with placeholder art.
// Positions are in NGUI pixels.
using System.Collections.Generic;
using UnityEngine;

public static partial class GameHost
{
	static void RegisterBonusPrefabs()
	{
		Engine.RegisterPrefab("Dialogs/" + EDialogType.BonusGameBoxes, BuildBoxGame);
		Engine.RegisterPrefab("Dialogs/" + EDialogType.BonusGameCoin, BuildCoinGame);
		Engine.RegisterPrefab("Dialogs/" + EDialogType.BonusGameMatch3, BuildMatch3Game);
	}

	// An object under parent at (x, y) carrying T, its serialized references filled.
	static T BonusPart<T>(Transform parent, string name, float x, float y) where T : Component
	{
		T c = Engine.Create<T>(name, parent);
		c.transform.localPosition = new Vector3(x, y, 0);
		return c;
	}

	// A label showing a Localization key: a button caption or a fixed text.
	static UILabel BonusCaption(Transform parent, string key, float x, float y)
	{
		UILabel l = BonusPart<UILabel>(parent, key, x, y);
		l.gameObject.AddComponent<UILocalize>().key = key;
		return l;
	}

	// A pop-up inside the dialog (InGameDialog), hidden until the game shows it; its content goes under scaleObject.
	static InGameDialog BonusWindow(Transform parent, string name, params string[] captions)
	{
		InGameDialog w = BonusPart<InGameDialog>(parent, name, 0, 0);
		for (int i = 0; i < captions.Length; i++) BonusCaption(w.scaleObject.transform, captions[i], 0, 120 - 80 * i);
		w.gameObject.SetActive(false);
		return w;
	}

	static GameObject BuildBoxGame()
	{
		GameObject root = new GameObject("DialogBoxGame");
		DialogBoxGame d = root.AddComponent<DialogBoxGame>();
		d.scaleObject = new GameObject("window");
		Transform w = d.scaleObject.transform;
		w.SetParent(root.transform, false);
		BonusCaption(w, "TEXT_BONUS_BOX_PICK", 0, 300);
		for (int i = 0; i < 6; i++)
		{
			// A box: its button and art, the glow that runs round the boxes, and the opening animation.
			UI2DSprite box = BonusPart<UI2DSprite>(w, "box" + (i + 1), -300 + 300 * (i % 3), 120 - 260 * (i / 3));
			box.gameObject.AddComponent<UIButton>();
			box.gameObject.AddComponent<BoxCollider>();
			d.boxes.Add(box.gameObject);
			d.glows.Add(BonusPart<UI2DSprite>(box.transform, "glow", 0, 0));
			SpriteAnimationAtlas open = BonusPart<SpriteAnimationAtlas>(box.transform, "open", 0, 0);
			open.mode = ESpriteAnimationPlayMode.once;
			open.playOnStart = false;
			for (int f = 0; f < 4; f++) open.spriteList.Add(new Sprite { name = "box_open_" + f });
		}
		// The prize shown over each opened box: a copy of this hidden template.
		d.prizeContent = new GameObject("prize").transform;
		d.prizeContent.SetParent(w, false);
		BonusPart<UI2DSprite>(d.prizeContent, "icon", 0, 20);
		BonusPart<UILabel>(d.prizeContent, "count", 0, -40);
		d.collectDialog = BonusWindow(w, "collect", "BTN_BONUS_COLLECT").gameObject;
		Transform c = d.collectDialog.GetComponent<InGameDialog>().scaleObject.transform;
		d.winLebel = BonusPart<UILabel>(c, "win", 0, 200);
		d.winSpriteCoin = BonusPart<UI2DSprite>(c, "coin", -100, 200);
		d.winSpriteGem = BonusPart<UI2DSprite>(c, "gem", -100, 200);
		d.winSpriteWild = BonusPart<UI2DSprite>(c, "wild", -100, 200);
		d.winSpriteScatter = BonusPart<UI2DSprite>(c, "scatter", -100, 200);
		Engine.Fill(d);
		return root;
	}

	static GameObject BuildCoinGame()
	{
		GameObject root = new GameObject("DialogCoinGame");
		// The scale NGUI's UIRoot gives a 720-pixel-high screen, so the coin falls in world units as on a device.
		root.transform.localScale = Vector3.one * (2f / 720);
		DialogCoinGame d = root.AddComponent<DialogCoinGame>();
		Transform t = root.transform;
		d.textRound = BonusPart<UILabel>(t, "round", -200, 420);
		d.textWinCount = BonusPart<UILabel>(t, "win", 200, 420);
		d.bigRoundText = BonusPart<UILabel>(t, "bigRound", 0, 0);
		// Coins wait above the board, each over a nail's corner; a tapped one falls through the nail rows into a slot.
		d.coins = new List<CoinObject>();
		for (int i = 0; i < 5; i++)
		{
			CoinObject coin = BonusPart<CoinObject>(t, "coin" + (i + 1), -236 + 128 * i, 330);
			UI2DSprite art = coin.gameObject.AddComponent<UI2DSprite>();
			art.width = art.height = 32;
			coin.GetComponent<CircleCollider2D>().radius = 16;
			coin.GetComponent<Rigidbody2D>().isKinematic = true;
			d.coins.Add(coin);
		}
		for (int row = 0; row < 6; row++)
		{
			// LineNails lays 10 nails 64 apart from -320 (row at x 0): rows at x 32 put a nail over each slot's centre.
			LineNails nails = BonusPart<LineNails>(t, "nails" + (row + 1), row % 2 == 0 ? 0 : 32, 240 - 80 * row);
			nails.m_NailOn = new Sprite { name = "nail_on" };
			nails.m_NailOff = new Sprite { name = "nail_off" };
		}
		// Ten slots: the trigger at each slot's mouth picks the prize; the coin then settles on the floor between dividers.
		d.slots = new List<PrizeSlotObject>();
		for (int i = 0; i < 10; i++)
		{
			PrizeSlotObject slot = BonusPart<PrizeSlotObject>(t, "slot" + (i + 1), -288 + 64 * i, -260);
			BoxCollider2D mouth = slot.gameObject.AddComponent<BoxCollider2D>();
			mouth.size = new Vector2(64, 80);
			mouth.isTrigger = true;
			BonusPart<UI2DSprite>(slot.transform, "hat", 0, 0);
			d.slots.Add(slot);
			if (i > 0) BonusPart<BoxCollider2D>(t, "divider" + i, -320 + 64 * i, -270).size = new Vector2(4, 60);
		}
		BonusPart<BoxCollider2D>(t, "floor", 0, -310).size = new Vector2(700, 20);
		for (int side = -1; side <= 1; side += 2)
			BonusPart<BoxCollider2D>(t, side < 0 ? "wallLeft" : "wallRight", 340 * side, 50).size = new Vector2(20, 800);
		InGameDialog start = BonusWindow(t, "start", "TEXT_BONUS_COIN_RULES", "BTN_BONUS_START");
		d.startDialog = start.gameObject;
		InGameDialog risk = BonusWindow(t, "risk", "BTN_BONUS_TAKE", "BTN_BONUS_RISK");
		d.riskDialog = risk.gameObject;
		d.now_win = BonusPart<UILabel>(risk.scaleObject.transform, "nowWin", 0, 200);
		InGameDialog loose = BonusWindow(t, "loose", "TEXT_BONUS_COIN_LOOSE", "BTN_BONUS_COLLECT");
		d.looseDialog = loose.gameObject;
		d.looseLabel = loose.GetComponentInChildren<UILabel>(true);
		d.againButton = BonusPart<UIButton>(loose.scaleObject.transform, "again", 0, -100);
		d.againButton.gameObject.AddComponent<BoxCollider>();
		BonusCaption(d.againButton.transform, "BTN_BONUS_AGAIN", 0, 0);
		d.againCostLabel = BonusPart<UILabel>(d.againButton.transform, "cost", 120, 0);
		InGameDialog collect = BonusWindow(t, "collect", "BTN_BONUS_COLLECT");
		d.collectDialog = collect.gameObject;
		d.winLabel = BonusPart<UILabel>(collect.scaleObject.transform, "winText", 0, 200);
		d.scull_loose_animation = new GameObject("scull");
		d.scull_loose_animation.transform.SetParent(t, false);
		d.scull_loose_animation.SetActive(false);
		Engine.Fill(d);
		return root;
	}

	static GameObject BuildMatch3Game()
	{
		GameObject root = new GameObject("Mach3Dialog");
		Mach3Dialog d = root.AddComponent<Mach3Dialog>();
		Transform t = root.transform;
		// The 5x5 board of 156.8 x 149.6 cells; tiles are laid from the top left corner of deskTransform.
		UIMatchDesk desk = BonusPart<UIMatchDesk>(t, "desk", 0, 0);
		desk.timerText = BonusPart<UILabel>(desk.transform, "timer", 0, 460);
		desk.coinsText = BonusPart<UILabel>(desk.transform, "coins", 0, 410);
		desk.wildText = BonusPart<UILabel>(desk.transform, "wilds", -300, 410);
		desk.scatterText = BonusPart<UILabel>(desk.transform, "scatters", 300, 410);
		desk.deskTransform = desk.gridTranform = new GameObject("grid").transform;
		desk.deskTransform.SetParent(desk.transform, false);
		desk.deskTransform.localPosition = new Vector3(-392, 374, 0);
		InGameDialog rules = BonusWindow(t, "rules", "TEXT_BONUS_MATCH3_RULES", "BTN_BONUS_START");
		d.rulesDialog = rules;
		InGameDialog won = BonusWindow(t, "won", "BTN_BONUS_MINUTE", "BTN_BONUS_COLLECT");
		d.wonResultDialog = won;
		Transform w = won.scaleObject.transform;
		d.coinsText = BonusPart<UILabel>(w, "coins", 0, 300);
		d.wildText = BonusPart<UILabel>(w, "wilds", -150, 220);
		d.scatterText = BonusPart<UILabel>(w, "scatters", 150, 220);
		Engine.Fill(desk);
		Engine.Fill(d);
		return root;
	}
}
