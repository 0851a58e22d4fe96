/*
 * Holds four artifact sprites and four description texts. Each click handler passes its matching
 * description to one helper, which opens the weapon description dialog with it.
 */
using UnityEngine;

public class MuseumGamePack : MonoBehaviour 
{
	public UI2DSprite artifact1;
	public UI2DSprite artifact2;
	public UI2DSprite artifact3;
	public UI2DSprite artifact4;

	[Space(10)][TextArea(6,6)]
	public string descr1;
	[TextArea(6,6)]
	public string descr2;
	[TextArea(6,6)]
	public string descr3;
	[TextArea(6,6)]
	public string descr4;

	void Start () 
	{
	
	}

	public void OnW1_Click()
	{
		ShowDialog (descr1);
	}

	public void OnW2_Click()
	{
		ShowDialog (descr2);
	}

	public void OnW3_Click()
	{
		ShowDialog (descr3);
	}

	public void OnW4_Click()
	{
		ShowDialog (descr4);
	}

	void ShowDialog(string descr)
	{
		var dlType = EDialogType.WeaponDiscriptionDialog;
		// The text travels under the key "descr" in the argument dictionary given to the dialog.
		var args = new System.Collections.Generic.Dictionary<string, object>();
		args.Add("descr", descr);
		DialogManager.ShowDialog (dlType, args);
	}
}
