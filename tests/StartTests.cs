// The start: first launch registers and reaches the lobby; a second launch logs in with the saved key;
// a launch with the server down shows the error dialog and a retry completes the login.
using System.IO;
using System.Linq;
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
		string dir = Path.Combine(Path.GetTempPath(), "slots-test-relaunch-" + System.Guid.NewGuid().ToString("N"));
		string key;
		using (Harness h = new Harness(dataDir: dir).Boot())
		{
			key = h.Server.Log[1].Split('=')[1];
			using (Harness again = new Harness(dataDir: dir))
			{
				again.Boot(h.Server.BaseUrl);
				Assert.Contains("scene: lobby", again.Show());
				Assert.Single(h.Server.Log, l => l.StartsWith("users/new"));
				Assert.Equal("users/login key=" + key, h.Server.Log.Last(l => l.StartsWith("users/login")));
			}
		}
	}

	[Fact]
	public void ServerDownShowsErrorAndRetryLogsIn()
	{
		using (Harness h = new Harness(startServer: false))
		{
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
}
