/*
 * Shows a special offer whose background image comes from the cache or is downloaded first; the
 * dialog appears only once the image is set. Init must supply the MessageSpecialOffer before
 * ShowDialog runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialOfferDialog : DialogBase {
	public UITexture background;
	private MessageSpecialOffer mso;
	
	public void OnBuyClick() {
		OpenIABManager.current.BuyProduct(mso.packet_name);
		HideDialog();
	}

	public override EDialogType GetDialogType () {
		return EDialogType.SpecialOfferDialog;
	}

	public override void Init (Dictionary<string, object> parameters) {
		mso = (MessageSpecialOffer)parameters["message"];
	}

	public override void ShowDialog () {
		// Starts at zero scale while the image is pending.
		scaleObject.transform.localScale = Vector2.zero;
		if(GameCache.isCached(mso.background)) {
			background.mainTexture = GameCache.LoadTexture(mso.background);
			MyShowDialog();
		}
		else {
			StartCoroutine(LoadBackground());
		}
	}
	
	private IEnumerator LoadBackground() {
		WWW www = new WWW(mso.background);
		yield return www;
		
		// A failed download hides the dialog without showing it; a successful one is cached under
		// the same url for next time.
		if(!string.IsNullOrEmpty(www.error)) {
			Debug.LogWarning(www.error);
			HideDialog();
		}
		else {
			background.mainTexture = www.texture;
			GameCache.SaveTexture(www.texture, mso.background);
			MyShowDialog();
		}
		
		www.Dispose();
		www = null;
	}

	private void MyShowDialog() {
		base.ShowDialog();
	}

	public override bool OnBackPress () {
		HideDialog();
		return true;
	}
	
}
