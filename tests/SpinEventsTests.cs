// What a spin can open (level up, new game, artefact, big and mega win, rate us, promotion, coin) and the lobby's
// daily wheel and timed bonus. Each spin job: a player state that makes the server send the command, one spin,
// the dialog, its result, and the slot going on (the spin button reads SPIN again).
using System;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class SpinEventsTests
{
	/// <summary>Opens machine 1 for a fresh player with no extra symbols, sets the server's player, spins.</summary>
	static Harness Spin(Action<PlayerData> state, float wait = 6, int game = 1)
	{
		Harness h = new Harness().Boot();
		PlayerData p = h.Server.Players.Values.First();
		p.Wild = p.Scatter = p.Bonus = 0;
		// Game 2's bundle counts as downloaded, so LoadGame opens it without a download.
		if (game == 2) { Directory.CreateDirectory(Path.Combine(h.DataDir, "bundles")); File.WriteAllText(Path.Combine(h.DataDir, "bundles", "game_2"), "game_2\n"); } // downloaded before
		Game.current.LoadGame(Game.current.GetGameInfoByID(game));
		h.Run("wait 4");
		// The state is set after the slot has loaded, so only the spin below sees it.
		state(p);
		h.Run("tap UISpinButton OnButtonClick", "wait " + wait);
		return h;
	}

	static int[] Row1(int symbol)
	{
		// For each reel, a stop of game 1 that shows the symbol on row 1.
		return Enumerable.Range(0, Server.ReelCount).Select(i => Server.StopFor(1, i, symbol, 1)).ToArray();
	}

	[Fact]
	public void LevelUpPaysTheRewardAndRaisesTheMaxBet()
	{
		// One spin's experience from 95 reaches level 2.
		using (Harness h = Spin(p => p.Experience = 95))
		{
			string s = h.Show();
			Assert.Contains("LevelUpDialog(Clone)/levelText: 2", s);
			Assert.Contains("LevelUpDialog(Clone)/featuresText: Max bet is now 10", s);
			Assert.Contains("LevelUpDialog(Clone)/bonusText: 500", s);
			float before = Player.current.money1;
			h.Run("tap LevelUpDialog OnCollectClick", "wait 3", "tap GamePanelController OnMaxBetClick");
			Assert.Equal(before + 500, Player.current.money1);
			// After collecting, the last request other than the bonus is the game config, which
			// brings the new max bet.
			Assert.Contains("games/config", h.Server.Log.Last(l => !l.StartsWith("bonus/")));
			s = h.Show();
			Assert.Contains("GamePanel/betLabel: 10", s);
			Assert.Contains("UISpinButton/label: SPIN", s);
		}
	}

	[Fact]
	public void LevelUpInAutoSpinCollectsByItsCountdown()
	{
		using (Harness h = new Harness().Boot())
		{
			Game.current.LoadGame(Game.current.GetGameInfoByID(1));
			h.Run("wait 4");
			h.Server.Players.Values.First().Experience = 95;
			h.Run("tap UISpinButton OnAutoClick", "wait 6");
			Assert.Contains("LevelUpDialog(Clone)/labelTimer: (", h.Show());
			h.Run("wait 11");
			Assert.DoesNotContain("LevelUpDialog", h.Show());
			Assert.Contains("bonus/levelup_collect", h.Server.Log.Select(l => l.Split(' ')[0]));
			Assert.Equal("games/spin", h.Server.Log.Last().Split(' ')[0]);
			// A collect tapped before the countdown ends, whose answer comes late, is the only one sent.
			h.Server.Players.Values.First().Experience = 295;
			h.Run("wait 9");
			Assert.Contains("LevelUpDialog(Clone)/labelTimer: (", h.Show());
			int port = h.Server.Port;
			// The server is down when collect is tapped, so the request fails and an error dialog
			// opens. The same port is used again for the retry.
			h.Server.Stop();
			h.Run("tap LevelUpDialog OnCollectClick", "wait 11");
			h.Server.Start(port);
			h.Run("tap ErrorDialog OnRetryClick", "wait 3");
			// One collect for the first level up and one for the retried tap. The countdown,
			// ending while the request was pending, sends none of its own.
			Assert.Equal(2, h.Server.Log.Count(l => l.StartsWith("bonus/levelup_collect")));
		}
	}

	[Fact]
	public void NewGameUnlockedLeadsToTheLobbyWithTheGameOpen()
	{
		// The check runs inside the setup, so game 3 is still locked before the spin.
		using (Harness h = Spin(p => { Assert.False(Game.current.GetGameInfoByID(3).unlocked); p.Level = 2; p.Experience = 295; }))
		{
			h.Run("tap LevelUpDialog OnCollectClick", "wait 3");
			Assert.Contains("dialogs: NewGameUnlockedDialog", h.Show());
			h.Run("tap NewGameUnlockedDialog OnLobbyClick", "wait 2");
			Assert.Contains("scene: lobby", h.Show());
			Assert.True(Game.current.GetGameInfoByID(3).unlocked);
		}
	}

	[Fact]
	public void ArtefactFoundShowsItAndLightsThePanel()
	{
		// The server's first artefact is game 2's first (game 1's four count as found).
		using (Harness h = Spin(p => p.Spins = 19, 6, 2))
		{
			Assert.Contains("ArtefactDialog(Clone)/textLabel: You found the artifact game2_1!", h.Show());
			h.Run("tap ArtefactDialog OnCloseClick", "wait 2", "tap ArtifactsPanelController OnOpenButtonClick", "wait 1");
			string s = h.Show();
			Assert.DoesNotContain("ArtefactDialog", s);
			Assert.Contains("indicator1/label: artifact 1 found", s);
			Assert.DoesNotContain("indicator2", s);
			Assert.Contains("UISpinButton/label: SPIN", s);
		}
	}

	[Theory]
	[InlineData(7, "BigWinDialog(Clone)/scaleObject/title: BIG WIN!")]
	[InlineData(Server.Wild, "MegaWinDialog(Clone)/scaleObject/title: MEGA WIN!")]
	public void BigAndMegaWinCloseThemselves(int symbol, string title)
	{
		using (Harness h = Spin(p => p.ForceStops = Row1(symbol)))
		{
			Assert.Contains(title, h.Show());
			h.Run("wait 5", "tap UISpinButton OnButtonClick", "wait 6");
			Assert.DoesNotContain("WinDialog", h.Show());
			Assert.Equal(2, h.Server.Log.Count(l => l.StartsWith("games/spin")));
		}
	}

	[Fact]
	public void RateUsOpensTheStorePage()
	{
		using (Harness h = Spin(p => p.Spins = 29))
		{
			Assert.Contains("dialogs: RateUsDialog", h.Show());
			h.Run("tap RateUsDialog OnRateUsClick", "wait 3");
			Assert.Contains("details?id=" + Game.current.package_name, Engine.OpenedUrls.Single());
			Assert.Contains("UISpinButton/label: SPIN", h.Show());
		}
	}

	[Fact]
	public void PromotionInASpinShowsTheOfferAndGoesOnWhenItCloses()
	{
		using (Harness h = Spin(p => p.Spins = 49))
		{
			Assert.Contains("dialogs: SpecialOfferDialog", h.Show());
			Assert.Contains("images/promo_bg.png key=", h.Server.Log);
			h.Run("key escape", "wait 3");
			string s = h.Show();
			Assert.Contains("scene: slot", s);
			Assert.DoesNotContain("SpecialOfferDialog", s);
			Assert.Contains("UISpinButton/label: SPIN", s);
		}
	}

	[Fact]
	public void CoinIsHighlightedThenTheSlotGoesOn()
	{
		// Reel 2 stops with the coin on row 1. The wait is cut short so that the highlight is
		// still running.
		using (Harness h = Spin(p => p.ForceStops = new[] { 0, 0, Server.StopFor(1, 2, Server.Coin, 1), 0, 0 }, 4.7f))
		{
			Assert.Contains("Reel 2/Row 1: [12]", h.Show());
			Assert.True(EventAggregator.current.queueIsPaused);
			h.Run("wait 3");
			Assert.False(EventAggregator.current.queueIsPaused);
			Assert.Contains("UISpinButton/label: SPIN", h.Show());
		}
	}

	[Fact]
	public void DailyWheelPaysThePrizeThenShowsItsTimer()
	{
		using (Harness h = new Harness().Boot())
		{
			PlayerData p = h.Server.Players.Values.First();
			p.DailyKind = "money1";
			p.DailyAmount = 1500;
			Game.current.LoadScene("lobby"); // the lobby asks for the bonus info as it starts
			h.Run("wait 2", "tap LobbyScreen OnWheelClick");
			Assert.Contains("WheelResultDialog(Clone)/countText: 1500", h.Show());
			double before = p.Money1;
			h.Run("tap WheelResultDialog OnCollectClick", "wait 1");
			Assert.Equal(before + 1500, p.Money1);
			// The client keeps money as a float, so the comparison rounds to whole coins.
			Assert.Equal(p.Money1, Player.current.money1, 0);
			h.Run("tap LobbyScreen OnWheelClick", "wait 1");
			// The wheel's timer shows 23 or 24 hours after a collect.
			Assert.Matches("WheelTimerDialog\\(Clone\\)/timerLabel: 2[34]:", h.Show());
		}
	}

	[Fact]
	public void TimedBonusPaysThenShowsItsTimer()
	{
		using (Harness h = new Harness().Boot())
		{
			double before = h.Server.Players.Values.First().Money1;
			h.Run("tap LobbyScreen OnBonusClick", "wait 1");
			Assert.Contains("GotBonusDialog(Clone)/textLabel: You win 500!", h.Show());
			Assert.Equal(before + 500, Player.current.money1, 0);
			h.Run("tap GotBonusDialog HideDialog", "wait 1", "tap LobbyScreen OnBonusClick", "wait 1");
			// The bonus timer shows 3 or 4 hours after a collect.
			Assert.Matches("BonusTimerDialog\\(Clone\\)/timerLabel: 0[34]:[0-5]\\d:", h.Show());
		}
	}
}
