/*
 * Keeps the sound, music and language choices in static fields saved to PlayerPrefs, plus
 * per-instance ad settings read from a JSON object. Init must run first to load the saved values,
 * falling back to on, on and "English". Each setter stores the value, tries to save it, and for
 * sound and music raises an on or off event through EventAggregator. ParseSettings reads ad
 * display types, the reward video count, a map from ad type to platform names and a name-keyed map
 * of platform objects, then calls AdsController.Init, and reads update_url last.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSettings
{
    /// <summary>
    /// Stays true until Init loads the saved value.
    /// </summary>
    public static bool m_soundEnable = true;

	public bool ad_show_after_launch;
	public bool ad_show_in_lobby;
	public bool ad_show_before_exit;

	public EAdsType ad_type_after_launch;
	public EAdsType ad_type_in_lobby;
	public EAdsType ad_type_before_exit;

	public int ad_rewardvideo_left;

	/// <summary>
	/// Keyed by platform name and filled by ParsePlatforms, with at most one instance per name.
	/// </summary>
	public Dictionary<string, IAdsPlatform> ad_platforms = new Dictionary<string, IAdsPlatform>(); 


	/// <summary>
	/// Holds each ad type's platform names in JSON order; Dictionary.Add throws on a repeated key,
	/// so ParseSettings can run only once per instance.
	/// </summary>
	public Dictionary<EAdsType, string[]> ad_types_platforms = new Dictionary<EAdsType, string[]>();


	public string update_url = string.Empty;


    public static bool SoundEnable
    {
        get
        {
            return GameSettings.m_soundEnable;
        }
        set
        {
            GameSettings.m_soundEnable = value;
            // A failed save is swallowed, so the field is still set and the event still fires.
            try
            {
                PlayerPrefs.SetInt("SOUND", value ? 1 : 0);
                PlayerPrefs.Save();
            }
            catch
            {
            }
            // The event fires on every assignment, even when the value has not changed.
            if (value)
            {
                EventAggregator.CallEvent(ESlotEvent.SlotEventSettingsSoundOn, null);
            }
            else
            {
                EventAggregator.CallEvent(ESlotEvent.SlotEventSettingsSoundOff, null);
            }
        }
    }

    public static bool m_musicEnable = true;
    public static bool MusicEnable
    {
        get
        {
            return GameSettings.m_musicEnable;
        }
        set
        {
            GameSettings.m_musicEnable = value;
            try
            {
                PlayerPrefs.SetInt("MUSIC", value ? 1 : 0);
                PlayerPrefs.Save();
            }
            catch
            {
            }
            if (value)
            {
                EventAggregator.CallEvent(ESlotEvent.SlotEventSettingsMusicOn, null);
            }
            else
            {
                EventAggregator.CallEvent(ESlotEvent.SlotEventSettingsMusicOff, null);
            }
        }
    }

    public static string m_language = "English";
    /// <summary>
    /// Gets or sets the game language.
    /// </summary>
    /// <value>The game language.</value>
    public static string GameLanguage
    {
        get
        {
            return GameSettings.m_language;
        }
        set
        {
            // Unlike sound and music, a language change raises no event.
            GameSettings.m_language = value;
            try
            {
                PlayerPrefs.SetString("GAMELANGUAGE", value);
                PlayerPrefs.Save();
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Inits the settings parameters loading from PlayerPrefs.
    /// </summary>
    public static void Init()
    {
        // Values are stored as 1 or 0, and anything other than 1 reads as off, while a missing key
        // reads as on.
        GameSettings.m_soundEnable = (PlayerPrefs.GetInt("SOUND", 1) == 1);
        GameSettings.m_musicEnable = (PlayerPrefs.GetInt("MUSIC", 1) == 1);
        GameSettings.m_language = PlayerPrefs.GetString("GAMELANGUAGE", "English");
    }

	public void ParseSettings(JSON json)
	{
		// The ad types come from string fields passed to AdsController.ParseAdsType; the bool
		// ad_show_ fields are not set here.
		ad_type_after_launch = AdsController.ParseAdsType(json.ToString("ad_show_after_launch"));
		ad_type_in_lobby = AdsController.ParseAdsType(json.ToString("ad_show_in_lobby"));
		ad_type_before_exit = AdsController.ParseAdsType(json.ToString("ad_show_before_exit"));

		ad_rewardvideo_left = json.ToInt ("ad_rewardvideo_left");
		if (Game.debug)
			Debug.LogWarning (">>>>>>>>>>>>>>>>>>>>>>>>  ad_rewardvideo_left = " + ad_rewardvideo_left);


		// Each platform list is optional; when present, its names create platform objects and are
		// also recorded under the ad type.
		if (json.fields.ContainsKey ("ad_banner_platforms"))
		{
			ParsePlatforms(json.ToArray<string>("ad_banner_platforms"));
			ad_types_platforms.Add (EAdsType.banner, json.ToArray<string>("ad_banner_platforms"));
		}

		if (json.fields.ContainsKey ("ad_static_platforms"))
		{
			ParsePlatforms(json.ToArray<string>("ad_static_platforms"));
			ad_types_platforms.Add (EAdsType.static_interstitial, json.ToArray<string>("ad_static_platforms"));
		}

		if (json.fields.ContainsKey ("ad_video_platforms"))
		{
			ParsePlatforms(json.ToArray<string>("ad_video_platforms"));
			ad_types_platforms.Add (EAdsType.video_interstitial, json.ToArray<string>("ad_video_platforms"));
		}

		if (json.fields.ContainsKey ("ad_rewardvideo_platforms"))
		{
			ParsePlatforms(json.ToArray<string>("ad_rewardvideo_platforms"));
			ad_types_platforms.Add (EAdsType.rewardvideo_interstitial, json.ToArray<string>("ad_rewardvideo_platforms"));
		}

		// Runs only after both ad maps are filled by this call.
		AdsController.Init ();

		update_url = json.ToString ("update_url");
	}

	private void ParsePlatforms(string[] strs)
	{
		// In the editor no platform objects are created, but ad_types_platforms still receives the
		// names.
		if (Application.isEditor)
			return;

		for (int i = 0; i < strs.Length; i++) 
		{
			// Unknown names are ignored, and a name repeated across lists keeps its first
			// instance; "applovin" in both the banner and video lists yields one AdsApplovin.
			switch (strs[i]) 
			{
			case "seldatra":
				if (!ad_platforms.ContainsKey (strs [i]))
					ad_platforms.Add (strs [i], new AdsSeldatra ());
				break;
			case "applovin":
				if (!ad_platforms.ContainsKey (strs [i]))
					ad_platforms.Add (strs [i], new AdsApplovin ());
				break;
			case "chartboost":
				if (!ad_platforms.ContainsKey (strs [i]))
					ad_platforms.Add (strs [i], new AdsChartboost ());
				break;
            case "adcolony":
				if (!ad_platforms.ContainsKey (strs [i]))
                    ad_platforms.Add (strs [i], new AdsAdcolony ());
				break;
			default:
				break;
			}
		}
	}
}
