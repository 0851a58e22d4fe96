/*
 * Shows the daily bonus countdown: Init starts a coroutine that rewrites the label from
 * TimerDailyBonus every half second while the game object exists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WheelTimerDialog : DialogBase {
	public UILabel timerLabel;

	public override EDialogType GetDialogType () {
		return EDialogType.WheelTimerDialog;
	}

	public override bool OnBackPress () {
		HideDialog();
		return true;
	}

	public override void Init (Dictionary<string, object> parameters) {
		StartCoroutine(TimerCourotine());
	}

	private IEnumerator TimerCourotine() {
		while(this.gameObject) {
			if(timerLabel != null) {
				timerLabel.text = TimerDailyBonus.GetTimerStr();
			}
			
			yield return new WaitForSeconds(0.5f);
		}
	}

}
