/*
 * Names the UIReel that a stop event refers to.
 */
using UnityEngine;

public class MessageStopReel : EventMessage {
    public UIReel reel;

	public MessageStopReel(UIReel reel) {
        this.reel = reel;
	}
}
