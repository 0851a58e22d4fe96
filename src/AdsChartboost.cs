/*
 * Adapts the Chartboost SDK to IAdsPlatform, using the default location for both interstitials and
 * rewarded videos. The constructor creates the SDK, subscribes its events and caches one ad of
 * each kind. ShowInterstitial sets isShowed, and the display event sets wasShowed. A close, click,
 * dismiss or load failure clears isShowed, and a close also caches the next interstitial. A
 * completed rewarded video raises OnGetVideoReward and caches another.
 */
using UnityEngine;

public class AdsChartboost:IAdsPlatform
{	

	
		private bool isShowed=false;
		private bool wasShowed=false;
	
		private bool isBannerShowed=false;
	
		private bool wasBannerShowed=false;

	
	public AdsChartboost(){
		ChartboostSDK.Chartboost.Create();
		ChartboostSDK.Chartboost.didCloseInterstitial += DidCloseInterstitial;
		// Click and dismiss are routed to the close handler too, so any of the three ends the show
		// and starts caching a new interstitial.
		ChartboostSDK.Chartboost.didClickInterstitial += DidCloseInterstitial;
		ChartboostSDK.Chartboost.didDismissInterstitial += DidCloseInterstitial;
		ChartboostSDK.Chartboost.didFailToLoadInterstitial += DidFiledToLoadInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial  += OnShowInterstitial;
		ChartboostSDK.Chartboost.didCacheInterstitial += OnCacheInterstitial;
		ChartboostSDK.Chartboost.didCompleteRewardedVideo += OnCompliteRewardVideo;
		ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
		
	}

	public bool SupportedByPlatform(){
		if(Game.current.gamePlatform == EGamePlatform.Amazon)
			return true;
		
		return true;
	}


	public void ShowInterstitial(){
		wasShowed = false;
		isShowed = true;
		if(Game.debug){
			Debug.LogWarning("############# Chartboost show");
		}
		// Shows only a cached ad; otherwise both flags are cleared at once, so callers see it as
		// finished and not seen, and a new ad is cached for the next request.
		if(ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default)){
			ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
		}
		else{
			wasShowed = false;
			isShowed = false;
			ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
		}

	}
	
	private void DidCloseInterstitial(ChartboostSDK.CBLocation location) {
		if(Game.debug){
			Debug.LogWarning("############# Chartboost close");
		}
		isShowed = false;
		ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
	}

	private void DidFiledToCacheInterstitial(ChartboostSDK.CBLocation loc, ChartboostSDK.CBImpressionError error) {
		if(Game.debug){
			Debug.LogWarning("############# Chartboost filed CacheInterstitial");
		}
		isShowed = false;
	}


	private void DidFiledToLoadInterstitial(ChartboostSDK.CBLocation loc, ChartboostSDK.CBImpressionError error) {
		if(Game.debug){
			Debug.LogWarning("############# Chartboost filed");
		}
		isShowed = false;
	}
	

	public void OnShowInterstitial(ChartboostSDK.CBLocation loc){
		if(Game.debug){
			Debug.LogWarning("############# Chartboost OnShowInterstitial");
		}
		wasShowed = true;
	}

	/// <summary>
	/// Caching is only logged; availability is checked again in ShowInterstitial through
	/// hasInterstitial.
	/// </summary>
	public void OnCacheInterstitial(ChartboostSDK.CBLocation loc){
		if(Game.debug){
			Debug.LogWarning("############# OnCacheInterstitial");
		}
	}

	
	/// <summary>
	/// In the editor the ad looks finished at once and WasShow reports true, whatever the SDK
	/// state.
	/// </summary>
	public bool StillShow(){
		if(Application.isEditor)
			return false;
		return isShowed;
	}
	
	public bool WasShow(){
		if(Application.isEditor)
			return true;
		return wasShowed;
	}

	public void ShowVideoInterstitial(){
		ShowInterstitial();
	}


	/// <summary>
	/// Shows the rewarded video directly; isShowed and wasShowed are left untouched, so the outcome
	/// reaches callers only through OnCompliteRewardVideo.
	/// </summary>
	public void ShowRewardVideo(){
			ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
	}

	public bool HaveRewardVideo(){
		return ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default);
	}

	/// <summary>
	/// The reward amount is only logged; listeners get the event with no payload, and a new
	/// rewarded video is cached at once.
	/// </summary>
	private void OnCompliteRewardVideo(ChartboostSDK.CBLocation location, int reward){
		if(Game.debug){
			Debug.LogWarning("############# Chartboost OnCompliteRewardVideo location = "+location+"   reward = "+reward);
		}
		EventAggregator.CallEvent(ESlotEvent.OnGetVideoReward,null);
		ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);


	}

	/// <summary>
	/// Caches a rewarded video only when none is ready, so repeated calls while one is ready start
	/// no extra loads.
	/// </summary>
	public void LoadRewardedIfNeed(){
		if(!HaveRewardVideo()){
			ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
		}
	}



}
