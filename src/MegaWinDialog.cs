using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MegaWinDialog : DialogBase {
	public override EDialogType GetDialogType() {
		return EDialogType.MegaWinDialog;
	}

	/// <summary>
	///  Initialization.
	/// </summary>
	public override void Init(Dictionary<string, object> parameters){
		// Closes itself 5 s after Init. The back button does not close it sooner.
		StartCoroutine (WaitAndClose());
	}

	private IEnumerator WaitAndClose(){
		yield return new WaitForSeconds (5f); // Wait, then close it!
		CloseDialog ();
	}

	/// <summary>
	/// Handles the back button press.
	/// </summary>
	public override bool OnBackPress(){
		return false;
	}

	/// <summary>
	/// Close dialog directly
	/// </summary>
	public override void CloseDialog(){
		// Resumes queued events before the base close.
		EventAggregator.CallEvent (ESlotEvent.QueueEventResume, null);
		base.CloseDialog ();
	}
}
