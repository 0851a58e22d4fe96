/*
 * Fills a weapon card from a single newline-separated description passed under descr.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponDiscriptionDialog : DialogBase {
	public UILabel textName;
	public UILabel textPlace;
	public UILabel textDesigned;
	public UILabel textWeight;
	public UILabel textLength;
	public UILabel textCartridge;

	public override EDialogType GetDialogType () {
		return EDialogType.WeaponDiscriptionDialog;
	}

	public override void Init (Dictionary<string, object> parameters) {
		if(parameters != null && parameters.ContainsKey("descr")) {
			string desr = (string)parameters["descr"];
			// Lines map in order to name, place, designer, weight, length and cartridge. Lines
			// past the sixth are ignored, and a missing or empty line leaves that label's current
			// text. For lines A, empty, B, the name becomes A, the place is untouched and the
			// designer becomes B.
			string[] desrs = desr.Split('\n');
			if(desrs.Length > 0 && !string.IsNullOrEmpty(desrs[0])) {
				this.textName.text = desrs[0];
			}
			if(desrs.Length > 1 && !string.IsNullOrEmpty(desrs[1])) {
				this.textPlace.text = desrs[1];
			}
			if(desrs.Length > 2 && !string.IsNullOrEmpty(desrs[2])) {
				this.textDesigned.text = desrs[2];
			}
			if(desrs.Length > 3 && !string.IsNullOrEmpty(desrs[3])) {
				this.textWeight.text = desrs[3];
			}
			if(desrs.Length > 4 && !string.IsNullOrEmpty(desrs[4])) {
				this.textLength.text = desrs[4];
			}
			if(desrs.Length > 5 && !string.IsNullOrEmpty(desrs[5])) {
				this.textCartridge.text = desrs[5];
			}
		}
	}

	public override bool OnBackPress () {
		HideDialog();
		return true;
	}
}
