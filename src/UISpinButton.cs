using System.Collections;
using UnityEngine;

/// <summary>
/// The spin button of the slot screen: spins, stops the reels once SlotGame allows it, and with its
/// second button (auto) keeps spinning until pressed again or the money runs out.
/// </summary>
public class UISpinButton : MonoBehaviour
{
	public static UISpinButton current;

	public UILabel label;

	public bool IsAutoMode { get; private set; }
	/// <summary>
	/// Set while a spin and what follows it are running; the screen ignores Back meanwhile.
	/// </summary>
	public bool locked { get; private set; }

	private bool loaded, spinning, canStop;

	void Awake()
	{
		current = this;
		EventAggregator.AddListener(ESlotEvent.SlotEventOnSlotLoaded, OnSlotLoaded);
		EventAggregator.AddListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventCanSpin, OnCanSpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventCanStop, OnCanStop);
		EventAggregator.AddListener(ESlotEvent.SlotEventStop, OnStop);
		EventAggregator.AddListener(ESlotEvent.SlotEventLockSpinButton, OnLockSpinButton);
		EventAggregator.AddListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventStopAutoSpin, OnStopAutoSpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventStartFreeSpins, OnStartFreeSpins);
		SlotGame.OnFreeSpinsChanged += UpdateLabel;
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventOnSlotLoaded, OnSlotLoaded);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventCanSpin, OnCanSpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventCanStop, OnCanStop);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventStop, OnStop);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLockSpinButton, OnLockSpinButton);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventStopAutoSpin, OnStopAutoSpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventStartFreeSpins, OnStartFreeSpins);
		SlotGame.OnFreeSpinsChanged -= UpdateLabel;
	}

	public void OnButtonClick()
	{
		if (IsAutoMode) {
			SetAutoMode(false);
		} else if (canStop) {
			// A message marks the stop as the player's: the reels stop at once, with the stop bounce.
			EventAggregator.CallEvent(ESlotEvent.SlotEventStopClick, new MessageEmpty(0f));
		} else if (!locked) {
			Spin();
		}
		UpdateLabel();
	}

	/// <summary>
	/// The auto-spin button: starts spinning by itself, or stops doing so.
	/// </summary>
	public void OnAutoClick()
	{
		if (!loaded) return;
		SetAutoMode(!IsAutoMode);
		if (IsAutoMode && !locked) {
			Spin();
		}
		UpdateLabel();
	}

	private void Spin()
	{
		// CanSpin asks the server for an offer (or opens the coin shop) when the money is short.
		if (!loaded || !SlotGame.current.CanSpin()) {
			SetAutoMode(false);
			return;
		}
		// Ends the last spin's win animation and its event queue before the new spin.
		EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimation, null);
		EventAggregator.CallEvent(ESlotEvent.SlotEventLockButtons, null);
		EventAggregator.CallEvent(ESlotEvent.SlotEventSpin, new MessageSpin(SlotGame.current.GetReelsForSpin().ToArray()));
	}

	private void SetAutoMode(bool auto)
	{
		if (IsAutoMode == auto) return;
		IsAutoMode = auto;
		SlotGame.current.SetSpinMode(SlotGame.current.free_spins > 0 ? "freeSpins" : "normal");
		// A next spin already queued by the last stop is taken back, unless free spins need it. Only
		// events still ahead of the running one are removed, so the queue keeps its place.
		if (!auto && SlotGame.current.free_spins == 0 && EventAggregator.current.queueIsRuning && EventAggregator.QueueHaveEvent(ESlotEvent.SlotEventSpin)) {
			EventAggregator.RemoveEventFromQueue(ESlotEvent.SlotEventSpin);
			EventAggregator.RemoveEventFromQueue(ESlotEvent.SlotEventSkipWinAnimation);
			EventAggregator.AddEventToQueue(ESlotEvent.SlotEventUnlockButtons, null, 0.1f);
			EventAggregator.AddEventToQueue(ESlotEvent.SlotEventCanSpin, null, 0.1f);
		}
	}

	void OnSlotLoaded(EventMessage mes)
	{
		loaded = true;
		UpdateLabel();
	}

	void OnSpin(EventMessage mes)
	{
		locked = spinning = true;
		canStop = false;
		UpdateLabel();
	}

	void OnCanStop(EventMessage mes)
	{
		canStop = spinning && SlotGame.CurrentSpinMode.canStop;
		UpdateLabel();
	}

	void OnStop(EventMessage mes)
	{
		canStop = false;
		UpdateLabel();
	}

	void OnCanSpin(EventMessage mes)
	{
		locked = spinning = canStop = false;
		// Auto mode switched on after the last spin's queue was filled: nothing else spins next.
		if (IsAutoMode && !EventAggregator.QueueHaveEvent(ESlotEvent.SlotEventSpin)) {
			Spin();
		}
		UpdateLabel();
	}

	void OnLockSpinButton(EventMessage mes)
	{
		locked = true;
		UpdateLabel();
	}

	void OnUnlockButtons(EventMessage mes)
	{
		if (!spinning) locked = false;
		UpdateLabel();
	}

	void OnStopAutoSpin(EventMessage mes)
	{
		SetAutoMode(false);
		UpdateLabel();
	}

	/// <summary>
	/// Free spins from a spin's result follow by the queue; those from a bonus game or a saved state
	/// have no spin queued, so the button starts them.
	/// </summary>
	void OnStartFreeSpins(EventMessage mes)
	{
		if (!EventAggregator.QueueHaveEvent(ESlotEvent.SlotEventSpin)) {
			StartCoroutine(SpinFreeSpins());
		}
		UpdateLabel();
	}

	IEnumerator SpinFreeSpins()
	{
		yield return new WaitForSeconds(1f);
		if (!spinning && SlotGame.current.free_spins > 0) {
			Spin();
		}
	}

	private void UpdateLabel()
	{
		label.text = IsAutoMode ? "AUTO" : canStop ? "STOP" : SlotGame.current != null && SlotGame.current.free_spins > 0 ? "FREE SPIN" : locked || !loaded ? "WAIT" : "SPIN";
	}
}
