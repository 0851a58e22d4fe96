/*
 * Adapts the AppLovin SDK to IAdsPlatform. The constructor sets the SDK key, subscribes the
 * listener events and starts loading both a rewarded ad and a regular interstitial. Show calls set
 * isShowed and clear wasShowed. The show event then sets wasShowed, and a close or a load failure
 * clears isShowed.
 */
using UnityEngine;

public class AdsApplovin:IAdsPlatform
{	
	private bool isShowed=false;
	private bool wasShowed=false;

	public AdsApplovin(){
		AppLovin.SetSdkKey("YOUR_APPLOVIN_SDK_KEY");

		AppLovinEventListener.onInterstitialClosed += OnCloseInterstitial;
		AppLovinEventListener.onInterstitialLoadFiled += OnLoadFiledInterstitial;
		AppLovinEventListener.onInterstitialShow  += OnShowInterstitial;
		AppLovinEventListener.onReceiveReward  += OnReceiveReward;
		AppLovin.LoadRewardedInterstitial();
		AppLovin.PreloadInterstitial();
	}

	public bool SupportedByPlatform(){
		if(Game.current.gamePlatform == EGamePlatform.Amazon)
			return true;

		return true;
	}

	public void ShowInterstitial(){
		if(Game.debug){
			Debug.LogWarning("############# Applovin show");
		}
		wasShowed = false;
		isShowed = true;
		AppLovin.ShowInterstitial();
	}
	
	public void OnCloseInterstitial(){
		if(Game.debug){
			Debug.LogWarning("############# Applovin close");
		}
		isShowed = false;

	}
	
	public void OnLoadFiledInterstitial(){
		if(Game.debug){
			Debug.LogWarning("############# Applovin filed");
		}
		isShowed = false;
	}


	public void OnShowInterstitial(){
		if(Game.debug){
			Debug.LogWarning("############# Applovin show");
		}
		wasShowed = true;
	}

	/// <summary>
	/// In the editor the ad looks finished at once, and WasShow below reports true.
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

	/// <summary>
	/// Video interstitials take the same path as regular ones.
	/// </summary>
	public void ShowVideoInterstitial(){
		ShowInterstitial();
	}

	/// <summary>
	/// When no rewarded ad is ready, the flags stay as they were and only a new load starts.
	/// </summary>
	public void ShowRewardVideo(){
		if(AppLovin.IsIncentInterstitialReady()){
			if(Game.debug){
				Debug.LogWarning("############# Applovin show reward video");
			}
			
			wasShowed = false;
			isShowed = true;
			AppLovin.ShowRewardedInterstitial();
		}
		else{
			AppLovin.LoadRewardedInterstitial();
		}
	}

	/// <summary>
	/// After each reward the next rewarded ad is loaded, so HaveRewardVideo can turn true again.
	/// </summary>
	void OnReceiveReward(){
		EventAggregator.CallEvent(ESlotEvent.OnGetVideoReward,null);
		AppLovin.LoadRewardedInterstitial();
	}

	
	public bool HaveRewardVideo(){
		return AppLovin.IsIncentInterstitialReady();
	}
	
	public void LoadRewardedIfNeed(){
		if(!HaveRewardVideo()){
			AppLovin.LoadRewardedInterstitial();
		}
	}

}
