using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// FreeSpinsResultDialog is the simple message dialog showing the free spins result
/// <ul class="square">
/// <li><see cref="EDialogType.FreeSpinsResultDialog">EDialogType.FreeSpinsResultDialog</see></li>
/// </ul> 
/// </summary>
public class FreeSpinsResultDialog : DialogBase {
	public UILabel coinsLabel;

	public override EDialogType GetDialogType() {
		return EDialogType.FreeSpinsResultDialog;
	}

	/// <summary>
	///  Initialization.
	/// </summary>
	/// <param name="parameters">
	/// <table class="params">
	/// <tr>
	/// <th>args name</th>
	/// <th>args type</th>
	/// <th>description</th>
	/// </tr>
	/// <tr>
	/// <td>message</td>
	/// <td><see cref="MessageFreeSpinsResult"/></td>
	/// <td>The message that will shown.</td>
	/// </tr>
	/// </table>
	///</param>
	public override void Init(Dictionary<string, object> parameters){
		// Requires a "message" key holding a MessageFreeSpinsResult. The cast throws otherwise.
		var message = (MessageFreeSpinsResult)parameters["message"];
		// The win replaces "&value" in the localized text: 250 shows "250" and 12.5 shows "12.5".
		coinsLabel.text = Localization.Get ("TEXT_FREESPIN_RESULT").Replace ("&value", string.Format ("{0:0.##}", message.spinsWin));
	}

	/// <summary>
	/// Handles the back button press.
	/// </summary>
	public override bool OnBackPress(){
		HideDialog ();
		return true;
	}

	/// <summary>
	/// Close dialog directly, using animation
	/// </summary>
	public override void HideDialog(){
		base.HideDialog ();
		// Raised after the base hide, so queued events resume as this dialog goes away.
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
	}
}
