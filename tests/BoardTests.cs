/*
 * Drives the game through TestGame.Run's text commands (tap, click, wait, show, quit) and checks
 * the board, menus, saved data and goals that result. Helpers build command paths from tile and
 * list item names. Solution searches the tiles left for an order of pairs that clears them, so
 * tests can play without knowing the layout. Each test begins with TestGame.Start, and a test that
 * restarts with keepData checks what the run before kept.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a board, through the example's commands.
public class BoardTests
{
	/// <summary>
	/// Read through TestGame.Main on every use, so after a restart it names the new run's board.
	/// </summary>
	static Board B { get { return TestGame.Main.TheBoard; } }

	/// <summary>
	/// Taps the tile by its object name under Board/Tiles and returns the command's output.
	/// </summary>
	static string Tap(Tile t) { return TestGame.Run("tap Board/Tiles/" + t.name); }

	/// <summary>
	/// Just two taps; a locked or unequal second tile only keeps or moves the selection, as
	/// Matching_OnlyEqualFacesOfFreeTiles checks.
	/// </summary>
	static void Match(Tile a, Tile b) { Tap(a); Tap(b); }

	static void OpenMenu()
	{
		// Opens the menu only when it is closed, because tapping ButtonMenu on an open menu closes
		// it (Undo test relies on that), then waits for it to open.
		if (!TestGame.Main.TheGameMenuBehaviour.IsActive) TestGame.Run("tap ButtonMenu", "wait 0.5");
	}

	// Loads the board at that place of the list of boards 1-100.
	static void LoadBoard(int item)
	{
		OpenMenu();
		// Item numbers are zero-based and padded to three digits, so LoadBoard(4) taps Item-004,
		// which the first test expects to open standard/005.
		TestGame.Run("click GameMenu ButtonBoards", "wait 0.5", "tap BoardGroups/ScrollableArea/List/Item-001", "wait 0.5",
			"tap Boards/ScrollableArea/List/Item-" + item.ToString("000"), "wait 0.5");
	}

	/// <summary>
	/// Each named checkbox is tapped once, so a call flips an option rather than setting it; the
	/// menu is closed afterwards.
	/// </summary>
	static void SetOptions(params string[] checkboxes)
	{
		OpenMenu();
		TestGame.Run("click GameMenu ButtonOptions", "wait 0.5");
		foreach (string c in checkboxes) TestGame.Run("tap Options/" + c);
		TestGame.Run("click GameMenu ButtonClose", "wait 0.5");
	}

	// The pairs that clear the tiles left, in order (a search over the free-tile rule).
	static List<Tile> Solution(List<Tile> left, HashSet<long> dead)
	{
		// An empty set is solved, and the empty list returned here is what each caller up the
		// recursion prepends its pair to.
		if (left.Count == 0) return new List<Tile>();
		// One bit per tile Index keys the set: tiles 0, 2 and 5 give 1 + 4 + 32 = 37. Distinct
		// keys need indexes 0-63, since C# masks a long shift count to six bits, and the 36-tile
		// boards here keep that.
		long key = left.Aggregate(0L, (k, t) => k | (1L << t.Index));
		// dead holds sets already found unclearable, so a set reached again through another order
		// of pairs is cut off at once.
		if (dead.Contains(key)) return null;
		// Freedom is judged against this set of tiles, not the board's own state, by passing left
		// to Board.IsFree.
		List<Tile> free = left.FindAll(t => Board.IsFree(t, left));
		for (int i = 0; i < free.Count; i++)
			for (int j = i + 1; j < free.Count; j++)
			{
				// Depth-first with backtracking: each pair of free tiles with equal faces is tried
				// in list order, and the first whose remainder clears is kept.
				if (free[i].Face != free[j].Face) continue;
				List<Tile> s = Solution(left.FindAll(t => t != free[i] && t != free[j]), dead);
				// The result is flat: s[0] and s[1] are the first pair, s[2] and s[3] the next,
				// and so on.
				if (s != null) { s.InsertRange(0, new Tile[] { free[i], free[j] }); return s; }
			}
		// Reached only when no pair works, so only unclearable sets are stored.
		dead.Add(key);
		return null;
	}

	/// <summary>
	/// Takes a fresh search from the board's current tiles left, which callers repeat after the
	/// board changes under them.
	/// </summary>
	static List<Tile> Solution() { return Solution(B.GetTilesLeft(), new HashSet<long>()); }

	// Plays the board to its end; waits that long before the last pair.
	static void Finish(float waitBeforeLast = 0f)
	{
		// Assumes the board can still be cleared; a null solution would throw at s.Count.
		List<Tile> s = Solution();
		for (int i = 0; i < s.Count; i += 2)
		{
			// i == s.Count - 2 picks the last pair, i = 34 on a 36-tile board, so the clock can
			// pass a threshold before the board ends.
			if (i == s.Count - 2 && waitBeforeLast > 0f) TestGame.Run("wait " + waitBeforeLast);
			Match(s[i], s[i + 1]);
		}
	}

	static List<int> Faces(List<Tile> tiles) { return tiles.ConvertAll(t => t.Face); }

	/// <summary>
	/// The saved game is read as text by decrypting the string under Savegame.SAVE_KEY with
	/// Savegame.ENCRYPT_KEY.
	/// </summary>
	static string SaveText() { return kEncryption.Decrypt(PlayerPrefs.GetString(Savegame.SAVE_KEY), Savegame.ENCRYPT_KEY); }

	[Fact]
	public void LoadBoardFromList_AsksFirstWhenStarted()
	{
		TestGame.Start();
		LoadBoard(4);
		BoardList list = TestGame.Main.TheBoardList;
		Assert.Equal("standard/005", B.BoardFile);
		Assert.Equal(36, B.ListTiles.Count);
		Assert.True(B.ListTiles.All(t => t.gameObject.activeSelf));
		Assert.Equal(BoardList.ITEM_SELECTED, list.CurrentBoardData.BoardItem.SpriteBackground.color);
		// Choosing a board closes the board list, the group list and the game menu, and counts one
		// played board.
		Assert.False(list.IsActive || TestGame.Main.TheBoardGroupList.IsActive || TestGame.Main.TheGameMenuBehaviour.IsActive);
		Assert.Equal(1, Globals.goalManager.NumPlayedBoards);

		// A tap puts the board in play, so loading another board now asks for confirmation first.
		Tap(B.GetTilesLeft()[0]);
		LoadBoard(7);
		Assert.Contains("Load the new board?", TestGame.Run("show MessageBox/LabelMessage"));
		// Cancel keeps the board and leaves the board list open, which is why Item-007 can be
		// tapped again straight after.
		TestGame.Run("click MessageBox ButtonCancel", "wait 0.5");
		Assert.Equal("standard/005", B.BoardFile);
		TestGame.Run("tap Boards/ScrollableArea/List/Item-007", "wait 0.5", "click MessageBox ButtonConfirm", "wait 0.5");
		Assert.Equal("standard/008", B.BoardFile);
		Assert.False(list.IsActive);
		Assert.Equal(2, Globals.goalManager.NumPlayedBoards);
	}

	[Fact]
	public void Play_SelectMatchTimeMatchesLeftDarkenQuickMatchCombo()
	{
		TestGame.Start();
		LoadBoard(0);
		SetOptions("CheckboxTime", "CheckboxMatchesLeft");
		SceneMain main = TestGame.Main;
		// A locked tile is tapped first: it is not selected, takes COLOR_LOCKED, and still starts
		// the clock.
		Tile locked = B.GetTilesLeft().First(t => !B.IsFree(t));
		Tap(locked);
		Assert.Null(B.SelectedTile);
		Assert.Equal(Board.COLOR_LOCKED, locked.SpriteTile.color);
		Assert.True(B.StartedTime);

		List<Tile> s = Solution();
		Tap(s[0]);
		Assert.Same(s[0], B.SelectedTile);
		Assert.Equal(Board.COLOR_SELECTED, s[0].SpriteTile.color);
		Tap(s[1]);
		Assert.True(s[0].IsRemoved && s[1].IsRemoved && !s[0].gameObject.activeSelf);
		Assert.Single(B.UndoList);
		// The match time is expected to be Time.time less Player.FRAME_TIME, compared to three
		// decimals.
		Assert.Equal(Time.time - Player.FRAME_TIME, B.UndoList[0].TimeMatched, 3);
		Assert.Same(main.TheSoundCore.SoundTileMatch, main.AudioSourceSound.clip);

		TestGame.Run("wait 2");
		Assert.True(main.TextTime.gameObject.activeSelf && B.LastSetTime >= 2f);
		// Minutes and seconds, two digits each: 125.4 s gives (int)(125.4 / 60) = 2 and
		// (int)(125.4 % 60) = 5, so "02:05".
		Assert.Equal(string.Format("{0:00}:{1:00}", (int)(B.LastSetTime / 60), (int)(B.LastSetTime % 60)), main.TextTime.text);
		List<Tile> free = B.GetTilesLeft().FindAll(t => B.IsFree(t));
		// Each unordered pair of free equal faces counts once through b.Index > a.Index, so three
		// free tiles of one face make three pairs.
		int pairs = free.Sum(a => free.Count(b => b.Index > a.Index && b.Face == a.Face));
		Assert.True(main.TextMatchesLeft.gameObject.activeSelf);
		Assert.Equal("Matches: " + pairs, main.TextMatchesLeft.text);

		SetOptions("CheckboxShadows", "CheckboxQuickMatch");
		// After the Shadows checkbox is toggled, a locked tile is drawn white instead of
		// COLOR_LOCKED.
		Assert.Equal(Color.white, B.GetTilesLeft().First(t => !B.IsFree(t)).SpriteTile.color);
		// Play goes on along s from its second pair until some face has exactly two free tiles.
		// With QuickMatch, one tap on either of them removes both.
		for (int i = 2; ; i += 2)
		{
			free = B.GetTilesLeft().FindAll(t => B.IsFree(t));
			Tile one = free.FirstOrDefault(t => free.Count(p => p.Face == t.Face) == 2);
			if (one != null)
			{
				Tile partner = free.First(p => p != one && p.Face == one.Face);
				Tap(one);
				Assert.True(one.IsRemoved && partner.IsRemoved);
				break;
			}
			Match(s[i], s[i + 1]);
		}
		// The quick match removed a pair outside s's order, so a new solution is taken.
		s = Solution();
		// Matches are counted by UndoList entries, and five made with no wait between them are
		// expected to earn GoalCombo1.
		while (B.UndoList.Count < 5) { Match(s[0], s[1]); s.RemoveRange(0, 2); }
		Assert.True(Globals.goalManager.GoalCombo1.Obtained);
	}

	[Fact]
	public void Undo_ReturnsBothTiles_AndClosesTheUndoTipForGood()
	{
		TestGame.Start();
		LoadBoard(0);
		List<Tile> s = Solution();
		Match(s[0], s[1]);
		OpenMenu();
		Tutorial tutorial = TestGame.Main.TheTutorial;
		Assert.True(tutorial.GoTutorialUndoMessage.activeSelf);
		// Item-000 is the one match made, and undoing it returns both tiles, active, to the 36
		// left.
		TestGame.Run("tap Board/UndoList/Item-000");
		Assert.Empty(B.UndoList);
		Assert.True(!s[0].IsRemoved && !s[1].IsRemoved && s[0].gameObject.activeSelf && s[1].gameObject.activeSelf);
		Assert.Equal(36, B.GetTilesLeft().Count);
		// Within 0.6 s the tip closes and TutorialUndoShown is set, so reopening the menu after
		// the next match shows no tip.
		TestGame.Run("wait 0.6");
		Assert.False(tutorial.GoTutorialUndoMessage.activeSelf);
		Assert.True(Globals.options.TutorialUndoShown);
		TestGame.Run("tap ButtonMenu", "wait 0.5");
		Match(s[0], s[1]);
		OpenMenu();
		Assert.False(tutorial.GoTutorialUndoMessage.activeSelf);
	}

	[Fact]
	public void Shuffle_DealsTheTilesLeftAnew_AndClosesThePuzzleMenu()
	{
		TestGame.Start();
		LoadBoard(0);
		List<Tile> s = Solution();
		Match(s[0], s[1]);
		// left holds the same Tile objects across the shuffle. Reading Faces(left) again therefore
		// shows the new deal: a different order, the same multiset, still clearable.
		List<Tile> left = B.GetTilesLeft();
		List<int> before = Faces(left);
		TestGame.Run("tap ButtonPuzzleMenu", "wait 0.5", "click PuzzleMenu ButtonShuffle", "wait 0.5");
		Assert.False(TestGame.Main.ThePuzzleMenuBehaviour.IsActive);
		Assert.Equal(34, B.GetTilesLeft().Count);
		Assert.NotEqual(before, Faces(left));
		Assert.Equal(before.OrderBy(f => f), Faces(left).OrderBy(f => f));
		Assert.NotNull(Solution());
	}

	[Fact]
	public void Shuffle_KeepsThePairs_WhenNoDealClearsTheTilesLeft()
	{
		TestGame.Start();
		LoadBoard(0);
		// Left: a column of three (x 4, y 2, z 0-2) and one loose tile; the column can never be cleared.
		int[] keep = { 8, 25, 32, 0 };
		foreach (Tile t in B.ListTiles) if (!keep.Contains(t.Index)) t.Remove();
		// Faces 1 and 2 each go to two of the four tiles, so every face count starts even for the
		// shuffle to keep.
		B.ListTiles[8].Face = B.ListTiles[32].Face = 1;
		B.ListTiles[25].Face = B.ListTiles[0].Face = 2;
		TestGame.Run("tap ButtonPuzzleMenu", "wait 0.5", "click PuzzleMenu ButtonShuffle", "wait 0.5");
		Assert.All(B.GetTilesLeft().GroupBy(t => t.Face), g => Assert.Equal(0, g.Count() % 2));
	}

	[Fact]
	public void Finish_StoresTheBoard_ShowsTheStars_AndGoesOnToTheNextBoard()
	{
		TestGame.Start();
		LoadBoard(0);
		BoardData data = TestGame.Main.TheBoardList.CurrentBoardData;
		Finish();
		FinishedBehaviour finished = TestGame.Main.TheFinishedBehaviour;
		Assert.Equal(Board.BOARD_STATE.FINISHED, B.BoardState);
		Assert.True(data.Completed && data.CompletedStars.All(x => x));
		// The stored time is the board clock truncated to whole seconds.
		Assert.Equal((int)B.LastSetTime, data.CompletedTime);
		Assert.Equal(1, Globals.goalManager.NumCompletedBoards);
		Assert.True(Globals.goalManager.GoalFastGamer1.Obtained);
		// The save is expected to hold the finished board's key and no s.board.file entry.
		Assert.Contains("\"s.b.standard-001\"", SaveText());
		Assert.DoesNotContain("s.board.file", SaveText());
		Assert.True(finished.gameObject.activeSelf);
		Assert.Equal(string.Format("{0:00}:{1:00}", (int)(B.LastSetTime / 60), (int)(B.LastSetTime % 60)), finished.TextTime.text);
		// The stars appear one after another: at 1.2 s the first shows but not the third, and
		// after 1.5 s more the third shows too.
		TestGame.Run("wait 1.2");
		Assert.True(finished.StarCompleted1.gameObject.activeSelf && !finished.StarCompleted3.gameObject.activeSelf);
		TestGame.Run("wait 1.5");
		Assert.True(finished.StarCompleted3.gameObject.activeSelf);
		Assert.Contains("Goal completed!", TestGame.Run("show PopupMessage"));
		// Tapping the finished panel closes it and puts the next board, standard/002, in play.
		TestGame.Run("tap Finished");
		Assert.False(finished.gameObject.activeSelf);
		Assert.Equal("standard/002", B.BoardFile);
		Assert.Equal(Board.BOARD_STATE.PLAYING, B.BoardState);
	}

	[Fact]
	public void BoardInProgress_IsThereAgainAtTheNextStart()
	{
		TestGame.Start();
		LoadBoard(2);
		List<Tile> s = Solution();
		Match(s[0], s[1]);
		// The wait between matches gives the clock a value worth saving and restoring.
		TestGame.Run("wait 2");
		Match(s[2], s[3]);
		List<int> faces = Faces(B.ListTiles);
		List<bool> removed = B.ListTiles.ConvertAll(t => t.IsRemoved);
		float time = B.LastSetTime;
		// The restart builds new Tile objects, so later checks look tiles up by Index.
		TestGame.Run("quit");
		TestGame.Start(keepData: true);
		Assert.Equal("standard/003", B.BoardFile);
		Assert.Equal(Board.BOARD_STATE.PLAYING, B.BoardState);
		Assert.Equal(faces, Faces(B.ListTiles));
		Assert.Equal(removed, B.ListTiles.ConvertAll(t => t.IsRemoved));
		Assert.Equal(new[] { s[0].Index, s[1].Index, s[2].Index, s[3].Index }, B.UndoList.SelectMany(m => new[] { m.TileA.Index, m.TileB.Index }));
		Assert.True(B.LastSetTime >= time && B.LastSetTime < time + 1.5f);
		Assert.False(TestGame.Main.TransformPanelRightStartup.gameObject.activeSelf);
		// Undo Item-001 is the second match, so s[2] and s[3] return while s[0] stays removed.
		TestGame.Run("tap ButtonMenu", "wait 0.5", "tap Board/UndoList/Item-001");
		Assert.Equal(new[] { false, false, true }, new[] { s[2], s[3], s[0] }.Select(t => B.ListTiles[t.Index].IsRemoved));
	}

	[Fact]
	public void Tutorial_FirstLaunch_MessagesThenMenuButtonsBack_NoneAtTheNextStart()
	{
		// A first launch opens the 8-tile tutorial board with both menu buttons hidden.
		TestGame.Start(skipTutorial: false);
		SceneMain main = TestGame.Main;
		Tutorial tutorial = main.TheTutorial;
		Assert.Equal("standard/tutorial", B.BoardFile);
		Assert.Equal(8, B.ListTiles.Count);
		Assert.False(main.GoButtonMenu.activeSelf || main.GoButtonPuzzleMenu.activeSelf);
		Assert.Equal("Click two free tiles with the same face to match them. A tile is free when nothing lies on it and its left or right side is open.", tutorial.LabelTutorialMessage.text);
		List<Tile> s = Solution();
		Match(s[0], s[1]);
		Match(s[2], s[3]);
		TestGame.Run("wait 1.2");
		Assert.Equal("Well done! Now clear the rest of the board.", tutorial.LabelTutorialMessage.text);
		Match(s[4], s[5]);
		TestGame.Run("wait 1");
		// After the third match the tutorial closes, but the menu button stays hidden until the
		// last pair finishes the board.
		Assert.False(tutorial.IsActive || tutorial.GoTutorialMessage.activeSelf);
		Assert.False(main.GoButtonMenu.activeSelf);
		Match(s[6], s[7]);
		Assert.Equal(Board.BOARD_STATE.FINISHED, B.BoardState);
		Assert.True(main.GoButtonMenu.activeSelf && main.GoButtonPuzzleMenu.activeSelf);
		// Started by hand here, the menu message sets TutorialMenuMessage but not
		// TutorialLastMessage.
		tutorial.StartTutorialMenuMessage();
		TestGame.Run("wait 1");
		Assert.Equal("Click the menu button to open the menu.", tutorial.LabelTutorialMessage.text);
		Assert.True(tutorial.TutorialMenuMessage && !tutorial.TutorialLastMessage);
		TestGame.Run("quit");
		TestGame.Start(keepData: true);
		Assert.False(TestGame.Main.TheTutorial.IsActive);
		Assert.NotEqual("standard/tutorial", B.BoardFile);
		Assert.True(TestGame.Main.GoButtonMenu.activeSelf);
	}

	static BoardData LoadDaily()
	{
		OpenMenu();
		// Group Item-000 loads the daily board at once, with no board list between.
		TestGame.Run("click GameMenu ButtonBoards", "wait 0.5", "tap BoardGroups/ScrollableArea/List/Item-000", "wait 0.5");
		return TestGame.Main.TheBoardGroupList.DailyBoardData;
	}

	[Fact]
	public void DailyBoard_CountsForTheDailyGoals_AndSchedulesTheNotification()
	{
		TestGame.Start();
		// A notification is scheduled and stored as the daily one first, so finishing can be seen
		// to replace it with a single new one.
		int old = Prime31.EtceteraAndroid.scheduleNotification(new Prime31.AndroidNotificationConfiguration(1, "old", "old", "old"));
		Globals.options.AndroidDailyNotificationId = old;
		BoardData daily = LoadDaily();
		Assert.Equal(daily.BoardFile, B.BoardFile);
		Assert.StartsWith("daily/daily-", B.BoardFile);
		Finish();
		GoalManager goals = Globals.goalManager;
		Assert.True(daily.Completed);
		Assert.Equal(1, goals.NumDailyExclusiveCompletedBoards);
		Assert.True(goals.GoalDailyExclusive1.Obtained);
		Assert.Equal(1, goals.NumCompletedDailyExclusivesInRow);
		Assert.Equal(daily.BoardFile, goals.PreviousCompletedDailyExclusive);
		Assert.False(Prime31.EtceteraAndroid.scheduledNotifications.ContainsKey(old));
		Prime31.AndroidNotificationConfiguration n = Prime31.EtceteraAndroid.scheduledNotifications[Globals.options.AndroidDailyNotificationId];
		Assert.Equal("notification daily", n.extraData);
		Assert.Single(Prime31.EtceteraAndroid.scheduledNotifications);
	}

	// Yesterday's daily done: the streak grows; an older one: it starts at 1 (and with Notifications off none is scheduled).
	[Fact]
	public void DailyStreak_GrowsAfterYesterday_ElseStartsAtOne()
	{
		TestGame.Start();
		// GetTodaysDailyBoard(-1) gives yesterday's zero-based index, plus 1 and padded to three
		// digits: an index of 6 names daily 007.
		string yesterday = BoardGroupList.PATH_DAILY + (TestGame.Main.TheBoardGroupList.GetTodaysDailyBoard(-1) + 1).ToString("000");
		Globals.goalManager.PreviousCompletedDailyExclusive = yesterday;
		Globals.goalManager.NumCompletedDailyExclusivesInRow = 2;
		LoadDaily();
		Finish();
		Assert.Equal(3, Globals.goalManager.NumCompletedDailyExclusivesInRow);
		Assert.True(Globals.goalManager.GoalDailyExclusiveInRow1.Obtained);

		TestGame.Start();
		SetOptions("CheckboxNotifications");
		// A daily from two days before breaks a streak of 2, so the streak restarts at 1.
		string before = BoardGroupList.PATH_DAILY + (TestGame.Main.TheBoardGroupList.GetTodaysDailyBoard(-2) + 1).ToString("000");
		Globals.goalManager.PreviousCompletedDailyExclusive = before;
		Globals.goalManager.NumCompletedDailyExclusivesInRow = 2;
		LoadDaily();
		Finish();
		Assert.Equal(1, Globals.goalManager.NumCompletedDailyExclusivesInRow);
		Assert.Empty(Prime31.EtceteraAndroid.scheduledNotifications);
	}

	// A tap selects only a free tile (and a second tap on it lets it go).
	static bool Selectable(Tile t)
	{
		Tap(t);
		bool selected = B.SelectedTile == t;
		// The second tap lets the tile go, so no selection carries into the next check.
		if (selected) Tap(t);
		return selected;
	}

	[Fact]
	public void FreeTileRule_CoveredOrBothSidesTaken_IsLocked()
	{
		TestGame.Start();
		LoadBoard(0);
		List<Tile> t = B.ListTiles;
		// Row y 0: x 0 (0) ... x 10 (5); tile 7 (2,2,0) lies under tile 24 (2,2,1), beside 6 (0,2,0) and 8 (4,2,0).
		Assert.True(Selectable(t[0]) && Selectable(t[5]));
		// Tiles 1 and 4 have neighbours on both sides until the end tile beside them is removed.
		Assert.False(Selectable(t[1]) || Selectable(t[4]));
		t[0].Remove();
		Assert.True(Selectable(t[1]));
		t[5].Remove();
		Assert.True(Selectable(t[4]));
		t[6].Remove();
		// Removing tile 6 opens tile 7's left side, but tile 24 still lies on it.
		Assert.False(Selectable(t[7]));
		t[24].Remove();
		Assert.True(Selectable(t[7]));
	}

	[Fact]
	public void Matching_OnlyEqualFacesOfFreeTiles()
	{
		TestGame.Start();
		LoadBoard(0);
		List<Tile> left = B.GetTilesLeft();
		// The three tiles are a free tile whose face also sits on a locked tile, that locked twin,
		// and a free tile of another face.
		Tile a = left.First(x => B.IsFree(x) && left.Any(y => y.Face == x.Face && !B.IsFree(y)));
		Tile locked = left.First(y => y.Face == a.Face && !B.IsFree(y));
		Tile other = left.First(x => B.IsFree(x) && x.Face != a.Face);
		Tap(a);
		Tap(locked);
		// The locked twin leaves a selected, the other face takes over the selection, and no match
		// is made.
		Assert.Same(a, B.SelectedTile);
		Tap(other);
		Assert.Same(other, B.SelectedTile);
		Assert.Equal(36, B.GetTilesLeft().Count);
		Assert.Empty(B.UndoList);
	}

	[Fact]
	public void StarsAndBestTime_KeptAtTheirBest()
	{
		TestGame.Start();
		// All goals are marked obtained first, so finishing earns no goal reward and StarsCount
		// follows the board's stars alone.
		foreach (Goal g in Globals.goalManager.ListGoals) g.Obtained = true;
		LoadBoard(0);
		BoardData data = TestGame.Main.TheBoardList.CurrentBoardData;
		TestGame.Run("tap ButtonPuzzleMenu", "wait 0.5", "click PuzzleMenu ButtonShuffle", "wait 0.5");
		// Waiting StarTime + 1 s before the last pair pushes the time past StarTime, for one star
		// only.
		Finish(B.StarTime + 1);
		int slow = data.CompletedTime;
		Assert.True(slow > B.StarTime);
		Assert.Equal(new[] { true, false, false }, data.CompletedStars);
		Assert.Equal(1, Globals.options.StarsCount);

		LoadBoard(0);
		Finish();
		int fast = data.CompletedTime;
		Assert.True(fast < slow);
		Assert.Equal(new[] { true, true, true }, data.CompletedStars);
		Assert.Equal(3, Globals.options.StarsCount);

		// A slower replay keeps the best time and stars, and StarsCount stays 3 rather than adding
		// up.
		LoadBoard(0);
		TestGame.Run("tap ButtonPuzzleMenu", "wait 0.5", "click PuzzleMenu ButtonShuffle", "wait 0.5");
		Finish(B.StarTime + 1);
		Assert.Equal(fast, data.CompletedTime);
		Assert.Equal(new[] { true, true, true }, data.CompletedStars);
		Assert.Equal(3, Globals.options.StarsCount);
	}
}
