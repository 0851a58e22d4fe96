using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// LevelUpDialog is the dialog for verification level changes
/// <ul class="square">
/// <li><see cref="EDialogType.LevelUpDialog">EDialogType.LevelUpDialog</see></li>
/// </ul> 
/// </summary>
public class LevelUpDialog : DialogBase {
	public UILabel levelText;
	public UILabel bonusText;
	public UILabel featuresText;
	public UIButton collectButton;

	public UIToggle toggleSocial;
	public UILocalize locale;

	public UILabel labelTimer;
	/// <summary>
	/// Counts 10 down to 0 inclusive, one step per second, so auto mode collects after about 11
	/// seconds.
	/// </summary>
	private int timer = 10;

	MessageShare messageShare = new MessageShare (EShareType.levelup);

	public override EDialogType GetDialogType() {
		return EDialogType.LevelUpDialog;
	}

	/// <summary>
	///  Initialization.
	/// </summary>
	/// <param name="parameters">
	/// <table class="params">
	/// <tr>
	/// <th>args name</th>
	/// <th>args type</th>
	/// <th>description</th>
	/// </tr>
	/// <tr>
	/// <td>message</td>
	/// <td><see cref="MessageLevelUpWindow"/></td>
	/// <td>User level, max bet and bonus for level up</td>
	/// </tr>
	/// </table>
	///</param>
	public override void Init(Dictionary<string, object> parameters){
		var msg = (MessageLevelUpWindow)parameters["message"];
		levelText.text = msg.level.ToString ();

		string features = Localization.Get ("TEXT_NEW_LVL_FEATURES_1");
		features =  features.Replace ("&max_bet", msg.max_level_bet.ToString ());
		featuresText.text = features;

		bonusText.text = string.Format ("{0:0.##}", msg.reward);

		// Without a Facebook login the share toggle is hidden, which also keeps CloseDialog from
		// sharing.
		if (Facebook.Unity.FB.IsLoggedIn) {
			locale.key = "TEXT_SHARE_WITH_FACEBOOK";
			locale.Refresh();
		} else {
			toggleSocial.gameObject.SetActive (false);
		}
		if (UISpinButton.current.IsAutoMode) {
			StartCoroutine(Timer());
		} else {
			labelTimer.gameObject.SetActive(false);
		}

		// The share message takes the displayed strings, so it carries the formatted reward.
		messageShare.level = levelText.text;
		messageShare.coins = bonusText.text;
		messageShare.Prepare();
	}

	public void OnCollectClick(){
		GameServer.current.Request ("bonus/levelup_collect", OnCollect);
		// Disabled so that the button cannot send a second collect request.
		collectButton.isEnabled = false;
	}

	private void OnCollect( RequestData req ){
		if (req.isSuccess) {
			if( req.Result.fields.ContainsKey("player") ){ // If response has player - proceed
				Player.UpdatePlayer (req.Result.ToJSON ("player"));
			}
		}
		// Closes whether or not the request succeeded. The player is updated only when the
		// response has "player".
		CloseDialog();
	}

	/// <summary>
	/// Close dialog directly
	/// </summary>
	public override void CloseDialog(){
		// The queue resumes before the optional share event is raised.
		EventAggregator.CallEvent(ESlotEvent.QueueEventResume, null);

		if (toggleSocial.isActiveAndEnabled && toggleSocial.value) {
			EventAggregator.CallEvent( ESlotEvent.SlotEventSocialShare, messageShare );
		}

		base.CloseDialog();
	}

	/// <summary>
	/// Handles the back button press.
	/// </summary>
	public override bool OnBackPress(){
		// The back button does not close it. Collecting, by click or by timer, is the way out.
		return false;
	}

	// Countdown in auto mode, then collect automatically unless collect was already tapped
	IEnumerator Timer()
	{
		while (timer >= 0) {
			if(labelTimer != null) labelTimer.text = string.Format("({0:0})", timer);
			timer--;
			yield return new WaitForSeconds(1f);
		}
		if (collectButton.isEnabled) OnCollectClick();
	}
}
