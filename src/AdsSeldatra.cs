/*
 * Reports progress through the same isShowed and wasShowed flags as the other adapters.
 * ShowInterstitial sets isShowed and posts the request, and the reply either opens the dialog or
 * ends the show. After that the dialog's static events drive the flags: its show event sets
 * wasShowed, and a close or a load failure clears isShowed.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// House banner adapter: asks the game server for a banner and shows it in
/// SeldatraInterstitialDialog. It offers no video.
/// </summary>
public class AdsSeldatra:IAdsPlatform
{	
	private bool isShowed=false;
	private bool wasShowed=false;
	
	public AdsSeldatra(){
		SeldatraInterstitialDialog.onInterstitialClosed += OnCloseInterstitial;
		SeldatraInterstitialDialog.onInterstitialLoadFiled += OnLoadFiledInterstitial;
		SeldatraInterstitialDialog.onInterstitialShow  += OnShowInterstitial;
	}

	public bool SupportedByPlatform(){
		if(Game.current.gamePlatform == EGamePlatform.Amazon)
			return true;
		
		return true;
	}

	public void ShowInterstitial(){
		if(Game.debug){
			Debug.LogWarning("############# AdsSeldatra show");
		}
		wasShowed = false;
		isShowed = true;

		Dictionary<string,object> p = new Dictionary<string, object>();
		p.Add("os",Player.GetOS());

		GameServer.current.Request("ad/get_banner","POST",p,OnGetInterstitialData);
	}

	/// <summary>
	/// Opens the dialog only when the request succeeded and the result has an "ad" field. A failed
	/// request, a missing field or any exception while reading it falls through and clears both
	/// flags, so the show ends unseen.
	/// </summary>
	private void OnGetInterstitialData(RequestData req){

		if(req.isSuccess){
			try{
			if(req.Result.fields.ContainsKey("ad")){
			JSON ad = req.Result.ToJSON("ad");

			string banner = ad.ToString("banner_url");
			string url = ad.ToString("url");

			Dictionary<string, object> p = new Dictionary<string, object>();
			p.Add("banner_url",banner);
			p.Add("url",url);

			// Returning here leaves isShowed true until the dialog raises its close or failure
			// event.
			DialogManager.ShowDialog(EDialogType.SeldatraInterstitialDialog,p);
			return;
			}
			}catch{}
		}

		wasShowed = false;
		isShowed = false;
	}

	public void OnCloseInterstitial(){
		if(Game.debug){
			Debug.LogWarning("############# Seldatra close");
		}
		isShowed = false;
		
	}
	
	public void OnLoadFiledInterstitial(){
		if(Game.debug){
			Debug.LogWarning("############# Seldatra filed");
		}
		isShowed = false;
	}
	
	
	public void OnShowInterstitial(){
		if(Game.debug){
			Debug.LogWarning("############# Seldatra show");
		}
		wasShowed = true;
	}
	
	public bool StillShow(){
		return isShowed;
	}
	
	public bool WasShow(){
		return wasShowed;
	}
	
	public void ShowVideoInterstitial(){
	}
	
	public void ShowRewardVideo(){
	}
	
	public bool HaveRewardVideo(){
		return false;
	}
	
	public void LoadRewardedIfNeed(){
	}

}
