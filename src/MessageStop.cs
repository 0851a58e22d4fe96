/*
 * Collects the symbols each reel should stop on, keyed by reel id, plus flags for skipping the
 * stop delay and forcing a stop.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageStop : EventMessage {
	public bool skipDelayOnStop;
	public bool forceStop;
	public Dictionary<int, List<SymbolInfo>> reels = new Dictionary<int, List<SymbolInfo>>();
	
	public MessageStop() {

	}

	public void AddReel(int id, List<SymbolInfo> symbols) {
		// A second list for the same id is ignored, and the first one is kept.
		if (!reels.ContainsKey(id)) {
			reels.Add(id, symbols);
		}
	}
}
