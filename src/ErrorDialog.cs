/*
 * Shows a failed request with quit and retry buttons and ignores the back key; the error text is
 * filled in only when Game.debug is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ErrorDialog : DialogBase
{

	public UILabel descrText;
	private	RequestData rd;

	public override EDialogType GetDialogType ()
	{
		return EDialogType.ErrorDialog;
	}

	public override void Init (Dictionary<string, object> parameters)
	{
		rd = (RequestData)parameters["request"];
		if (!Game.debug)
			return;
	
		if (rd != null && rd.www != null)
		{
			// With no transport error, the response body is parsed as JSON and its "error" field
			// is shown; otherwise the transport error text is shown.
			if (rd.www.error == null)
			{
				descrText.text = new JSON(rd.www.text).ToString("error"); // формат приходящей ошибки
			}
			else
				descrText.text = rd.www.error;
		}
	}

	public void OnQuitClick()
	{
		Application.Quit();
	}

	public void OnRetryClick()
	{
		CloseDialog();
		GameServer.current.OnRetry(rd);

	}

	public override bool OnBackPress ()
	{
		return false;
	}

}
