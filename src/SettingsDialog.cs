/*
 * Binds the sound and music toggles to GameSettings: Awake sets their starting states, and each
 * handler writes a toggle's value back only when it differs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SettingsDialog : DialogBase {
	public UIToggle toggleVoices;
	public UIToggle toggleFx;
	public UIToggle toggleMusic;
	
	void Awake() {
		this.toggleMusic.startsActive = GameSettings.MusicEnable;
		this.toggleFx.startsActive = GameSettings.SoundEnable;
	}

	public override void Init (Dictionary<string, object> parameters) {
	}
	
	/// <summary>
	/// The voices toggle is not tied to any setting.
	/// </summary>
	public void OnVoicesSet() {
	}
	
	public void OnFXSet() {
		if(GameSettings.SoundEnable != toggleFx.value)
			GameSettings.SoundEnable = toggleFx.value;
	}
	
	public void OnMusicSet() {
		if(GameSettings.MusicEnable != toggleMusic.value)
			GameSettings.MusicEnable = toggleMusic.value;
	}
}
