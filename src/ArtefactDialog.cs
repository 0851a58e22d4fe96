using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows an artefact found during the game; closing it resumes the slot's event queue.
/// </summary>
public class ArtefactDialog : DialogBase
{
	public UILabel textLabel;

	public override EDialogType GetDialogType()
	{
		return EDialogType.ArtefactDialog;
	}

	public override void Init(Dictionary<string, object> parameters)
	{
		MessageShowArtefact message = (MessageShowArtefact)parameters["message"];
		textLabel.text = Localization.Get("TEXT_ARTEFACT_FOUND").Replace("&name", message.artifactName);
	}

	public void OnCloseClick()
	{
		HideDialog();
	}

	public override bool OnBackPress()
	{
		HideDialog();
		return false;
	}

	public override void CloseDialog()
	{
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
		base.CloseDialog();
	}
}
