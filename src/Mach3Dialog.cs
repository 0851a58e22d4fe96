/*
 * Hosts a match-3 bonus game. It hides the current screen root while open, shows a rules panel
 * half a second after Start and starts the board on click. Awake sets the static current and
 * builds the parameters dictionary. Win counts and the replay cost collect in that dictionary, and
 * it is posted to games/bonus_choice on collect. The reply's player data is applied, then
 * HideDialog restores the screen, raises the resume event and closes through CloseDialog, which
 * raises the finish-bonus event.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mach3Dialog - the match3 bonus game dialog
/// <ul class="square">
/// <li><see cref="EDialogType.BonusGameMatch3">EDialogType.BonusGameMatch3</see></li>
/// </ul>
/// </summary>
public class Mach3Dialog : DialogBase {
	public static Mach3Dialog current;

	public InGameDialog wonResultDialog;
	public InGameDialog rulesDialog;

	public UILabel coinsText;
	public UILabel scatterText;
	public UILabel wildText;
	/// <summary>
	/// Rebuilt in Awake and not filled by Init, which ignores its argument; its keys form the
	/// request body.
	/// </summary>
	private Dictionary<string, object> parameters = new Dictionary<string, object>();

	public override EDialogType GetDialogType() {
		return EDialogType.BonusGameMatch3;
	}

	void Awake () {
		current = this;

		parameters = new Dictionary<string, object>();
		parameters.Add( "game", "match3" );
		parameters.Add( "game_id", Game.current.currentGame.game_id );
		parameters.Add( "bonus_wild", 0 );
		parameters.Add( "bonus_scatter", 0 );
		parameters.Add( "bonus_money1", 0 );
		// Starts at 0 and grows by 5 with each affordable replay.
		parameters.Add( "price_money2",0 );
	}
	
	void Start() {
		StartCoroutine("WaitAndShow");
	}

	/// <summary>
	/// Does not call base.ShowDialog; it only hides the screen root, which HideDialog re-enables.
	/// </summary>
	public override void ShowDialog(){
		ScreenBase.currentScreen.currentRoot.gameObject.SetActive( false );
	}

	/// <summary>
	///  Initialization.
	/// </summary>
	public override void Init(Dictionary<string, object> parameters){

	}

	public void ShowWinDialog( int c_count, int w_count, int s_count, int replayCost ){
		parameters["bonus_wild"] = w_count;
		parameters["bonus_scatter"] = s_count;
		// These overwrite rather than add, so collect sends only the latest round's counts.
		parameters["bonus_money1"] = c_count;

		coinsText.text = Localization.Get ("TEXT_WIN_RESULT_MATCH3_COINS").Replace("&value",c_count.ToString ());

		scatterText.text = "+" + s_count;
		wildText.text = "+" + w_count;

		wonResultDialog.gameObject.SetActive (true);
	}


	IEnumerator WaitAndShow() {
		yield return new WaitForSeconds( 0.5f );
		rulesDialog.gameObject.SetActive (true);
	}

	public void OnStartClick(){
		UIMatchDesk.current.StartMatch3 ();
		rulesDialog.Hide();
	}

	public void OnMinuteClick(){
		int replayCost = (int)parameters ["price_money2"];
		// First replay costs 5 of money2, the next 10 and so on. The new cost is stored only if
		// the player can afford it; otherwise the current result is collected.
		replayCost += 5;
		if (Player.current.money2 >= replayCost) {
			parameters ["price_money2"] = replayCost;
			wonResultDialog.Hide ();
			UIMatchDesk.current.StartCoroutine("RestartGame");
			Game.current.googleAnalytics.LogEvent ("Google Analytics", "Use Gems", "Match3 Game", replayCost); 
		} else {
			OnCollectClick();
			Game.current.googleAnalytics.LogEvent ("Google Analytics", "MiniGames", "Match3 Game", 0); 
		}
	}

	public void OnCollectClick(){
		GameServer.current.Request ("games/bonus_choice", "POST", parameters, OnCollect);
		// The panel hides at once, but the dialog closes only when OnCollect receives the
		// response.
		wonResultDialog.Hide();
	}

	private void OnCollect( RequestData req ){
		if (req.isSuccess) {
			JSON response = req.Result;

			if( response.fields.ContainsKey("player") ){ // If response has player - proceed
				Player.UpdatePlayer( response.ToJSON ("player") );
			}
		}
		// Runs whether or not the request succeeded.
		HideDialog ();
	}
	
	/// <summary>
	/// Handles the back button press.
	/// </summary>
	public override bool OnBackPress(){
		return false;
	}

	/// <summary>
	/// Restore the screen and close dialog
	/// </summary>
	public override void HideDialog(){
		ScreenBase.currentScreen.currentRoot.gameObject.SetActive( true );
		EventAggregator.CallEvent (ESlotEvent.QueueEventResume, null);

		// CloseDialog is used here instead of base.HideDialog, so the finish-bonus event is also
		// raised.
		CloseDialog();
	}

	public override void CloseDialog(){
		EventAggregator.CallEvent (ESlotEvent.SlotEventFinishBonusGame, null);
		base.CloseDialog ();
	}
}
