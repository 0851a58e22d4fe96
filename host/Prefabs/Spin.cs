// Prefabs of the Spin area: what a spin can open.
using UnityEngine;

public static partial class GameHost
{
	static void RegisterSpinPrefabs()
	{
		// One dialog class plays both wins; the prefab's title tells them apart.
		WinPrefab(EDialogType.BigWinDialog, "BIG WIN!");
		WinPrefab(EDialogType.MegaWinDialog, "MEGA WIN!");
		// The wheel's prize icons, each named by a label (placeholder art).
		Engine.RegisterPrefab("Dialogs/WheelResultDialog", () =>
		{
			WheelResultDialog d = Engine.Create<WheelResultDialog>("WheelResultDialog");
			UI2DSprite[] icons = { d.iconCoins, d.iconGems, d.iconBonus, d.iconScatter, d.iconWild };
			string[] names = { "coins", "gems", "bonus", "scatter", "wild" };
			for (int i = 0; i < icons.Length; i++) Engine.Create<UILabel>("label", icons[i].transform).text = names[i];
			return d.gameObject;
		});
	}

	static void WinPrefab(EDialogType type, string title)
	{
		Engine.RegisterPrefab("Dialogs/" + type, () =>
		{
			GameObject go = Engine.Create(type.ToString(), null, typeof(MegaWinDialog));
			Engine.Create<UILabel>("title", go.GetComponent<MegaWinDialog>().scaleObject.transform).text = title;
			return go;
		});
	}
}
