/*
 * Runs a slide-out panel for buying one of three multiplier boosts with premium currency, and
 * keeps its open button in step with the player's active boost. Start requests the boost list from
 * the server, and OnGetBoostList writes prices and multipliers to the labels, fills the boosts map
 * and marks the panel ready. A buy button compares the price with Player.current.money2 and either
 * opens the gem shop or hides the panel and posts the purchase, blocking further buys until the
 * reply arrives. While a boost is active, SetMode closes the panel, disables the open button and
 * starts the boost idle animation, and Player.OnBoostChanged switches this mode. Show and Hide run
 * as tweens, with inProcess blocking clicks until a tween finishes.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoostPanelController : MonoBehaviour {
	public static BoostPanelController current;
	
	public GameObject panel;
	public GameObject content;
	private bool isVisible, inProcess;
	public UIButton openButton;
	public GameObject closeButton;
	private GamePanelGroup group;

	public List<UILabel> costTexts;
	public List<UILabel> valueTexts;
	
	/// <summary>
	/// Maps boost ids 1 to 3 to their price in money2, filled by OnGetBoostList.
	/// </summary>
	public Dictionary<int, int> boosts = new Dictionary<int, int>();
	
	private Vector2 visiblePosition = new Vector2(-6, 6);
	private Vector2 hidePosition = new Vector2(-310, 6);

	private bool canCloseByButton = true;
	/// <summary>
	/// True once the list has loaded and no purchase is pending; OnBuyClick does nothing while it
	/// is false.
	/// </summary>
	private bool isInited;
	/// <summary>
	/// True while Player.current.active_boost is above zero; it stops OnUnlockButtons from enabling
	/// the open button.
	/// </summary>
	private bool boostMode;
	public BoostAnimControl boostControl;
	public AudioClip panelSound;

	//===========================================================================================
	void Awake () {
		current = this;
		closeButton.SetActive(false);
		
		content.SetActive(false);
		
		EventAggregator.AddListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.AddListener(ESlotEvent.SlotEventSkipWinAnimation, ForceHide);

		Player.OnBoostChanged += OnBoostStateChanged;
		
		// Takes the mode from the player's state at load, so a boost that is already running locks
		// the button before any event arrives.
		boostMode = Player.current.active_boost > 0;
		SetMode(Player.current.active_boost);
		
	}
	
	//===========================================================================================
	void OnDestroy() {
		EventAggregator.RemoveListener(ESlotEvent.SlotEventLockButtons, OnLockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventUnlockButtons, OnUnlockButtons);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSkipWinAnimation, ForceHide);

		Player.OnBoostChanged -= OnBoostStateChanged;
	}
	
	//===========================================================================================
	void ForceHide(EventMessage mes) {
		if(isVisible) {
			Hide(false);
		}
	}
	
	//===========================================================================================
	void OnBoostStateChanged(int old_boost, int new_boost) {
		// boostMode always follows the new value, but SetMode runs only on a real change, so a
		// call with equal values just refreshes the flag.
		boostMode = new_boost > 0;
		if(old_boost != new_boost) {
			SetMode(new_boost);
		}
	}
	
	//-----------------------------------------------------------
	private void SetMode(int new_boost) {
		if(boostMode) {
			// An open panel is closed with the normal tween before the button is locked.
			if(isVisible) {
				Hide(false);
			}
			OnLockButtons(null);
			
			boostControl.AnimateIdleStart(new_boost);
		} else {
			// The unlock handler goes through here because boostMode is already false at this
			// point.
			OnUnlockButtons(null);
		}
	}
	
	//===========================================================================================
	void Start () {
		group = GetComponentInParent<GamePanelGroup>();
		group.panels.Add(panel);
		
		SetMode(Player.current.active_boost);
		
		// The reply arrives in OnGetBoostList; until then isInited is false and buy clicks are
		// ignored.
		GameServer.current.Request("boost/list", "POST", OnGetBoostList);
		
		hidePosition = panel.transform.localPosition;
		visiblePosition = hidePosition + new Vector2(304, 0);
	}
	
	//---------------------------------------------------------------------------
	void OnGetBoostList(RequestData req) {
		// The dictionary is replaced before the success check, so a failed request leaves it empty
		// and isInited unset, and OnBuyClick buys nothing.
		boosts = new Dictionary<int, int>();
		if(!req.isSuccess) return;
		JSON data = req.Result.ToJSON("boosts_list");
		
		// Reads ids 1 to 3 from boosts_list, keyed by their string form; label index is id minus
		// one, so costTexts and valueTexts need three entries each. A boost with value 2 is shown
		// as x2.
		for(int i = 1; i <= 3; i++) {
			JSON boost = data.ToJSON(i.ToString());
			costTexts[i - 1].text = boost.ToInt("price_money2").ToString();
			valueTexts[i - 1].text = "x" + boost.ToInt("value").ToString();
			boosts.Add(i, boost.ToInt("price_money2"));
		}
		
		// Old and new values are equal here, so this only refreshes boostMode and does not rerun
		// SetMode.
		OnBoostStateChanged(Player.current.active_boost, Player.current.active_boost);
		isInited = true;
	}
	
	//---------------------------------------------------------------------------
	void OnLockButtons(EventMessage mes) {
		openButton.isEnabled = false;
	}
	
	//---------------------------------------------------------------------------
	void OnUnlockButtons(EventMessage mes) {
		// Global unlock events leave the button disabled while a boost is active.
		if(!boostMode)
			openButton.isEnabled = true;
	}
	
	//===========================================================================================
	public void OnOpenButtonClick() {
		
		if(inProcess) return;

		if(isVisible) {
			Hide();
			GameSound.PlayFX(panelSound);
		} else {
			Show();
		}
		inProcess = true;
	}
	
	//===========================================================================================
	void Show() {
		GameSound.PlayFX(panelSound);
		content.SetActive(true);
		closeButton.SetActive(true);

		TweenPosition tp = TweenPosition.Begin(panel, 0.3f, visiblePosition);
		tp.onFinishAction = OnFinishVisibleProcess;
		tp.method = UITweener.Method.EaseOut;
		isVisible = true;
		
		group.Show(panel);
	}
	
	//===========================================================================================
	void Hide(bool force = false) {
		if(!canCloseByButton) return;
		
		closeButton.SetActive(false);
		
		TweenPosition tp = TweenPosition.Begin(panel, force ? 0.1f : 0.3f, hidePosition);
		tp.onFinishAction = OnFinishVisibleProcess;
		if(force) tp.onFinishAction = null;
		tp.method = UITweener.Method.EaseIn;
		
		isVisible = false;
	}
	
	//===========================================================================================
	void DeepHide() {
		if(!canCloseByButton) return;
		
		closeButton.SetActive(false);
		TweenPosition tp = TweenPosition.Begin(panel, 0.1f, hidePosition + new Vector2(-120, 0));
		tp.onFinishAction = null; 
		tp.method = UITweener.Method.EaseIn;
		
		isVisible = false;
	}
	
	//---------------------------------------------------------------------------
	public void OnBuy1Click() {
		OnBuyClick(1);
	}
	//---------------------------------------------------------------------------
	public void OnBuy2Click() {
		OnBuyClick(2);
		
	}
	//---------------------------------------------------------------------------
	public void OnBuy3Click() {
		OnBuyClick(3);
	}
	
	//----------------------------------------------------------------------------
	void OnBuyClick(int id) {
		// Ignored until the list is loaded or while a purchase is pending; ids 1 to 3 match the
		// keys added by OnGetBoostList.
		if(!isInited) return;
		int cost= boosts[id];
		// If there are not enough gems, the shop dialog opens and no request is sent.
		if(cost >  Player.current.money2) {
			PriceManager.OpenShopDialog(EBuyDialogType.gems);
			return;
		}
		
		// The price is logged as the event value before the purchase request is made.
		Game.current.googleAnalytics.LogEvent("Google Analytics", "Use Gems", "Buy Boost", cost);
		
		Hide();
		
		Dictionary<string, object> parmas = new Dictionary<string, object>();
		parmas.Add("boost", id);
		// Cleared before the request so repeated clicks cannot send a second purchase; OnBuyBoost
		// sets it back.
		isInited = false;
		GameServer.current.Request("boost/buy", "POST", parmas, OnBuyBoost);
		
	}
	
	//---------------------------------------------------------------------------------
	public void OnBuyBoost(RequestData req) {
		// The player is updated only from a successful reply that carries a player object, and the
		// buy flag is reset whatever the outcome.
		if(req.isSuccess && req.Result.fields.ContainsKey("player")) {
			Player.UpdatePlayer(req.Result.ToJSON("player"));
		}
		isInited = true;
	}
	
	//===========================================================================================
	void OnFinishVisibleProcess() {
		// Releases the click gate; a finished hide also notifies the group and deactivates
		// content.
		inProcess = false;
		if(!isVisible) {
			group.Hide(panel);
			content.SetActive(false);
		}
	}
	
}
