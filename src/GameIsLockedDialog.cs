/*
 * Loads the asset bundle for a game_id from streaming assets and places an instance of its first
 * asset under the dialog's scale object. It then shows artifact icons based on the player's
 * artefact level. Init starts the Load coroutine, and Load calls InitGamePack once the instance
 * exists. The bundle and instance fields let CloseDialog unload and destroy them; both stay null
 * if the load fails.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// GameIsLockedDialog shows the pack of a locked game
/// <ul class="square">
/// <li><see cref="EDialogType.GameIsLockedDialog">EDialogType.GameIsLockedDialog</see></li>
/// </ul> 
/// </summary>
public class GameIsLockedDialog : DialogBase {

	AssetBundle bundle = null;
	GameObject inst = null;

	public override EDialogType GetDialogType() {
		return EDialogType.GameIsLockedDialog;
	}

	/// <summary>
	///  Initialization.
	/// </summary>
	public override void Init(Dictionary<string, object> parameters){
		int game_id = (int)parameters ["game_id"];
		StartCoroutine (Load (game_id));
	}

	private IEnumerator Load( int game_id ){
		string path = ((!Application.isEditor && Application.platform != RuntimePlatform.WindowsPlayer) ? string.Empty : "file://") + System.IO.Path.Combine(Application.streamingAssetsPath, "Museum/museum_pack_" + game_id );
		if(!Application.isEditor && Application.platform == RuntimePlatform.IPhonePlayer){
			path = System.IO.Path.Combine(Application.streamingAssetsPath, "Museum/museum_pack_" + game_id );
			if( !path.Contains( "file://" ) ){
				path = "file://"+path;
			}
		}
		WWW www = new WWW(path);
		yield return www;

		if(www.error == null){
			bundle = www.assetBundle;
			// Loads whichever asset name comes first in the bundle's name list.
			var go = bundle.LoadAsset<GameObject> (bundle.GetAllAssetNames()[0]);
			inst = Object.Instantiate(go);
			inst.transform.SetParent(scaleObject.transform);
			inst.transform.localPosition = new Vector3(0f,30f,0f); 
			inst.transform.localScale = Vector3.one * 0.6f; 
			MuseumGamePack mgp = inst.GetComponent<MuseumGamePack>();
			// Disables only the first UILabel found among the instance's children.
			inst.GetComponentInChildren<UILabel>().enabled = false;
			InitGamePack( mgp, game_id );
		}else{
			Debug.LogWarning(www.error);
		}
		www.Dispose();
		yield return 0;
	}

	private void InitGamePack( MuseumGamePack mgp, int game_id ){
		// All four are hidden first, so only those re-enabled below are shown.
		mgp.artifact1.gameObject.SetActive( false );
		mgp.artifact2.gameObject.SetActive( false );
		mgp.artifact3.gameObject.SetActive( false );
		mgp.artifact4.gameObject.SetActive( false );

		// This passes when game_id <= artefacts_level / 4 + 1. At level 5, game 2 passes (8 <= 9)
		// and game 3 fails (12 > 9), which leaves all four hidden.
		if( game_id * 4 <= Player.current.artefacts_level + 4 ){ // If any game in any artefact is unlocked
			// Each check below compares and then decrements, so the first n icons show, where n =
			// level % 4. Level 5 shows artifact1 only, and level 8 shows none.
			int artifacts = Player.current.artefacts_level % 4;

			if(artifacts-- > 0){
				mgp.artifact1.gameObject.SetActive( true );
			}

			if(artifacts-- > 0){
				mgp.artifact2.gameObject.SetActive( true );
			}

			if(artifacts-- > 0){
				mgp.artifact3.gameObject.SetActive( true );
			}

			if(artifacts-- > 0){
				mgp.artifact4.gameObject.SetActive( true );
			}

		}
	}

	/// <summary>
	/// Handles the back button press.
	/// </summary>
	public override bool OnBackPress(){
		HideDialog ();
		return false;
	}

	/// <summary>
	/// Unload the pack and close dialog
	/// </summary>
	public override void CloseDialog(){
		// The null checks cover a close before Load finishes or after a failed load.
		if( bundle != null ){
			bundle.Unload (true);
		}

		if (inst != null) {
			Object.DestroyImmediate(inst);
		}
		base.CloseDialog ();
	}
}
