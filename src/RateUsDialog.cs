/*
 * Asks the player to rate the app. Closing it resumes the event queue, and the rate button also
 * opens the store page for Game.current.package_name.
 */
using UnityEngine;

public class RateUsDialog : DialogBase {
	
	public override EDialogType GetDialogType () {
		return EDialogType.RateUsDialog;
	}
	
	public void OnRateUsClick() {
		CloseDialog();
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Game.current.package_name);
	}
	
	public override void CloseDialog () {
		base.CloseDialog();
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
	}

	public override bool OnBackPress () {
        HideDialog();
		return false;
	}
}
