/*
 * Carries an extra symbol to show on a reel cell, read from the command's "options": a kind, the
 * symbol looked up by id in SlotGame.current.symbols, and its position.
 */
using UnityEngine;

public class MessageShowExtraSymbol : EventMessage {
	public string kind;
	public SymbolInfo symbol;
	public int reelX;
	public int reelY;
	
	public MessageShowExtraSymbol (JSON json) {
		playingTime = 1.0f;
		JSON options_json = json.ToJSON("options");
		kind = options_json.ToString("kind");
		int[] position = options_json.ToArray<int>("position");
		symbol = SlotGame.current.symbols[options_json.ToInt("symbol")];
		
		// With fewer than two position values, reelX and reelY stay 0.
		if (position.Length > 1) {
			reelX = position[0];
			reelY = position[1];
		}
	}
}
