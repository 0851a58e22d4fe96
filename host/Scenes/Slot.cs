// The slot scene: the machine (SlotGame loads its bundle), pay lines, spin button, HUD with the extra symbol
// counters, and the boost and artifacts panels under their GamePanelGroup.
using System;
using System.IO;
using UnityEngine;

public static partial class GameHost
{
	static void BuildSlot()
	{
		Engine.Create<DialogManager>("DialogManager");
		Engine.Create<SpriteVideoCache>("SpriteVideoCache");
		// One sprite a pay line (the win frames and lines take their colour from it), before the lines are built.
		LinesTexturesCache lineSprites = Engine.Create<LinesTexturesCache>("LinesTexturesCache");
		for (int i = 1; i <= 20; i++) lineSprites.cache.Add(new Sprite { name = "line_" + i });
		Transform root = Engine.Create<UIRoot>("UI Root").transform;
		// The slot's controls, hidden by the bonus games; what runs under them (SlotGame, the reels, DialogManager) stays outside.
		Transform controls = Engine.Create<ScreenSlot>("ScreenSlot", root).currentRoot.transform;
		Engine.Create<SlotLineController>("SlotLineController", root).jsonText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "paylines.json"));
		SlotGame game = Engine.Create<SlotGame>("SlotGame", root);
		// Set at run time from the machine's bundle, not saved with the scene.
		UnityEngine.Object.DestroyImmediate(game.resourcesPack.gameObject);
		game.resourcesPack = null;
		Engine.Create<UISpinButton>("UISpinButton", controls).transform.localPosition = new Vector3(560, -420, 0);

		GamePanelController hud = Engine.Create<GamePanelController>("GamePanel", controls);
		ExtraContainer[] extras = { hud.wildContainer, hud.scatterContainer, hud.bonusContainer };
		ESymbolType[] kinds = { ESymbolType.wild, ESymbolType.scatter, ESymbolType.bonus };
		for (int i = 0; i < extras.Length; i++)
		{
			extras[i].extra_kind = kinds[i];
			extras[i].transform.localPosition = new Vector3(-600 + 120 * i, -420, 0);
			for (int n = 1; n <= 3; n++) extras[i].flashSpriteList.Add(new Sprite { name = "flash_" + n });
		}

		Transform group = Engine.Create<GamePanelGroup>("GamePanelGroup", controls).transform;
		BoostPanelController boost = Engine.Create<BoostPanelController>("BoostPanel", group);
		SlotLabel(boost.content.transform, "title", "BOOSTS", 0, 200);
		for (int i = 0; i < 3; i++)
		{
			boost.costTexts.Add(SlotLabel(boost.content.transform, "cost" + (i + 1), "", 100, 100 - 100 * i));
			boost.valueTexts.Add(SlotLabel(boost.content.transform, "value" + (i + 1), "", -100, 100 - 100 * i));
		}
		ArtifactsPanelController arts = Engine.Create<ArtifactsPanelController>("ArtifactsPanel", group);
		SlotLabel(arts.content.transform, "title", "ARTIFACTS", 0, 200);
		arts.indicators = new UI2DSprite[4];
		arts.artifacts = new UI2DSprite[4];
		arts.shadows = new UI2DSprite[4];
		for (int i = 0; i < 4; i++)
		{
			arts.shadows[i] = SlotPart<UI2DSprite>(arts.content.transform, "shadow" + (i + 1), 0, 100 - 100 * i);
			arts.artifacts[i] = SlotPart<UI2DSprite>(arts.content.transform, "artifact" + (i + 1), 0, 100 - 100 * i);
			arts.indicators[i] = SlotPart<UI2DSprite>(arts.content.transform, "indicator" + (i + 1), 150, 100 - 100 * i);
			SlotLabel(arts.indicators[i].transform, "label", "artifact " + (i + 1) + " found", 0, 0);
		}
	}
}
