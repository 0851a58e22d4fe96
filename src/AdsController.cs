using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Chooses and shows ads on the ad platforms that the server's settings list for each ad type:
/// on ShowAds, after launch, on returning to the lobby and before exit.
/// </summary>
public class AdsController : MonoBehaviour
{
	public static AdsController current;

	bool launched;

	void Awake()
	{
		current = this;
		EventAggregator.AddListener(ESlotEvent.ShowAds, OnShowAds);
		EventAggregator.AddListener(ESlotEvent.DialogShow, OnDialogShow);
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.ShowAds, OnShowAds);
		EventAggregator.RemoveListener(ESlotEvent.DialogShow, OnDialogShow);
	}

	/// <summary>
	/// Called once GameSettings holds the platforms; creates the kept object on first use.
	/// </summary>
	public static void Init()
	{
		if (current == null)
		{
			GameObject g = new GameObject("AdsController");
			g.AddComponent<AdsController>();
			DontDestroyOnLoad(g);
		}
		current.LoadRewardedIfNeed();
	}

	// Kinds are the EAdsType names; anything else is nothing.
	public static EAdsType ParseAdsType(string kind)
	{
		EAdsType type;
		return Enum.TryParse(kind, out type) ? type : EAdsType.nothing;
	}

	void OnLevelWasLoaded(int level)
	{
		if (SceneManager.GetActiveScene().name != "lobby")
			return;
		GameSettings s = Game.current.gameSettings;
		ShowAd(launched ? s.ad_type_in_lobby : s.ad_type_after_launch);
		launched = true;
	}

	void OnDialogShow(EventMessage mes)
	{
		// InGameDialog pop-ups send DialogShow with no message.
		if (mes is MessageDialog && ((MessageDialog)mes).dialog is ConfirmExitGameDialog)
			ShowAd(Game.current.gameSettings.ad_type_before_exit);
	}

	void OnShowAds(EventMessage mes)
	{
		ShowAd(((MessageShowAds)mes).AdsType);
	}

	public void ShowAd(EAdsType type)
	{
		if (type != EAdsType.nothing)
			StartCoroutine(Show(type));
	}

	/// <summary>
	/// Platforms are tried in the listed order; an interstitial that ends unseen passes to the next.
	/// </summary>
	IEnumerator Show(EAdsType type)
	{
		foreach (KeyValuePair<string, IAdsPlatform> p in Platforms(type))
		{
			IAdsPlatform ads = p.Value;
			if (type == EAdsType.rewardvideo_interstitial)
			{
				if (!ads.HaveRewardVideo())
					continue;
				ads.ShowRewardVideo();
			}
			else
			{
				if (type == EAdsType.video_interstitial)
					ads.ShowVideoInterstitial();
				else
					ads.ShowInterstitial();
				while (ads.StillShow())
					yield return null;
				if (!ads.WasShow())
					continue;
			}
			Game.current.googleAnalytics.LogEvent("Google Analytics", "Ads", type + " " + p.Key, 0L);
			yield break;
		}
	}

	List<KeyValuePair<string, IAdsPlatform>> Platforms(EAdsType type)
	{
		GameSettings s = Game.current.gameSettings;
		List<KeyValuePair<string, IAdsPlatform>> list = new List<KeyValuePair<string, IAdsPlatform>>();
		string[] names;
		if (s.ad_types_platforms.TryGetValue(type, out names))
			foreach (string name in names)
			{
				IAdsPlatform ads;
				if (s.ad_platforms.TryGetValue(name, out ads) && ads.SupportedByPlatform())
					list.Add(new KeyValuePair<string, IAdsPlatform>(name, ads));
			}
		return list;
	}

	public void LoadRewardedIfNeed()
	{
		foreach (KeyValuePair<string, IAdsPlatform> p in Platforms(EAdsType.rewardvideo_interstitial))
			p.Value.LoadRewardedIfNeed();
	}

	public bool VideoRewardAvailable()
	{
		return Platforms(EAdsType.rewardvideo_interstitial).Exists(p => p.Value.HaveRewardVideo());
	}
}
