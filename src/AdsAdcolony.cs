/*
 * Adapts the AdColony SDK to IAdsPlatform and shows interstitial and rewarded videos through
 * AdColony's V4VC calls. The constructor subscribes four SDK events and, outside the editor, sets
 * the player id and configures both zones; the finalizer removes those subscriptions. Show methods
 * set isShowed and clear wasShowed. SDK callbacks then clear isShowed and record whether the ad
 * played, so callers poll StillShow until it is false and then read WasShow. App and zone ids come
 * from Game.current according to the game platform.
 */
using UnityEngine;

public class AdsAdcolony:IAdsPlatform
{
	private bool isShowed=false;
	private bool wasShowed=false;
	private bool isBannerShowed=false;

	private bool wasBannerShowed=false;

	
	/// <summary>
	/// Events are hooked even in the editor; only the custom id and the Configure call are skipped
	/// there.
	/// </summary>
	public AdsAdcolony(){
		if(Game.debug){
			Debug.Log("AdsAdcolony ###  Create ");
		}

		AdColony.OnV4VCResult += OnV4VCResult;
		AdColony.OnVideoFinished += OnVideoFinished;
		AdColony.OnVideoFinishedWithInfo += OnVideoFinishedWithInfo;
		AdColony.OnAdAvailabilityChange += OnAdAvailabilityChange;

		
		if(Application.isEditor)
			return;
		
		AdColony.SetCustomID(Player.current.id.ToString());

		AdColony.Configure("1.0", GetAppID(), new string[] {GetZoneVideo(),GetZoneRewarded()}); 
	}

	/// <summary>
	/// Returns true on every platform.
	/// </summary>
	public bool SupportedByPlatform(){
		if(Game.current.gamePlatform == EGamePlatform.Amazon)
			return true;
		return true;
	}
	
	~AdsAdcolony(){
		AdColony.OnV4VCResult -= OnV4VCResult;
		AdColony.OnVideoFinished -= OnVideoFinished;
		AdColony.OnVideoFinishedWithInfo -= OnVideoFinishedWithInfo;
		AdColony.OnAdAvailabilityChange -= OnAdAvailabilityChange;
	}

		

	/// <summary>
	/// Plays no ad: both flags are cleared, so a caller polling StillShow sees it finished at once
	/// and WasShow reports false.
	/// </summary>
	public void ShowInterstitial(){
		isShowed = false;
		wasShowed = false;

	}

	public void ShowVideoInterstitial(){
		isShowed=true;
		wasShowed=false;

		// In the editor no SDK call is made, and the show ends at once with WasShow false.
		if(Application.isEditor){
			isShowed = false;
			return;
		}

		
		AdColony.Configure("1.0", GetAppID(), new string[] {GetZoneVideo()}); 
		AdColony.ShowV4VC(false,GetZoneVideo());

	}


	public void ShowRewardVideo(){
		isShowed=true;
		wasShowed=false;

		if(Application.isEditor){
			isShowed = false;
			return;
		}

		
		AdColony.Configure("1.0", GetAppID(), new string[] {GetZoneRewarded()}); 
		
		AdColony.ShowV4VC(false,GetZoneRewarded());
	}

	public bool StillShow(){
		return isShowed;
	}
	
	public bool WasShow(){
		return wasShowed;
	}

	/// <summary>
	/// Each of the three completion callbacks clears isShowed and overwrites wasShowed, so
	/// whichever fires last decides what WasShow returns.
	/// </summary>
	void OnVideoFinished(bool ad_shown) {
		if(Game.debug){
			Debug.Log("AdsAdcolony ###  OnVideoFinished  "+ad_shown);
		}
		wasShowed = ad_shown;
		isShowed = false;
	}
	
	void OnVideoFinishedWithInfo(AdColonyAd ad_shown) {
		if(Game.debug){
			Debug.Log("AdsAdcolony ###  OnVideoFinishedWithInfo  "+ad_shown.toString());
		}
		wasShowed = ad_shown.shown;
		isShowed = false;
	}

	void OnV4VCResult(bool success, string name, int amount) {
		if(Game.debug){
			Debug.Log("AdsAdcolony ###  OnV4VCResult  "+success+" "+name+" "+amount);
		}
		wasShowed = success;
		isShowed = false;
		// Only a successful V4VC result raises OnGetVideoReward; the reward name and amount are
		// logged but not passed on.
		if(success)
			EventAggregator.CallEvent(ESlotEvent.OnGetVideoReward,null);
	}

	void OnAdAvailabilityChange(bool available, string zone_id) {
		if(Game.debug){
			Debug.Log("AdsAdcolony ###  OnAdAvailabilityChange  "+available+" "+zone_id);
		}
	}

	/// <summary>
	/// Always false in the editor; otherwise AdColony is asked about the rewarded zone.
	/// </summary>
	public bool HaveRewardVideo(){
		if(Application.isEditor)
			return false;
		return AdColony.IsV4VCAvailable(GetZoneRewarded());
	}
	
	/// <summary>
	/// Configures the rewarded zone again only when no rewarded video is available.
	/// </summary>
	public void LoadRewardedIfNeed(){
		if(!HaveRewardVideo()){
			AdColony.Configure("1.0", GetAppID(), new string[] {GetZoneRewarded()}); 
		}
	}

	/// <summary>
	/// Picks the app id for the current platform, for example Android gives AdColonyAppIdAndroid;
	/// any other platform gets an empty string, as do both zone getters below.
	/// </summary>
	public string GetAppID(){
		switch(Game.current.gamePlatform){
		case EGamePlatform.Amazon:
			return Game.current.AdColonyAppIdAmazon;
		case EGamePlatform.Android:
			return Game.current.AdColonyAppIdAndroid;
		case EGamePlatform.iPhone:
			return Game.current.AdColonyAppIdIOS;
		}

		return string.Empty;
	}

	public string GetZoneVideo(){
		switch(Game.current.gamePlatform){
		case EGamePlatform.Amazon:
			return Game.current.AdColonyZoneInterstitialAmazon;
		case EGamePlatform.Android:
			return Game.current.AdColonyZoneInterstitialAndroid;
		case EGamePlatform.iPhone:
			return Game.current.AdColonyZoneInterstitialIOS;
		}
		
		return string.Empty;
	}

	public string GetZoneRewarded(){
		switch(Game.current.gamePlatform){
		case EGamePlatform.Amazon:
			return Game.current.AdColonyZoneRewardedAmazon;
		case EGamePlatform.Android:
			return Game.current.AdColonyZoneRewardedAndroid;
		case EGamePlatform.iPhone:
			return Game.current.AdColonyZoneRewardedIOS;
		}
		
		return string.Empty;
	}
}
