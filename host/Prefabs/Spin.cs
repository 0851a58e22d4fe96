// Prefabs of the Spin area: what a spin can open.
using UnityEngine;

public static partial class GameHost
{
	static void RegisterSpinPrefabs()
	{
		// One dialog class plays both wins; the prefab's title tells them apart.
		WinPrefab(EDialogType.BigWinDialog, "BIG WIN!");
		WinPrefab(EDialogType.MegaWinDialog, "MEGA WIN!");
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
