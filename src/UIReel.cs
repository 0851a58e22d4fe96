using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One reel of the slot machine with the symbols on it. The strip moves down: each symbol that
/// enters at the top pushes the visible ones one row down. On a stop the result symbols are fed in
/// bottom row first, so the reel comes to rest showing exactly the result.
/// </summary>
public class UIReel : MonoBehaviour
{
	public enum EReelMode
	{
		Stoped,
		Start,
		Rotate,
		Stop,
		Bounce
	}

	public int id;
	public EReelMode reelMode = EReelMode.Stoped;
	/// <summary>
	/// The visible rows, top to bottom (row indexes as in the spin result and the pay lines).
	/// </summary>
	public List<UISymbol> symbols_on_reel = new List<UISymbol>();
	public float symbolHeight = 220f;

	public ReelStopScenario stopScenario { get; set; }

	/// <summary>
	/// The strip in the server's order; top is the strip index of the symbol in the top row.
	/// </summary>
	private List<SymbolInfo> strip = new List<SymbolInfo>();
	private int top;
	private float offset, time, stopTime = -1f;
	private List<SymbolInfo> feed;

	void Awake()
	{
		EventAggregator.AddListener(ESlotEvent.SlotEventReceiveReels, OnReceiveReels);
		EventAggregator.AddListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventStop, OnStop);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowWinCombination, OnShowWinCombination);
		EventAggregator.AddListener(ESlotEvent.SlotEventHighlightSymbols, OnHighlightSymbols);
		EventAggregator.AddListener(ESlotEvent.SlotEventHighlightBigSymbolStart, OnHighlightBigSymbolStart);
		EventAggregator.AddListener(ESlotEvent.SlotEventHighlightBigSymbolFinish, OnHighlightBigSymbolFinish);
		EventAggregator.AddListener(ESlotEvent.SlotEventHighlightCoin, OnHighlightCoin);
		EventAggregator.AddListener(ESlotEvent.SlotEventShiftReel, OnShiftReel);
		EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipWinAnimation);
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventReceiveReels, OnReceiveReels);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventStop, OnStop);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowWinCombination, OnShowWinCombination);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventHighlightSymbols, OnHighlightSymbols);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventHighlightBigSymbolStart, OnHighlightBigSymbolStart);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventHighlightBigSymbolFinish, OnHighlightBigSymbolFinish);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventHighlightCoin, OnHighlightCoin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShiftReel, OnShiftReel);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, OnSkipWinAnimation);
	}

	void OnReceiveReels(EventMessage mes)
	{
		MessageInitReels message = (MessageInitReels)mes;
		if (!message.reels.ContainsKey(id)) return;
		// SlotGame stores the strip reversed; the server's order is restored so that the start
		// position (the top row's strip index) reads as the server sends it.
		strip = new List<SymbolInfo>(message.reels[id]);
		strip.Reverse();
		top = id < message.start_positions.Length ? message.start_positions[id] % strip.Count : 0;
		for (int i = 0; i < symbols_on_reel.Count; i++) {
			SetSymbol(i, strip[(top + i) % strip.Count]);
		}
		Draw();
	}

	void OnSpin(EventMessage mes)
	{
		MessageSpin message = (MessageSpin)mes;
		if (strip.Count == 0 || reelMode != EReelMode.Stoped || (message != null && !message.reels.Contains(id))) return;
		for (int i = 0; i < symbols_on_reel.Count; i++) {
			symbols_on_reel[i].SetNormal(true);
		}
		SpinMode mode = SlotGame.CurrentSpinMode;
		time = -(id < mode.spinStartDelay.Length ? mode.spinStartDelay[id] : 0f);
		stopTime = -1f;
		feed = null;
		reelMode = EReelMode.Start;
	}

	void OnStop(EventMessage mes)
	{
		MessageStop message = (MessageStop)mes;
		if (reelMode == EReelMode.Stoped || stopTime >= 0 || !message.reels.ContainsKey(id)) return;
		feed = new List<SymbolInfo>(message.reels[id]);
		// The stop button stops every reel at once; otherwise each waits for its stop delay, and
		// longer still under anticipation.
		ReelStopScenario s = stopScenario;
		stopTime = Mathf.Max(time, 0f) + (s == null || s.byStopButton ? 0f : s.spinStopDelay + (s.anticipationActive ? s.addTimeRotation : 0f));
	}

	public void MLateUpdate(float dt)
	{
		if (reelMode != EReelMode.Stoped) {
			Move(dt);
		}
		Draw();
	}

	private void Move(float dt)
	{
		SpinMode mode = SlotGame.CurrentSpinMode;
		time += dt;
		if (time < 0) return;
		if (reelMode == EReelMode.Bounce) {
			float bounce = Mathf.Max(stopScenario != null ? stopScenario.bounceDuration : mode.bounceDuration, 0.01f);
			float pxl = stopScenario != null ? stopScenario.bounceImpositionPxl : mode.bounceImpositionPxl;
			offset = time >= bounce ? 0f : pxl * Mathf.Sin(Mathf.PI * time / bounce);
			if (time >= bounce) {
				OnReelStopped();
			}
			return;
		}
		if (reelMode == EReelMode.Start) {
			reelMode = EReelMode.Rotate;
		}
		if (reelMode == EReelMode.Rotate && feed != null && time >= stopTime) {
			reelMode = EReelMode.Stop;
			time = 0f;
		}
		float speed = stopScenario != null && stopScenario.reelSpeed > 0 && reelMode == EReelMode.Stop ? stopScenario.reelSpeed : mode.spinSpeed;
		if (reelMode == EReelMode.Rotate && time < mode.spinStartAcceleration) {
			speed *= Mathf.Lerp(mode.spinAccelerationRatio, 1f, time / mode.spinStartAcceleration);
		}
		if (reelMode == EReelMode.Stop && stopScenario != null) {
			speed *= Mathf.Lerp(1f, Mathf.Max(stopScenario.spinDecelerationRatio, 0.5f), time / Mathf.Max(stopScenario.spinStopDeceleration, 0.01f));
		}
		// Speed is in symbols per second.
		offset += speed * symbolHeight * dt;
		while (offset >= symbolHeight && reelMode != EReelMode.Bounce) {
			offset -= symbolHeight;
			Shift();
		}
	}

	/// <summary>
	/// One symbol enters at the top: the next one on the strip, or on a stop the next result symbol.
	/// </summary>
	private void Shift()
	{
		SymbolInfo next;
		if (reelMode == EReelMode.Stop) {
			next = feed[feed.Count - 1];
			feed.RemoveAt(feed.Count - 1);
		} else {
			top = (top - 1 + strip.Count) % strip.Count;
			next = strip[top];
		}
		for (int i = symbols_on_reel.Count - 1; i > 0; i--) {
			SetSymbol(i, symbols_on_reel[i - 1].symbol);
		}
		SetSymbol(0, next);
		if (reelMode == EReelMode.Stop && feed.Count == 0) {
			top = FindOnStrip(top);
			reelMode = EReelMode.Bounce;
			time = 0f;
		}
	}

	/// <summary>
	/// The strip index where the visible symbols stand in a row, so the next spin goes on from there.
	/// </summary>
	private int FindOnStrip(int fallback)
	{
		for (int k = 0; k < strip.Count; k++) {
			int i = 0;
			while (i < symbols_on_reel.Count && strip[(k + i) % strip.Count] == symbols_on_reel[i].symbol) i++;
			if (i == symbols_on_reel.Count) return k;
		}
		return fallback;
	}

	private void OnReelStopped()
	{
		offset = 0f;
		stopTime = -1f;
		reelMode = EReelMode.Stoped;
		MessageReelStop message = new MessageReelStop(id);
		EventAggregator.CallEvent(ESlotEvent.SlotEventReelStop, message);
		if (SlotGame.CurrentSpinMode.useSingleStopSound && (stopScenario == null || stopScenario.canUseStopSingleSound)) {
			EventAggregator.CallEvent(ESlotEvent.SlotEventReelStopSingleSound, message);
		}
		// Raised last: when this is the last reel, SlotGame fills and runs its event queue.
		EventAggregator.CallEvent(ESlotEvent.SlotEventReelStopSingle, message);
	}

	private void SetSymbol(int row, SymbolInfo symbol)
	{
		symbols_on_reel[row].symbol = symbol;
		symbols_on_reel[row].SetNormal(true);
	}

	/// <summary>
	/// Places the rows.
	/// </summary>
	private void Draw()
	{
		for (int i = 0; i < symbols_on_reel.Count; i++) {
			UISymbol s = symbols_on_reel[i];
			s.transform.localPosition = new Vector3(0, (1 - i) * symbolHeight - offset, 0);
		}
	}

	private void Highlight(int[][] positions, float seconds, int combinationId, bool untilSpin = false)
	{
		if (reelMode != EReelMode.Stoped || positions == null || id >= positions.Length) return;
		foreach (int row in positions[id]) {
			if (row < 0 || row >= symbols_on_reel.Count) continue;
			symbols_on_reel[row].SetActive(seconds, combinationId, untilSpin);
		}
	}

	void OnShowWinCombination(EventMessage mes)
	{
		WinCombination combination = ((MessageWinCombination)mes).combination;
		Highlight(combination.win_symbols, mes.playingTime, combination.line_id);
	}

	void OnHighlightSymbols(EventMessage mes)
	{
		MessageHightLightSymbols message = (MessageHightLightSymbols)mes;
		Highlight(message.win_symbols, message.hightLightTime, 0);
	}

	void OnHighlightBigSymbolStart(EventMessage mes)
	{
		MessageHightLightBigSymbols message = (MessageHightLightBigSymbols)mes;
		if (id < message.startReelId || id >= message.startReelId + message.width) return;
		int[][] positions = new int[id + 1][];
		List<int> rows = new List<int>();
		for (int i = 0; i < symbols_on_reel.Count; i++) {
			if (symbols_on_reel[i].symbol.id == message.symbol_id) rows.Add(i);
		}
		positions[id] = rows.ToArray();
		Highlight(positions, message.playingTime, 0, true);
	}

	void OnHighlightBigSymbolFinish(EventMessage mes)
	{
		OnSkipWinAnimation(mes);
	}

	/// <summary>
	/// The coin lights up for a second; the queue, paused after this event, then goes on.
	/// </summary>
	void OnHighlightCoin(EventMessage mes)
	{
		MessageHighlightCoin message = (MessageHighlightCoin)mes;
		if (message.reel_id != id) return;
		int[][] positions = new int[id + 1][];
		positions[id] = new int[] { message.pos_on_reel };
		Highlight(positions, 1f, 0);
		StartCoroutine(ResumeQueue(1f));
	}

	IEnumerator ResumeQueue(float delay)
	{
		yield return new WaitForSeconds(delay);
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
	}

	void OnShiftReel(EventMessage mes)
	{
		MessageShiftReel message = (MessageShiftReel)mes;
		if (message.reel_id != id) return;
		foreach (SymbolInfo symbol in message.symbols) {
			int n = symbols_on_reel.Count;
			if (message.direction >= 0) {
				for (int i = n - 1; i > 0; i--) SetSymbol(i, symbols_on_reel[i - 1].symbol);
				SetSymbol(0, symbol);
			} else {
				for (int i = 0; i < n - 1; i++) SetSymbol(i, symbols_on_reel[i + 1].symbol);
				SetSymbol(n - 1, symbol);
			}
		}
	}

	void OnSkipWinAnimation(EventMessage mes)
	{
		if (reelMode != EReelMode.Stoped) return;
		for (int i = 0; i < symbols_on_reel.Count; i++) {
			if (symbols_on_reel[i].symbol != null) symbols_on_reel[i].SetNormal(true);
		}
	}

	/// <summary>
	/// A reel locked for the next spin keeps its symbols, from the given row down, highlighted until
	/// the spin.
	/// </summary>
	public void AnimateSymbolWhileReelIsLocked(int index)
	{
		int[][] positions = new int[id + 1][];
		List<int> rows = new List<int>();
		for (int i = index; i < symbols_on_reel.Count; i++) rows.Add(i);
		positions[id] = rows.ToArray();
		Highlight(positions, 0f, 0, true);
	}
}
