/*
 * Shows a wheel prize and collects it from the server. InitContent sets the icons and text, and
 * the dialog appears only through CastomShowDialog, because the ShowDialog override does nothing.
 */
using UnityEngine;

public class WheelResultDialog : DialogBase {
	public UILabel countText;
	public UI2DSprite iconCoins;
	public UI2DSprite iconGems;
	public UI2DSprite iconBonus;
	public UI2DSprite iconScatter;
	public UI2DSprite iconWild;
	public UIButton buttonCollect;

	public override EDialogType GetDialogType () {
		return EDialogType.WheelResultDialog;
	}
	
	public void InitContent(WheelPrize prize) {
		// All icons are hidden first so only the prize's icons remain; extra_package shows bonus,
		// wild and scatter together.
		iconCoins.gameObject.SetActive(false);
		iconGems.gameObject.SetActive(false);
		iconBonus.gameObject.SetActive(false);
		iconScatter.gameObject.SetActive(false);
		iconWild.gameObject.SetActive(false);
		
		countText.text = prize.count.ToString();
		
		switch(prize.prizeType) {
			case ECurrencyType.coin: iconCoins.gameObject.SetActive(true); break;
			case ECurrencyType.gem: iconGems.gameObject.SetActive(true); break;
			case ECurrencyType.bonus: iconBonus.gameObject.SetActive(true); break;
			case ECurrencyType.wild: iconWild.gameObject.SetActive(true); break;
			case ECurrencyType.scatter: iconScatter.gameObject.SetActive(true); break;
			case ECurrencyType.extra_package:
				iconBonus.gameObject.SetActive(true);
				iconWild.gameObject.SetActive(true);
				iconScatter.gameObject.SetActive(true);
				break;
			case ECurrencyType.extra_percents:
				// Percent prizes replace the number with centred text: a count of 15 becomes the
				// localised discount text followed by " 15%".
				countText.pivot = UIWidget.Pivot.Center;
				countText.text = Localization.Get("TEXT_WHEEL_DISCOUNT") + " " + prize.count + "%";
				break;
		}
	}
	
	public void OnCollectClick() {
		if(buttonCollect != null) {
			// Disabling the button keeps a second tap from sending another collect request.
			buttonCollect.isEnabled = false;
		}
		
		GameServer.current.Request("bonus/daily_collect", "POST", OnCollectBonus);
	}
	
	/// <summary>
	/// On success, updates the player if the reply includes one, then broadcasts fresh bonus info
	/// and a collect event. The dialog hides whether or not the request succeeded.
	/// </summary>
	private void OnCollectBonus(RequestData req) {
		if(req.isSuccess) {
			if(req.Result.fields.ContainsKey("player")) {
				Player.UpdatePlayer(req.Result.ToJSON("player"));
			}
			
			MessageBonusInfo mbi = new MessageBonusInfo(req.Result);
			EventAggregator.CallEvent(ESlotEvent.SlotEventOnGetBonusInfo, mbi);
			EventAggregator.CallEvent(ESlotEvent.SlotEventDailyBonusCollect, null);
		}
		
		HideDialog();
	}
	
	public void CastomShowDialog() {
		base.ShowDialog();
	}
	
	public override void ShowDialog ()
	{
	}

	public override bool OnBackPress () {
		HideDialog();
		return false;
	}
}
