/*
 * Keeps three on/off audio preferences in PlayerPrefs as 1 or 0, which read as enabled when no key
 * exists yet. Each setter saves at once.
 */
using UnityEngine;

public class Settings
{	
	public static bool VoicesEnable
	{
		get{
			return PlayerPrefs.GetInt ("VOICES_ENABLE", 1) == 1;
		}
		set{
			PlayerPrefs.SetInt ("VOICES_ENABLE", value ? 1 : 0);
			PlayerPrefs.Save ();
		}
	}

	public static bool FXEnable
	{
		get{
			return PlayerPrefs.GetInt ("FX_ENABLE", 1) == 1;
		}
		set{
			PlayerPrefs.SetInt ("FX_ENABLE", value ? 1 : 0);
			PlayerPrefs.Save ();
		}
	}

	public static bool MusicEnable
	{
		get{
			return PlayerPrefs.GetInt ("MUSIC_ENABLE", 1) == 1;
		}
		set{
			PlayerPrefs.SetInt ("MUSIC_ENABLE", value ? 1 : 0);
			PlayerPrefs.Save ();
		}
	}
}
