/*
 * Exit stops the analytics session and quits the application; back press only closes the dialog.
 */
using UnityEngine;

public class ConfirmExitGameDialog:DialogBase
{
  public override EDialogType GetDialogType()
  {
    return EDialogType.ConfirmExitGameDialog;
  }

  public void OnExitClick()
  {
    Game.current.googleAnalytics.StopSession();
    Application.Quit();
  }

  public override bool OnBackPress()
  {
    HideDialog();
    return true;
  }
}
