using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// MenuDialog the slot game menu window
/// </summary>
public class MenuDialog : DialogBase {
	public Transform buttonQuit;
	public Transform buttonPayouts;
	public Transform buttonLobby;
	public UI2DSprite soundIcon;
	public UILabel soundText;
	public UI2DSprite musicIcon;
	public UILabel musicText;
	public Sprite sound_on_sprite;
	public Sprite sound_off_sprite;
	public Transform buttonLogout;

	enum EMenuLocation{
		lobby,
		slot
	}
	EMenuLocation menuLocation = EMenuLocation.lobby;

	bool musicEnable = true;
	bool soundEnable = true;


	public override EDialogType GetDialogType() {
		return EDialogType.MenuDialog;
	}

	public override void Init(Dictionary<string, object> parameters){
		menuLocation = EMenuLocation.lobby;
		// "lobby" keeps quit. "slot" keeps payouts and lobby. Any other value keeps only lobby.
		// The parameters must hold a "location" string.
		if ((string) parameters["location"] == "lobby") {
			Destroy(buttonPayouts.gameObject);
			Destroy(buttonLobby.gameObject);
		} else {
			Destroy(buttonQuit.gameObject);
		}

		if ((string) parameters["location"] != "slot"){
			Destroy(buttonPayouts.gameObject);
		}

		if (!Facebook.Unity.FB.IsLoggedIn) {
			Destroy(buttonLogout.gameObject);
		} else {
			UILabel label = buttonLogout.GetComponentInChildren<UILabel>();
			// Fixed text here, not a localization key.
			label.text = "FACEBOOK / Log Out";
		}
		
		// The local flags start from the stored settings. SetSoundStatus writes them back only
		// when they differ.
		musicEnable = GameSettings.MusicEnable;
		soundEnable = GameSettings.SoundEnable;
		
		SetSoundIcons();
	}

	/// <summary>
	/// Raises the settings button event.
	/// </summary>
	public void OnSettingsClick(){
		DialogManager.ShowDialog(EDialogType.SettingsDialog, null);
		CloseDialog();
	}

	/// <summary>
	/// Raises the quit button event.
	/// </summary>
	public void OnQuitClick(){
		CloseDialog();
		LobbyScreen.current.OnBackPress();
	}

	/// <summary>
	/// Raises the lobby button event.
	/// </summary>
	public void OnLobbyClick(){
		// LoadScene completes on the next frame, so CloseDialog still runs on this menu.
		SceneManager.LoadScene("lobby");
		CloseDialog();
	}

	/// <summary>
	/// Show paytable
	/// </summary>
	public void OnPayoutsClick(){
		EventAggregator.CallEvent(ESlotEvent.SlotEventShowPayTable, null);
		CloseDialog();
	}

	/// <summary>
	/// Share button click, closes the menu
	/// </summary>
	public void OnShareClick(){
		CloseDialog();
	}

	/// <summary>
	/// Raises the sound button click event.
	/// </summary>
	public void OnSoundClick(){
		soundEnable = !soundEnable;
		SetSoundStatus();
	}

	/// <summary>
	/// Raises the music button click event.
	/// </summary>
	public void OnMusicClick(){
		musicEnable = !musicEnable;
		SetSoundStatus();
	}
	
	/// <summary>
	/// Raises the language button click event.
	/// </summary>
	public void OnLanguageClick(){
		DialogManager.ShowDialog (EDialogType.LanguageSelectorDialog, null);
		CloseDialog ();
	}

	/// <summary>
	/// Applies the status of the music and sounds.
	/// </summary>
	private void SetSoundStatus(){
		SetSoundIcons();
		
		if (GameSettings.MusicEnable != musicEnable) {
			GameSettings.MusicEnable = musicEnable;
		}
		
		if (GameSettings.SoundEnable != soundEnable) {
			GameSettings.SoundEnable = soundEnable;
		}
	}
	
	/// <summary>
	/// Sets the music and sounds icons.
	/// </summary>
	private void SetSoundIcons() {
		soundIcon.sprite2D = !soundEnable ? sound_off_sprite : sound_on_sprite;
		// Labels name what a click will do: with sound off, the text is TEXT_SOUND_ON.
		soundText.text = Localization.Get( !soundEnable ? "TEXT_SOUND_ON" : "TEXT_SOUND_OFF" );
		
		musicIcon.sprite2D = !musicEnable ? sound_off_sprite : sound_on_sprite;
		musicText.text = Localization.Get( !musicEnable ? "TEXT_MUSIC_ON" : "TEXT_MUSIC_OFF" );
	}

	public void OnLogoutClick(){
		EventAggregator.CallEvent (ESlotEvent.SlotEventSocialLogout, null);
		CloseDialog ();
	}

	public override bool OnBackPress(){
		HideDialog ();
		return false;

	}
}
