/*
 * Lists win line numbers to show; the params constructor plays them for 1.6 seconds, the other for
 * a given time.
 */
using UnityEngine;

public class MessageShowLines : EventMessage {
	public int[] lines = new int[0];

	public MessageShowLines (params int[] lines) {
		this.lines = lines;
		this.playingTime = 1.6f; 
	}

    public MessageShowLines(int[] lines, float time) {
        this.lines = lines;
        this.playingTime = time;
    }
	
}
