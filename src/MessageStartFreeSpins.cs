/*
 * Carries how many free spins start; the JSON constructor reads "options" as a plain number rather
 * than an object.
 */
using UnityEngine;

public class MessageStartFreeSpins : EventMessage {
	public int free_spins_count;
	
	public MessageStartFreeSpins(int count) {
		free_spins_count = count;
		playingTime = 0.1f;
	}
	
	public MessageStartFreeSpins(JSON json) {
		free_spins_count = json.ToInt("options");
		playingTime = 0.1f;
	}
}
