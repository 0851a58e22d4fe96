// Prefabs of the Shop area. ExtraShopDialog, SpecialOfferDialog, EarnedVideoRewardDialog and
// SeldatraInterstitialDialog need no more than the plain registration gives them.
using UnityEngine;

public static partial class GameHost
{
	static void RegisterShopPrefabs()
	{
		// The shop: its panel is scaled through a RectTransform, and the blank row (a BuyLineDialog)
		// sits in the grid that the rows are copied into.
		Engine.RegisterPrefab("Dialogs/BuyDialog", () =>
		{
			BuyDialog d = Engine.Create<BuyDialog>("BuyDialog");
			d.scaleObject.AddComponent<RectTransform>();
			d.blankItem.SetParent(d.grid, false);
			Engine.Fill(d.blankItem.gameObject.AddComponent<BuyLineDialog>());
			return d.gameObject;
		});
	}
}
