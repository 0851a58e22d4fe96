using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// LoadGameDialog is the confirmation dialog for loading game
/// <ul class="square">
/// <li><see cref="EDialogType.LoadGameDialog">EDialogType.LoadGameDialog</see></li>
/// </ul> 
/// </summary>
public class LoadGameDialog : DialogBase {
	public UILabel text;
	private LobbyGameItem item;

	public override EDialogType GetDialogType() {
		return EDialogType.LoadGameDialog;
	}

	/// <summary>
	///  Initialization.
	/// </summary>
	public override void Init(Dictionary<string, object> parameters){
		// Requires "lobbyItem" and "gameInfo". The item is kept for OnLoadClick.
		item = (LobbyGameItem)parameters ["lobbyItem"];
		GameInfo info = (GameInfo)parameters ["gameInfo"];
		// "&gameName" in the localized prompt becomes the game's name.
		text.text = Localization.Get ("TEXT_LOAD_GAME").Replace("&gameName",info.name);
	}

	/// <summary>
	/// Load the game on click
	/// </summary>
	public void OnLoadClick(){
		item.Load ();
		HideDialog ();
	}

	/// <summary>
	/// Handles the back button press.
	/// </summary>
	public override bool OnBackPress(){
		HideDialog ();
		return false;
	}
}
