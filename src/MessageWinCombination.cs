/*
 * Wraps one win combination and plays for as long as that combination's own playingTime.
 */
using UnityEngine;

public class MessageWinCombination : EventMessage {
	public WinCombination combination;

	public MessageWinCombination(WinCombination combination) {
		this.combination = combination;
		playingTime = combination.playingTime; 
	}
}
