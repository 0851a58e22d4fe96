/*
 * Lists the reel ids to spin, copied from the arguments, with a short 0.1-second playing time.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageSpin : EventMessage {
	public List<int> reels = new List<int>();

	public MessageSpin(params int[] ids) {
		playingTime = 0.1f;
		for (int i = 0; i < ids.Length; i++) {
			reels.Add(ids[i]);
		}
	}
}
