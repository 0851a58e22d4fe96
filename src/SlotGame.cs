/*
 * Runs one slot machine scene from load to spin results. Start downloads the game's asset bundle,
 * instantiates its resource pack, registers its symbols and asks the server to start the game; the
 * config and state replies then set up reels, spin modes, bet and line steps, and the player's
 * balance. A spin runs as a chain of EventAggregator events: TrySpin checks funds, Spin sends the
 * request, the result triggers the stop, and once every reel reports stopped the outcome is turned
 * into a timed event queue and the pending server state is applied. Handlers are registered in
 * Awake and removed in OnDestroy, and other code reaches the live instance through the static
 * current.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SlotGame : MonoBehaviour
{
	/// <summary>
	/// Set in Awake, so it points at the most recently awakened instance; CurrentSpinMode and
	/// CurrentAnticipation read through it and fail while it is null.
	/// </summary>
	public static SlotGame current;
	public UIRoot root;
	private bool m_boostEnable;
	private int m_free_spins;
	private int m_current_free_spin;
	private int m_new_free_spins;
	private float m_free_spins_win;
	private int m_coins;
	private float m_coins_win;
	/// <summary>
	/// NonSerialized keeps these three at their code defaults rather than at any value saved in the
	/// scene.
	/// </summary>
	[System.NonSerialized]
	public int normalDept = -10;
	[System.NonSerialized]
	public int activeDept = -6;
	[System.NonSerialized]
	public int activeExDept = -3;
	/// <summary>
	/// Allowed line counts, replaced by the config's line_increment; IncrementLines and
	/// DecrementLines step through it with wrap-around. The default holds 1 to match the starting
	/// m_lines.
	/// </summary>
	private int[] line_array = new int[]{1};
	/// <summary>
	/// Allowed bet steps, replaced by the config's bet_increment and walked by IncrementBet and
	/// DecrementBet.
	/// </summary>
	private float[] bets_array = new float[]{1f};
	public static System.Action<int> OnLinesChange;
	public static System.Action<float> OnBetChange;
	public static System.Action<float> OnCoinWinChange;
	public static System.Action OnFreeSpinsChanged;
	public GameResourcesPack resourcesPack;
	/// <summary>
	/// Null from the start of each spin until the server answers; WaitAndCanStop, WaitAndStopReels
	/// and StopClick all wait on or test it.
	/// </summary>
	private MessageSpinResult currentSpinResult;
	private AssetBundle bundle;
	/// <summary>
	/// Reset to the reel count on each spin and decremented per stopped reel, but the end of a spin
	/// is decided by the reels' modes in OnReelStop.
	/// </summary>
	private int stop_reels_counter;
	/// <summary>
	/// Filled from the resource pack by symbol id; ParseGameConfig looks reel strips up here, so a
	/// strip id missing from the pack throws KeyNotFoundException, and a duplicate pack id throws
	/// on Add.
	/// </summary>
	internal Dictionary<int, SymbolInfo> symbols = new Dictionary<int, SymbolInfo>();
	public UIReel[] reels = new UIReel[0];
	public List<FrameInfo> frames = new List<FrameInfo>();
	internal Dictionary<string, SpinMode> spinModeDic = new Dictionary<string, SpinMode>();
	private SpinMode m_spinMode = new SpinMode();
	private SpinAnticipation m_anticipation = new SpinAnticipation();
	public bool extra_wild_support;
	public bool extra_bonus_support;
	public bool extra_scatter_support;
	/// <summary>
	/// Reel ids left out of the next spin; OnSpin clears it, so a lock lasts for one spin only.
	/// </summary>
	private List<int> lockedReels = new List<int>();
	/// <summary>
	/// Reels, spin modes, anticipation and extra flags are parsed from the first config only; later
	/// configs refresh just the line and bet arrays.
	/// </summary>
	private bool gameIsInited = false;
	private GameObject resourcesInstance;
	/// <summary>
	/// Server state parsed but not yet applied; ApplyGameState copies it into the live fields and
	/// sets it back to null.
	/// </summary>
	public SlotGameState state;
	/// <summary>
	/// Keeps CanSpin from sending a second no-money request while one is pending; OnCheckNoMoney
	/// clears it.
	/// </summary>
	private bool isLocked = false;

	public int lines {
		get {
			return m_lines;
		}
		set {
			// Listeners and the line display are updated only on an actual change;
			// SlotLineController.current must exist when the value changes.
			if (m_lines != value) {
				m_lines = value;
				if (null != OnLinesChange) {
					OnLinesChange (value);
				}
				SlotLineController.current.ShowLines (lines);
			}
		}
	}


	public float bet {
		get {
			return m_bet;
		}
		set {
			// Unlike lines, every assignment raises OnBetChange, even when the value is the same.
			m_bet = value;
			if (null != OnBetChange) {
				OnBetChange (value);
			}
		}
	}

	public float maxBet {
		get { 
			// The stake of one spin at the current settings, e.g. 20 lines at a bet of 0.5 gives
			// 10.
			return m_lines * m_bet; 
		}
	}

	public int free_spins {
		get {
			return m_free_spins;
		}
		set {
			// Raised only on change, which is why OnGetGameState raises OnFreeSpinsChanged again
			// by hand after restoring a game.
			if (m_free_spins != value) {
				m_free_spins = value;
				if (null != OnFreeSpinsChanged) {
					OnFreeSpinsChanged ();
				}
			}
		}
	}

	public int current_free_spin {
		get {
			return m_current_free_spin;
		}
		set {
			m_current_free_spin = value;
		}
	}

	public int new_free_spins {
		get {
			return m_new_free_spins;
		}
		set {
			if (m_new_free_spins != value) {
				m_new_free_spins = value;
			}
		}
	}

	public float free_spins_win {
		get {
			return m_free_spins_win;
		}
	}

	public int coins {
		get {
			return m_coins;
		}
		set {
			m_coins = value;
		}
	}

	public float coins_win {
		get {
			return m_coins_win;
		}
		set {
			m_coins_win = value;
			if (null != OnCoinWinChange) {
				OnCoinWinChange (value);
			}
		}
	}

	public static SpinMode CurrentSpinMode {
		get { 
			return current.m_spinMode;
		}
	}

	public static SpinAnticipation CurrentAnticipation {
		get { 
			return current.m_anticipation;
		}
	}

	private void Awake()
	{
		// The handlers registered here match the ones OnDestroy removes; a handler added to one
		// list needs adding to the other.
		current = this;
		EventAggregator.AddListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventTrySpin, OnTrySpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventReelStopSingle, OnReelStop);
		EventAggregator.AddListener(ESlotEvent.SlotEventStopClick, StopClick);
		EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, StopEventQueue);
		EventAggregator.AddListener(ESlotEvent.SlotEventBigWin, OnBigWin);
		EventAggregator.AddListener(ESlotEvent.SlotEventMegaWin, OnMegaWin);
		EventAggregator.AddListener(ESlotEvent.SlotEventLevelUp, OnLevelUp);
		EventAggregator.AddListener(ESlotEvent.SlotEventStartBonusGame, OnStartBonusGame);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowArtefact, OnNewArtefact);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowRateUsWin, OnRateUs);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowGameAvailableWin, OnNewGame);
		EventAggregator.AddListener(ESlotEvent.SlotEventLockReels, LockReelsForNextSpin);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowPayTable, OnShowPayTable);
		EventAggregator.AddListener(ESlotEvent.SlotEventPrepareStartFreeSpins, OnPrepareStartFreeSpins);
		EventAggregator.AddListener(ESlotEvent.SlotEventPrepareStartBonusGame, OnPrepareStartStartBonusGame);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowFreeSpinsWin, OnShowFreeSpinsWin);
		EventAggregator.AddListener(ESlotEvent.SlotEventShowPromotion, OnShowPromotion);
	}

	void OnDestroy(){
		// Cleanup on scene exit: the queue is cleared so no pending event reaches this destroyed
		// object, and the promotion handler is dropped in case its dialog is still open.
		Transition.Set(true);

		EventAggregator.RemoveListener(ESlotEvent.SlotEventSpin, OnSpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventTrySpin, OnTrySpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventReelStopSingle, OnReelStop);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventStopClick, StopClick);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, StopEventQueue);
		
		EventAggregator.RemoveListener(ESlotEvent.SlotEventBigWin, OnBigWin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventMegaWin, OnMegaWin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLevelUp, OnLevelUp);
		
		EventAggregator.RemoveListener(ESlotEvent.SlotEventStartBonusGame, OnStartBonusGame);
		
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowArtefact, OnNewArtefact);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowRateUsWin, OnRateUs);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowGameAvailableWin, OnNewGame);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLockReels, LockReelsForNextSpin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowPayTable, OnShowPayTable);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventPrepareStartFreeSpins, OnPrepareStartFreeSpins);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventPrepareStartBonusGame, OnPrepareStartStartBonusGame);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowFreeSpinsWin, OnShowFreeSpinsWin);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventShowPromotion, OnShowPromotion);
		DialogBase.OnCloseDialog -= OnPromotionClosed;
		EventAggregator.ClearQueue();
		
		EventAggregator.CallEvent(ESlotEvent.SlotEventOnSlotUnloaded, null);
		// The pack and its instance are destroyed before the bundle is unloaded with true, which
		// also releases objects loaded from it.
		if(resourcesPack != null)
			DestroyImmediate(resourcesPack.gameObject);
		if(resourcesInstance != null)
			DestroyImmediate(resourcesInstance);
		if(bundle != null)
			bundle.Unload(true);
		bundle = null;
		Resources.UnloadUnusedAssets();
	}

	private IEnumerator LoadResources()
	{
		// Fetches the bundle from the current game's cache URL and takes its first asset name as
		// the root prefab; the GameResourcesPack is searched for in that prefab's children.
		if (Game.debug) 
			Debug.LogWarning(Game.current.currentGame.cacheUrl);
		WWW www = new WWW(Game.current.currentGame.cacheUrl);
		yield return www;

		// On a download error, or when no pack is found, OnResourcesLoaded is not called, so the
		// game never contacts the server.
		if (www.error != null) {
			Debug.LogWarning(www.error);
		} else {
			bundle = www.assetBundle;
			if (Game.debug) 
				Debug.LogWarning(bundle.GetAllAssetNames()[0]);
			var go = bundle.LoadAsset<GameObject>(bundle.GetAllAssetNames()[0]);
			resourcesInstance = Instantiate<GameObject>(go);
			resourcesInstance.transform.localPosition = Vector3.zero;
			resourcesPack = resourcesInstance.GetComponentInChildren<GameResourcesPack>();
			// Unload(false) releases the bundle data while keeping the already instantiated
			// objects, so the scene stays usable.
			bundle.Unload (false);
		}

		www.Dispose();
		www = null;

		if (resourcesPack) {
			OnResourcesLoaded ();
		}
		yield break;
	}

	private void OnResourcesLoaded(){
		// Symbols must be registered before StartGame, since parsing the config's reel strips
		// looks each symbol id up in symbols.
		resourcesPack.Init();
		reels = resourcesPack.reelsContainer;

		foreach (var symbol in resourcesPack.symbols)
		{
			symbols.Add(symbol.id,symbol);
		}

		EventAggregator.CallEvent(ESlotEvent.SlotEventOnSlotResourcesLoaded, null);


		StartGame();
	}

	void Start()
	{
		if (Game.debug) 
			Debug.LogWarning("Slot is loaded. Start Load Resources");
		// Everything after loading the bundle is driven by the coroutine and server callbacks, not
		// by Start.
		StartCoroutine(LoadResources());
		Game.current.googleAnalytics.LogScreen("Game : " + Game.current.currentGame.name);
	}

	private void Update()
	{
	}
	
	private void StartGame()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> {
			{ "game_id", Game.current.currentGame.game_id }
		};
		// The start_game reply goes to the same handler as a config refresh, so it can carry
		// config, state and player data at once.
		GameServer.current.Request("games/start_game", "POST", parameters, OnGetGameConfig);
	}

	private void GetGameConfig()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> {
			{ "game_id", Game.current.currentGame.game_id }
		};
		GameServer.current.Request("games/config", "POST", parameters, OnGetGameConfig);
	}

	private void OnGetGameConfig(RequestData result)
	{
		// When the reply carries a config it is parsed and the same reply is read as state; on
		// failure or without config a separate games/state request follows.
		if (result.isSuccess)
		{
			JSON json = result.Result;
			if (json.fields.ContainsKey("config")) {
				ParseGameConfig(json.ToJSON("config"));
			}
			if (json.fields.ContainsKey("config") && json.fields.ContainsKey("config")) {
				OnGetGameState(result);
				return;
			}
		}
		GetGameState ();
	}

	internal void GetGameState()
	{
		Dictionary<string, object> parameters = new Dictionary<string, object> {
			{ "game_id", Game.current.currentGame.game_id }
		};
		GameServer.current.Request("games/state", "POST", parameters, OnGetGameState);
	}

	private void OnGetGameState(RequestData result)
	{
		// On failure nothing is applied and the transition screen stays as it was.
		if (!result.isSuccess) return;

		JSON json = result.Result;
		if (json.fields.ContainsKey("state")) {
			// On load the state is applied at once, whereas during play ApplyGameState waits until
			// the reels stop.
			ParseGameState(json.ToJSON("state"));
			ApplyGameState();
		}
		if (json.fields.ContainsKey("player")) {
			Player.UpdatePlayer(json.ToJSON("player"));
		}	

		// A restored game with free spins left goes straight into free-spins mode; the change
		// event is raised here because the setter stays silent when the value did not change.
		if(free_spins > 0) {
			EventAggregator.CallEvent(ESlotEvent.SlotEventStartFreeSpins, null);
			if (null != OnFreeSpinsChanged) {
				OnFreeSpinsChanged();
			}
		}
		// Clears the transition screen set up while loading.
		Transition.Set(false);
	}
	
	public void ParseGameConfig(JSON json)
	{
		// Read on every config, including the one requested on level up.
		line_array = json.ToArray<int>("line_increment");
		bets_array = json.ToArray<float>("bet_increment");

		if (!gameIsInited)
		{
			if (json.fields.ContainsKey("reels"))
			{
				MessageInitReels message = new MessageInitReels();
				JSON[] reels = json.ToArray<JSON>("reels");
				message.reels = new Dictionary<int, List<SymbolInfo>>();
				// Each reel strip maps its symbol ids to SymbolInfo and is reversed before being
				// sent, e.g. slot [3, 5, 7] is sent as symbols 7, 5, 3.
				for (int i = 0; i < reels.Length; i++)
				{
					int id = reels[i].ToInt("id");
					int[] slot = reels[i].ToArray<int>("slot");
					List<SymbolInfo> reelSymbols = new List<SymbolInfo>();
					for (int j = 0; j < slot.Length; j++) {
						reelSymbols.Add(symbols[slot[j]]);
					}
					reelSymbols.Reverse();
					message.reels.Add(id, reelSymbols);
				}
				message.start_positions = json.ToArray<int>("start_positions");
				EventAggregator.CallEvent(ESlotEvent.SlotEventReceiveReels, message);
			}

			if (json.fields.ContainsKey("spinModes"))
			{
				JSON[] spinModes = json.ToArray<JSON>("spinModes");
				// Each key of each spinModes object becomes a mode name; a repeated name throws on
				// Add.
				foreach (JSON spinMode in spinModes) {
					foreach (var sM in spinMode.fields) {
						spinModeDic.Add (sM.Key, new SpinMode ((JSON)sM.Value));
					}
				}
			}
		
			if (json.fields.ContainsKey("anticipationParameters")){
				// Without anticipationParameters the default SpinAnticipation created with the
				// field stays in use.
				m_anticipation = new SpinAnticipation( json.ToJSON("anticipationParameters") );
			}

            extra_scatter_support = json.ToBoolean("extra_scatter_support");
            extra_wild_support = json.ToBoolean("extra_wild_support");
            extra_bonus_support = json.ToBoolean("extra_bonus_support");

			// Set before SlotEventOnSlotLoaded is raised, so a config arriving later takes the
			// short path.
			gameIsInited = true;
			EventAggregator.CallEvent(ESlotEvent.SlotEventOnSlotLoaded, new MessageOnSlotLoaded(resourcesPack));
		}
	}
	
	public void ParseGameState(JSON json)
	{
		// Builds a fresh pending state each time, replacing any not yet applied.
		state = new SlotGameState();
		state.new_free_spins = json.ToInt("new_free_spins");
		state.current_free_spin = json.ToInt("current_free_spin");
		state.free_spins = json.ToInt("free_spins");
		state.m_free_spins_win = json.ToFloat("free_spins_win");
		state.coins = json.ToInt("coins");
		state.bet = json.ToFloat("last_bet");
		state.lines = json.ToInt("last_lines");
		state.mode = json.ToString("mode");
		// The live coins_win is filled from the server's coins_bonus field.
		state.coins_win = json.ToFloat("coins_bonus");

		// The spin mode switches immediately, while the other values wait for ApplyGameState.
		SetSpinMode (state.mode);
	}

	public void ApplyGameState()
	{
		// Values go through the property setters so their change events fire; clearing state
		// afterwards makes a second call a no-op.
		if (state == null) return;
		new_free_spins = state.new_free_spins;
		current_free_spin = state.current_free_spin;
		free_spins = state.free_spins;
		m_free_spins_win = state.m_free_spins_win;
		coins = state.coins;
		bet = state.bet;
		lines = state.lines;
		SetSpinMode(state.mode);
		coins_win = state.coins_win;
		state = null;
	}

	public void SetSpinMode(string spinModeName)
	{
		// While the spin button is in auto mode, an autoSpin mode, if the config defines one,
		// overrides the requested name.
		if (UISpinButton.current.IsAutoMode && spinModeDic.ContainsKey("autoSpin")) {
			spinModeName = "autoSpin";
		}
		// An unknown name keeps the current mode; the change event fires only when a different
		// SpinMode object is chosen.
		if (spinModeDic.ContainsKey(spinModeName) && m_spinMode != spinModeDic[spinModeName]) {
			m_spinMode = spinModeDic[spinModeName];
			EventAggregator.CallEvent(ESlotEvent.SlotEventSpinModeChanged, null);
		}
	}
	
	private int m_lines = 1;
	private float m_bet = 1.00f;
	
	public void IncrementLines()
	{
		// A value not in the array gives IndexOf -1, so the next step is the first entry; with [1,
		// 5, 10] at 10 the index reaches 3 and wraps to 0, giving 1.
		int index = System.Array.IndexOf<int>(line_array, m_lines) + 1;
		index = index < line_array.Length ? index : 0;
		lines = line_array[index];
	}
	
	public void DecrementLines()
	{
		// A value not in the array gives index -2, which wraps to the last entry.
		int index = System.Array.IndexOf<int>(line_array, m_lines) - 1;
		index = index >= 0 ? index : line_array.Length - 1;
		lines = line_array[index];
	}

	public void IncrementBet()
	{
		int index = 0;
		// A bet not exactly in the array moves to the step above the bracket it falls in, e.g.
		// with [0.5, 1, 2] a bet of 1.5 goes to 2, and a bet of 0.2 goes to 0.5. A bet above the
		// last step matches no bracket and falls back to the first.
		if (!bets_array.ToList().Contains(m_bet)) {
			for (int i=1; i<bets_array.Length; i++) {
				if (m_bet < bets_array[0]) {
					index = 0;
					break;
				}
				if (m_bet >= bets_array[i-1] && m_bet < bets_array[i]) {
					index = i;
					break;
				}
			}
		} else {
			// Exact match steps up one; from the last entry the index passes the end and wraps to
			// the first.
			index = System.Array.IndexOf<float>(bets_array, m_bet) + 1;
		}
		index = index < bets_array.Length ? index : 0;
		bet = bets_array[index];
	}
	
	public void DecrementBet()
	{
		int index = 0;
		// A bet not exactly in the array moves to the bottom of its bracket, e.g. with [0.5, 1, 2]
		// a bet of 1.5 goes to 1, and a bet of 3 above the last step goes to 2. A bet below the
		// first step matches nothing and stays at index 0.
		if (!bets_array.ToList().Contains(m_bet)) {
			for (int i=bets_array.Length-1; i>0; i--) {
				if (m_bet > bets_array[bets_array.Length-1]) {
					index = i;
					break;
				}
				if (m_bet >= bets_array[i-1] && m_bet < bets_array[i]) {
					index = i-1;
					break;
				}
			}
		} else {
			// Exact match steps down one; from the first entry the index becomes -1 and wraps to
			// the last.
			index = System.Array.IndexOf<float>(bets_array, m_bet) - 1;
		}
		index = index >= 0 ? index : bets_array.Length - 1;
		bet = bets_array[index];
	}

	public void SetMaxBet()
	{
		// Takes the last entry of each array, which is the largest only if the server sends them
		// in ascending order.
		bet = bets_array[bets_array.Length - 1];
		lines = line_array[line_array.Length - 1];
	}
	
	public bool ReelIsLocked(int reel_id)
	{
		return lockedReels.Contains(reel_id);
	}
	
	public List<int> GetReelsForSpin()
	{
		List<int> reelsForSpin = new List<int>();
		// Returns ids in the order of the reels array, skipping any in lockedReels.
		for (int i = 0; i < reels.Length; i++) {
			if(!lockedReels.Contains(reels[i].id)) {
				reelsForSpin.Add(reels[i].id);
			}
		}
		return reelsForSpin;
	}

	public FrameInfo GetFrameInfo(int id)
	{
		// Linear search by id; returns null when no frame matches.
		foreach (FrameInfo frame in frames)
		{
			if(frame.id == id) return frame;
		}
		return null;
	}

	public bool CanSpin()
	{
		// A spin is allowed with free spins left or enough money for bet times lines, e.g. bet 2
		// on 10 lines needs 20.
		if (free_spins > 0 || Player.current.money1 >= m_bet * m_lines) {
			return true;
		} else {
			if (!isLocked) {
				isLocked = true;
				// While a previous check is pending, isLocked stops another request and CanSpin
				// just returns false.
				GameServer.current.Request ("promotion/check_no_money_spin", OnCheckNoMoney);
			}
			return false;
		}
	}

	void OnCheckNoMoney (RequestData req)
	{
		if (req.isSuccess) {
			JSON [] commands = req.Result.ToArray<JSON> ("commands");
			// An empty command list opens the coin shop; a promotion without a background URL does
			// too, otherwise the special offer dialog is shown. Other command names are ignored.
			if (commands.Length == 0) {
				PriceManager.OpenShopDialog (EBuyDialogType.coins);
				isLocked = false;
				return;
			}
			for (int i = 0; i < commands.Length;i++) {
				string key = commands [i].ToString ("name");
				switch (key) {
				case "ShowPromotionWindow":
					MessageSpecialOffer mes = new MessageSpecialOffer (commands [i]);
					if (string.IsNullOrEmpty (mes.bg_base_url)) {
						PriceManager.OpenShopDialog (EBuyDialogType.coins);
					} else {
						DialogManager.ShowDialog (EDialogType.SpecialOfferDialog, new Dictionary<string, object> { { "message", mes } });
					}
					break;
				}
			}
		}
		// Also reached on a failed request, so the lock never sticks.
		isLocked = false;
	}
	
	private void OnTrySpin(EventMessage mes)
	{
		// Only a refused spin is handled here; it drops the rest of the queue, including the Spin
		// FillQueueEvents queues after TrySpin, and returns the buttons to idle.
		if (!CanSpin()) {
			EventAggregator.ClearQueue();
			if (UISpinButton.current.IsAutoMode) {
				EventAggregator.CallEvent (ESlotEvent.SlotEventStopAutoSpin, null);
			}
			EventAggregator.CallEvent (ESlotEvent.SlotEventUnlockButtons, null);
			EventAggregator.CallEvent (ESlotEvent.SlotEventCanSpin, null);
		}
	}
	
	private void OnSpin(EventMessage mes)
	{
		// Locks are cleared here, so a locked reel list affects just the spin it was set for.
		lockedReels.Clear();
		currentSpinResult = null;
		stop_reels_counter = reels.Length;
		// Both coroutines run side by side: one sends the request after 0.2 seconds, the other
		// enables the stop button once a result exists.
		StartCoroutine(WaitAndSendSpin());

		StartCoroutine(WaitAndCanStop());
	}

	private IEnumerator WaitAndSendSpin()
	{
		yield return new WaitForSeconds(0.2f);
		Dictionary<string, object> parameters = new Dictionary<string, object> {
			{ "game_id", Game.current.currentGame.game_id },
			{ "bet", current.bet },
			{ "lines", current.lines }
		};
		GameServer.current.Request("games/spin", "POST", parameters, OnGetResultSpin);
		// The analytics value is bet times lines cast to long, which truncates, e.g. 0.5 times 3
		// logs 1.
		Game.current.googleAnalytics.LogEvent("Google Analytics", "Spin", "Spin", (long)(current.bet * current.lines));
	}

	private IEnumerator WaitAndCanStop()
	{
		// The stop button is enabled no sooner than 0.6 seconds into the spin, then polls every
		// 0.1 seconds for the result.
		yield return new WaitForSeconds(0.6f);
		while (currentSpinResult == null) {
			yield return new WaitForSeconds(0.1f);	
		}
		EventAggregator.CallEvent(ESlotEvent.SlotEventCanStop, null);
	}
	
	private void OnGetResultSpin(RequestData result)
	{
		if (Game.debug)
			Debug.LogWarning("## OnGetResultSpin = " + result.isSuccess);
		if (result.isSuccess) {
			// A failed request leaves currentSpinResult null, so no stop is scheduled.
			currentSpinResult = new MessageSpinResult (result.Result);
			EventAggregator.CallEvent (ESlotEvent.SlotEventReceiveSpinResult, currentSpinResult);
			// Started by name so StopClick can cancel it with StopCoroutine by name.
			StartCoroutine ("WaitAndStopReels");
		}
	}

	private IEnumerator WaitAndStopReels()
	{
		// Waits the current mode's spin duration, then raises a stop with a null message, which
		// StopClick treats as automatic.
		yield return new WaitForSeconds(CurrentSpinMode.spinDuration);
		if (currentSpinResult != null) {
			EventAggregator.CallEvent(ESlotEvent.SlotEventStopClick, null);
		} else {
			while (currentSpinResult == null) {
				yield return new WaitForSeconds(0.1f);	
			}
			EventAggregator.CallEvent(ESlotEvent.SlotEventStopClick, null);
		}
	}
	
	private void StopClick(EventMessage mes)
	{
		// A stop before the result arrives does nothing, since the reels' final positions are not
		// known yet.
		if (currentSpinResult != null) {
			// A non-null message marks a stop-button press on every reel's stop scenario.
			if (mes != null) {
				foreach (var reel in reels) {
					reel.stopScenario.byStopButton = true;
				}
			}
			// Cancels the automatic stop so a manual stop does not lead to a second stop.
			StopCoroutine("WaitAndStopReels");

			MessageStop stopMsg = new MessageStop();
			stopMsg.reels = currentSpinResult.winResult;
			stopMsg.forceStop = true;
			EventAggregator.CallEvent(ESlotEvent.SlotEventStop, stopMsg);
		}	
	}

	private void OnReelStop(EventMessage mes)
	{
		// Completion is judged by every reel being in the Stoped mode, not by the counter.
		stop_reels_counter--;
		bool allStoped = true;
		for (int i = 0; i < reels.Length; i++) {
			if(reels[i].reelMode != UIReel.EReelMode.Stoped) {
				allStoped = false;
			}
		}
		if (allStoped) {
			// The queue is built while state still holds the pending server state; ApplyGameState
			// clears it only afterwards.
			EventAggregator.CallEvent(ESlotEvent.SlotEventAllReelsStop, currentSpinResult);
			FillQueueEvents();
			EventAggregator.ExecuteQueue();
			ApplyGameState ();
		}
	}

	private void StopEventQueue(EventMessage mes)
	{
		EventAggregator.ClearQueue();
	}

	private void FillQueueEvents()
	{
		// Extra-symbol events go first and are removed from commands so the command loop below
		// does not queue them again.
		if (currentSpinResult.commands.FindAll(c => c.eventType == ESlotEvent.SlotEventShowExtraSymbol).Count > 0) {
			List<EventInQueue> tempList = currentSpinResult.commands.FindAll(c => c.eventType == ESlotEvent.SlotEventShowExtraSymbol);
			foreach (var extEv in tempList)	{
				EventAggregator.AddEventToQueue(extEv.eventType, extEv.message, extEv.message.playingTime);	
				currentSpinResult.commands.RemoveAll(c => c.eventType == ESlotEvent.SlotEventShowExtraSymbol);
			}
		}

		EventAggregator.AddEventToQueue(ESlotEvent.SlotEventWin, currentSpinResult, 0.1f);
		
		//add shifts
		foreach (var shiftEvent in currentSpinResult.shiftCommands)	{
			// Each queue entry gets its message's playingTime, or 0.1 when there is no message.
			EventAggregator.AddEventToQueue(shiftEvent.eventType, shiftEvent.message, shiftEvent.message != null ? shiftEvent.message.playingTime : 0.1f);	
		}

		//add bottom regular command
		bool hasCommands = currentSpinResult.commands.Count > 0;
		if (!hasCommands) {
			EventAggregator.AddEventToQueue(ESlotEvent.SlotEventCanSpin, null, 0.1f);		
		}

		//add lines animations
		if (currentSpinResult.lines.Length > 0) {
			MessageShowLines msg = new MessageShowLines (currentSpinResult.lines);
			EventAggregator.AddEventToQueue (ESlotEvent.SlotEventShowLines, msg, msg.playingTime);
		}

		//add boost multiplier
		for (int i = currentSpinResult.commands.Count-1; i >= 0; i--) {
			EventInQueue c = currentSpinResult.commands [i];
			if (c.eventType == ESlotEvent.SlotEventShowBoostMultiplier) {
				EventAggregator.AddEventToQueue(c.eventType, c.message, c.message != null ? c.message.playingTime : 0.1f);
				currentSpinResult.commands.RemoveAt (i);
				break;
			}
		}

		//add big & mega win
		if (currentSpinResult.big_win) {
			// Each big or mega win event is followed by a queue pause.
			EventAggregator.AddEventToQueue (ESlotEvent.SlotEventBigWin, null, 0.1f);
			EventAggregator.AddEventToQueue (ESlotEvent.QueueEventPause, null, 0.1f);
		}
		if (currentSpinResult.mega_win) {
			EventAggregator.AddEventToQueue (ESlotEvent.SlotEventMegaWin, null, 0.1f);	
			EventAggregator.AddEventToQueue (ESlotEvent.QueueEventPause, null, 0.1f);
		}

		//add top regular command
		foreach (var smthEvent in currentSpinResult.commands)	{
			EventAggregator.AddEventToQueue(smthEvent.eventType, smthEvent.message, smthEvent.message != null ? smthEvent.message.playingTime : 0.1f);
		}

		EventAggregator.AddEventToQueue(ESlotEvent.SlotEventUnlockButtons, null, 0.1f);

		if (hasCommands) {
			EventAggregator.AddEventToQueue (ESlotEvent.SlotEventCanSpin, null, 0.1f);
		}

		// Win combinations shown one by one sit between start and finish loop markers, and only
		// while the spin mode loops single win lines.
		if (currentSpinResult.winCombinations.Count > 0) {
			EventAggregator.AddEventToQueue (ESlotEvent.QueueEventStartLoop, null, 0.1f);
		}
		if (CurrentSpinMode.winParameters.loop_single_win_lines) {
			foreach (WinCombination win in currentSpinResult.winCombinations) {
				win.color = SlotLineController.GetLineColor (win.line_id);
				EventAggregator.AddEventToQueue (ESlotEvent.SlotEventShowWinCombination, new MessageWinCombination(win), win.playingTime);	
			}
		}
		if (currentSpinResult.winCombinations.Count > 0) {
			EventAggregator.AddEventToQueue (ESlotEvent.QueueEventFinishLoop, null, 0.1f);
		}
		
		// Reads the pending state, so state must still be set when the reels stop. For free spins
		// or auto mode the queue ends in TrySpin then Spin, with button unlocks and the win loop
		// taken out.
		if (state.free_spins > 0 || UISpinButton.current.IsAutoMode) {
			EventAggregator.AddEventToQueue (ESlotEvent.SlotEventTrySpin, null, 0.0f);
			if (!CurrentSpinMode.canSpin) {
				EventAggregator.RemoveEventFromQueue (ESlotEvent.SlotEventCanSpin);
			}

			if (UISpinButton.current.IsAutoMode) {
				EventAggregator.RemoveEventFromQueue (ESlotEvent.SlotEventHighlightSymbols);
				EventAggregator.RemoveEventFromQueue (ESlotEvent.SlotEventShowWinCombination);
			}
			EventAggregator.RemoveEventFromQueue(ESlotEvent.SlotEventUnlockButtons);

			EventAggregator.RemoveEventFromQueue(ESlotEvent.QueueEventStartLoop);
			EventAggregator.RemoveEventFromQueue(ESlotEvent.QueueEventFinishLoop);

			EventAggregator.AddEventToQueue(ESlotEvent.SlotEventLockSpinButton, null, 0.0f);

			if (currentSpinResult.winCombinations.Count == 0) {
				// Adds a 0.5 pause when nothing won, so consecutive automatic spins do not start
				// back to back.
				EventAggregator.AddEventToQueue(ESlotEvent.QueueEventEmptyEvent, null, 0.5f);
			}

			MessageSpin msgSpin = new MessageSpin(new int[0]);
			// The reel list is taken now, from lockedReels as they stand when the queue is filled.
			msgSpin.reels = GetReelsForSpin();

			EventAggregator.AddEventToQueue(ESlotEvent.SlotEventSpin, msgSpin, 0.0f);
			EventAggregator.AddEventToQueue(ESlotEvent.SlotEventSkipWinAnimation, null, 0.0f);		
		}
	}

	private void LateUpdate()
	{
		// Drives every reel each frame with the smoothed frame time, after all Update calls have
		// run.
		var dt = Time.smoothDeltaTime;
		for (int i = 0; i < reels.Length; i++)
		{
			reels[i].MLateUpdate(dt);
		}
	}

	void OnBigWin(EventMessage mes){
		DialogManager.ShowDialog(EDialogType.BigWinDialog, null);
	}

	void OnMegaWin(EventMessage mes){
		DialogManager.ShowDialog(EDialogType.MegaWinDialog, null);
	}
	
	void OnLevelUp(EventMessage mes)
	{
		var messageOptions = new Dictionary<string, object> { { "message", mes } };
		DialogManager.ShowDialog(EDialogType.LevelUpDialog, messageOptions);
		// Re-requests the config, which now refreshes only line and bet steps and then runs the
		// state handling from the same reply.
		GetGameConfig();
	}
	
	void OnPrepareStartStartBonusGame(EventMessage mes)
	{
		Dictionary<string, object> opts = new Dictionary<string, object>();
		opts.Add("type",ECongratulationsType.bonus_game);
		DialogManager.ShowDialog(EDialogType.CongratulationsDialog,opts);
	}
	
	void OnStartBonusGame(EventMessage mes)
	{
		// The message decides which dialog opens and supplies its JSON data.
		MessageStartBonusGame messageStartBonusGame = (MessageStartBonusGame)mes;
		EventAggregator.CallEvent(ESlotEvent.SlotEventSkipWinAnimationForBonusGame, null);

		DialogManager.ShowDialog(messageStartBonusGame.gameType, new Dictionary<string, object> { {"json", messageStartBonusGame.jsonBonusGameData} });
	}
	
	void OnPrepareStartFreeSpins(EventMessage mes)
	{
		MessageStartFreeSpins msg = (MessageStartFreeSpins)mes;
		var messageOptions = new Dictionary<string, object> { { "type", ECongratulationsType.free_spins },  {"MessageStartFreeSpins", msg}};
		DialogManager.ShowDialog(EDialogType.CongratulationsDialog, messageOptions);
	}
	
	void OnNewArtefact(EventMessage mes)
	{
		MessageShowArtefact message = (MessageShowArtefact)mes;
		var messageOptions = new Dictionary<string, object> { { "message", message  } };
		DialogManager.ShowDialog(EDialogType.ArtefactDialog, messageOptions);
	}
	
	void OnRateUs(EventMessage mes)
	{
		DialogManager.ShowDialog(EDialogType.RateUsDialog, null);
	}

	void OnNewGame(EventMessage mes)
	{
		MessageGameAvailable message = (MessageGameAvailable)mes;
		var messageOptions = new Dictionary<string, object> { { "message", message  } };
		DialogManager.ShowDialog(EDialogType.NewGameUnlocked, messageOptions);
	}
	
	
	void OnShowFreeSpinsWin(EventMessage mes)
	{
		MessageFreeSpinsResult message = (MessageFreeSpinsResult)mes;
		
		if (!message.hide_result) {
			var messageOptions = new Dictionary<string, object> { { "message", message } };
			DialogManager.ShowDialog(EDialogType.FreeSpinsResultDialog, messageOptions);
		}
	}

	void OnShowPromotion(EventMessage mes)
	{
		MessageShowPromotion message = (MessageShowPromotion)mes;
		// Subscribes before showing the offer so its closing can resume the paused queue.
		DialogBase.OnCloseDialog += OnPromotionClosed;
		DialogManager.ShowDialog(EDialogType.SpecialOfferDialog, new Dictionary<string, object> { { "message", message.pwd.offer } });
	}

	// The queue paused for the offer goes on when the offer closes.
	void OnPromotionClosed(DialogBase dialog)
	{
		// Closes of other dialogs are ignored and the handler keeps listening; it unsubscribes so
		// each promotion resumes the queue once.
		if (dialog.GetDialogType() != EDialogType.SpecialOfferDialog) return;
		DialogBase.OnCloseDialog -= OnPromotionClosed;
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
	}

	public UISymbol GetSymbolOnReel(int reel_id, int pos_on_reel)
	{
		// reel_id is used as an index into reels, so it works where reel ids match array
		// positions.
		return reels[reel_id].symbols_on_reel[pos_on_reel];
	}

	/*** PAY TABLE ***/

	void OnShowPayTable(EventMessage mes)
	{
		// A pay table prefab from the game's resource pack takes priority over the generic pay
		// table dialog.
		if (resourcesPack.payTablePrefab != null) {
			DialogManager.ShowCustomDialog(resourcesPack.payTablePrefab, EDialogType.PayoutsDialog, null);

		}
		else {
			DialogManager.ShowDialog(EDialogType.PaytableDialog, null);
		}
	}

	void LockReelsForNextSpin(EventMessage mes)
	{
		MessageLockReels message = (MessageLockReels)mes;
		// Replaces the list with the message's list, and reel ids are used as indexes into reels.
		lockedReels = message.lockedReels;
		
		foreach (var lr in lockedReels) {
			reels[lr].AnimateSymbolWhileReelIsLocked(0);
		}
	}

	public void GoToLobby()
	{
		// Loading the lobby destroys this scene, which runs the cleanup in OnDestroy.
		SceneManager.LoadScene("lobby");
	}

	public void ReplaceSymbolOnReel (int reelX, int reelY, SymbolInfo symbol)
	{
		// The new symbol is set first, then SetNormal(false) refreshes the cell with it.
		reels [reelX].symbols_on_reel [reelY].symbol = symbol;
		reels [reelX].symbols_on_reel [reelY].SetNormal (false);
	}

	public Vector3 GetSymbolPosition(int x, int y)
	{
		// Returns the world position of the symbol at reel x, row y.
		return reels [x].symbols_on_reel [y].transform.position;
	}
}
