/// <summary>
/// Shows an artefact found during the game.
/// </summary>
public class ArtefactDialog : DialogBase
{
	public override EDialogType GetDialogType()
	{
		return EDialogType.ArtefactDialog;
	}
}
