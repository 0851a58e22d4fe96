// Shop, billing, ads, Facebook and analytics: one test a job, then the purchase rules (an unpaid purchase
// credits nothing; a paid one is credited once, also when it was kept over a restart).
using System.IO;
using System.Linq;
using GameServerStandIn;
using OnePF;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Takes the first player the server holds; each test that uses this runs one client against
	/// its own server.
	/// </summary>
	static PlayerData P(Harness h) { return h.Server.Players.Values.First(); }

	[Fact]
	public void LobbyShopBuyIsNotPaidAndCreditsNothing()
	{
		using (Harness h = new Harness().Boot())
		{
			h.Run("tap LobbyScreen OnShopClick coins", "wait 1");
			string shop = h.Show();
			Assert.Contains("headerText: BUY COINS", shop);
			Assert.Contains("totalText:  3 000 000", shop);
			Assert.Contains("costText: $1.99", shop);
			string log = h.Run("tap BuyLineDialog#6 OnBuyClick", "wait 2");
			Assert.Contains("purchase of money_2 not paid", log);
			Assert.Contains("GA event: Google Analytics / Purchase / Start money_2", log);
			Assert.Contains("GA event: Google Analytics / Purchase / Failed / -1005", log);
			Assert.Contains("dialogs: BuyDialog", h.Show());
			// Both the server's copy and the client's must stay at the starting 10000; a failed
			// purchase changes neither.
			Assert.Equal(10000, P(h).Money1);
			Assert.Equal(10000, Player.current.money1);
			// Nothing is kept for a retry either, so a later start cannot credit this purchase.
			Assert.Empty(OldPurchases.GetPurchses());
			// The slot's extra shop and the offer when out of money are not paid either.
			h.Run("key escape", "wait 1", "send LobbyGameItem OnClick", "wait 3", "tap ExtraContainer OnContainerClick", "wait 1");
			Assert.Contains("ExtraShopDialog(Clone)/wildCountText: +250", h.Show());
			Assert.Contains("purchase of wild not paid", h.Run("tap ExtraShopDialog OnWildBuyClick", "wait 1"));
			Assert.Contains("dialogs: ExtraShopDialog", h.Show());
			Assert.Equal(2, P(h).Wild);
			Assert.Equal(2, Player.current.extraWild);
			h.Run("key escape", "wait 1");
			// Money is zeroed on the server and then pulled into the client, so the client also
			// sees no coins before the spin.
			P(h).Money1 = 0;
			Player.current.RefreshPlayer();
			h.Run("wait 1", "tap UISpinButton OnButtonClick", "wait 2");
			Assert.Contains("dialogs: SpecialOfferDialog", h.Show());
			Assert.Contains("purchase of money_8 not paid", h.Run("tap SpecialOfferDialog OnBuyClick", "wait 1"));
			Assert.Equal(0, P(h).Money1);
			// An unpaid purchase never reaches the server's payment verification.
			Assert.DoesNotContain(h.Server.Log, l => l.StartsWith("payments/"));
		}
	}

	[Fact]
	public void GemsShopPaidPurchaseIsCreditedAndClosesShop()
	{
		using (Harness h = new Harness().Boot())
		{
			h.Run("tap LobbyScreen OnShopClick gems", "wait 1");
			Assert.Contains("headerText: BUY GEMS", h.Show());
			// Both halves are needed for a credit: the store must report the purchase paid, and
			// the server must accept its receipt.
			OpenIAB.TestPaysNextPurchase("gems_3", "receipt-gems");
			h.Server.PaidReceipts.Add("receipt-gems");
			h.Run("tap BuyLineDialog#5 OnBuyClick", "wait 2");
			Assert.Equal(63, P(h).Money2);
			Assert.Equal(63, Player.current.money2);
			Assert.DoesNotContain("BuyDialog", h.Show());
			// A verified purchase is not kept for the next start.
			Assert.Empty(OldPurchases.GetPurchses());
		}
	}

	[Fact]
	public void ShowAdsCommandOfASpinShowsTheHouseAd()
	{
		using (Harness h = new Harness().Boot())
		{
			h.Run("send LobbyGameItem OnClick", "wait 3");
			// This player state makes the server send the show-ads command with the next spin.
			P(h).Spins = 39;
			P(h).ArtefactsLevel = 7;
			h.Run("tap UISpinButton OnButtonClick", "wait 6");
			Assert.Contains("dialogs: SeldatraInterstitialDialog", h.Show());
			Assert.Contains("Ads / static_interstitial seldatra", h.Run("tap SeldatraInterstitialDialog OnCloseClick", "wait 1"));
		}
	}

	[Fact]
	public void KeptPurchaseIsCreditedOnNextStartOnlyOnceAndAnUnpaidOneNever()
	{
		// A fresh directory per run, so only the two harnesses below share the kept purchases.
		string dir = Path.Combine(Path.GetTempPath(), "slots-test-purchase-" + System.Guid.NewGuid().ToString("N"));
		using (Harness h = new Harness(dataDir: dir).Boot())
		{
			OldPurchases.AddPurchase(Purchase.CreateForIOS("money_5", "receipt-1"));
			// The same receipt is kept twice; it must still be credited only once.
			OldPurchases.AddPurchase(Purchase.CreateForIOS("money_5", "receipt-1"));
			// The server never accepts this receipt.
			OldPurchases.AddPurchase(Purchase.CreateForIOS("money_100", "not-paid"));
			h.Server.PaidReceipts.Add("receipt-1");
			// Same data directory and the first harness's server: this is the restart.
			using (Harness again = new Harness(dataDir: dir))
			{
				again.Boot(h.Server.BaseUrl);
				// Every kept entry is verified, the duplicate too, so there are 3 requests but
				// only one credit. For example, 10000 + 25000 = 35000, where a second credit would
				// give 60000.
				Assert.Equal(3, h.Server.Log.Count(l => l.StartsWith("payments/verify")));
				Assert.Equal(35000, P(h).Money1);
				// The paid purchase and its duplicate are dropped; the unpaid one stays kept for a
				// later start.
				Assert.Equal("money_100", OldPurchases.GetPurchses().Single().Sku);
			}
		}
	}

	[Fact]
	public void FreeCoinsForVideoUntilNoneAreLeft()
	{
		using (Harness h = new Harness().Boot())
		{
			h.Run("tap LobbyScreen OnShopClick coins", "wait 1.5");
			BuyDialog shop = Object.FindObjectsOfType<BuyDialog>()[0];
			Assert.True(shop.button_free_coins.isEnabled);
			h.Run("tap BuyDialog OnFreeCoinsClick", "wait 1");
			Assert.Contains("rewardLabel: Thanks for watching! You get 250 coins.", h.Show());
			// 10000 + 250 for one video, with 4 views left after the first.
			Assert.Equal((10250.0, 4), (P(h).Money1, P(h).RewardVideoLeft));
			Assert.Equal(P(h).Money1, Player.current.money1);
			Assert.Equal(P(h).RewardVideoLeft, Game.current.gameSettings.ad_rewardvideo_left);
			// Bounded to 10 rounds, so a button that never disables cannot hang the test.
			for (int i = 0; i < 10 && shop.button_free_coins.isEnabled; i++)
				h.Run("tap EarnedVideoRewardDialog OnBackPress", "wait 1.5", "tap BuyDialog OnFreeCoinsClick");
			// Closes the dialog of the last video before the counter is checked.
			h.Run("tap EarnedVideoRewardDialog OnBackPress", "wait 1.5");
			Assert.Equal(0, P(h).RewardVideoLeft);
			Assert.False(shop.button_free_coins.isEnabled);
			int collects = h.Server.Log.Count;
			h.Run("tap BuyDialog OnFreeCoinsClick", "wait 1");
			// With none left, the tap sends no request at all.
			Assert.Equal(collects, h.Server.Log.Count);
			Assert.DoesNotContain("EarnedVideoRewardDialog", h.Show());
		}
	}

	[Fact]
	public void HouseAdOnReturnToLobbyOpensItsUrl()
	{
		using (Harness h = new Harness().Boot())
		{
			h.Run("tap Game LoadScene lobby", "wait 2");
			Assert.Contains("dialogs: SeldatraInterstitialDialog", h.Show());
			string log = h.Run("tap SeldatraInterstitialDialog OnBannerClick", "wait 1");
			Assert.Contains("OpenURL: " + h.Server.BaseUrl + "promo/1", log);
			Assert.Contains("Ads / static_interstitial seldatra", log);
			Assert.DoesNotContain("SeldatraInterstitialDialog", h.Show());
		}
	}

	[Fact]
	public void NetworkAdsAfterLaunchAndBeforeExitAndAnalytics()
	{
		using (Harness h = new Harness().Boot())
		{
			Assert.Contains("AppLovin: interstitial shown", h.Log);
			Assert.Contains("GA event: Google Analytics / Ads / video_interstitial applovin", h.Log);
			Assert.Contains("GA event: Google Analytics / Auto Instrumentation / Game Launch", h.Log);
			Assert.Contains("AppLovin: interstitial shown", h.Run("key escape", "wait 1"));
			Assert.Contains("ConfirmExitGameDialog", h.Show());
			// Chartboost: the cache after a show finds no fill; once an ad can be had again, a later request shows one.
			IAdsPlatform chartboost = Game.current.gameSettings.ad_platforms["chartboost"];
			ChartboostSDK.Chartboost.NoFill = true;
			chartboost.ShowInterstitial();
			ChartboostSDK.Chartboost.NoFill = false;
			chartboost.ShowInterstitial();
			Assert.False(chartboost.WasShow());
			chartboost.ShowInterstitial();
			Assert.True(chartboost.WasShow());
		}
	}

	[Fact]
	public void FacebookLoginFriendsAndLogout()
	{
		using (Harness h = new Harness().Boot())
		{
			h.Run("tap FacebookManager Login", "wait 1");
			Assert.Contains("friendItem(Clone)/labelName: Local Player", h.Show());
			Assert.Equal("Local Player", FacebookManager.current.fb_player_name);
			Assert.Contains(h.Server.Log, l => l.StartsWith("users/fb_login"));
			// A null callback is accepted; this load only fills the cache.
			new FacebookUser("1000").LoadImage(null);
			h.Run("wait 1");
			bool loaded = false;
			new FacebookUser("1000").LoadImage(() => loaded = true); // the picture is cached now
			// No frame runs between the call and the check, so a cached picture calls back at
			// once.
			Assert.True(loaded);
			h.Run("tap LobbyScreen OnMenuClick", "wait 1", "tap MenuDialog OnLogoutClick", "wait 2");
			Assert.False(Facebook.Unity.FB.IsLoggedIn);
			Assert.DoesNotContain("Local Player", h.Show());
			// Logging out logs in again as the device's own player.
			Assert.StartsWith("users/login", h.Server.Log.Last());
		}
	}

	[Fact]
	public void FacebookLoginTwiceThenLogoutReturnsToDevicesOwnPlayer()
	{
		using (Harness other = new Harness().Boot())
		{
			other.Run("tap FacebookManager Login", "wait 1");
			// Only the Facebook player gets 500; the device's own player keeps 10000.
			P(other).Money1 = 500;
			// No server of its own: this client talks to the first harness's server, where the
			// Facebook player lives.
			using (Harness h = new Harness(startServer: false).Boot(other.Server.BaseUrl))
			{
				h.Run("tap FacebookManager Login", "wait 1", "tap FacebookManager Login", "wait 1");
				Assert.Equal(500, Player.current.money1);
				h.Run("tap LobbyScreen OnMenuClick", "wait 1", "tap MenuDialog OnLogoutClick", "wait 2");
				Assert.Equal(10000, Player.current.money1);
			}
		}
	}

	[Fact]
	public void LevelUpSharedOnFacebook()
	{
		using (Harness h = new Harness().Boot())
		{
			h.Run("tap FacebookManager Login", "wait 1", "send LobbyGameItem OnClick", "wait 3");
			// One spin's experience takes this player to level 2.
			P(h).Experience = 99;
			h.Run("tap UISpinButton OnButtonClick", "wait 6");
			Assert.Contains("LevelUpDialog(Clone)/locale: Share on Facebook", h.Show());
			// The toggle is set before collecting; the share happens only with it on.
			string log = h.Run("tap UIToggle Set true", "tap LevelUpDialog OnCollectClick", "wait 2");
			Assert.Contains("FB share: I reached level 2 and won 500 coins!", log);
			Assert.Contains("GA event: Google Analytics / Facebook / Share", log);
		}
	}
}
