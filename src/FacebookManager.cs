using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

/// <summary>
/// The Facebook session of the player: log in (the game server then logs the player in under the
/// Facebook account), log out, share, and the friends' rows shown in the lobby.
/// </summary>
public class FacebookManager : MonoBehaviour
{
	public static FacebookManager current;

	public string fb_player_name = string.Empty;

	public GameObject friendsPanel;
	public FacebookFriendItem friendItem;

	public List<FacebookUser> friends = new List<FacebookUser>();

	void Awake()
	{
		current = this;
		// The object outlives scene loads. This keeps its listeners and friends' rows, and lets
		// OnLevelWasLoaded run.
		DontDestroyOnLoad(gameObject);
		// The row is a template: copies are activated and the original stays hidden.
		friendItem.gameObject.SetActive(false);
		friendsPanel.SetActive(false);
		EventAggregator.AddListener(ESlotEvent.SlotEventSocialShare, OnShare);
		EventAggregator.AddListener(ESlotEvent.SlotEventSocialLogout, OnLogout);
		FB.Init(OnInit);
	}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSocialShare, OnShare);
		EventAggregator.RemoveListener(ESlotEvent.SlotEventSocialLogout, OnLogout);
	}

	void OnInit()
	{
		FB.ActivateApp();
		EventAggregator.CallEvent(ESlotEvent.SlotEventFBInited, null);
	}

	void OnLevelWasLoaded(int level)
	{
		// The panel shows only in the lobby, and only while logged in.
		friendsPanel.SetActive(FB.IsLoggedIn && SceneManager.GetActiveScene().name == "lobby");
	}

	/// <summary>
	/// The Facebook button.
	/// </summary>
	public void Login()
	{
		FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, OnLogin);
	}

	void OnLogin(ILoginResult result)
	{
		// An error, a cancel or a missing session all report the same failure.
		if (!string.IsNullOrEmpty(result.Error) || result.Cancelled || !FB.IsLoggedIn)
		{
			EventAggregator.CallEvent(ESlotEvent.SlotEventFBLoginFiled, null);
			return;
		}
		FB.API("me?fields=id,name", HttpMethod.GET, OnProfile);
	}

	void OnProfile(IGraphResult result)
	{
		if (!string.IsNullOrEmpty(result.Error))
			return;
		// The name is read before the server call because it is sent with it.
		fb_player_name = new JSON(result.RawResult).ToString("name");

		// The device's own key, saved at the first login only, comes back on logout.
		if (!PlayerPrefs.HasKey("OLD_AUTH_KEY"))
			PlayerPrefs.SetString("OLD_AUTH_KEY", PlayerPrefs.GetString("AUTH_KEY"));
		Dictionary<string, object> p = new Dictionary<string, object>();
		p.Add("fb_id", AccessToken.CurrentAccessToken.UserId);
		p.Add("fb_token", AccessToken.CurrentAccessToken.TokenString);
		p.Add("fb_name", fb_player_name);
		GameServer.current.Request("users/fb_login", "POST", p, OnServerLogin);
	}

	void OnServerLogin(RequestData req)
	{
		// Player handles the server's reply, then OnPlayerLogin runs.
		Player.current.OnFBLogin(req, OnPlayerLogin);
	}

	void OnPlayerLogin()
	{
		Game.current.googleAnalytics.LogEvent("Google Analytics", "Facebook", "Login", 0L);
		GameServer.current.Request("users/fb_friends", OnFriends);
	}

	void OnFriends(RequestData req)
	{
		// Old rows go first, so a repeated fetch does not list a friend twice.
		ClearFriends();
		foreach (JSON json in req.Result.ToArray<JSON>("friends"))
		{
			FacebookUser user = new FacebookUser(json, FacebookUser.EFBSource.server);
			friends.Add(user);
			GameObject row = Instantiate(friendItem.gameObject);
			row.transform.SetParent(friendsPanel.transform);
			row.SetActive(true);
			row.GetComponent<FacebookFriendItem>().Init(user);
		}
		friendsPanel.SetActive(SceneManager.GetActiveScene().name == "lobby");
	}

	void ClearFriends()
	{
		friends.Clear();
		foreach (FacebookFriendItem row in friendsPanel.GetComponentsInChildren<FacebookFriendItem>(true))
			Destroy(row.gameObject);
	}

	void OnLogout(EventMessage mes)
	{
		// Facebook is logged out and the rows are cleared before Player is told and the event is
		// raised.
		FB.LogOut();
		fb_player_name = string.Empty;
		ClearFriends();
		friendsPanel.SetActive(false);
		Player.current.OnFbLogout();
		EventAggregator.CallEvent(ESlotEvent.SlotEventFBLoggedOut, null);
	}

	void OnShare(EventMessage mes)
	{
		MessageShare share = (MessageShare)mes;
		// An empty image URL shares no photo.
		Uri photo = string.IsNullOrEmpty(share.imageUrl) ? null : new Uri(share.imageUrl);
		FB.ShareLink(new Uri("https://play.google.com/store/apps/details?id=" + Game.current.package_name), share.title, share.message, photo, OnShared);
	}

	void OnShared(IShareResult result)
	{
		if (string.IsNullOrEmpty(result.Error) && !result.Cancelled)
			Game.current.googleAnalytics.LogEvent("Google Analytics", "Facebook", "Share", 0L);
	}
}
