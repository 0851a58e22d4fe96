// The prefabs the editor would have saved: one a dialog, under Dialogs/<EDialogType name>.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class GameHost
{
	static readonly Dictionary<EDialogType, Type> DialogClasses = new Dictionary<EDialogType, Type>
	{
		{ EDialogType.BigWinDialog, typeof(MegaWinDialog) },
		{ EDialogType.ConfirmExitSlotDialog, typeof(ConfirmExitExtraGame) },
		{ EDialogType.OtherGameDialog, typeof(OtherGamesDialog) },
		{ EDialogType.BonusGameBoxes, typeof(DialogBoxGame) },
		{ EDialogType.BonusGameMatch3, typeof(Mach3Dialog) },
		{ EDialogType.BonusGameCoin, typeof(DialogCoinGame) },
		{ EDialogType.PaytableDialog, typeof(UIPayTable) },
		{ EDialogType.NewGameUnlocked, typeof(NewGameUnlockedDialog) },
	};

	static void RegisterPrefabs()
	{
		foreach (EDialogType t in Enum.GetValues(typeof(EDialogType)))
		{
			Type cls;
			if (!DialogClasses.TryGetValue(t, out cls)) cls = typeof(DialogBase).Assembly.GetType(t.ToString());
			if (cls == null || !typeof(DialogBase).IsAssignableFrom(cls)) continue;
			Type c = cls;
			Engine.RegisterPrefab("Dialogs/" + t, () => Engine.Create(c.Name, null, c));
		}
		// Prefabs with content of their own, by area; a later registration replaces the plain one.
		RegisterLobbyPrefabs();
		RegisterSlotPrefabs();
		RegisterSpinPrefabs();
		RegisterBonusPrefabs();
		RegisterShopPrefabs();
	}
}
