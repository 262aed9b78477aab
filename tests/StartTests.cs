/*
 * Checks start-up, saving and quitting, and the helpers beneath them. Some tests start the whole
 * game and inspect the screen and globals. Others reset statics and call Savegame, Options,
 * BoardData, OnlineOptions and the Globals helpers directly, without a running scene. The save
 * round trip sets values, quits, checks that the file on disk doesn't hold a key name as plain
 * text, then restarts on the same data folder and reads everything back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game builds, starts from SceneLoad, saves and quits; the rules that rest under that.
public class StartTests
{
	[Fact]
	public void StartShowsTheStartupPanelAndTheGameMenuWithTheBuiltInTileset()
	{
		TestGame.Start();

		string screen = TestGame.Run("show");
		Assert.Contains("Startup/LabelTitle: Mahjong Solitaire Titan", screen);
		Assert.Contains("GameMenu/ButtonBoards/Label: Boards", screen);
		Assert.Contains("GameMenu/ButtonExit/Label: Exit", screen);
		Assert.Equal("classic6", TestGame.Main.TheTileset.Tileset);
		Assert.Equal(Board.BOARD_STATE.STARTUP, TestGame.Main.TheBoard.BoardState);
		Assert.Equal("SceneMain", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WhatTheGameHoldsIsSavedEncryptedAtQuitAndReadBackAtTheNextStart()
	{
		TestGame.Start();
		TestGame.Run("click GameMenu ButtonOptions", "wait 0.5", "tap Options/CheckboxTime", "click GameMenu ButtonClose", "wait 0.5");
		TestGame.Main.TheStarsBehaviour.AddStars(7);
		// Setting three completed boards and checking goals marks the first board goal as
		// obtained, and that state is checked again after the restart.
		Globals.goalManager.NumCompletedBoards = 3;
		Globals.goalManager.CheckGoals();
		// The fifth board is marked done with one star and a time of 95, so the restart must bring
		// back a partly starred board.
		BoardData board = TestGame.Main.TheBoardGroupList.ListAllBoardDataItems[4];
		board.Completed = true;
		board.CompletedStars[0] = true;
		board.CompletedTime = 95;
		TestGame.Run("wait 0.1", "quit");

		string file = File.ReadAllText(Path.Combine(TestGame.DataPath, "PlayerPrefs.json"));
		// The save file is encrypted, so a key name such as StarsCount can't be found in it.
		Assert.DoesNotContain("StarsCount", file);

		TestGame.Start(keepData: true);
		Assert.True(Globals.options.ShowTime);
		Assert.Equal(8, Globals.options.StarsCount);
		Assert.True(Globals.goalManager.GoalCompleteBoards1.Obtained);
		BoardData loaded = TestGame.Main.TheBoardGroupList.ListAllBoardDataItems[4];
		Assert.True(loaded.Completed && loaded.CompletedStars[0] && !loaded.CompletedStars[1]);
		Assert.Equal(95, loaded.CompletedTime);
		Assert.Contains("SceneMain/TextTime", TestGame.Run("show SceneMain"));
	}

	[Fact]
	public void QuitEndsTheProgramThroughApplicationQuit()
	{
		TestGame.Start();
		Assert.False(Player.HasQuit);

		TestGame.Run("quit");

		Assert.True(Player.HasQuit);
		Assert.True(File.Exists(Path.Combine(TestGame.DataPath, "PlayerPrefs.json")));
	}

	[Fact]
	public void BoardDataSaveNumberGoesBothWays()
	{
		BoardData data = new BoardData();
		data.CompletedStars[0] = true;
		data.CompletedStars[2] = true;
		data.CompletedTime = 125;
		// In the expected number the star flags read 1, 0, 1 in the top three digits and the time
		// 125 fills the lower six, which is why a time of 123456 still fits.
		Assert.Equal(101000125, data.GetSaveInt());

		BoardData read = new BoardData();
		read.SetSaveInt(data.GetSaveInt());
		// Completed was never set on the source, yet it reads true, so it comes from the number
		// itself.
		Assert.True(read.Completed);
		Assert.Equal(new bool[] { true, false, true }, read.CompletedStars);
		Assert.Equal(125, read.CompletedTime);
		data.CompletedTime = 123456;
		read.SetSaveInt(data.GetSaveInt());
		Assert.Equal(123456, read.CompletedTime);

		// -1 reads back as not completed, time -1 and no stars.
		read.SetSaveInt(-1);
		Assert.False(read.Completed);
		Assert.Equal(-1, read.CompletedTime);
		Assert.Equal(0, read.GetNumCompletedStars());
	}

	[Fact]
	public void EncryptionGoesBothWaysAndRefusesWhatItDidNotWrite()
	{
		string text = "[{\"ID\":\"s.o.Language\",\"Value\":\"français\"}]";
		string secret = kEncryption.Encrypt(text, Savegame.ENCRYPT_KEY);

		Assert.DoesNotContain("Language", secret);
		Assert.Equal(text, kEncryption.Decrypt(secret, Savegame.ENCRYPT_KEY));
		// Decrypting with a different key character gives different text, and text that Encrypt
		// didn't produce decrypts to an empty string.
		Assert.NotEqual(text, kEncryption.Decrypt(secret, '?'));
		Assert.Equal(string.Empty, kEncryption.Decrypt("not encrypted!", Savegame.ENCRYPT_KEY));
	}

	[Fact]
	public void SavegameParsesItsItemsAndMergesTheCloudCopy()
	{
		TestGame.ResetStatics();
		Globals.savegame = new Savegame();
		NorvitiaSave save = Globals.savegame.save;
		// The local parse runs first and the cloud parse second; the duplicate "a" keeps the later
		// local value, 6.
		Globals.savegame.ParseJson("[{\"ID\":\"a\",\"Value\":5},{\"ID\":\"b\",\"Value\":true},{\"ID\":\"s\",\"Value\":\"\"},{\"ID\":\"a\",\"Value\":6}]", false);
		Globals.savegame.ParseJson("[{\"ID\":\"a\",\"Value\":9},{\"ID\":\"b\",\"Value\":false},{\"ID\":\"s\",\"Value\":\"cloud\"},{\"ID\":\"f\",\"Value\":2.5}]", true);

		// Only a, b and s are items; f comes only from the cloud copy and doesn't add one.
		Assert.Equal(3, Globals.savegame.ListSaveItems.Count);
		Assert.Equal(6, save.GetInt("a"));
		// The extra flags choose the copy: with the fourth argument true, a reads the cloud 9, and
		// with it false it reads the local 6.
		Assert.Equal(9, save.GetInt("a", 0, true, true));
		Assert.Equal(6, save.GetInt("a", 0, true, false));
		Assert.Equal(9, save.GetInt("a", 0, true, false, true));
		Assert.Equal(4, save.GetInt("missing", 4, true));
		Assert.True(save.GetBool("b", false, true, true));
		Assert.False(save.GetBool("b", false, true, false));
		// Local s is the empty string, so the read falls back to "cloud"; after a local value is
		// set, that value wins.
		Assert.Equal("cloud", save.GetString("s", "x", true));
		save.SetString("s", "local");
		Assert.Equal("local", save.GetString("s", "x", true));
		Assert.Equal(2.5f, save.GetFloat("f", 0f, true));
		DateTime when = new DateTime(2026, 12, 11, 21, 30, 5, 250);
		save.SetDateTime("d", when);
		Assert.Equal(when, save.GetDateTime("d", DateTime.MinValue));
	}

	[Fact]
	public void StarsCountKeepsItsSumAcrossSplitsAndFolds()
	{
		Options options = new Options();
		options.StarsCount = 7;
		Assert.Equal(7, options.StarsCount);

		// Adding 1 to 30 adds 465, so the total must hold across the internal splits.
		for (int i = 1; i <= 30; i++)
		{
			options.StarsCount += i;
		}
		Assert.Equal(7 + 465, options.StarsCount);

		options.StarsCount = 100;
		Assert.Equal(100, options.StarsCount);
	}

	[Fact]
	public void OnlineOptionsTakeTheKnownKeysOfTheTextAndSaveThem()
	{
		TestGame.ResetStatics();
		Globals.savegame = new Savegame();

		// Spaces and CRLF around entries are accepted, "many" isn't a number and gives 0, entries
		// without "=" or with unknown keys are skipped, and the kept values are saved under
		// "s.oo.".
		OnlineOptions.ProcessText("showad1 = 0;\r\nassetbundleurl=file:///tmp/assets/;numboardsad4=many;nonsense;unknown=3");

		Assert.Equal(0, OnlineOptions.showad1);
		Assert.Equal("file:///tmp/assets/", OnlineOptions.assetbundleurl);
		Assert.Equal(0, OnlineOptions.numboardsad4);
		Assert.Equal("file:///tmp/assets/", Globals.savegame.save.GetString("s.oo.assetbundleurl"));
		Assert.Equal(0, Globals.savegame.save.GetInt("s.oo.showad1", -1));
	}

	[Fact]
	public void GlobalsHelpersReadJsonUrlsDatesAndNumbers()
	{
		Assert.Equal("b", Globals.GetMiniJsonField("a", "{\"a\":\"b\"}"));
		Assert.Equal(string.Empty, Globals.GetMiniJsonField("a", "{not json"));
		Assert.Equal("7", Globals.GetMiniJsonFieldWithinAnotherJson("inner", "n", "{\"inner\":\"{\\\"n\\\":7}\"}"));
		Assert.Equal(string.Empty, Globals.GetMiniJsonFieldWithinAnotherJson("inner", "n", "{\"other\":1}"));

		Assert.Equal("https://site.example/x", Globals.GetHttpsUrl("http://site.example/x"));
		Assert.Equal("wee.unity3d", Globals.ExtractWwwFilename("http://cloud/whee/wee.unity3d"));
		Assert.Equal(string.Empty, Globals.ExtractWwwFilename("//"));

		// A valid day such as 29 February converts; month 13 or a number too short for a date
		// falls back to today.
		Assert.Equal(new DateTime(2024, 2, 29), Globals.GetIntDateAsDateTime(20240229));
		Assert.Equal(DateTime.Now.Date, Globals.GetIntDateAsDateTime(20241399).Date);
		Assert.Equal(DateTime.Now.Date, Globals.GetIntDateAsDateTime(123).Date);
		Assert.Equal(DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day, Globals.GetTodaysDateAsInt());

		// A string that isn't a number gives -1.
		Assert.Equal(-1, Globals.TryParseInt("x1"));
		Assert.Equal(12, Globals.TryParseInt("12"));
	}

	[Fact]
	public void TextsFallBackToEnglishThenToTheKey()
	{
		TestGame.ResetStatics();
		Globals.options = new Options();
		Globals.options.Language = "finnish";
		Globals.SetGameLanguage();
		Globals.textManager = new TextManager();
		Globals.textManager.Refresh();
		Globals.ReplacePcBuildText();

		// "Yes" has a Finnish text; "Restore" falls back to English, and an unknown key returns
		// itself unless a default is passed.
		Assert.Equal("Kyllä", Globals.textManager.GetText("Yes"));
		Assert.Equal("Restore purchases", Globals.textManager.GetText("Restore"));
		Assert.Equal("no such key", Globals.textManager.GetText("no such key"));
		Assert.Equal(string.Empty, Globals.textManager.GetText("no such key", string.Empty));
		Assert.StartsWith("Click two free tiles", Globals.textManager.GetText("tutorial match"));
	}
}
