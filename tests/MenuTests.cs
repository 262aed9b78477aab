/*
 * Drives the menus through TestGame.Run and reads them back with show. Its text lists each shown
 * object's path with its label, sprite name or colour, and a hidden panel gives an empty string.
 * The later tests call the list, goal, popup, tween and upgrade classes directly, setting
 * Globals.options and goal counters by hand to reach each case. Stars marks board data completed
 * so lists and goals have results to show.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// Menus, board lists, goals and the upgrade panel through the example's commands, then the rules they rest on.
public class MenuTests
{
	const string GROUPS = "BoardGroups/ScrollableArea/List/";
	const string BOARDS = "Boards/ScrollableArea/List/";
	/// <summary>
	/// This colour text is expected on the chosen menu button and on no other.
	/// </summary>
	const string RED = "colour 0.73,0.11,0.16,1";

	static string Run(params string[] lines) { return TestGame.Run(lines); }

	static string Show(string path) { return Run("show " + path); }

	/// <summary>
	/// Counts occurrences by splitting: "a/X/b/X" split on "X" gives three pieces, so 2.
	/// </summary>
	static int Count(string text, string part) { return text.Split(part).Length - 1; }

	static BoardData Stars(BoardData data, int stars, int time = 42)
	{
		data.Completed = true;
		data.CompletedTime = time;
		// Sets the first `stars` of the three flags: stars 2 gives true, true, false. The same
		// object is returned, so a call can be passed straight on.
		for (int i = 0; i < 3; i++) data.CompletedStars[i] = i < stars;
		return data;
	}

	[Fact]
	public void GameMenuShowsPanelsHighlightsTheirButtonAndCloses()
	{
		TestGame.Start();
		string[] buttons = { "Boards", "Options", "Goals", "Upgrade" };
		string[] panels = { "BoardGroups", "Options", "Goals", "Upgrade" };
		for (int i = 0; i < buttons.Length; i++)
		{
			Run("click GameMenu Button" + buttons[i], "wait 0.5");
			// Each panel button highlights only itself and shows only its own panel; Boards shows
			// the group list.
			foreach (string b in buttons) Assert.Equal(b == buttons[i], Show("GameMenu/Button" + b).Contains(RED));
			foreach (string p in panels) Assert.Equal(p == panels[i], Show(p) != string.Empty);
		}
		Run("click GameMenu ButtonBoards", "wait 0.5", "tap " + GROUPS + "Item-001", "wait 0.5");
		Assert.Contains("Boards/", Show("Boards"));
		// Close steps back one level: from a group's boards to the group list, then from there out
		// of the menu.
		Run("click GameMenu ButtonClose", "wait 0.5");
		Assert.Equal(string.Empty, Show("Boards"));
		Assert.Contains("Boards 1-100", Show("BoardGroups"));
		Run("click GameMenu ButtonClose", "wait 0.5");
		Assert.Equal(string.Empty, Show("GameMenu") + Show("BoardGroups"));
		Run("tap ButtonMenu", "wait 0.5");
		Assert.Contains("GameMenu/ButtonClose", Show("GameMenu"));
		Assert.DoesNotContain(RED, Show("GameMenu"));
	}

	[Fact]
	public void BoardGroupsShowDailyGroupsAndUpsellWhileAPackIsNotBought()
	{
		TestGame.Start();
		string shown = Run("click GameMenu ButtonBoards", "wait 0.5", "show BoardGroups");
		Assert.Contains(GROUPS + "Item-000/TextBoardNumber: Daily exclusive / Only available today", shown);
		// Items 1-10 hold a hundred boards each, so item 3 reads "Boards 201-300"; Item-011 offers
		// the packs not bought.
		for (int i = 1; i <= 10; i++) Assert.Contains(GROUPS + "Item-" + i.ToString("000") + "/LabelDescription: Boards " + (i * 100 - 99) + "-" + (i * 100), shown);
		Assert.Contains(GROUPS + "Item-011/TextBoardNumber: 600 more boards in the board packs", shown);

		Stars(TestGame.Main.TheBoardGroupList.DailyBoardData, 3);
		// With the daily done at three stars and all three KulKar flags set, the daily text is
		// empty, its stars show and the pack offer goes.
		Globals.options.KulKar = Globals.options.KulKar2 = Globals.options.KulKar3 = true;
		shown = Run("click GameMenu ButtonBoards", "wait 0.5", "click GameMenu ButtonBoards", "wait 0.5", "show BoardGroups");
		Assert.Contains(GROUPS + "Item-000/TextBoardNumber: \n", shown);
		Assert.Contains(GROUPS + "Item-000/SpriteStar: [stars-111]", shown);
		Assert.DoesNotContain("more boards", shown);
	}

	[Fact]
	public void AGroupShowsItsBoardsFilteredAndSortedAndTheUpsellOpensUpgrade()
	{
		TestGame.Start();
		List<BoardData> all = TestGame.Main.TheBoardGroupList.ListAllBoardDataItems;
		// Board 1 gets 3 stars at 75 s, which shows as 01:15. Boards 2 and 302 get one star each.
		Stars(all[0], 3, 75);
		Stars(all[1], 1);
		Stars(all[301], 1);
		string shown = Run("click GameMenu ButtonBoards", "wait 0.5", "tap " + GROUPS + "Item-001", "wait 0.5", "show " + BOARDS);
		Assert.Equal(100, Count(shown, "/TextBoardNumber: "));
		Assert.Contains(BOARDS + "Item-000/TextBestTime: 01:15", shown);
		Assert.Contains(BOARDS + "Item-000/SpriteStar: [stars-111]", shown);
		Assert.Contains(BOARDS + "Item-002/TextBoardNumber: 3\n", shown);
		Assert.Equal(2, Count(Run("click Boards ButtonListFinished", "show " + BOARDS), "/TextBoardNumber: "));

		// SortOnStars puts fewer stars first, then lower numbers: unfinished board 3 leads the
		// list and three-star board 1 ends it.
		Run("click GameMenu ButtonOptions", "wait 0.5", "tap Options/CheckboxSortOnStars", "click GameMenu ButtonBoards", "wait 0.5");
		shown = Run("tap " + GROUPS + "Item-001", "wait 0.5", "click Boards ButtonListAll", "show " + BOARDS);
		Assert.Contains(BOARDS + "Item-000/TextBoardNumber: 3\n", shown);
		Assert.Contains(BOARDS + "Item-099/TextBoardNumber: 1\n", shown);

		shown = Run("click GameMenu ButtonClose", "wait 0.5", "tap " + GROUPS + "Item-004", "wait 0.5", "show " + BOARDS);
		// In group 4 under the same sort, unplayed 301 comes first with its NEW mark and one-star
		// 302 comes last.
		Assert.Contains("Item-000/TextBoardNumber: 301 ^cFF0FNEW", shown);
		Assert.Contains("Item-099/TextBoardNumber: 302\n", shown);
		// Zero-star finishes show their best time but no star sprite.
		for (int i = 100; i < 200; i++) Stars(all[i], 0);
		shown = Run("click GameMenu ButtonClose", "wait 0.5", "tap " + GROUPS + "Item-002", "wait 0.5", "show " + BOARDS);
		Assert.Contains("Item-000/TextBestTime: 00:42", shown);
		Assert.DoesNotContain("SpriteStar", shown);
		// Item-011 opens the Upgrade panel at pack 1 and highlights its button.
		Run("click GameMenu ButtonClose", "wait 0.5", "tap " + GROUPS + "Item-011", "wait 0.5");
		Assert.Contains("Board pack #1", Show("Upgrade"));
		Assert.Contains(RED, Show("GameMenu/ButtonUpgrade"));
	}

	[Fact]
	public void GoalsListDescriptionsRewardsProgressObtainedStarsAndResetsABrokenStreak()
	{
		TestGame.Start();
		GoalManager goals = Globals.goalManager;
		goals.GoalFastGamer1.Obtained = true;
		goals.NumCompletedDailyExclusivesInRow = 2;
		// A streak of 2 ending yesterday is expected as "Progress: 2 / 3" on Item-013.
		goals.PreviousCompletedDailyExclusive = "daily/daily-" + (TestGame.Main.TheBoardGroupList.GetTodaysDailyBoard(-1) + 1).ToString("000");
		Globals.options.StarsCount = 7;
		string shown = Run("click GameMenu ButtonGoals", "wait 0.5", "show Goals");
		Assert.Equal(35, Count(shown, "/LabelGoalReward: "));
		Assert.Contains("Item-000/LabelGoalDescription: Complete 3 boards\n", shown);
		Assert.Contains("Item-000/LabelGoalReward: Reward: 1\n", shown);
		Assert.Contains("Item-013/LabelGoalProgress: Progress: 2 / 3\n", shown);
		Assert.Contains("Item-015/SpriteObtained: [obtained]", shown);
		Assert.Contains("Item-015/LabelGoalProgress: \n", shown);
		// Only FastGamer1 is obtained, so a single obtained sprite is expected, on Item-015, with
		// an empty progress label.
		Assert.Equal(1, Count(shown, "SpriteObtained"));
		Assert.Contains("Goals/LabelStars: 7\n", shown);

		// Moving the last daily to two days before shows the broken streak as 0 / 3 once the panel
		// is built again.
		goals.PreviousCompletedDailyExclusive = "daily/daily-" + (TestGame.Main.TheBoardGroupList.GetTodaysDailyBoard(-2) + 1).ToString("000");
		shown = Run("click GameMenu ButtonGoals", "wait 0.5", "click GameMenu ButtonGoals", "wait 0.5", "show Goals");
		Assert.Contains("Item-013/LabelGoalProgress: Progress: 0 / 3\n", shown);
	}

	[Fact]
	public void AReachedGoalSlidesInItsPopupAddsItsStarsAndIsReported()
	{
		TestGame.Start();
		// Two boards already done plus this one reach "Complete 3 boards".
		Globals.goalManager.NumCompletedBoards = 2;
		Globals.goalManager.SetCompletedBoard(Stars(TestGame.Main.TheBoardGroupList.ListAllBoardDataItems[0], 1, 200));
		Transform popup = TestGame.Main.TransformPanelPopupMessage;
		Assert.Equal("PopupMessage/LabelMessage: Goal completed! Complete 3 boards\n", Run("wait 0.5", "show PopupMessage/LabelMessage"));
		// After 0.5 s the popup is partway in. It reaches y 0 within 1 s more and is gone 4 s
		// after that.
		Assert.InRange(popup.localPosition.y, -499f, -1f);
		Assert.Equal("Stars/LabelStars: 1\n", Show("Stars/LabelStars"));
		// The goal is reported as an achievement at 100, and once its star is added the score is
		// reported too.
		Assert.Contains("achievement ACHIEVEMENT_ID_COMPLETEBOARDS1 100", KxGameSocial.Instance.Reports);
		Run("wait 1");
		Assert.Equal(0f, popup.localPosition.y);
		Run("wait 4");
		Assert.Equal(string.Empty, Show("PopupMessage"));
		Assert.Equal(1, Globals.options.StarsCount);
		Assert.Contains("score 1", KxGameSocial.Instance.Reports);
	}

	[Fact]
	public void UpgradeShowsPacksBuysUnpaidAndAsksNothingWithoutInternet()
	{
		TestGame.Start();
		// With KulKar2 set, pack 2 has no buy button, which leaves two offers.
		Globals.options.KulKar2 = true;
		string shown = Run("click GameMenu ButtonUpgrade", "wait 0.5", "show Upgrade");
		Assert.Equal(2, Count(shown, "Label: Buy for $2.99"));
		Assert.DoesNotContain("ButtonBuyPack2", shown);
		Assert.Contains("Pack3Header: Board pack #3", shown);
		Assert.Contains("Pack3Description: 200 new boards", shown);

		foreach (string button in new string[] { "ButtonBuyPack3", "ButtonRestore" })
		{
			// Buy and Restore each show a wait label that is gone by 1.1 s, with no pack granted
			// and still 1000 boards.
			Assert.Contains("Waiting/Label: Please wait...", Run("click Upgrade " + button, "show Upgrade/Waiting"));
			Assert.Equal(string.Empty, Run("wait 1.1", "show Upgrade/Waiting"));
			Assert.False(Globals.options.KulKar3);
			Assert.Equal(1000, TestGame.Main.TheBoardGroupList.ListAllBoardDataItems.Count);
		}

		// Without internet the buy shows a message and starts nothing: no StoreAnswer object and
		// no wait label.
		Application.internetReachability = NetworkReachability.NotReachable;
		Assert.Contains("No internet connection", Run("click Upgrade ButtonBuyPack3", "show MessageBox"));
		Assert.Null(GameObject.Find("StoreAnswer"));
		Assert.Equal(string.Empty, Run("show Upgrade/Waiting"));
	}

	[Fact]
	public void PuzzleMenuButtonTogglesItAndCloseClosesIt()
	{
		TestGame.Start();
		Run("click GameMenu ButtonBoards", "wait 0.5", "tap " + GROUPS + "Item-001", "wait 0.5", "tap " + BOARDS + "Item-000", "wait 0.5");
		Assert.Contains("PuzzleMenu/ButtonClose", Run("tap ButtonPuzzleMenu", "wait 0.5", "show PuzzleMenu"));
		Assert.Equal(string.Empty, Run("tap ButtonPuzzleMenu", "wait 0.5", "show PuzzleMenu"));
		Run("tap ButtonPuzzleMenu", "wait 0.5", "click PuzzleMenu ButtonClose");
		// Close hides the panel over half a second, so it still shows straight after the click.
		Assert.Contains("PuzzleMenu/", Show("PuzzleMenu"));
		Assert.Equal(string.Empty, Run("wait 0.5", "show PuzzleMenu"));
	}

	[Fact]
	public void BoardGroupsFollowSortBoardsAndShowTheirShareOfStars()
	{
		TestGame.Start();
		BoardGroupList groups = TestGame.Main.TheBoardGroupList;
		List<BoardData> all = groups.ListAllBoardDataItems;
		Globals.options.KulKar = true;
		Globals.options.SortBoards = "new-001-002,";
		// ForceSetup rebuilds the lists from SortBoards: 1200 boards, new-003 at index 500 as
		// board 501, new-001 at 798 and new-301 at 800.
		groups.ForceSetup();
		Assert.Equal(1200, all.Count);
		Assert.Equal(300, groups.pack1BoardNum);
		Assert.Equal(501, all[500].BoardNumber);
		Assert.Equal("new/new-003", all[500].BoardFile);
		Assert.Equal(798, groups.FindBoardData("new/new-001"));
		Assert.Equal("new/new-301", all[800].BoardFile);

		// The pack1 entry raises pack1BoardNum from 300 to 1000 and moves those new boards 200
		// places earlier.
		Globals.options.SortBoards += "pack1-001-200,";
		groups.ForceSetup();
		Assert.Equal(1000, groups.pack1BoardNum);
		Assert.Equal("new/new-003", all[300].BoardFile);
		Assert.Equal("new/new-301", all[600].BoardFile);

		for (int i = 0; i < 100; i++) Stars(all[i], 3);
		Stars(all[100], 1);
		for (int i = 200; i < 300; i += 2) Stars(all[i], 3);
		groups.ShowList();
		// A group of all three-star boards reads 100% with a colour mark, and one one-star board
		// reads 1%. Fifty three-star boards read 50%, and the untouched group's label stays empty.
		string[] expected = { "^cFF0F100%", "1%", "50%", "" };
		for (int i = 0; i < 4; i++) Assert.Equal(expected[i], all[i * 100].BoardGroupItem.LabelProgress.text);
	}

	[Fact]
	public void BoardListFiltersFinishedAndSortsByStarsThenNumber()
	{
		TestGame.Start();
		BoardList list = TestGame.Main.TheBoardList;
		List<BoardData> all = TestGame.Main.TheBoardGroupList.ListAllBoardDataItems;
		Stars(all[0], 3);
		Stars(all[1], 1);
		Stars(all[3], 2);
		list.ShowList(Board.LIST_TYPE.FINISHED);
		// Indexes 0, 1 and 3 are boards 1, 2 and 4, which the finished list holds; the unfinished
		// list holds the other 97.
		Assert.Equal(new int[] { 1, 2, 4 }, list.ListCurrentBoardData.ConvertAll(d => d.BoardNumber));
		list.ShowList(Board.LIST_TYPE.UNFINISHED);
		Assert.Equal(97, list.ListCurrentBoardData.Count);
		Assert.DoesNotContain(all[3], list.ListCurrentBoardData);
		Globals.options.SortOnStars = true;
		list.ShowList(Board.LIST_TYPE.ALL);
		List<int> numbers = list.ListCurrentBoardData.ConvertAll(d => d.BoardNumber);
		Assert.Equal(new int[] { 3, 5, 6 }, numbers.GetRange(0, 3));
		// Unstarred boards lead in number order up to 100, then the starred ones by stars: 2
		// (one), 4 (two), 1 (three).
		Assert.Equal(new int[] { 100, 2, 4, 1 }, numbers.GetRange(96, 4));
	}

	[Fact]
	public void GoalManagerChecksBoardsFastestTimeStarsDailyStreakAndCombos()
	{
		TestGame.Start();
		// Twenty seconds pass first, so Time.time exceeds the 15 s that the match times below
		// reach back.
		Run("wait 20");
		GoalManager goals = Globals.goalManager;
		BoardGroupList groups = TestGame.Main.TheBoardGroupList;
		goals.SetCompletedBoard(Stars(new BoardData(), 1, 100));
		goals.SetCompletedBoard(Stars(new BoardData(), 1, 300));
		Assert.False(goals.GoalCompleteBoards1.Obtained);
		Assert.True(goals.GoalFastGamer1.Obtained);
		Assert.False(goals.GoalFastGamer2.Obtained);
		// Times 100 and 300 give FastGamer1 only and a fastest time of 100, and two boards are not
		// yet three.
		Assert.Equal(100, goals.FastestTimeOnAnyBoard);

		BoardData daily = new BoardData { IsDailyExclusive = true };
		int[] days = { -1, 0, 0, -3 };
		// The dailies are yesterday's, today's, today's again and one from three days back, giving
		// a streak of 1, then 2, then 2 unchanged on the repeat, then 1 after the gap.
		int[] streak = { 1, 2, 2, 1 };
		for (int i = 0; i < days.Length; i++)
		{
			daily.BoardFile = "daily/daily-" + (groups.GetTodaysDailyBoard(days[i]) + 1).ToString("000");
			goals.SetCompletedBoard(Stars(daily, 3, 40));
			Assert.Equal(streak[i], goals.NumCompletedDailyExclusivesInRow);
		}
		Assert.True(goals.GoalCompleteBoards1.Obtained && goals.GoalDailyExclusive1.Obtained && goals.GoalFastGamer3.Obtained);
		Assert.Single(Prime31.EtceteraAndroid.scheduledNotifications);

		Globals.options.StarsCount = 24;
		// 24 stars fall short of Starman1 and 25 reach it; CheckGoals is true only on the call
		// that newly obtains a goal.
		Assert.False(goals.CheckGoals());
		Globals.options.StarsCount = 25;
		Assert.True(goals.CheckGoals());
		Assert.True(goals.GoalStarman1.Obtained);
		Assert.False(goals.CheckGoals());

		List<UndoMatch> matches = new List<UndoMatch>();
		// Ten matches one second apart, from 15 s to 6 s ago, earn no combo, but moving the sixth
		// to 6 s ago earns GoalCombo1 and not GoalCombo2.
		for (int i = 0; i < 10; i++) matches.Add(new UndoMatch { TimeMatched = Time.time - 15f + i });
		goals.SetMatchedTile(matches);
		Assert.False(goals.GoalCombo1.Obtained || goals.GoalCombo2.Obtained);
		matches[5].TimeMatched = Time.time - 6f;
		goals.SetMatchedTile(matches);
		Assert.True(goals.GoalCombo1.Obtained);
		Assert.False(goals.GoalCombo2.Obtained);
	}

	[Fact]
	public void PopupMessagesQueueOneAfterTheOtherAndAddStarsOnceEach()
	{
		TestGame.Start();
		PopupMessageBehaviour popup = TestGame.Main.ThePopupMessageBehaviour;
		// A message shown with both flags true is still up after 6 s, and the goal popups queue
		// behind it.
		popup.Show("waiting", "icon", true, true);
		Assert.Equal("PopupMessage/LabelMessage: waiting\n", Run("wait 5", "show PopupMessage/LabelMessage"));
		popup.Show("first", "star-list-on", false, false, Globals.goalManager.GoalCombo1);
		popup.Show("second", "star-list-on", false, false, Globals.goalManager.GoalCombo3);
		Assert.Contains("waiting", Run("wait 1", "show PopupMessage/LabelMessage"));
		Assert.Equal(0, Globals.options.StarsCount);
		Assert.Contains("first", Run("wait 1", "show PopupMessage/LabelMessage"));
		Assert.Equal(1, Globals.options.StarsCount);
		Assert.Contains("first", Run("wait 4", "show PopupMessage/LabelMessage"));
		Assert.Contains("second", Run("wait 1", "show PopupMessage/LabelMessage"));
		// Each goal popup adds its stars when it appears: 1 for the first and 3 more for the
		// second. Closing adds none.
		Assert.Equal(4, Globals.options.StarsCount);
		Assert.Equal(string.Empty, Run("wait 5", "show PopupMessage"));
		Assert.Equal(4, Globals.options.StarsCount);
		Assert.Empty(popup.ListQueuedMessages);
	}

	[Fact]
	public void TweenSequencePlaysItsItemsInOrderAndCompletesOnce()
	{
		TestGame.Start();
		Transform t = new GameObject("Tweened").transform;
		int completed = 0;
		TweenSequence sequence = new TweenSequence(t, () => completed++);
		sequence.Add(0.5f, new GoTweenConfig().localPosition(new Vector3(10, 0, 0)));
		// The zero-length LOCALPOSITION item jumps to its target between the tweens, so at 0.75 s
		// x is back at 0 and y and z are partway.
		sequence.AddCustom(new TweenItem(0, null) { tweenItemType = TweenItem.TWEENITEM_TYPE.LOCALPOSITION, positionTarget = new Vector3(0, 20, 0) });
		sequence.Add(0.5f, new GoTweenConfig().localPosition(new Vector3(0, 0, 30)));
		sequence.AddCustom(new TweenItem(0, null) { tweenItemType = TweenItem.TWEENITEM_TYPE.WAIT });
		sequence.Play();
		Run("wait 0.25");
		Assert.InRange(t.localPosition.x, 1f, 9f);
		Run("wait 0.5");
		Assert.Equal(0f, t.localPosition.x);
		Assert.InRange(t.localPosition.y, 1f, 19f);
		Assert.InRange(t.localPosition.z, 1f, 29f);
		Run("wait 0.5");
		Assert.Equal(new Vector3(0, 0, 30), t.localPosition);
		// The WAIT item holds the sequence until TweenComplete is called, and the callback then
		// runs once only.
		Assert.Equal(TweenItem.TWEENITEM_TYPE.WAIT, sequence.currentTweenItem.tweenItemType);
		Assert.Equal(0, completed);
		sequence.TweenComplete(null);
		Assert.Equal(1, completed);
		Assert.True(sequence.isComplete);
		Run("wait 0.5");
		Assert.Equal(1, completed);
	}

	[Fact]
	public void UpgradePackChecksFollowBoughtPacksAndAPaidPackUnlocksItsBoardsSaved()
	{
		TestGame.Start();
		NorvitiaIapSystem.Instance.MarkPaidForTest("pack1");
		// With pack 1 marked paid, the buy ends after 1.1 s in a thank-you message and the group
		// list gains boards 1001-1200.
		string shown = Run("click GameMenu ButtonUpgrade", "wait 0.5", "click Upgrade ButtonBuyPack1", "wait 1.1", "show MessageBox/LabelMessage");
		Assert.Contains("Thank you for your purchase! Boards 1001-1200 are now yours.", shown);
		Assert.Contains("Boards 1101-1200", Run("click MessageBox ButtonConfirm", "wait 0.5", "click GameMenu ButtonBoards", "wait 0.5", "show BoardGroups"));

		TestGame.Start(keepData: true);
		Assert.True(Globals.options.KulKar);
		Assert.Equal("pack1/pack1-001", TestGame.Main.TheBoardGroupList.ListAllBoardDataItems[1000].BoardFile);
		UpgradeBehaviour u = TestGame.Main.TheUpgradeBehaviour;
		System.Func<string> checks = () => "" + u.KjoptIngenPakker() + u.KjoptEnPakke() + u.IkkeKjoptAllePakker() + u.KjoptAllePakker();
		// bits 0-7 cover every mix of the three flags, and n counts those set: bits 5 sets KulKar
		// and KulKar3, so n = 2. The checks must give n == 0, n > 0, n < 3, n == 3 in that order.
		for (int bits = 0; bits < 8; bits++)
		{
			Globals.options.KulKar = (bits & 1) != 0;
			Globals.options.KulKar2 = (bits & 2) != 0;
			Globals.options.KulKar3 = (bits & 4) != 0;
			int n = (bits & 1) + (bits >> 1 & 1) + (bits >> 2);
			Assert.Equal("" + (n == 0) + (n > 0) + (n < 3) + (n == 3), checks());
		}
		Globals.options = null;
		// With no options, the checks answer as if no pack were set.
		Assert.Equal("TrueFalseTrueFalse", checks());
	}
}
