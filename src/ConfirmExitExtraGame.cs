/*
 * Asks whether to quit. Continuing closes the dialog and resumes a paused event queue if auto-spin
 * is on, while exiting stops the analytics session and quits the application.
 */
using UnityEngine;

public class ConfirmExitExtraGame:DialogBase
{
  public override EDialogType GetDialogType()
  {
    return EDialogType.ConfirmExitSlotDialog;
  }

  public override bool OnBackPress()
  {
    OnContinueClick();
    return false;
  }


  public void OnContinueClick()
  {
    HideDialog();
    if(EventAggregator.current.queueIsPaused && UISpinButton.current.IsAutoMode)
      EventAggregator.CallEvent(ESlotEvent.QueueEventResume,null);
  }

  public void OnExitClick()
  {
    HideDialog();
    Game.current.googleAnalytics.StopSession();
    Application.Quit();
  }
}
