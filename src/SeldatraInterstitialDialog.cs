using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The house interstitial ad: the banner from ad/get_banner; a tap on it opens its url.
/// </summary>
public class SeldatraInterstitialDialog : DialogBase
{
	public static Action onInterstitialClosed;
	public static Action onInterstitialLoadFiled;
	public static Action onInterstitialShow;

	public UITexture banner;

	string bannerUrl;
	string url;

	public override EDialogType GetDialogType()
	{
		return EDialogType.SeldatraInterstitialDialog;
	}

	public override void Init(Dictionary<string, object> parameters)
	{
		bannerUrl = (string)parameters["banner_url"];
		url = (string)parameters["url"];
	}

	/// <summary>
	/// Appears only once the banner has loaded; a banner that fails to load closes the ad unseen.
	/// </summary>
	public override void ShowDialog()
	{
		scaleObject.transform.localScale = Vector2.zero;
		StartCoroutine(LoadBanner());
	}

	IEnumerator LoadBanner()
	{
		WWW www = new WWW(bannerUrl);
		yield return www;
		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.LogWarning(www.error);
			if (onInterstitialLoadFiled != null)
				onInterstitialLoadFiled();
			HideDialog();
		}
		else
		{
			banner.mainTexture = www.texture;
			base.ShowDialog();
			if (onInterstitialShow != null)
				onInterstitialShow();
		}
		www.Dispose();
	}

	public void OnBannerClick()
	{
		Application.OpenURL(url);
		HideDialog();
	}

	public void OnCloseClick()
	{
		HideDialog();
	}

	public override bool OnBackPress()
	{
		HideDialog();
		return false;
	}

	// Closing by any path, a scene change included, ends the ad.
	void OnDisable()
	{
		if (onInterstitialClosed != null)
			onInterstitialClosed();
	}
}
