/*
 * Shows the TimerBonus countdown text, rewriting the label twice a second from a coroutine that
 * Init starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BonusTimerDialog:DialogBase
{
  public UILabel timerLabel;

  public override EDialogType GetDialogType()
  {
    return EDialogType.WheelTimerDialog;
  }

  public override bool OnBackPress()
  {
    HideDialog();
    return true;
  }

  public override void Init(Dictionary<string,object> parameters)
  {
    StartCoroutine(TimerCourotine());
  }

  IEnumerator TimerCourotine()
  {
    // Unity's destroyed-object check makes this false once the game object is gone, which ends the
    // loop.
    while(this.gameObject)
    {
      if(timerLabel != null)
      {
        timerLabel.text = TimerBonus.GetTimerStr();
      }

      yield return new WaitForSeconds(0.5f);
    }
  }
}
