// The slot machine: a job a test through the lobby tile and the slot's buttons, then the rules they rest
// on (CanSpin, the queue SlotGame fills after a stop).
using System;
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class SlotTests
{
	// Boots, lets the test set the player on the server, and opens game 1 from its lobby tile.
	static Harness Open(Action<PlayerData> setup = null)
	{
		Harness h = new Harness().Boot();
		PlayerData p = P(h);
		// Every test starts with no extra symbols; setup may set them again afterwards.
		p.Wild = p.Scatter = p.Bonus = 0;
		if (setup != null) setup(p);
		h.Run("tap LobbyGameItem#0 OnClick", "wait 3");
		Assert.Contains("scene: slot", h.Show());
		return h;
	}

	/// <summary>
	/// Looks up the player by the key the client logs in with, not just the first player.
	/// </summary>
	static PlayerData P(Harness h) { return h.Server.Players[GameServer.key]; }

	static int Spins(Harness h) { return h.Server.Log.Count(l => l.StartsWith("games/spin")); }

	// The next spin shows the symbol on the middle row (line 1) of each reel, with the plainest symbols above and below.
	static void Force(Harness h, params int[] middle)
	{
		// Each reel has 30 stops, and stop k shows strip[k], strip[k+1] and strip[k+2] on rows 0
		// to 2. For example, with strip[4] == s, k = 3 is a candidate, ranked by the larger of
		// strip[3] and strip[5]. Ties go to the lowest k, and First throws if a strip lacks the
		// symbol.
		P(h).ForceStops = middle.Select((s, i) =>
		{
			int[] strip = Server.Strips(1)[i];
			return Enumerable.Range(0, 30).Where(k => strip[(k + 1) % 30] == s).OrderBy(k => Math.Max(strip[k], strip[(k + 2) % 30])).First();
		}).ToArray();
	}

	// Symbol ids on the reels, [reel][row], as their symbols show them.
	static int[][] Shown()
	{
		return UnityEngine.Object.FindObjectsOfType<UIReel>().OrderBy(r => r.id)
			.Select(r => r.symbols_on_reel.Select(s => s.symbol.id).ToArray()).ToArray();
	}

	static int[][] ServerValues(Harness h)
	{
		int[] stops = P(h).Games[1].Stops;
		// Rows wrap round the 30-stop strip in the same way as in Force.
		return Enumerable.Range(0, Server.ReelCount).Select(i => Enumerable.Range(0, Server.Rows).Select(r => Server.Strips(1)[i][(stops[i] + r) % 30]).ToArray()).ToArray();
	}

	[Fact]
	public void SpinChargesStakeStopsOnServerSymbolsAndPaysWin()
	{
		using (Harness h = Open())
		{
			Force(h, 1, 1, 1, 2, 3);
			h.Run("tap UISpinButton OnButtonClick", "wait 0.5");
			// The stake is taken before the reels stop: 10000 - 20 = 9980, with 20 lines at bet 1.
			Assert.Contains("money1Label: 9980", h.Show());
			h.Run("wait 3.5");
			Assert.Equal(ServerValues(h), Shown());
			string show = h.Show();
			// The win is whatever the server added on top of the money left after the stake.
			double win = P(h).Money1 - 9980;
			Assert.True(win > 0);
			Assert.Contains("money1Label: " + P(h).Money1, show);
			Assert.Contains("winLabel: WIN " + win, show);
			show = h.Run("wait 1.5", "show");
			Assert.Contains("infoLabel: LINE 1 PAYS 5", show);
			Assert.Contains("Reel 0/Row 1: [1]", show);
			// The next line lights the same symbol again as line 1's time ends: one frame a lit symbol.
			show = h.Run("wait 1.5", "show");
			Assert.Contains("infoLabel: LINE 10 PAYS 5", show);
			Assert.Contains("Reel 0/Row 1: [1]", show);
			Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<UIFrameMeshRenderer>().Length);
			// A win naming a symbol the machine lacks is shown all the same.
			Force(h, 1, 1, 1, 2, 3);
			P(h).ForceWinSymbol = 0;
			show = h.Run("tap UISpinButton OnButtonClick", "wait 5.5", "show");
			Assert.Contains("infoLabel: LINE 1 PAYS 5", show);
		}
	}

	[Fact]
	public void WinLoopGoesOnWhenTheMachineHasNoWildTextAnimation()
	{
		using (Harness h = Open())
		{
			// The wild animation is removed before the spin, so the win loop must run without it.
			SpriteVideoCache.current.animations.RemoveAll(a => a.animationType == EAnimationType.wild);
			Force(h, Server.Wild, 1, 1, 2, 3);
			h.Run("tap UISpinButton OnButtonClick", "wait 7.5");
			Assert.Contains("infoLabel: LINE 10 PAYS 5", h.Show());
		}
	}

	[Fact]
	public void PayLinesJoinAtTheirPointsAndAHiddenGlowShowsNothing()
	{
		using (Harness h = Open())
		{
			// Line 1 runs straight along the middle row, so every corner lies over one of its points.
			UILineRenderer line = SlotLineController.current.lines[0].lineObject;
			float[] xs = line.points.Select(p => p.x).ToArray();
			line.UpdateGeometry();
			// Each vertex's x must equal the x of one of the line's points, so the segments join
			// exactly at the points.
			Assert.All(line.geometry.verts.buffer.Take(line.geometry.verts.size), v => Assert.Contains(v.x, xs));
			UILineRendererGlow glow = new GameObject("glow").AddComponent<UILineRendererGlow>();
			glow.mainTexture = new Texture2D();
			glow.points = line.points;
			glow.ShowLineBlink(0.5f);
			h.Run("wait 1");
			Assert.All(glow.geometry.verts.buffer.Take(glow.geometry.verts.size), v => Assert.Contains(v.x, xs));
			// Every colour has alpha 0: the glow builds its geometry but shows nothing.
			Assert.All(glow.geometry.cols.buffer.Take(glow.geometry.cols.size), c => Assert.Equal(0, c.a));
		}
	}

	[Fact]
	public void BackupSymbolLightsWithItsFrameBackground()
	{
		using (Harness h = Open())
		{
			Sprite bg = new Sprite();
			// This frame's id matches the symbol's activeFrameId below, which is how the symbol
			// finds its background.
			SlotGame.current.frames.Add(new FrameInfo { id = 1, bgSprite = bg });
			UISymbol_bkp s = new GameObject("symbol").AddComponent<UISymbol_bkp>();
			s.symbol = new SymbolInfo { activeFrameId = 1 };
			s.SetActive(1f, Color.white);
			s.SetExtraActive(1f, Color.white);
			h.Run("wait 0.5");
			Assert.Contains(s.GetComponentsInChildren<SpriteRenderer>(), r => r.sprite == bg);
		}
	}

	[Fact]
	public void StopButtonStopsReelsEarly()
	{
		using (Harness h = Open())
		{
			h.Run("tap UISpinButton OnButtonClick", "wait 0.8");
			Assert.Contains("UISpinButton/label: STOP", h.Show());
			// The automatic stop would come 1.5 s after the reply; the button stops every reel at once.
			h.Run("tap UISpinButton OnButtonClick", "wait 0.6");
			Assert.All(UnityEngine.Object.FindObjectsOfType<UIReel>(), r => Assert.Equal(UIReel.EReelMode.Stoped, r.reelMode));
			Assert.Equal(ServerValues(h), Shown());
		}
	}

	[Fact]
	public void AutoSpinRunsUntilStoppedOrMoneyRunsOut()
	{
		using (Harness h = Open(p => { p.Level = 5; p.Experience = 1000; }))
		{
			h.Run("tap UISpinButton OnAutoClick", "wait 12");
			Assert.True(Spins(h) >= 3);
			Assert.Contains("UISpinButton/label: AUTO", h.Show());
			h.Run("tap UISpinButton OnAutoClick");
			int spins = Spins(h);
			h.Run("wait 6");
			// Spins under way when auto mode is turned off may finish, at most one more.
			Assert.InRange(Spins(h), spins, spins + 1);
			Assert.False(UISpinButton.current.IsAutoMode);
			// Money for one spin only: the next one asks for an offer and auto mode ends.
			P(h).Money1 = 20;
			Player.current.money1 = 20;
			// A stop with no win, so the spin leaves exactly 0.
			Force(h, 1, 2, 3, 4, 5);
			h.Run("tap UISpinButton OnAutoClick", "wait 8");
			Assert.Equal(0, P(h).Money1);
			Assert.False(UISpinButton.current.IsAutoMode);
			// The offer check carries the player's key.
			Assert.Contains("promotion/check_no_money_spin key=" + GameServer.key, h.Server.Log);
		}
	}

	[Fact]
	public void LinesAndBetStepWrapAndMaxBet()
	{
		using (Harness h = Open())
		{
			// Lines start at the maximum, so a step up wraps to 1.
			h.Run("tap GamePanelController OnLinesPlusClick");
			Assert.Contains("linesLabel: 1", h.Show());
			h.Run("tap GamePanelController OnLinesMinusClick", "tap GamePanelController OnBetPlusClick");
			Assert.Contains("betLabel: 2", h.Show());
			// 20 lines × bet 2 = 40.
			Assert.Contains("totalBetLabel: 40", h.Show());
			h.Run("tap GamePanelController OnBetMinusClick", "tap GamePanelController OnBetMinusClick");
			// From 2, the first step down gives 1 and the next wraps to 5, the top bet at this
			// level.
			Assert.Contains("betLabel: 5", h.Show());
			h.Run("tap GamePanelController OnBetPlusClick");
			Assert.Contains("betLabel: 1", h.Show());
			// A bet between two steps moves to the step above, or below.
			SlotGame.current.bet = 3;
			h.Run("tap GamePanelController OnBetPlusClick");
			Assert.Contains("betLabel: 5", h.Show());
			SlotGame.current.bet = 3;
			h.Run("tap GamePanelController OnBetMinusClick");
			Assert.Contains("betLabel: 2", h.Show());
			h.Run("tap GamePanelController OnBetMinusClick", "tap GamePanelController OnMaxBetClick");
			// The max bet is 5, so 20 × 5 = 100; the spin below then leaves 10000 - 100 = 9900.
			Assert.Contains("totalBetLabel: 100", h.Show());
			h.Run("tap UISpinButton OnButtonClick", "wait 0.5");
			Assert.Contains("money1Label: 9900", h.Show());
		}
	}

	[Fact]
	public void NotEnoughCoinsOpensTheOfferOrTheShop()
	{
		using (Harness h = Open(p => p.Money1 = 10))
		{
			h.Run("tap UISpinButton OnButtonClick", "wait 1");
			Assert.Contains("SpecialOfferDialog", h.Show());
			// Once the offer is over the coin shop opens instead.
			P(h).OfferUntil = DateTime.UtcNow.AddSeconds(-1);
			h.Run("key escape", "wait 1", "tap UISpinButton OnButtonClick", "wait 1");
			Assert.Contains("dialogs: BuyDialog", h.Show());
			// Neither shortfall sends a spin request.
			Assert.Equal(0, Spins(h));
		}
	}

	[Fact]
	public void FreeSpinsRunByThemselvesAndShowTheResult()
	{
		using (Harness h = Open())
		{
			Force(h, Server.Scatter, Server.Scatter, Server.Scatter, 1, 2);
			h.Run("tap UISpinButton OnButtonClick", "wait 9");
			Assert.Contains("CongratulationsDialog", h.Show());
			Assert.Contains("FREE SPINS!", h.Show());
			h.Run("tap CongratulationsDialog OnStartClick", "wait 2");
			Assert.Contains("freeSpinsLabel: FREE SPINS", h.Show());
			// Bounded to 20 waits of 5 s, so the test ends even if the result dialog never opens.
			for (int i = 0; i < 20 && !h.Show().Contains("FreeSpinsResultDialog"); i++) h.Run("wait 5");
			Assert.Contains("FreeSpinsResultDialog", h.Show());
			// The spin that triggered the free spins plus at least ten more.
			Assert.True(Spins(h) >= 11);
			h.Run("key escape", "wait 1");
			Assert.Contains("UISpinButton/label: SPIN", h.Show());
		}
	}

	[Fact]
	public void ExtraSymbolCountersFollowThePlayerAndOpenTheShop()
	{
		using (Harness h = Open(p => { p.Wild = 3; p.Scatter = 1; p.Bonus = 2; }))
		{
			string show = h.Show();
			Assert.Contains("wildContainer/label: 3", show);
			Assert.Contains("scatterContainer/label: 1", show);
			Assert.Contains("bonusContainer/label: 2", show);
			h.Run("tap ExtraContainer OnContainerClick");
			Assert.Contains("ExtraShopDialog", h.Show());
		}
	}

	[Fact]
	public void MenuOpensPaytablePages()
	{
		using (Harness h = Open())
		{
			h.Run("tap GamePanelController OnMenuClick", "tap MenuDialog OnPayoutsClick");
			Assert.Contains("PAYTABLE 1/3", h.Show());
			h.Run("tap UIPayTable OnNextClick");
			Assert.Contains("PAYTABLE 2/3", h.Show());
			Assert.DoesNotContain("PAYTABLE 1/3", h.Show());
		}
	}

	[Fact]
	public void BoostBoughtWithGemsMultipliesTheWin()
	{
		using (Harness h = Open())
		{
			h.Run("tap BoostPanelController OnOpenButtonClick", "wait 0.5");
			Assert.Contains("BoostPanel/content/cost1: 5", h.Show());
			h.Run("tap BoostPanelController OnBuy1Click", "wait 0.5");
			// 30 gems before, minus the boost's cost of 5.
			Assert.Contains("money2Label: 25", h.Show());
			Assert.Contains("BOOST x2", h.Show());
			Force(h, 1, 1, 1, 2, 3);
			h.Run("tap UISpinButton OnButtonClick", "wait 6");
			string show = h.Show();
			Assert.Contains("multiplierLabel: x2", show);
			Assert.Contains("money1Label: " + P(h).Money1, show);
			// The server's money already holds the doubled win.
			Assert.Contains("winLabel: WIN " + (P(h).Money1 - 9980), show);
			h.Run("wait 3", "tap UISpinButton OnButtonClick", "wait 6");
			// The boost does not block the next spin; exactly two spin requests reach the server.
			Assert.Equal(2, Spins(h));
		}
	}

	[Fact]
	public void ArtifactsPanelShowsTheGamesPack()
	{
		using (Harness h = Open())
		{
			h.Run("tap ArtifactsPanelController OnOpenButtonClick", "wait 0.5");
			string show = h.Show();
			Assert.Contains("ArtifactsPanel/content/title: ARTIFACTS", show);
			Assert.Contains("indicator4/label: artifact 4 found", show);
			Assert.All(UnityEngine.Object.FindObjectsOfType<ArtifactsPanelController>()[0].artifacts, a => Assert.NotNull(a.sprite2D));
		}
	}

	// Listeners in the lobby, counted before the slot and after leaving it.
	static int Listeners()
	{
		// Reads the private field "listeners" by name; renaming it breaks this count.
		var all = (Dictionary<ESlotEvent, Action<EventMessage>>)typeof(EventAggregator).GetField("listeners", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(EventAggregator.current);
		// An unset delegate counts as 0; the others count each subscribed handler.
		return all.Values.Concat(new Delegate[] { Player.OnPlayerMoney1Changed, Player.OnBoostChanged, SlotGame.OnBetChange }).Sum(a => a == null ? 0 : a.GetInvocationList().Length);
	}

	[Fact]
	public void BackAndMenuLeaveToLobbyWithoutLeakingListeners()
	{
		using (Harness h = new Harness().Boot())
		{
			int lobby = Listeners();
			// Escape during a spin leaves the slot open; only after the reels stop does escape
			// return to the lobby.
			h.Run("tap LobbyGameItem#0 OnClick", "wait 3", "tap UISpinButton OnButtonClick", "key escape");
			Assert.Contains("scene: slot", h.Show());
			h.Run("wait 6", "key escape", "wait 1");
			Assert.Contains("scene: lobby", h.Show());
			Assert.Equal(lobby, Listeners());
			h.Run("tap LobbyGameItem#0 OnClick", "wait 3", "tap GamePanelController OnMenuClick", "tap MenuDialog OnLobbyClick", "wait 1");
			Assert.Contains("scene: lobby", h.Show());
			Assert.Equal(lobby, Listeners());
		}
	}

	[Fact]
	public void CanSpinNeedsTheStakeOrFreeSpinsAndAsksOnceForAnOffer()
	{
		using (Harness h = Open())
		{
			SlotGame g = SlotGame.current;
			Assert.True(g.CanSpin());
			Player.current.money1 = 19;
			Assert.False(g.CanSpin());
			// Two failed checks in a row still ask the server for an offer only once.
			Assert.False(g.CanSpin());
			// The wait lets the offer request reach the server before the log is counted.
			h.Run("wait 0.5");
			Assert.Single(h.Server.Log, l => l.StartsWith("promotion/check_no_money_spin"));
			// A free spin allows a spin even with money short of the stake.
			g.free_spins = 1;
			Assert.True(g.CanSpin());
		}
	}

	// Records the events SlotGame's queue raises after the reels stop.
	static List<ESlotEvent> Record(ESlotEvent[] events)
	{
		List<ESlotEvent> seen = new List<ESlotEvent>();
		// Each handler captures its own e, the foreach variable of this iteration.
		foreach (ESlotEvent e in events) EventAggregator.AddListener(e, m => seen.Add(e));
		return seen;
	}

	[Fact]
	public void QueueAfterStopShowsTheWinThenLoopsItsLinesAndAutoModeSpinsOn()
	{
		using (Harness h = Open(p => { p.Level = 5; p.Experience = 1000; }))
		{
			ESlotEvent[] events = { ESlotEvent.SlotEventAllReelsStop, ESlotEvent.SlotEventWin, ESlotEvent.SlotEventCanSpin, ESlotEvent.SlotEventShowLines,
				ESlotEvent.SlotEventUnlockButtons, ESlotEvent.QueueEventStartLoop, ESlotEvent.SlotEventShowWinCombination, ESlotEvent.SlotEventTrySpin, ESlotEvent.SlotEventSpin };
			List<ESlotEvent> seen = Record(events);
			Force(h, 1, 1, 1, 2, 3);
			h.Run("tap UISpinButton OnButtonClick", "wait 8");
			// Skip(1) drops the SlotEventSpin that started the spin. The extra ShowWinCombination
			// is the loop's second line.
			Assert.Equal(events.Take(7).Concat(new[] { ESlotEvent.SlotEventShowWinCombination }), seen.Skip(1).Take(8));
			seen.Clear();
			Force(h, 1, 1, 1, 2, 3);
			h.Run("tap UISpinButton OnAutoClick", "wait 6");
			// In auto mode the win is shown once, the buttons stay locked and the next spin follows.
			Assert.Equal(new[] { ESlotEvent.SlotEventSpin, ESlotEvent.SlotEventAllReelsStop, ESlotEvent.SlotEventWin, ESlotEvent.SlotEventCanSpin, ESlotEvent.SlotEventShowLines, ESlotEvent.SlotEventTrySpin, ESlotEvent.SlotEventSpin }, seen.Take(7));
		}
	}
}
