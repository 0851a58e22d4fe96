/*
 * Persistent singleton that starts the app: Awake registers it as current, initializes events and
 * settings, fixes the frame rate and sleep timeout, and keeps it across scene loads; Start sets
 * the language and initializes the player. When the player is ready, prices, the game list and
 * analytics are set up, and the first game-list reply loads the lobby. It also keeps the server
 * game list, switches scenes behind a transition, routes the Escape key through a back chain, and
 * collects rewarded-video bonuses signalled through the event aggregator.
 */
using ChartboostSDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Facebook.Unity;

public class Game : MonoBehaviour
{
		/// <summary>
		/// Set in Awake; static members such as debug read it.
		/// </summary>
		public static Game current;
		public bool m_Debug;
		public Font defaultFont;
		public GameInfo currentGame;
		[Space(5)]
		[Header("Google Analitics")]
		public GoogleAnalyticsV3 googleAnalytics;
		public int magic_coins = 0;
		AssetBundle currentSceneAssetBandle;

		[Space(10)]
		public int client_version = 4;
		public string package_name = "mobi.seldatra.fairytaleslots";
		[Space(10)]
		public EGamePlatform gamePlatform = EGamePlatform.Android;
		public GameSettings gameSettings = new GameSettings();
		internal Vector3 currentGameLobbyScrollPosition = Vector3.zero;

		public List<GameInfo> gameList = new List<GameInfo>();

	[Space(5)]
	[Header("AdColony Android")]
	public string AdColonyAppIdAndroid = string.Empty;
	public string AdColonyZoneInterstitialAndroid = string.Empty;
	public string AdColonyZoneRewardedAndroid = string.Empty;

	[Header("AdColony IOS")]
	public string AdColonyAppIdIOS = string.Empty;
	public string AdColonyZoneInterstitialIOS = string.Empty;
	public string AdColonyZoneRewardedIOS = string.Empty;

	[Header("AdColony Amazon")]
	public string AdColonyAppIdAmazon = string.Empty;
	public string AdColonyZoneInterstitialAmazon = string.Empty;
	public string AdColonyZoneRewardedAmazon = string.Empty;

	[Header("Push Notifications")]
	[Space(20)]
	// настройки для пуш-уведомлений
	public string GoogleProjectID = "YOUR_GOOGLE_PROJECT_ID";
	[System.NonSerialized, HideInInspector]
	public string GooglePushToken = string.Empty;

	public static bool debug
		{
				// Before any Game has awoken there is no instance to ask, so debug falls back to
				// true.
				get { return current != null ? current.m_Debug : true; }
		}

    void Awake()
		{
				current = this;
				EventAggregator.InitEventAggregator();


				GameSettings.Init();
				Application.targetFrameRate = 30;
				Screen.sleepTimeout = SleepTimeout.NeverSleep;

				DontDestroyOnLoad(gameObject);

				// Paired with RemoveListener in OnDestroy so the handler goes away with this
				// object.
				EventAggregator.AddListener(ESlotEvent.OnGetVideoReward, OnGetVideoReward);

				// получаем токен для push-уведомлений.
				using (var actClass = new AndroidJavaObject("mobi.seldatra.pushutils.gcm"))
				{
						actClass.CallStatic<string>("registerGCM", GoogleProjectID);
						GooglePushToken = actClass.CallStatic<string>("registerGCM", GoogleProjectID);
				}

		}

	void OnDestroy()
	{
		EventAggregator.RemoveListener(ESlotEvent.OnGetVideoReward, OnGetVideoReward);
	}

	void Start ()
	{
		Localization.language = GameSettings.GameLanguage;
				Player.Init(OnPlayerInited);
	}

		public void OnPlayerInited()
		{
				PriceManager.Init();
				LoadGameList();

				OtherGamesController.Init();
				// Reads Player.current, so this relies on Player.Init having finished, as it has
				// when Start passes this method as the callback.
				GoogleAnalyticsV3.PLAYER_LEVEL = Player.current.level;
				googleAnalytics.StartSession();
				googleAnalytics.LogEvent("Google Analytics", "Auto Instrumentation", "Game Launch", 0L);
		}

		void OnFacebookComplite(EventMessage mes)
		{
				if(FB.IsLoggedIn && FB.IsInitialized && Player.current == null)
						Player.Init(OnPlayerInited);
		}

		public void LoadGameList()
		{
				GameServer.current.Request("games/list", "POST", OnLoadGameList);
		}

		/// <summary>
		/// On the startup path the list is stored before the lobby scene is requested, while
		/// UpdateGameList refreshes it without changing scene.
		/// </summary>
		void OnLoadGameList(RequestData req)
		{
				OnGetGameList(req);
				LoadScene("lobby");
		}

		public void UpdateGameList()
		{
				GameServer.current.Request("games/list", "POST", OnGetGameList);
		}

		void OnGetGameList(RequestData req)
		{
				// The list is replaced even when the answer lacks games_list, so such a reply
				// leaves it empty.
				gameList = new List<GameInfo>();
				JSON answer = req.Result;

				if(answer.fields.ContainsKey("games_list"))
				{
						JSON[] games = answer.ToArray<JSON>("games_list");
						foreach(JSON g in games)
						{
								gameList.Add(new GameInfo(g));
						}
				}
		}

		public GameInfo GetGameInfoByID(int id)
		{
				// Returns the first entry with that game_id, or the default value when none
				// matches.
				return gameList.Find(g => { return g.game_id == id; });
		}

		void OnApplicationPause(bool isPause) {
				if(!isPause)
				{
						UIRoot.Broadcast("ForseAnhorUpdate");
				}
		}

		void Update()
		{
				// Escape does nothing during a transition; the ad layer gets the press first, and
				// the current screen handles it only when CloseDialog returns true.
				if (Input.GetKeyUp(KeyCode.Escape) && !Transition.isActive())
				{
						if (CBExternal.onBackPressed() || Chartboost.isImpressionVisible()) return;

						if(!DialogManager.current.CloseDialog()) return;

						ScreenBase.currentScreen.OnBackPress();
				}
		}

		public void LoadScene(string sceneName)
		{
				// The transition is shown first, and while it is active Update ignores Escape.
				Transition.Set(true);
				SceneManager.LoadScene(sceneName);
		}

		public void LoadGame(GameInfo info)
		{
				Transition.Set(true);
				// Stores the chosen game on the singleton before the slot scene is requested.
				currentGame = info;
				SceneManager.LoadScene("slot");
		}

		IEnumerator LoadSceneByName(string scenePath, string sceneName)
		{
				// The previous bundle and all objects loaded from it are unloaded before the new
				// one is fetched.
				if(currentSceneAssetBandle != null)
						currentSceneAssetBandle.Unload(true);

				var www = new WWW(scenePath);

				yield return www;

				currentSceneAssetBandle = www.assetBundle;

				currentSceneAssetBandle.LoadAllAssets();
				SceneManager.LoadScene(sceneName);
		}

		void OnGetVideoReward(EventMessage mes)
		{
				GameServer.current.Request("bonus/rewardvideo_bonus_collect", OnCollectVideoReward);
		}

		void OnCollectVideoReward(RequestData req)
		{
				// Failed requests change nothing; the remaining video count and the reward dialog
				// depend on game_settings, and player data is applied on its own.
				if(req.isSuccess)
				{
						JSON resp = req.Result;
						if(resp.fields.ContainsKey("game_settings"))
						{
								JSON sett = resp.ToJSON("game_settings");
								current.gameSettings.ad_rewardvideo_left = sett.ToInt("ad_rewardvideo_left");
								Dictionary<string, object> data = new Dictionary<string, object>();
								data.Add("ad_rewardvideo_money1", sett.ToInt("ad_rewardvideo_money1"));

								DialogManager.ShowDialog(EDialogType.EarnedVideoRewardDialog, data);
						}

						if(req.Result.fields.ContainsKey("player"))
						{
							Player.UpdatePlayer(req.Result.ToJSON("player"));
						}
				}
		}
}
