using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The slot screen's panel (HUD): balance, gems, level, lines, bet, win and free spins, the extra
/// symbol counters, and the buttons for lines, bet, shop, menu and exit.
/// </summary>
public class GamePanelController : MonoBehaviour
{
	public static GamePanelController current;

	public UILabel money1Label;
	public UILabel money2Label;
	public UILabel levelLabel;
	public UILabel experienceLabel;
	public UILabel linesLabel;
	public UILabel betLabel;
	public UILabel totalBetLabel;
	public UILabel winLabel;
	public UILabel freeSpinsLabel;
	public UILabel multiplierLabel;
	/// <summary>
	/// The line being shown and what it pays.
	/// </summary>
	public UILabel infoLabel;

	[Space(5)]
	public ExtraContainer wildContainer;
	public ExtraContainer scatterContainer;
	public ExtraContainer bonusContainer;

	private bool canPress = true;

	void Awake()
	{
		current = this;
		EventAggregator.AddListener(ESlotEvent.SlotEventOnSlotLoaded, OnSlotLoaded);
		EventAggregator.AddListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventWin, OnWin);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowLines, OnShowLines);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowWinCombination, OnShowWinCombination);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowBoostMultiplier, OnShowBoostMultiplier);
		EventAggregator.AddListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		// Static events keep their subscribers, so each one is removed in OnDestroy.
		Player.OnPlayerMoney1Changed += OnMoneyChanged;
		Player.OnPlayerMoney2Changed += OnMoneyChanged;
		Player.OnPlayerLevelChanged += OnLevelChanged;
		Player.OnPlayerExperienceChanged += OnExperienceChanged;
		Player.OnExtraWildChange += OnExtraChanged;
		Player.OnExtraScatterChange += OnExtraChanged;
		Player.OnExtraBonusChange += OnExtraChanged;
		SlotGame.OnLinesChange += OnLinesChanged;
		SlotGame.OnBetChange += OnBetChanged;
		SlotGame.OnFreeSpinsChanged += UpdateCounter;
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventOnSlotLoaded, OnSlotLoaded);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventWin, OnWin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowLines, OnShowLines);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowWinCombination, OnShowWinCombination);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowBoostMultiplier, OnShowBoostMultiplier);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		Player.OnPlayerMoney1Changed -= OnMoneyChanged;
		Player.OnPlayerMoney2Changed -= OnMoneyChanged;
		Player.OnPlayerLevelChanged -= OnLevelChanged;
		Player.OnPlayerExperienceChanged -= OnExperienceChanged;
		Player.OnExtraWildChange -= OnExtraChanged;
		Player.OnExtraScatterChange -= OnExtraChanged;
		Player.OnExtraBonusChange -= OnExtraChanged;
		SlotGame.OnLinesChange -= OnLinesChanged;
		SlotGame.OnBetChange -= OnBetChanged;
		SlotGame.OnFreeSpinsChanged -= UpdateCounter;
	}

	void Start()
	{
		UpdateCounter();
	}

	/// <summary>
	/// Shows every value again from Player and SlotGame.
	/// </summary>
	public void UpdateCounter()
	{
		Player p = Player.current;
		money1Label.text = Format(p.money1);
		money2Label.text = Format(p.money2);
		levelLabel.text = "LEVEL " + p.level;
		// Shows progress within the level, e.g. prev 1000, next 1500, current 200 gives "200/500".
		experienceLabel.text = p.experience_current + "/" + (p.experience_next - p.experience_prev);
		wildContainer.UpdateCounter(p.extraWild);
		scatterContainer.UpdateCounter(p.extraScatter);
		bonusContainer.UpdateCounter(p.extraBonus);
		SlotGame game = SlotGame.current;
		linesLabel.text = game.lines.ToString();
		betLabel.text = Format(game.bet);
		totalBetLabel.text = Format(game.maxBet);
		// Shown only while free spins remain.
		freeSpinsLabel.text = game.free_spins > 0 ? "FREE SPINS " + game.free_spins : string.Empty;
	}

	private static string Format(float value)
	{
		// At most two decimals with trailing zeros dropped: 12.50 gives "12.5" and 3 gives "3".
		// The decimal separator follows the current culture.
		return string.Format("{0:0.##}", value);
	}

	/// <summary>
	/// Each handler ignores its arguments and redraws everything.
	/// </summary>
	void OnMoneyChanged(float prev, float value) { UpdateCounter(); }
	void OnLevelChanged(int level) { UpdateCounter(); }
	void OnExperienceChanged(long prev, long value) { UpdateCounter(); }
	void OnExtraChanged(int count) { UpdateCounter(); }
	void OnLinesChanged(int lines) { UpdateCounter(); }
	void OnBetChanged(float bet) { UpdateCounter(); }
	void OnSlotLoaded(EventMessage mes) { UpdateCounter(); }

	void OnSpin(EventMessage mes)
	{
		// Win, multiplier and line info are cleared as a spin starts.
		winLabel.text = multiplierLabel.text = infoLabel.text = string.Empty;
	}

	void OnWin(EventMessage mes)
	{
		MessageSpinResult result = (MessageSpinResult)mes;
		// A spin that wins nothing leaves the label empty.
		winLabel.text = result.total_win > 0 ? "WIN " + Format(result.total_win) : string.Empty;
	}

	void OnShowLines(EventMessage mes)
	{
		infoLabel.text = "LINES " + string.Join(", ", ((MessageShowLines)mes).lines);
	}

	void OnShowWinCombination(EventMessage mes)
	{
		WinCombination win = ((MessageWinCombination)mes).combination;
		infoLabel.text = "LINE " + win.line_id + " PAYS " + Format(win.win_sum);
	}

	/// <summary>
	/// The spin's result held back the boosted part of the win; it is shown and added now.
	/// </summary>
	void OnShowBoostMultiplier(EventMessage mes)
	{
		MessageShowBoostMultiplier message = (MessageShowBoostMultiplier)mes;
		multiplierLabel.text = "x" + message.multiplier;
		winLabel.text = "WIN " + Format(message.win);
		// Each message adds win_diff once, while the label shows the whole win.
		Player.current.money1 += message.win_diff;
	}

	/// <summary>
	/// Only the lines and bet buttons check this. Shop, menu and exit stay active.
	/// </summary>
	void OnLockButtons(EventMessage mes) { canPress = false; }
	void OnUnlockButtons(EventMessage mes) { canPress = true; }

	public void OnLinesPlusClick() { if (canPress) SlotGame.current.IncrementLines(); }
	public void OnLinesMinusClick() { if (canPress) SlotGame.current.DecrementLines(); }
	public void OnBetPlusClick() { if (canPress) SlotGame.current.IncrementBet(); }
	public void OnBetMinusClick() { if (canPress) SlotGame.current.DecrementBet(); }
	public void OnMaxBetClick() { if (canPress) SlotGame.current.SetMaxBet(); }

	public void OnShopClick()
	{
		PriceManager.OpenShopDialog(EBuyDialogType.coins);
	}

	public void OnMenuClick()
	{
		// "location" tells the menu it was opened from the slot.
		DialogManager.ShowDialog(EDialogType.MenuDialog, new Dictionary<string, object> { { "location", "slot" } });
	}

	/// <summary>
	/// In auto mode the queue waits while the exit is confirmed; Continue resumes it.
	/// </summary>
	public void OnExitClick()
	{
		if (UISpinButton.current.IsAutoMode) {
			EventAggregator.CallEvent(ESlotEvent.QueueEventPause, null);
		}
		DialogManager.ShowDialog(EDialogType.ConfirmExitSlotDialog, null);
	}
}
