/*
 * Shows the unlock dialog for a MessageGameAvailable, with the game's icon and an optional social
 * share toggle; hiding it shares if chosen and then resumes the event queue.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class NewGameUnlockedDialog : DialogBase {
	public UI2DSprite gameIcon;
	public UIToggle toggleSocial;
	public UILocalize locale;
	
	private int game_id;
	
	MessageShare messageShare = new MessageShare(EShareType.location);
	string fb_url = string.Empty;
	
	public override EDialogType GetDialogType () {
		return EDialogType.NewGameUnlocked;
	}

	public override void Init (Dictionary<string, object> parameters) {
		MessageGameAvailable game_info = (MessageGameAvailable)parameters["message"];
		string gameTextureName = "map_" + game_info.game_id;
		
		game_id = game_info.game_id;
		
		// Looks for a sprite named map_<game_id> among all gameicons sprites; without a match the
		// icon keeps its current sprite.
		Sprite[] icons = Resources.LoadAll<Sprite>("gameicons");
		for(int i = 0; i < icons.Length; i++) {
			if(icons[i].name == gameTextureName) {
				gameIcon.sprite2D = icons[i];
				break;
			}
		}
		
		// Sharing is offered only to logged-in players when the message has an image path, which
		// is appended to the server domain.
		if(Facebook.Unity.FB.IsLoggedIn && !string.IsNullOrEmpty(game_info.fb_image)) {
			locale.key = "TEXT_SHARE_WITH_FACEBOOK";
			locale.Refresh();
			fb_url = GameServer.current.domain + (game_info.fb_image);
		}
		else {
			toggleSocial.gameObject.SetActive(false);
		}
	}

	public override bool OnBackPress () {
		HideDialog();
		return false;
	}

	public void OnLobbyClick() {
		HideDialog();
		SceneManager.LoadScene("lobby");
	}

	public override void HideDialog () {
		base.HideDialog ();
		
		// Shares only while the toggle is visible and checked, so a hidden toggle never triggers a
		// share.
		if(toggleSocial.isActiveAndEnabled && toggleSocial.value) {
			messageShare.game_id = this.game_id;
			messageShare.imageUrl = this.fb_url;
			
			messageShare.Prepare();
			EventAggregator.CallEvent(ESlotEvent.SlotEventSocialShare, messageShare);
		}
		
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);
	}
}
