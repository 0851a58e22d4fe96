using UnityEngine;
using System.Collections.Generic;

public class GotBonusDialog : DialogBase {
	public UILabel textLabel;

	public override EDialogType GetDialogType() {
		return EDialogType.GotBonusDialog;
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
	/// <td>bonus</td>
	/// <td><see cref="System.String"/></td>
	/// <td>The bonus that will shown.</td>
	/// </tr>
	/// </table>
	///</param>
	public override void Init(Dictionary<string, object> parameters){
		// Requires a "bonus" key holding a non-null string. It replaces "&value" in the localized
		// win text, and the cast throws on any other type.
		var bonus = (string)parameters["bonus"];
		textLabel.text = Localization.Get ("TEXT_WHEEL_YOU_WIN").Replace ("&value", bonus.ToString () );
	}

	/// <summary>
	/// Handles the back button press.
	/// </summary>
	public override bool OnBackPress(){
		HideDialog ();
		return false;
	}
}
