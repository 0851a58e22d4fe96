// The start: first launch registers and reaches the lobby; a second launch logs in with the saved key and finds
// the player it left; a launch with the server down shows the error dialog and a retry completes the login; a retry
// while still down opens the dialog again, and a retry sends again every request that failed.
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class StartTests
{
	[Fact]
	public void FirstLaunchRegistersAndReachesLobby()
	{
		using (Harness h = new Harness().Boot())
		{
			Assert.Contains("scene: lobby", h.Show());
			Assert.Equal(new[] { "users/new", "users/login", "games/list" }, h.Server.Log.Select(l => l.Split(' ')[0]).Take(3));
		}
	}

	[Fact]
	public void SecondLaunchLogsInWithSavedKey()
	{
		// A fresh directory per test keeps a saved key from leaking between runs.
		string dir = Path.Combine(Path.GetTempPath(), "slots-test-relaunch-" + System.Guid.NewGuid().ToString("N"));
		string key;
		using (Harness h = new Harness(dataDir: dir).Boot())
		{
			// Log[1] is the users/login entry, so the text after '=' is the key the first launch
			// saved.
			key = h.Server.Log[1].Split('=')[1];
			using (Harness again = new Harness(dataDir: dir))
			{
				// Booting against the first server keeps one request log, so a single users/new
				// proves the relaunch did not register again.
				again.Boot(h.Server.BaseUrl);
				Assert.Contains("scene: lobby", again.Show());
				Assert.Single(h.Server.Log, l => l.StartsWith("users/new"));
				Assert.Equal("users/login key=" + key, h.Server.Log.Last(l => l.StartsWith("users/login")));
			}
		}
	}

	[Fact]
	public void LaterLaunchFindsThePlayerItLeft()
	{
		string dir = Path.Combine(Path.GetTempPath(), "slots-test-keep-" + System.Guid.NewGuid().ToString("N"));
		using (Harness h = new Harness(dataDir: dir).Boot())
		{
			h.Run("tap LobbyGameItem#0 OnClick", "wait 3", "tap UISpinButton OnButtonClick", "wait 6");
			// Only the GamePanel player lines are compared, so other scene output cannot make the
			// relaunch differ.
			System.Func<string, string[]> player = show => show.Split('\n').Where(l => Regex.IsMatch(l, "GamePanel/(money|level|experience|\\w+Container)")).ToArray();
			string[] hud = player(h.Show());
			Assert.Contains("  UI Root/ScreenSlot/currentRoot/GamePanel/money1Label: 9995", hud);
			using (Harness again = new Harness(dataDir: dir).Boot())
			{
				again.Run("tap LobbyGameItem#0 OnClick", "wait 3");
				Assert.Equal(hud, player(again.Show()));
			}
		}
	}

	[Fact]
	public void ServerDownShowsErrorAndRetryLogsIn()
	{
		using (Harness h = new Harness(startServer: false))
		{
			// Starting on port 0 takes a free port; stopping it leaves a port that refuses
			// connections, which a second harness reopens later.
			h.Server.Start(0);
			int port = h.Server.Port;
			h.Server.Stop();
			h.Boot("http://127.0.0.1:" + port + "/");
			Assert.Contains("ErrorDialog", h.Show());
			using (Harness up = new Harness(startServer: false))
			{
				up.Server.Start(port);
				h.Run("tap ErrorDialog OnRetryClick", "wait 3");
				Assert.Contains("scene: lobby", h.Show());
			}
		}
	}

	[Fact]
	public void RetryReopensTheDialogWhileDownThenResendsEveryFailedRequest()
	{
		using (Harness h = new Harness().Boot())
		{
			int port = h.Server.Port;
			h.Run("tap Game LoadScene lobby", "wait 0.2");
			// The port is kept so the server can be restarted at the same address the client
			// already uses.
			h.Server.Stop();
			h.Run("tap LobbyGameItem#0 OnClick", "wait 3");
			Assert.Contains("dialogs: ErrorDialog", h.Show());
			Assert.True(Transition.isActive());
			Assert.DoesNotContain("error:", h.Run("tap BoostPanelController OnOpenButtonClick", "wait 0.5", "tap BoostPanelController OnBuy1Click"));
			h.Run("tap ErrorDialog OnRetryClick", "wait 3");
			Assert.Contains("dialogs: ErrorDialog", h.Show());
			h.Server.Start(port);
			h.Run("tap ErrorDialog OnRetryClick", "wait 3");
			Assert.Contains("linesLabel: 20", h.Show());
		}
	}
}
