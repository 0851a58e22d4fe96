/*
 * Broadcasts a button-click event through EventAggregator when clicked.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour {
	void OnClick () 
	{
        EventAggregator.CallEvent(ESlotEvent.SlotEventButtonClick, null);
	}
}
