using System;
using UnityEngine;

/// <summary>
/// Chooses and shows ads on the ad platforms.
/// </summary>
public class AdsController : MonoBehaviour
{
	public static AdsController current;

	void Awake()
	{
		current = this;
	}

	public static void Init()
	{
	}

	// Kinds are the EAdsType names; anything else is nothing.
	public static EAdsType ParseAdsType(string kind)
	{
		EAdsType type;
		return Enum.TryParse(kind, out type) ? type : EAdsType.nothing;
	}

	public void LoadRewardedIfNeed()
	{
	}

	public bool VideoRewardAvailable()
	{
		return false;
	}
}
