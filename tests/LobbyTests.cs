// The lobby: tiles, opening and downloading games, locked games, the old carousel, menu, settings,
// language, Back, museum, map and cross-promotion; then the rules they rest on.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	// The lobby after the launch, with whatever the launch opened (an ad) closed.
	static Harness Lobby()
	{
		Harness h = new Harness().Boot();
		// Iterates over a copy, so closing a dialog can change dialogsList without breaking the
		// loop.
		foreach (DialogBase d in DialogManager.current.dialogsList.ToArray()) d.CloseDialog();
		h.Run("wait 1");
		return h;
	}

	static T Find<T>(string name) where T : Component
	{
		return Object.FindObjectsOfType<T>().First(c => c.name == name);
	}

	static LobbyGameItem_old Front()
	{
		// The tile with the lowest local z counts as the front one.
		return Object.FindObjectsOfType<LobbyGameItem_old>().OrderBy(i => i.transform.localPosition.z).First();
	}

	[Fact]
	public void LobbyShowsEachGamesTileFromTheList()
	{
		using (Harness h = Lobby())
		{
			string show = h.Show();
			Assert.Contains("Games/game_2/loadSprite/label: DOWNLOAD", show);
			Assert.Contains("Games/game_3/lockTransform/label: LOCKED", show);
			Assert.Contains("game_3/lockTransform/locker1/padlock", show);
			Assert.DoesNotContain("game_1/loadSprite", show);
			Assert.DoesNotContain("game_1/lockTransform", show);
			Assert.DoesNotContain("game_2/lockTransform", show);
			Assert.Contains("LobbyGameSelector/old_3/lockTransform/label: LOCKED", show);
		}
	}

	[Fact]
	public void TappingALoadedGameOpensTheSlot()
	{
		using (Harness h = Lobby())
		{
			h.Run("send LobbyGameItem#0 OnClick", "wait 1");
			Assert.Contains("scene: slot", h.Show());
			Assert.Equal(1, Game.current.currentGame.game_id);
		}
	}

	[Fact]
	public void AGameIsDownloadedFirstThenOpens()
	{
		using (Harness h = Lobby())
		{
			h.Run("send LobbyGameItem#1 OnClick");
			Assert.Contains("text: Loading Desert Caravan...", h.Show());
			int port = h.Server.Port;
			// The port is kept so the restarted server answers at the same BaseUrl.
			h.Server.Stop();
			h.Run("tap LoadGameDialog OnLoadClick", "wait 1", "send LobbyGameItem#1 OnClick");
			// A failed download leaves the game not loaded, so tapping the tile opens
			// LoadGameDialog again.
			Assert.Contains("dialogs: LoadGameDialog", h.Show());
			h.Server.Start(port);
			h.Run("tap LoadGameDialog OnLoadClick", "wait 1");
			Assert.Contains("bundles/game_2 key=", h.Server.Log);
			Assert.Equal("game_2\n", File.ReadAllText(Path.Combine(h.DataDir, "bundles", "game_2")));
			Assert.DoesNotContain("game_2/loadSprite", h.Show());
			h.Run("send LobbyGameItem#1 OnClick", "wait 1");
			Assert.Contains("scene: slot", h.Show());
		}
	}

	[Fact]
	public void ALockedGameShowsItsMuseumPackWithTheCollectedArtifactsLit()
	{
		using (Harness h = Lobby())
		{
			Player.current.artefacts_level = 5;
			h.Run("send LobbyGameItem#2 OnClick", "wait 1");
			string show = h.Show();
			Assert.Contains("dialogs: GameIsLockedDialog", show);
			Assert.Contains("museum_pack_3(Clone)/artifact1/label: artifact 3-1", show);
			// With artefacts_level 5 game 3 has one artifact collected (see ArtifactsCollected
			// below), so only artifact1 is lit.
			Assert.DoesNotContain("artifact2", show);
			Assert.False(Object.FindObjectsOfType<UILabel>().First(l => l.name == "title").enabled);
		}
	}

	[Fact]
	public void AShortDragSnapsBackAndAFlingTurnsTheCarouselToTheNextTile()
	{
		using (Harness h = Lobby())
		{
			Assert.Equal("old_1", Front().name);
			// A short drag snaps back to the nearest tile.
			h.Run("send LobbyGameSelector OnPress true", "send LobbyGameSelector OnDrag -50,0", "send LobbyGameSelector OnPress false", "wait 2");
			Assert.Equal("old_1", Front().name);
			// A tile at rest in front stands at 180 degrees, within 0.01.
			Assert.True(Mathf.Abs(Mathf.DeltaAngle(Front().currentAngle, 180)) < 0.01f);
			h.Run("send LobbyGameSelector OnPress true", "send LobbyGameSelector OnDrag 300,0", "send LobbyGameSelector OnPress false", "wait 6");
			LobbyGameItem_old front = Front();
			Assert.Equal("old_2", front.name);
			Assert.True(Mathf.Abs(Mathf.DeltaAngle(front.currentAngle, 180)) < 0.01f);
			Assert.Equal(600, front.transform.localPosition.z, 1);
			// A slow long drag, then, while the carousel turns old_1 to the front, a short drag back, released as old_1
			// passes old_2 (old_1 at -120.5, old_2 at 119.5): the snap goes on to old_1.
			h.Run("send LobbyGameSelector OnPress true", "send LobbyGameSelector OnDrag 590,0", "wait 1", "send LobbyGameSelector OnPress false");
			h.Run("send LobbyGameSelector OnPress true", "send LobbyGameSelector OnDrag -75,0", "send LobbyGameSelector OnPress false", "wait 6");
			Assert.Equal("old_1", Front().name);
		}
	}

	[Fact]
	public void MenuSettingsTurnMusicOffAndTheMusicFollows()
	{
		using (Harness h = Lobby())
		{
			AudioSource music = Object.FindObjectsOfType<SoundBackground>()[0].GetComponent<AudioSource>();
			Assert.True(music.isPlaying);
			h.Run("tap LobbyScreen OnMenuClick");
			Assert.Contains("buttonMusic/label: MUSIC OFF", h.Show());
			Assert.Contains("buttonQuit/label: QUIT", h.Show());
			h.Run("tap MenuDialog OnSettingsClick");
			Find<UIToggle>("toggleMusic").SendMessage("OnClick");
			h.Run("tap SettingsDialog OnMusicSet");
			Assert.False(GameSettings.MusicEnable);
			Assert.False(music.enabled);
			// A default of 1 means a missing key fails the check, so 0 must really have been
			// saved.
			Assert.Equal(0, PlayerPrefs.GetInt("MUSIC", 1));
			h.Run("key escape", "wait 1", "tap LobbyScreen OnMenuClick");
			Assert.Contains("buttonMusic/label: MUSIC ON", h.Show());
		}
	}

	[Fact]
	public void ChoosingALanguageRelabelsTheLobbyAndIsKept()
	{
		using (Harness h = Lobby())
		{
			h.Run("tap LobbyScreen OnMenuClick", "tap MenuDialog OnLanguageClick", "wait 0.5");
			Assert.Contains("currentLanguage: English", h.Show());
			Find<UIToggle>("German").SendMessage("OnClick");
			h.Run("tap LanguageSelectorDialog OnLanguageClick German");
			Assert.Contains("currentLanguage: German", h.Show());
			Assert.Contains("ButtonMenu/label: MENÜ", h.Show());
			// Kept in PlayerPrefs, so the choice outlives the session.
			Assert.Equal("German", PlayerPrefs.GetString("GAMELANGUAGE", ""));
		}
	}

	[Fact]
	public void QuitFromTheMenuAsksThenExits()
	{
		using (Harness h = Lobby())
		{
			h.Run("tap LobbyScreen OnMenuClick", "tap MenuDialog OnQuitClick");
			Assert.Contains("dialogs: ConfirmExitGameDialog", h.Show());
			h.Run("tap ConfirmExitGameDialog OnExitClick");
			Assert.True(Engine.QuitRequested);
		}
	}

	[Fact]
	public void BackClosesTheTopDialogOnlyThenAsksToQuit()
	{
		using (Harness h = Lobby())
		{
			h.Run("tap LobbyScreen OnMenuClick", "tap MenuDialog OnSettingsClick", "key escape", "wait 1");
			// Line endings are normalized so an empty dialog list matches as "dialogs: " followed
			// by a newline.
			Assert.Contains("dialogs: \n", h.Show().Replace("\r", ""));
			h.Run("key escape", "wait 1");
			Assert.Contains("dialogs: ConfirmExitGameDialog", h.Show());
			h.Run("key escape", "wait 1");
			Assert.Contains("dialogs: \n", h.Show().Replace("\r", ""));
		}
	}

	[Fact]
	public void MuseumShowsPacksDescriptionsAndGoesBack()
	{
		using (Harness h = Lobby())
		{
			h.Run("tap Game LoadScene museum", "wait 1");
			Assert.Contains("exposition_0/museum_pack_2(Clone)/title: Collection 2", h.Show());
			h.Run("send MuseumGameItem#0 OnClick", "wait 1");
			Assert.Contains("exposition_1/museum_pack_1(Clone)/artifact4/label: artifact 1-4", h.Show());
			Assert.True(Find<MuseumGameItem>("item_1").statusIcon.enabled);
			Assert.False(Find<MuseumGameItem>("item_2").statusIcon.enabled);
			Assert.Equal(new Vector3(0, -40, 0), Find<MuseumExposition>("exposition_1").transform.localPosition);
			Find<MuseumGamePack>("museum_pack_1(Clone)").OnW2_Click();
			h.Run("wait 1");
			Assert.Contains("textName: Exhibit 1-2", h.Show());
			h.Run("key escape", "wait 1");
			Assert.Contains("scene: museum\ndialogs: \n", h.Show().Replace("\r", ""));
			h.Run("key escape", "wait 1");
			Assert.Contains("scene: lobby", h.Show());
		}
	}

	[Fact]
	public void TheMapCentresOnThePlayersGameAlongItsPath()
	{
		using (Harness h = Lobby())
		{
			h.Run("tap LobbyScreen OnMapClick", "wait 0.5");
			MapDialog map = Object.FindObjectsOfType<MapDialog>()[0];
			Assert.DoesNotContain("ButtonMenu", h.Show());
			// Centring moves the map by the negative of the marker's position.
			Assert.Equal(-map.mapObjects[Player.current.lastOpenedGame].transform.localPosition, map.mapTransform.localPosition);
			Assert.Equal(4 * 5, map.ui_line.geometry.verts.size);
			h.Run("tap MapDialog CloseDialog");
			Assert.Contains("ButtonMenu/label: MENU", h.Show());
		}
	}

	[Fact]
	public void OtherGamesPageTheirListAndOpenTheirPage()
	{
		using (Harness h = Lobby())
		{
			h.Run("tap LobbyScreen OnOtherGamesClick 1", "wait 1");
			Assert.Equal(12, Object.FindObjectsOfType<OtherGamesDialogItem>().Count(i => i.gameObject.name == "blankItem(Clone)"));
			UIScrollView scroll = Object.FindObjectsOfType<UIScrollView>().First(s => s.name == "scroll");
			h.Run("tap OtherGamesDialog OnNextListClick", "wait 2");
			// The next page scrolls to the end: six 190-wide columns less the 880 view gives 260.
			Assert.Equal(6 * 190 - 880, scroll.panel.clipOffset.x, 1);
			h.Run("tap OtherGamesDialog OnPrevListClick", "wait 2");
			Assert.Equal(0, scroll.panel.clipOffset.x, 1);
			h.Run("send OtherGamesDialogItem#2 OnClick");
			// Item #2 opens the page of game 3 under the server's promo/ path.
			Assert.Equal(h.Server.BaseUrl + "promo/3", Engine.OpenedUrls.Last());
			h.Run("key escape", "wait 1", "tap LobbyScreen OnOtherGamesClick 2", "wait 1");
			Assert.Contains("singleItem/buttonText: PLAY NOW", h.Show());
			// An odd count: the last column pages into view too; no banners: an empty single dialog.
			OtherGamesController.current.otherGamesListIcons.RemoveAt(11);
			OtherGamesController.current.otherGamesListBanners.Clear();
			h.Run("key escape", "wait 1", "tap LobbyScreen OnOtherGamesClick 1", "wait 1", "tap OtherGamesDialog OnNextListClick", "wait 2");
			// Eleven icons still fill six columns, so the end offset stays 260.
			Assert.Equal(6 * 190 - 880, Object.FindObjectsOfType<UIScrollView>().First(s => s.name == "scroll").panel.clipOffset.x, 1);
			Assert.DoesNotContain("error", h.Run("key escape", "wait 1", "tap LobbyScreen OnOtherGamesClick 2", "wait 1"));
			Assert.DoesNotContain("singleItem", h.Show());
		}
	}

	// Rules the jobs rest on.

	[Fact]
	public void ArtifactsCountFullUpToTheLastOpenedGameThenTheLevelsRest()
	{
		using (Harness h = Lobby())
		{
			Player.current.artefacts_level = 5;
			// With artefacts_level 5, games 1 to 4 give 4, 4, 1 and 0 collected artifacts.
			Assert.Equal(new[] { 4, 4, 1, 0 }, new[] { 1, 2, 3, 4 }.Select(LobbyScreen.ArtifactsCollected));
			h.Run("tap Game LoadScene lobby", "wait 1");
			string show = h.Show();
			Assert.DoesNotContain("game_3/lockTransform/locker2", show);
			Assert.Contains("game_3/lockTransform/locker1", show);
			Assert.Contains("game_3/lockTransform/locker3", show);
		}
	}

	[Fact]
	public void SoundOffSilencesEffects()
	{
		using (Harness h = Lobby())
		{
			// PlayFX returns null when sound is off, so null here means the effect was not played.
			Assert.NotNull(GameSound.PlayFX(new AudioClip()));
			h.Run("tap LobbyScreen OnMenuClick", "tap MenuDialog OnSoundClick");
			Assert.False(GameSettings.SoundEnable);
			Assert.Null(GameSound.PlayFX(new AudioClip()));
			Assert.Contains("buttonSound/label: SOUND ON", h.Show());
		}
	}
}
