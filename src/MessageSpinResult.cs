/*
 * Turns one server spin response into what the slot needs to play it out: reel symbols, win lines
 * and combinations, an ordered list of queued events, and a stop scenario for each reel. The
 * constructor parses in a fixed order, because win parsing reads the raw reel ids and command
 * parsing reads and rewrites total_win. Parsing also changes shared state: SlotGame.current's game
 * state, the reels' stop scenarios and Game.current.magic_coins. LockReel also fires its event at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MessageSpinResult : EventMessage {
	public Dictionary<int, List<SymbolInfo>> winResult = new Dictionary<int, List<SymbolInfo>>();
	/// <summary>
	/// Raw symbol ids per reel, indexed [reel][row]. It stays null when the response has no
	/// "reels", which also leaves winResult empty.
	/// </summary>
	private int[][] winResultInt;
	public int[] lines = new int[0];
	public List<WinCombination> winCombinations = new List<WinCombination>();
	public float total_win;
	public PlayerState playerState;
	public int add_exp;
    public float sub_money1;
    public bool big_win;
    public bool mega_win;

	public List<EventInQueue> commands = new List<EventInQueue>();
	/// <summary>
	/// ShiftReel commands collect here rather than in commands.
	/// </summary>
	public List<EventInQueue> shiftCommands = new List<EventInQueue>();
	/// <summary>
	/// Keyed by reel index; each entry is also the scenario that SlotGame.current.reels uses for
	/// that reel.
	/// </summary>
	public Dictionary<int, ReelStopScenario> reelStopScenarios = new Dictionary<int, ReelStopScenario>();

	
	public MessageSpinResult(JSON jsonData) {
		playingTime = 0.1f;
		
		if (jsonData.fields.ContainsKey("player")) {
			playerState = new PlayerState(jsonData.ToJSON("player"));
		}
        if (jsonData.fields.ContainsKey("state"))
        {
            var state_json = jsonData.ToJSON("state");

            //Parse state
            SlotGame.current.ParseGameState(state_json);
        }

		// Must come before "win", because each WinCombination is built from winResultInt.
		if (jsonData.fields.ContainsKey("reels")) {
			ParseReelsResult(jsonData.ToJSON("reels"));
		}
		
		if (jsonData.fields.ContainsKey("win")) {
			ParseWinResult(jsonData.ToJSON("win"));
		}
		
		// Must come after "win", because ShowBoostMultiplier divides the total_win set there.
		if (jsonData.fields.ContainsKey("commands")) {
			ParseCommands(jsonData);
		}

		add_exp = jsonData.ToInt("add_exp");
        sub_money1 = jsonData.ToFloat("sub_money1");
        big_win = jsonData.ToBoolean("big_win");
        mega_win = jsonData.ToBoolean("mega_win");

		// This reads winResult and winResultInt, so a response without "reels" builds no stop
		// scenario and no anticipation.
		BuildReelsStopScenario();
	}
	
	private void ParseReelsResult(JSON json) {
		winResult = new Dictionary<int, List<SymbolInfo>>();
		winResultInt = json.ToArray<int[]>("values");
		
		// Reel i's ids become winResult[i], and each id is an index into SlotGame.current.symbols.
		// For example, values [[3,7,1],...] give reel 0 the symbols 3, 7 and 1 in that order.
		for (int i = 0; i < winResultInt.Length; i++) {
			List<SymbolInfo> symbols = new List<SymbolInfo>();
			
			for (int j = 0; j < winResultInt[i].Length; j++) {
				symbols.Add(SlotGame.current.symbols[winResultInt[i][j]]); 
			}
			
			winResult.Add(i, symbols);
		}
	}
	
	private void ParseWinResult(JSON json) {
		total_win = json.ToFloat("total");
		JSON[] winJSON = json.ToArray<JSON>("list");
		List<int> linesList = new List<int>();
		
		for (int i = 0; i < winJSON.Length; i++) {
			// Only entries with a "line" field add to lines, but every entry becomes a
			// WinCombination, so lines can be shorter than winCombinations.
			if (winJSON[i].fields.ContainsKey("line")) {
				linesList.Add(winJSON[i].ToInt("line"));
			}
			
			winCombinations.Add(new WinCombination(winJSON[i], winResultInt));
		}
		
		lines = linesList.ToArray();
	}
	
	private void ParseCommands(JSON json) {
		/* Example
		 "commands": [
		 	{
		 		"name": "ShowExtraSymbol",
		 		"options": {...}
		 	},
		 	{
		 		"name": "ShowBoostMultiplier",
		 		"options": {...}
		 	}
		 ]
		*/
		
		commands = new List<EventInQueue>();
		shiftCommands = new List<EventInQueue>();
		JSON[] commandsJSON = json.ToArray<JSON>("commands");
		MessageStartBonusGame messageBonusGame = null;
		MessageGameAvailable messageGameAvailable = null;
		
		// Commands are queued in server order, and many are followed by a QueueEventPause. Unknown
		// names are skipped.
		for (int i = 0; i < commandsJSON.Length; i++) {
			string commandName = commandsJSON[i].ToString("name");
			
			switch (commandName) {
				case "ShowExtraSymbol" : // {"kind":"triple","position":[4,3],"symbol":17}
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowExtraSymbol, new MessageShowExtraSymbol(commandsJSON[i])));
					break;
				case "ShowBoostMultiplier" : // {"multiplier":2}
                    // With total_win 360 and multiplier 3, total_win becomes 120 and
                    // playerState.money1 is lowered by 240.
                    MessageShowBoostMultiplier message_show_boost_multiplier = new MessageShowBoostMultiplier(commandsJSON[i], total_win);
                    total_win = message_show_boost_multiplier.base_win;
                    playerState.money1 -= message_show_boost_multiplier.win_diff;
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowBoostMultiplier, message_show_boost_multiplier));
					break;
				case "HighlightSymbols" : // {"position":[[4,1]]}
					commands.Add(CreateCommand(ESlotEvent.SlotEventHighlightSymbols, new MessageHightLightSymbols(commandsJSON[i])));
					break;
				case "StartBonusGame" : // {"game":"messageBonusGame"}
					messageBonusGame = new MessageStartBonusGame(commandsJSON[i]);

                    // An ordinary bonus game first prepares, pauses the queue and stops auto-spin;
                    // a double game skips these steps.
                    if (!messageBonusGame.isDoubleGame)
                    {
						commands.Add(CreateCommand(ESlotEvent.SlotEventPrepareStartBonusGame, null));
						commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
						commands.Add(CreateCommand(ESlotEvent.SlotEventStopAutoSpin, null));
					}

                    if (messageBonusGame.gameType == EDialogType.BonusGameCoin)
                    {
                        Game.current.magic_coins -= 10;
                    }

                    // This break leaves only the switch: a double game during free spins queues
                    // nothing further, and later commands are still parsed.
                    if (messageBonusGame.isDoubleGame && SlotGame.current.free_spins > 0)
                    {
                        break;
                    }

                    commands.Add(CreateCommand(messageBonusGame.eventType, messageBonusGame));
                    
                    if (messageBonusGame.needPause) {
						commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
					}
					break;
				case "StartFreeSpins" : // {"game":"messageBonusGame"}
					commands.Add(CreateCommand(ESlotEvent.SlotEventPrepareStartFreeSpins, null));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
					
					commands.Add(CreateCommand(ESlotEvent.SlotEventStartFreeSpins, new MessageStartFreeSpins(commandsJSON[i])));
					break;
				case "ShowPromotionWindow" : // {"background":"url","image":"url","kind":"image"}
    					MessageShowPromotion messageShowPromotion = new MessageShowPromotion(commandsJSON[i]);
					messageShowPromotion.playingTime = 0.01f;
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowPromotion, messageShowPromotion));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
					break;
				case "ShowFreeSpinsWin" : //{"count":18,"options":{"win":8},"win":360}
					MessageFreeSpinsResult freeSpinsResult = new MessageFreeSpinsResult(commandsJSON[i]);
					
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowFreeSpinsWin, freeSpinsResult));
					// The pause is queued unless hide_result is set.
					if (!freeSpinsResult.hide_result) {
						commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
					}
					break;
				case "ShowLevelUpBonus" : // {"add_points":75,"add_gold":0,"new_points":700,"new_level":7,"add_exp":0,"new_exp":0}
					commands.Add(CreateCommand(ESlotEvent.SlotEventLevelUp, new MessageLevelUpWindow(commandsJSON[i])));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
					break;
				case "HighlightCoin" : // no options
					commands.Add(CreateCommand(ESlotEvent.SlotEventHighlightCoin, new MessageHighlightCoin(commandsJSON[i])));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
                    // Each highlighted coin adds one magic coin at parse time, while a coins bonus
                    // game takes 10.
                    Game.current.magic_coins++;
					break;
				case "NewGameAvailable" : // {"new": {"msg": "..."}}
					messageGameAvailable = new MessageGameAvailable(commandsJSON[i]);	
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowGameAvailableWin, messageGameAvailable));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
					break;
				case "ShowRateUs" : // no options
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowRateUsWin, null));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
					break;
				case "LockReel" : //{"kind":"step_up", "reels":[0, 1]}
					MessageLockReels messageLockReel = new MessageLockReels(commandsJSON[i]);
					// The lock event is raised immediately during parsing and is also queued to
					// play in order.
					EventAggregator.CallEvent(ESlotEvent.SlotEventLockReels, messageLockReel);
					commands.Add(CreateCommand(ESlotEvent.SlotEventLockReels, messageLockReel));
					break;
				case "ShiftReel" : // not commands but stop scenario
					MessageShiftReel messageShiftReel = new MessageShiftReel(commandsJSON[i]);
					shiftCommands.Add(CreateCommand(ESlotEvent.SlotEventShiftReel, messageShiftReel));
					break;
				case "HighlightBigSymbols" :
					commands.Add(CreateCommand(ESlotEvent.SlotEventHighlightBigSymbolStart, new MessageHightLightBigSymbols(commandsJSON[i])));
					// After the highlight starts, the finishing event carries an empty 0.5-second
					// message.
					commands.Add(CreateCommand(ESlotEvent.SlotEventHighlightBigSymbolFinish, new MessageEmpty(0.5f)));
					break;
				case "ShowArtefactsLevelUp" : // show win subcombinations artefacts
					commands.Add(CreateCommand(ESlotEvent.SlotEventShowArtefact, new MessageShowArtefact(commandsJSON[i])));
					commands.Add(CreateCommand(ESlotEvent.QueueEventPause, null));
					break;
				case "ShowAds" :
					commands.Add(CreateCommand(ESlotEvent.ShowAds, new MessageShowAds(commandsJSON[i])));
					break;
				default : break;
			}
		}
	}
	
	/// <summary>
	/// Every queued event gets time 0.1, whatever the message's own playingTime.
	/// </summary>
	private EventInQueue CreateCommand(ESlotEvent eventType, EventMessage mes) {
		return new EventInQueue {
			eventType = eventType,
			message = mes, 
			time = 0.1f
		};
	}

	private void BuildReelsStopScenario() {

		// One scenario per parsed reel replaces that reel's previous stopScenario.
		foreach (var item in winResult) {
			int key = item.Key;
			ReelStopScenario scenario = new ReelStopScenario(key);
			reelStopScenarios.Add(key, scenario);
			SlotGame.current.reels[key].stopScenario = scenario;
		}

        if (SlotGame.CurrentSpinMode.useAnticipation && winResultInt != null)
        {
            // Only the length of anticipationReels is read: reels 0 to Length-1 are scanned in
            // order.
            var anticipation_reels = SlotGame.CurrentAnticipation.anticipationReels;
            int[] symbols_ids = SlotGame.CurrentAnticipation.anticipationSymbols;
            int symbols_count = SlotGame.CurrentAnticipation.symbolsCount;

            List<int> symbols = new List<int>();

            for (int i = 0; i < anticipation_reels.Length; i++)
            {
                // symbols accumulates matching ids across the reels scanned so far. With
                // symbolsCount 2 and anticipation symbol 7, reels [7,3,1] then [2,7,5] give [7,7]
                // at reel 1, which starts anticipation from reel 1.
                symbols.AddRange(
                            winResultInt[i].Where((symb) => symbols_ids.Contains(symb))
                        );

                if (symbols.GroupBy(x => x).Where(x => x.Count() >= symbols_count).Count() > 0)
                {
                    // The list is cut to one copy of each qualifying id, so a later reel triggers
                    // again once it adds symbolsCount-1 more, and BuildAnticipation then runs
                    // again from that reel.
                    symbols = symbols
                        .GroupBy(x => x)
                        .Where(x => x.Count() >= symbols_count)
                        .Select(x=>x.Key)
                        .ToList();

                    BuildAnticipation(i, symbols);
                }
            }
        }
	}

	private void BuildAnticipation(int reel_id_start, List<int> symbols_ids) {
		// Nothing happens when the trigger is on the last reel, since no later reel remains.
		if (reel_id_start == winResultInt.GetUpperBound(0))
			return;
		// With five reels and a start of 1, reels 2-4 get the anticipation timing, speed and
		// bounce, and all five get the target symbols and anticipationActive. This relies on every
		// reel index already having a scenario from BuildReelsStopScenario.
		for (int i = 0; i <= winResultInt.GetUpperBound(0); i++) {
			if (i > reel_id_start) {
				SlotGame.current.reels [i].stopScenario.addTimeRotation = SlotGame.CurrentAnticipation.addTimeRotation;
                SlotGame.current.reels[i].stopScenario.SetBounceDuration(SlotGame.CurrentAnticipation.bounceDuration);
                SlotGame.current.reels[i].stopScenario.SetBounceImpositionPxl(SlotGame.CurrentAnticipation.bounceImpositionPxl);
                SlotGame.current.reels[i].stopScenario.reelSpeed = SlotGame.CurrentAnticipation.reelSpeed;
				SlotGame.current.reels [i].stopScenario.activateSymbols = symbols_ids.ToArray ();
				SlotGame.current.reels [i].stopScenario.anticipationActive = true;
			} else {
				SlotGame.current.reels [i].stopScenario.activateSymbols = symbols_ids.ToArray ();
				SlotGame.current.reels [i].stopScenario.anticipationActive = true;
			}
		}
	}
}
