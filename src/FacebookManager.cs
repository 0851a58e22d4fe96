using UnityEngine;

/// <summary>
/// The Facebook session of the player.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public static FacebookManager current;

	public string fb_player_name = string.Empty;

	void Awake()
	{
		current = this;
	}
}
