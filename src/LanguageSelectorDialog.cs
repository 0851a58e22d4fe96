using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// LanguageSelectorDialog the language selector window
/// </summary>
public class LanguageSelectorDialog : DialogBase {
	public List<GameObject> items = new List<GameObject>();

	public UI2DSprite currentFlag;
	public UILabel currentLanguage;

	public override EDialogType GetDialogType() {
		return EDialogType.LanguageSelectorDialog;
	}

	void Start () {
		SetCurrentLanguage();
	}

	/// <summary>
	/// Sets the status of the language buttons
	/// </summary>
	private void SetCurrentLanguage(){
		string current = Localization.language;
		foreach (GameObject item in items) {
			// Matching is by label text, so each item's label must equal Localization.language
			// exactly.
			if( current == item.transform.GetComponentInChildren<UILabel>().text ){
				item.transform.GetComponentInChildren<UIToggle>().Set (true);
				currentLanguage.text = current;
				// Each item needs a child UI2DSprite named "flag". Without one, Find returns null
				// and this line throws.
				currentFlag.sprite2D = item.GetComponentsInChildren<UI2DSprite>().ToList().Find(s=>s.name=="flag").sprite2D;
			}
		}
	}

	/// <summary>
	/// Raises the language button click event.
	/// </summary>
	/// <param name="sender">Sender button</param>
	public void OnLanguageClick( GameObject sender ) {
		string current = Localization.language;
		string lang = sender.transform.GetComponentInChildren<UILabel>().text;
		// Acts only for the toggle now on and only for a new language, so reselecting the current
		// one changes nothing.
		if (current != lang && sender.transform.GetComponentInChildren<UIToggle>().value == true) {
			Localization.language = lang;
			GameSettings.GameLanguage = lang;

			SetCurrentLanguage();
		}
	}
}
