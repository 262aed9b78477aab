/*
 * Drives the running game through its own text commands to check the options panel end to end.
 * Each test starts a fresh game, opens the panel from the game menu, taps or clicks controls, and
 * asserts on the printed screen, the global options and the save. Most tests restart on the same
 * data folder and check again, so they cover both the live effect and what was saved. Downloads
 * come from a local folder whose file URL is put into the asset URL setting. Network reachability
 * is set before each tap to choose the no-internet, mobile-data or local-network path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The options panel: settings, language, tilesets, backgrounds, reset boards, credits/help/more games.
public class OptionsTests
{
	/// <summary>
	/// Path prefix of the items in the tileset list; an item name is appended, so Tiles + "modern"
	/// gives "Options/Tilesets/modern", and "/Selected" after it marks the chosen one.
	/// </summary>
	const string Tiles = "Options/Tilesets/";
	const string Backgrounds = "Options/Backgrounds/";

	/// <summary>
	/// Returns the printed Options panel after the menu click and a half-second wait, so callers
	/// can assert on its lines straight away.
	/// </summary>
	static string OpenOptions()
	{
		return TestGame.Run("click GameMenu ButtonOptions", "wait 0.5", "show Options");
	}

	// A folder for the asset URL setting holding the downloadable tileset and background (none if empty).
	static void AssetFolder(bool empty = false)
	{
		// The folder sits under DataPath, so each fresh start gets its own folder, while a restart
		// with kept data still sees it.
		string dir = Path.Combine(TestGame.DataPath, empty ? "empty" : "assets");
		Directory.CreateDirectory(dir);
		if (!empty)
		{
			// These bytes are compared later with the cached copy, so a download has to copy the
			// content and not just create a file with the right name.
			File.WriteAllBytes(Path.Combine(dir, "modern.png"), new byte[] { 1, 2, 3 });
			File.WriteAllBytes(Path.Combine(dir, "ScBackground-02.png"), new byte[] { 4, 5, 6 });
		}
		// AbsoluteUri turns the folder path into a file URL, and the added slash makes it end in a
		// folder separator.
		OnlineOptions.assetbundleurl = new Uri(dir).AbsoluteUri + "/";
	}

	static string CacheFile(string name)
	{
		// The Cache folder under the data path is where the tests expect downloaded tilesets and
		// backgrounds to land.
		return Path.Combine(TestGame.DataPath, "Cache", name);
	}

	static string Popups()
	{
		// Joins the queued popup messages with "|" so one Contains can find any of them; an empty
		// queue gives "", which the cache test uses to show that no download message was queued.
		return string.Join("|", TestGame.Main.ThePopupMessageBehaviour.ListQueuedMessages.ConvertAll(m => m.Message));
	}

	static void Restart()
	{
		// Quitting and then starting with keepData reuses the same persistentDataPath while
		// statics are reset, so only what was saved survives.
		TestGame.Run("quit");
		TestGame.Start(keepData: true);
	}

	[Fact]
	public void SettingsShowTheirValuesTakeEffectAndAreSavedOnClose()
	{
		TestGame.Start();
		// Opens the first board of the second group and goes back to the menu, so tiles are on
		// screen for the shadow check.
		TestGame.Run("click GameMenu ButtonBoards", "wait 0.5", "tap BoardGroups/ScrollableArea/List/Item-001", "wait 0.5",
			"tap Boards/ScrollableArea/List/Item-000", "wait 1", "tap ButtonMenu", "wait 0.5");
		// Tiles print "colour 0.6" while shadows are on; once the Shadows box is toggled, the
		// check further down expects it gone.
		Assert.Contains("colour 0.6", TestGame.Run("show Board/Tiles"));
		string shown = OpenOptions();
		// These are the values shown on a first start; each line must end in a newline so that,
		// for example, "0.40" can't match a longer number.
		foreach (string line in new[] { "CheckboxShadows: [x]", "CheckboxTime: [ ]", "CheckboxSortOnStars: [ ]", "CheckboxQuickMatch: [ ]",
			"CheckboxMatchesLeft: [ ]", "CheckboxNotifications: [x]", "CheckboxFullscreen: [ ]", "SliderMusic: 0.40", "SliderSound: 0.65",
			"ButtonLanguage/Label: English", "SpriteFlag: [flag-english]" })
		{
			Assert.Contains("Options/" + line + "\n", shown);
		}
		Assert.DoesNotContain("SceneMain/TextTime", TestGame.Run("show SceneMain"));

		OptionsBehaviour options = TestGame.Main.TheOptionsBehaviour;
		options.ScollBarMusic.Value = 0.8f;
		Assert.Equal(0.8f, TestGame.Main.TheMusicPlayer.AudioSourceMusic.volume);
		options.ScollBarSound.Value = 0.03f; // below 0.05 is off
		// 0.03 falls below the cut-off, so SoundVolume reads 0 and not 0.03.
		Assert.Equal(0f, Globals.options.SoundVolume);
		options.ScollBarSound.Value = 0.2f;
		Assert.Equal(0.2f, TestGame.Main.AudioSourceSound.volume);
		// Music volume is still 0.8 after the sound slider moved, so the two sliders act
		// independently.
		Assert.Equal(0.8f, TestGame.Main.TheMusicPlayer.AudioSourceMusic.volume);
		// Each tap flips its box, so all seven end opposite to the defaults checked above.
		foreach (string box in new[] { "Shadows", "Time", "SortOnStars", "QuickMatch", "MatchesLeft", "Notifications", "Fullscreen" })
		{
			TestGame.Run("tap Options/Checkbox" + box);
		}
		// Fullscreen applies on the tap itself, unlike ShowTime on the next line.
		Assert.True(Screen.fullScreen);
		Assert.False(Globals.options.ShowTime); // taken over when the panel closes
		// Clicking the menu's Options button again closes the panel, and only then does ShowTime
		// reach the options and the save.
		TestGame.Run("click GameMenu ButtonOptions", "wait 0.5");
		Assert.True(Globals.savegame.save.GetBool("s.o.ShowTime"));
		string screen = TestGame.Run("show");
		Assert.Contains("SceneMain/TextTime:", screen);
		Assert.Contains("SceneMain/TextMatchesLeft: Matches: ", screen);
		Assert.DoesNotContain("colour 0.6", TestGame.Run("show Board/Tiles"));

		// After the restart the time text is shown at once, read from the save.
		Restart();
		Assert.Contains("SceneMain/TextTime:", TestGame.Run("show SceneMain"));
		TestGame.Run("tap ButtonMenu", "wait 0.5");
		shown = OpenOptions();
		// The same boxes now read inverted and the sliders keep 0.80 and 0.20, so slider values
		// were saved as well.
		foreach (string line in new[] { "CheckboxShadows: [ ]", "CheckboxTime: [x]", "CheckboxSortOnStars: [x]", "CheckboxQuickMatch: [x]",
			"CheckboxMatchesLeft: [x]", "CheckboxNotifications: [ ]", "SliderMusic: 0.80", "SliderSound: 0.20" })
		{
			Assert.Contains("Options/" + line + "\n", shown);
		}
	}

	[Fact]
	public void LanguageAsksOnceThenChangesEveryTextAndIsUsedAtTheNextStart()
	{
		TestGame.Start();
		OpenOptions();
		// The first language change asks for confirmation; Cancel must leave English in place.
		TestGame.Run("click Options ButtonLanguage", "wait 0.5");
		Assert.Contains("MessageBox/LabelMessage: Change the language?", TestGame.Run("show MessageBox"));
		TestGame.Run("click MessageBox ButtonCancel", "wait 0.5");
		Assert.Contains("Options/ButtonLanguage/Label: English", TestGame.Run("show Options"));

		// Confirming moves to the next language, Suomi, and menu labels outside the panel are
		// translated at once.
		TestGame.Run("click Options ButtonLanguage", "wait 0.5", "click MessageBox ButtonConfirm", "wait 0.5");
		string shown = TestGame.Run("show");
		Assert.Contains("Options/ButtonLanguage/Label: Suomi", shown);
		Assert.Contains("Options/SpriteFlag: [flag-finnish]", shown);
		Assert.Contains("GameMenu/ButtonBoards/Label: Pelilaudat", shown);
		// A second click after a confirmed change asks nothing and moves straight on to Français.
		TestGame.Run("click Options ButtonLanguage");
		shown = TestGame.Run("show");
		Assert.DoesNotContain("MessageBox/", shown);
		Assert.Contains("Options/ButtonLanguage/Label: Français", shown);
		Assert.Contains("GameMenu/ButtonBoards/Label: Plateaux", shown);

		Restart();
		// The chosen language is applied from the save before any panel is opened.
		Assert.Contains("GameMenu/ButtonBoards/Label: Plateaux", TestGame.Run("show GameMenu"));
		shown = OpenOptions();
		Assert.Contains("Options/ButtonLanguage/Label: Français", shown);
		Assert.Contains("Options/SpriteFlag: [flag-french]", shown);
	}

	[Fact]
	public void LanguageOrderGoesThroughAllFifteenAndWrapsRound()
	{
		TestGame.Start();
		OpenOptions();
		// The confirmed click already moved to finnish, so index 0 is checked without another
		// click.
		TestGame.Run("click Options ButtonLanguage", "wait 0.5", "click MessageBox ButtonConfirm");
		// Sixteen entries: the last repeats the first, so the final click proves that english
		// wraps back to finnish.
		string[] order = { "finnish", "french", "german", "italian", "japanese", "korean", "norwegian", "brazil_portuguese", "russian",
			"american_spanish", "swedish", "chinese", "danish", "dutch", "english", "finnish" };
		for (int i = 0; i < order.Length; i++)
		{
			if (i > 0) TestGame.Run("click Options ButtonLanguage");
			Assert.Equal(order[i], Globals.options.Language);
			Assert.Contains("Options/SpriteFlag: [flag-" + order[i] + "]", TestGame.Run("show Options/SpriteFlag"));
			// The button label must equal the LANGUAGENAME text of the language now in force.
			Assert.Equal(Globals.textManager.GetText("LANGUAGENAME"), TestGame.Main.TheOptionsBehaviour.LabelButtonLanguage.text);
		}
	}

	[Fact]
	public void TilesetsBuiltInAtOnceDownloadableSaysNoInternetOrDownloadsCachesAndApplies()
	{
		TestGame.Start();
		AssetFolder();
		OpenOptions();
		// With no internet, tapping the downloadable tileset shows a message, the selection stays
		// on classic6 and nothing is cached.
		Application.internetReachability = NetworkReachability.NotReachable;
		TestGame.Run("tap " + Tiles + "modern", "wait 0.5");
		Assert.Contains("MessageBox/LabelMessage: The tileset can't be downloaded: there is no internet connection.", TestGame.Run("show MessageBox"));
		Assert.Contains(Tiles + "classic6/Selected", TestGame.Run("click MessageBox ButtonConfirm", "show " + Tiles));
		Assert.False(File.Exists(CacheFile("modern.png")));

		// On a local network the download starts without asking; its popup is queued before any
		// wait.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		TestGame.Run("tap " + Tiles + "modern");
		Assert.Contains("Downloading the tileset...", Popups());
		TestGame.Run("wait 0.1");
		// After a short wait the cached file holds the source bytes, and the tileset is applied
		// with the texture named after the file.
		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(CacheFile("modern.png")));
		Assert.Contains("Download finished", Popups());
		Assert.Equal("modern", Globals.options.Tileset);
		Assert.Equal("modern", TestGame.Main.TheTileset.Tileset);
		Assert.Equal("modern.png", TestGame.Main.ScDataTileset.materialInsts[0].mainTexture.name);
		// Applying the tileset leaves the game menu hidden.
		Assert.Equal(NorvitiaPanel.PANEL_STATE.HIDDEN, TestGame.Main.TheGameMenuBehaviour.PanelState);

		Restart();
		// The downloaded tileset is still selected after a restart.
		Assert.Contains(Tiles + "modern/Selected", OpenOptions());
		// The built-in classic6 applies on the tap with no wait and no download.
		TestGame.Run("tap " + Tiles + "classic6");
		Assert.Equal("classic6", TestGame.Main.TheTileset.Tileset);
		Assert.Contains(Tiles + "classic6/Selected", TestGame.Run("show " + Tiles));
	}

	[Fact]
	public void BackgroundsPremiumOpensUpgradeDownloadableAsksOnMobileDataAndSaysNoInternet()
	{
		TestGame.Start();
		AssetFolder();
		OpenOptions();
		// ScBackground-03 is a premium item: confirming its message opens the upgrade panel and
		// the background stays ScBackground-01.
		TestGame.Run("tap " + Backgrounds + "ScBackground-03", "wait 0.5");
		Assert.Contains("This background comes with any board pack.", TestGame.Run("show MessageBox/LabelMessage"));
		TestGame.Run("click MessageBox ButtonConfirm", "wait 0.5");
		Assert.True(TestGame.Main.TheUpgradeBehaviour.IsActive);
		Assert.Equal("ScBackground-01", Globals.options.Background);

		OpenOptions();
		Application.internetReachability = NetworkReachability.NotReachable;
		TestGame.Run("tap " + Backgrounds + "ScBackground-02", "wait 0.5");
		Assert.Contains("there is no internet connection", TestGame.Run("show MessageBox/LabelMessage"));
		TestGame.Run("click MessageBox ButtonConfirm");
		// On mobile data the download asks first; Cancel leaves no cached file and the background
		// unchanged.
		Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
		TestGame.Run("tap " + Backgrounds + "ScBackground-02", "wait 0.5");
		Assert.Contains("over your mobile data connection?", TestGame.Run("show MessageBox/LabelMessage"));
		TestGame.Run("click MessageBox ButtonCancel", "wait 0.5");
		Assert.False(File.Exists(CacheFile("ScBackground-02.png")));
		Assert.Equal("ScBackground-01", Globals.options.Background);
		TestGame.Run("tap " + Backgrounds + "ScBackground-02", "wait 0.5", "click MessageBox ButtonConfirm");
		Assert.Contains("Downloading the background...", Popups());
		TestGame.Run("wait 0.1");
		Assert.True(File.Exists(CacheFile("ScBackground-02.png")));
		Assert.Contains("Background downloaded", Popups());
		Assert.Equal("ScBackground-02", Globals.options.Background);
		Assert.Equal("ScBackground-02.png", TestGame.Main.ScDataBackground.materialInsts[0].mainTexture.name);

		// on a local network it downloads without asking
		File.Delete(CacheFile("ScBackground-02.png"));
		TestGame.Run("tap ButtonMenu", "wait 0.5");
		OpenOptions();
		TestGame.Run("tap " + Backgrounds + "ScBackground-01", "wait 0.5", "tap ButtonMenu", "wait 0.5");
		OpenOptions();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		TestGame.Run("tap " + Backgrounds + "ScBackground-02");
		// On a local network no message box appears before the download.
		Assert.DoesNotContain("MessageBox/", TestGame.Run("show MessageBox"));
		TestGame.Run("wait 0.1");
		Assert.True(File.Exists(CacheFile("ScBackground-02.png")));
		Assert.Equal("ScBackground-02", Globals.options.Background);

		Restart();
		// After a restart the downloaded background is applied from the first frame.
		Assert.Equal("ScBackground-02.png", TestGame.Main.ScDataBackground.materialInsts[0].mainTexture.name);
		Assert.Contains(Backgrounds + "ScBackground-02/Selected", OpenOptions());
	}

	// Plays the board in progress to its end, in an order found beforehand that leaves no dead end.
	static void FinishBoard()
	{
		// Solve starts with no known dead ends; a null result fails the assert instead of tapping
		// into a stuck board.
		List<Tile> order = Solve(TestGame.Main.TheBoard.GetTilesLeft(), new HashSet<long>());
		Assert.NotNull(order);
		foreach (Tile tile in order)
		{
			TestGame.Run("tap Board/Tiles/" + tile.name);
		}
		// After the last pair the wait lets the result appear; tapping Finished dismisses it.
		TestGame.Run("wait 1.5", "tap Finished", "wait 1");
	}

	static List<Tile> Solve(List<Tile> left, HashSet<long> deadEnds)
	{
		// The key is a bitmask of the remaining tile indexes: tiles 0 and 3 left give 1 + 8 = 9.
		long key = 0;
		left.ForEach(t => key |= 1L << t.Index);
		// An empty set is solved and returns an empty list to build on. A set seen before can only
		// have failed, because a success returns straight up the recursion, so a repeated key
		// gives null without searching again.
		if (left.Count == 0 || !deadEnds.Add(key)) return left.Count == 0 ? new List<Tile>() : null;
		// Free tiles are found once against the whole remaining set, before any pair is taken out.
		List<Tile> free = left.FindAll(t => Board.IsFree(t, left));
		foreach (Tile a in free)
		{
			// Only partners with the same Face and a higher Index are tried, so each pair is tried
			// once and not also in reverse order.
			foreach (Tile b in free.FindAll(t => t.Index > a.Index && t.Face == a.Face))
			{
				List<Tile> rest = left.FindAll(t => t != a && t != b);
				List<Tile> tail = Solve(rest, deadEnds);
				if (tail != null)
				{
					// The pair goes in front of the solved rest, so the list reads in tap order.
					tail.InsertRange(0, new[] { a, b });
					return tail;
				}
			}
		}
		return null;
	}

	static string BoardOne()
	{
		// Prints the first board of the second group, where its stars sprite and best time can be
		// read.
		return TestGame.Run("click GameMenu ButtonBoards", "wait 0.5", "tap BoardGroups/ScrollableArea/List/Item-001", "wait 0.5",
			"show Boards/ScrollableArea/List/Item-000");
	}

	[Fact]
	public void ResetBoardsClearsStarsAndTimesOnlyAfterYes()
	{
		TestGame.Start();
		TestGame.Run("click GameMenu ButtonBoards", "wait 0.5", "tap BoardGroups/ScrollableArea/List/Item-001", "wait 0.5",
			"tap Boards/ScrollableArea/List/Item-000", "wait 1");
		// Finishing the board earns the stars that the reset has to clear.
		FinishBoard();
		TestGame.Run("tap ButtonMenu", "wait 0.5");
		Assert.Contains("SpriteStar: [stars-", BoardOne());
		OpenOptions();
		TestGame.Run("click Options ButtonResetBoards", "wait 0.5");
		Assert.Contains("Clear the stars and times of every board?", TestGame.Run("show MessageBox/LabelMessage"));
		// Cancel keeps the stars.
		TestGame.Run("click MessageBox ButtonCancel", "wait 0.5");
		Assert.Contains("SpriteStar: [stars-", BoardOne());

		OpenOptions();
		TestGame.Run("click Options ButtonResetBoards", "wait 0.5", "click MessageBox ButtonConfirm");
		string board = BoardOne();
		Assert.DoesNotContain("SpriteStar", board);
		// After the reset the best time prints as empty text.
		Assert.Contains("TextBestTime: \n", board);
		Restart();
		TestGame.Run("tap ButtonMenu", "wait 0.5");
		board = BoardOne();
		Assert.DoesNotContain("SpriteStar", board);
		Assert.Contains("TextBestTime: \n", board);
		// After a restart no board is marked completed; null entries in the list are skipped.
		Assert.DoesNotContain(TestGame.Main.TheBoardGroupList.ListAllBoardDataItems, b => b != null && b.Completed);
	}

	[Fact]
	public void CreditsHelpAndMoreGamesOpenTheirPanels()
	{
		TestGame.Start();
		// Each pair is a button and a line expected on the printed screen once its panel opens;
		// the options panel must be closed by then.
		foreach (string[] button in new[] { new[] { "ButtonCredits", "Credits/Text: Mahjong Solitaire Titan" },
			new[] { "ButtonHelp", "Help/Text: Match pairs" }, new[] { "ButtonMoreGames", "MoreGames/Text: More games" } })
		{
			OpenOptions();
			TestGame.Run("click Options " + button[0], "wait 0.5");
			Assert.Contains(button[1], TestGame.Run("show"));
			Assert.False(TestGame.Main.TheOptionsBehaviour.IsActive);
		}
	}

	[Fact]
	public void CachedItemsLoadFromTheCacheWithNoDownload()
	{
		TestGame.Start();
		// The asset folder is empty and the network is off, so success can only come from the
		// files put in the cache.
		AssetFolder(empty: true);
		Directory.CreateDirectory(Path.GetDirectoryName(CacheFile("x")));
		File.WriteAllBytes(CacheFile("modern.png"), new byte[] { 7 });
		File.WriteAllBytes(CacheFile("ScBackground-02.png"), new byte[] { 8 });
		Application.internetReachability = NetworkReachability.NotReachable;
		OpenOptions();
		TestGame.Run("tap " + Tiles + "modern", "tap ButtonMenu", "wait 0.5");
		OpenOptions();
		TestGame.Run("tap " + Backgrounds + "ScBackground-02", "wait 0.5");
		// No popup and no message box: nothing was downloaded or asked.
		Assert.Equal("", Popups());
		Assert.DoesNotContain("MessageBox/", TestGame.Run("show MessageBox"));
		Assert.Equal("modern", Globals.options.Tileset);
		Assert.Equal("ScBackground-02", Globals.options.Background);
	}

	[Fact]
	public void PremiumBackgroundStaysLockedUntilAPackIsBought()
	{
		TestGame.Start();
		OpenOptions();
		TestGame.Run("tap " + Backgrounds + "ScBackground-03", "wait 0.5", "click MessageBox ButtonConfirm", "wait 0.5");
		// The pack stays unpaid, so the premium background keeps showing its message.
		TestGame.Run("click Upgrade ButtonBuyPack2", "wait 1.5"); // the store answers unpaid
		OpenOptions();
		TestGame.Run("tap " + Backgrounds + "ScBackground-03", "wait 0.5");
		Assert.Contains("comes with any board pack", TestGame.Run("show MessageBox/LabelMessage"));
		TestGame.Run("click MessageBox ButtonConfirm", "wait 0.5");
		Assert.Equal("ScBackground-01", Globals.options.Background);

		// Marking pack1 as paid makes the purchase succeed; confirming closes its message, and
		// then the background applies with no message.
		NorvitiaIapSystem.Instance.MarkPaidForTest("pack1");
		TestGame.Run("click Upgrade ButtonBuyPack1", "wait 1.5", "click MessageBox ButtonConfirm", "wait 0.5");
		OpenOptions();
		TestGame.Run("tap " + Backgrounds + "ScBackground-03", "wait 0.5");
		Assert.DoesNotContain("MessageBox/", TestGame.Run("show MessageBox"));
		Assert.Equal("ScBackground-03", Globals.options.Background);
	}
}
