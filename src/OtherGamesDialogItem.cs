/*
 * Fills one game entry with a name, a button caption and a downloaded icon, and opens the entry's
 * url when clicked.
 */
using UnityEngine;
using System.Collections;

public class OtherGamesDialogItem : MonoBehaviour {
	public UITexture icon;
	public UILabel name;
	public UILabel buttonText;
	
	private OtherGamesInfo info;

	public void Init(OtherGamesInfo info) {
		this.info = info;
		
		if(name != null) {
			name.text = info.name;
		}
		
		// The caption is set only for single items and depends on whether the entry is a game.
		if(buttonText != null && info.isSingle) {
			buttonText.text = Localization.Get(info.isGame ? "BTN_PROMO_PLAY_NOW" : "BTN_PROMO_GET_NOW");
		}
		
		StartCoroutine(LoadTexture());
	}

	void Start () {
	
	}

	private IEnumerator LoadTexture() {
		
		WWW www = new WWW(info.image_url);
		yield return www;
		
		// On failure the icon keeps its texture, and the error is logged only when Game.debug is
		// set.
		if(www.error == null) {
			icon.mainTexture = www.texture;
		}
		else {
			if(Game.debug) Debug.LogWarning(www.error);
		}
		www.Dispose();
	}

	public void OnClick() {
		Application.OpenURL(info.url);
	}
}
