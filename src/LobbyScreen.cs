using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The lobby screen: the game tiles, the old carousel and the lobby's buttons.
/// </summary>
public class LobbyScreen : ScreenBase
{
	public static LobbyScreen current;

	public Shader shaderGrayscale;
	public Shader shaderNormal;
	public Sprite progressBgSprite;
	public Sprite progressSprite;

	public override void OnAwake()
	{
		current = this;
	}

	// Fills the tiles and the old carousel from the game list and lifts the transition that the scene load set.
	// The lobby's bonus wheel and timed bonus: the timers count down from the bonus info asked for here.
	void Start()
	{
		foreach (LobbyGameItem item in GetComponentsInChildren<LobbyGameItem>(true))
		{
			item.Init(Game.current.GetGameInfoByID(item.game_id));
			item.InitArtifactsProgress(ArtifactsCollected(item.game_id));
		}
		GetComponentInChildren<UIScrollView>().transform.localPosition = Game.current.currentGameLobbyScrollPosition;
		LobbyGameSelector.instance.InitItems(Game.current.gameList, 0);
		Transition.Set(false);
		GameServer.current.Request("bonus/info", OnGetBonusInfo);
	}

	// As the museum counts them: all four in the games up to lastOpenedGame, artefacts_level % 4 in the next one.
	public static int ArtifactsCollected(int game_id)
	{
		int last = Player.current.lastOpenedGame;
		return game_id <= last ? 4 : game_id == last + 1 ? Player.current.artefacts_level % 4 : 0;
	}

	public void OnMenuClick()
	{
		DialogManager.ShowDialog(EDialogType.MenuDialog, new Dictionary<string, object> { { "location", "lobby" } });
	}

	public void OnMapClick()
	{
		DialogManager.ShowDialog(EDialogType.MapDialog, null);
	}

	// 1: the promoted games' list, 2: a single banner.
	public void OnOtherGamesClick(int id)
	{
		OtherGamesController.current.Show(id);
	}

	public override void OnBackPress()
	{
		DialogManager.ShowDialog(EDialogType.ConfirmExitGameDialog, null);
	}

	void OnGetBonusInfo(RequestData req)
	{
		if (req.isSuccess)
			EventAggregator.CallEvent(ESlotEvent.SlotEventOnGetBonusInfo, new MessageBonusInfo(req.Result));
	}

	public void OnWheelClick()
	{
		if (TimerDailyBonus.TimeLeft() > 0) {
			DialogManager.ShowDialog(EDialogType.WheelTimerDialog, null);
			return;
		}
		WheelResultDialog dialog = (WheelResultDialog)DialogManager.ShowDialog(EDialogType.WheelResultDialog, null);
		if (dialog != null) {
			dialog.InitContent(TimerDailyBonus.prize);
			dialog.CastomShowDialog();
		}
	}

	public void OnBonusClick()
	{
		if (TimerBonus.TimeLeft() > 0) {
			DialogManager.ShowDialog(EDialogType.BonusTimerDialog, null);
			return;
		}
		GameServer.current.Request("bonus/collect", OnCollectBonus);
	}

	void OnCollectBonus(RequestData req)
	{
		if (!req.isSuccess) return;
		Player.UpdatePlayer(req.Result.ToJSON("player"));
		EventAggregator.CallEvent(ESlotEvent.SlotEventOnGetBonusInfo, new MessageBonusInfo(req.Result));
		DialogManager.ShowDialog(EDialogType.GotBonusDialog, new Dictionary<string, object> { { "bonus", req.Result.ToString("bonus_money1") } });
	}

	// The lobby's shop buttons (coins, gems).
	public void OnShopClick(EBuyDialogType type)
	{
		PriceManager.OpenShopDialog(type);
	}
}
