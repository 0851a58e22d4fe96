// The bonus games: each game started by a spin with three bonus symbols, played and collected, then
// the rules they rest on (match-3 swaps).
using System.Collections.Generic;
using System.Linq;
using GameServerStandIn;
using UnityEngine;
using Xunit;

public class BonusTests
{
	static PlayerData P(Harness h) { return h.Server.Players[GameServer.key]; }

	// Opens game 1, spins three bonus symbols onto the middle row and starts the game from the congratulations.
	static Harness Start(string game)
	{
		Harness h = new Harness().Boot();
		PlayerData p = P(h);
		p.Wild = p.Scatter = p.Bonus = 0;
		p.ForceBonusGame = game;
		h.Run("tap LobbyGameItem#0 OnClick", "wait 3");
		p.ForceStops = new[] { Server.BonusSym, Server.BonusSym, Server.BonusSym, 1, 2 }.Select((s, i) => Server.StopFor(1, i, s, 1)).ToArray();
		h.Run("tap UISpinButton OnButtonClick", "wait 6", "tap CongratulationsDialog OnStartClick", "wait 1");
		return h;
	}

	static Dictionary<string, object> Pending(Harness h) { return P(h).Game(1).PendingBonus; }

	// After collect: the server was asked once, the dialog is gone, the HUD shows the paid balance and the slot can spin.
	static void AssertCollected(Harness h, double money1)
	{
		Assert.Equal(1, h.Server.Log.Count(l => l.StartsWith("games/bonus_choice")));
		Assert.Equal(money1, P(h).Money1);
		string show = h.Show();
		Assert.Contains("dialogs: " + System.Environment.NewLine, show);
		Assert.Contains("money1Label: " + money1, show);
		Assert.Contains("UISpinButton/label: SPIN", show);
	}

	[Fact]
	public void BoxGameOpensChosenBoxAndPaysIt()
	{
		using (Harness h = Start("boxes"))
		{
			Assert.Contains("Pick a box!", h.Show());
			// The glow runs round the boxes, one at a time.
			DialogBoxGame d = Object.FindObjectsOfType<DialogBoxGame>()[0];
			Assert.Single(d.glows, g => g.enabled);
			int lit = d.glows.FindIndex(g => g.enabled);
			h.Run("wait 0.25");
			Assert.Single(d.glows, g => g.enabled);
			Assert.NotEqual(lit, d.glows.FindIndex(g => g.enabled));
			// Back does nothing during a bonus game.
			h.Run("key escape");
			Assert.Contains("dialogs: DialogBoxGame", h.Show());
			var awards = (Dictionary<string, object>)Pending(h)["awards"];
			string box = awards.First(a => ((Dictionary<string, object>)a.Value).ContainsKey("money1")).Key;
			int prize = (int)((Dictionary<string, object>)awards[box])["money1"];
			double before = P(h).Money1;
			h.Run("tap DialogBoxGame OnBoxSelect box" + box, "wait 6");
			string show = h.Show();
			Assert.Contains("box" + box + "/prize(Clone)/count: " + prize, show);
			Assert.Equal(6, show.Split('\n').Count(l => l.Contains("/prize(Clone)/count: ")));
			Assert.Contains("collect/scaleObject/win: " + prize, show);
			h.Run("tap DialogBoxGame OnCollectClick", "tap DialogBoxGame OnCollectClick", "wait 2");
			AssertCollected(h, before + prize);
		}
	}

	[Fact]
	public void OpenedBoxTakesNoSecondTap()
	{
		using (Harness h = Start("boxes"))
		{
			h.Run("tap DialogBoxGame OnBoxSelect box1");
			Assert.Contains("tap refused: box1's button is disabled", h.Run("tap DialogBoxGame OnBoxSelect box1", "wait 6"));
			Assert.Equal(6, h.Show().Split('\n').Count(l => l.Contains("/prize(Clone)/count: ")));
		}
	}

	[Fact]
	public void BoxFreeSpinsPrizeStartsTheFreeSpins()
	{
		using (Harness h = Start("fs_boxes"))
		{
			h.Run("tap DialogBoxGame OnBoxSelect box1", "wait 6", "tap DialogBoxGame OnCollectClick", "wait 2");
			int spins = P(h).Game(1).FreeSpins;
			Assert.True(spins > 0);
			Assert.Contains("FREE SPINS " + spins, h.Show());
			h.Run("wait 8");
			Assert.True(P(h).Game(1).FreeSpins < spins);
		}
	}

	[Fact]
	public void CoinGameDropsCoinsThroughNailsIntoSlotsAndPays()
	{
		using (Harness h = Start("coins"))
		{
			Dictionary<string, object> b = Pending(h);
			int[][] st = { (int[])b["stage1"], (int[])b["stage2"], (int[])b["stage3"] };
			int bonus = (int)b["coins_bonus"];
			Assert.Contains("start/scaleObject/BTN_BONUS_START: START", h.Show());
			h.Run("key escape", "tap DialogCoinGame OnStartClick", "wait 2");
			DialogCoinGame d = DialogCoinGame.current;
			double before = P(h).Money1;
			Assert.Contains("slot1/text: " + bonus / st[0][0], h.Show());
			// The first stage divides the bonus, the second multiplies it.
			Fall(h, 0);
			Assert.Equal(bonus / st[0][d.selectionInGame[0]], d.winSum);
			Fall(h, 1);
			int second = bonus / st[0][d.selectionInGame[0]] * st[1][d.selectionInGame[1]];
			Assert.Contains("risk/scaleObject/nowWin: " + second, h.Show());
			// A lost third round is played again for 5 gems.
			h.Run("tap DialogCoinGame OnRiskClick", "wait 1");
			Drop(h, System.Array.IndexOf(st[2], 0));
			Assert.Equal(0, d.winSum);
			Assert.True(d.againButton.isEnabled);
			Assert.Contains("loose/scaleObject/TEXT_BONUS_COIN_LOOSE: No luck this time!", h.Show());
			Assert.Contains("again/cost: 5", h.Show());
			h.Run("tap DialogCoinGame OnAgainClick", "wait 4");
			Assert.Equal(second, d.winSum);
			Assert.Equal(25, Player.current.money2);
			int last = System.Array.IndexOf(st[2], st[2].Max()), win = second * st[2][last];
			Drop(h, last);
			Assert.Contains("You won " + win + " coins!", h.Show());
			h.Run("tap DialogCoinGame OnCollectClick", "wait 2");
			Assert.Empty(DialogManager.current.dialogsList);
			AssertCollected(h, before + win);
			Assert.Equal(25, P(h).Money2);
		}
	}

	// Drops the coin and runs until it lands in a slot (a lit nail holds it until it blinks off), then the round's end.
	static void Fall(Harness h, int coin)
	{
		int n = DialogCoinGame.current.selectionInGame.Count;
		h.Run("send CoinObject#" + coin + " OnClick");
		for (int i = 0; i < 60 && DialogCoinGame.current.selectionInGame.Count == n; i++) h.Run("wait 0.5");
		h.Run("wait 4");
	}

	// Puts a coin over the slot and lets it fall in.
	static void Drop(Harness h, int slot)
	{
		CoinObject coin = DialogCoinGame.current.coins[0];
		coin.transform.localPosition = DialogCoinGame.current.slots[slot].transform.localPosition + new Vector3(0, 60, 0);
		h.Run("send CoinObject OnClick", "wait 4");
	}

	static string Item(int x, int y)
	{
		return "UIMatchItem#" + System.Array.IndexOf(Object.FindObjectsOfType<UIMatchItem>(), UIMatchDesk.current.matrix[x, y].uiitem);
	}

	// Rows top to bottom, no line: swapping the bottom row's B and A lines up A A A, and the drop then lines up B B B.
	static void Deal(MatchItem[,] m)
	{
		string[] rows = { "CDEFC", "EFCDE", "CDEFC", "DEBCD", "AABAB" };
		for (int x = 0; x < 5; x++)
			for (int y = 0; y < 5; y++) { m[x, y].id = rows[y][x] - 'A'; m[x, y].itemType = EMatch3ItemType.item; }
	}

	static bool HasLine(MatchItem[,] m)
	{
		for (int x = 0; x < 5; x++)
			for (int y = 0; y < 5; y++)
				if (x < 3 && m[x, y].id == m[x + 1, y].id && m[x, y].id == m[x + 2, y].id || y < 3 && m[x, y].id == m[x, y + 1].id && m[x, y].id == m[x, y + 2].id) return true;
		return false;
	}

	[Fact]
	public void Match3RoundScoresSwapsBuysAMinuteAndPays()
	{
		using (Harness h = Start("match3"))
		{
			Assert.Contains("rules/scaleObject/TEXT_BONUS_MATCH3_RULES", h.Show());
			h.Run("key escape", "tap Mach3Dialog OnStartClick", "wait 1");
			Assert.Contains("dialogs: Mach3Dialog", h.Show());
			Deal(UIMatchDesk.current.matrix);
			// Tapping two neighbours swaps them: B and A on the bottom row line up A A A.
			h.Run("send " + Item(2, 4) + " OnPress true", "send " + Item(3, 4) + " OnPress true", "wait 3");
			int score = UIMatchDesk.current.score;
			Assert.True(score > 0);
			h.Run("wait 58");
			Assert.Contains("won/scaleObject/coins: You collected " + score + " coins!", h.Show());
			h.Run("tap Mach3Dialog OnMinuteClick", "wait 2");
			Assert.Contains("desk/timer: 00:5", h.Show());
			h.Run("wait 60");
			Assert.Contains("won/scaleObject/wilds: +" + UIMatchDesk.current.wilds, h.Show());
			PlayerData p = P(h);
			(double, int, int) paid = (p.Money1 + score, UIMatchDesk.current.wilds, UIMatchDesk.current.scatters);
			h.Run("tap Mach3Dialog OnCollectClick", "wait 1");
			AssertCollected(h, paid.Item1);
			// The extra minute cost 5 gems; wild and scatter tiles cleared are the player's.
			Assert.Equal((25.0, paid.Item2, paid.Item3), (p.Money2, p.Wild, p.Scatter));
		}
	}

	[Fact]
	public void Match3SwapsNeighboursUndoesNoLineAndCascades()
	{
		using (Harness h = Start("match3"))
		{
			h.Run("tap Mach3Dialog OnStartClick", "wait 1");
			UIMatchDesk desk = UIMatchDesk.current;
			MatchItem[,] m = desk.matrix;
			Deal(m);
			MatchItem[,] start = (MatchItem[,])m.Clone();
			h.Run("send " + Item(0, 0) + " OnPress true", "send " + Item(2, 0) + " OnPress true");
			Assert.Same(m[2, 0].uiitem, UIMatchItem.selected);
			// A neighbour swap that makes no line goes back.
			h.Run("send " + Item(1, 0) + " OnPress true", "wait 1");
			Assert.Equal(start.Cast<MatchItem>(), m.Cast<MatchItem>());
			Assert.Equal(new Vector3(desk.GetItemPosition(1, 0).x, desk.GetItemPosition(1, 0).y, 0), m[1, 0].uiitem.transform.localPosition);
			Assert.Equal(0, desk.score);
			MatchItem[] gone = { start[0, 4], start[1, 4], start[3, 4], start[2, 4], start[4, 4], start[2, 3] };
			GameObject[] tiles = gone.Select(i => i.uiitem.gameObject).ToArray();
			h.Run("send " + Item(3, 4) + " OnPress true", "send " + Item(3, 4) + " OnDrag -50,0", "wait 3");
			Assert.All(tiles, t => Assert.True(t == null));
			// Each line pays (n-2)^1.5 * 3 times the stake / 30, times the cascade step.
			int pay = Mathf.Max(1, (int)(3f * SlotGame.current.bet * SlotGame.current.lines / 30f));
			Assert.True(desk.score >= pay + 2 * pay);
			Assert.Same(start[0, 3], m[0, 4]);
			Assert.True(MatchItem.CanMove);
			Assert.DoesNotContain(null, m.Cast<MatchItem>());
			Assert.False(HasLine(m));
		}
	}
}
