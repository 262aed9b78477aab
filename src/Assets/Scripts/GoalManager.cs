/*
 * Creates the fixed set of goals, tracks the play statistics they are measured against, and
 * decides when each goal is reached. The constructor adds each goal to ListGoals in display order.
 * Save and Load handle the statistics first, then each goal's flag. Gameplay feeds data in through
 * SetPlayedBoard, SetCompletedBoard and SetMatchedTile. SetCompletedBoard updates the counters and
 * the daily streak, reschedules an Android daily notification, then runs CheckGoals, which
 * compares each goal's statistic with its target. Combo goals are never reached in CheckGoals;
 * SetMatchedTile obtains them from match timing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections.Generic;

public class GoalManager 
{
	
	/// <summary>
	/// Named references to the goals; SetMatchedTile reaches the combo goals through these.
	/// </summary>
	public Goal GoalCompleteBoards1;
	public Goal GoalCompleteBoards2;
	public Goal GoalCompleteBoards3;
	public Goal GoalCompleteBoards4;
	public Goal GoalCompleteBoards5;
	public Goal GoalCompleteBoards6;
	public Goal GoalCompleteBoards7;
	public Goal GoalCompleteBoards8;
	public Goal GoalCompleteBoards9;
	public Goal GoalCompleteBoards10;
	public Goal GoalDailyExclusive1;
	public Goal GoalDailyExclusive2;
	public Goal GoalDailyExclusive3;
	public Goal GoalDailyExclusive4;
	public Goal GoalDailyExclusive5;
	public Goal GoalDailyExclusiveInRow1;
	public Goal GoalDailyExclusiveInRow2;
	public Goal GoalFastGamer1;
	public Goal GoalFastGamer2;
	public Goal GoalFastGamer3;
	public Goal GoalStarman1;
	public Goal GoalStarman2;
	public Goal GoalStarman3;
	public Goal GoalStarman4;
	public Goal GoalStarman5;
	public Goal GoalStarman6;
	public Goal GoalStarman7;
	public Goal GoalStarman8;
	public Goal GoalStarman9;
	public Goal GoalStarman10;
	public Goal GoalStarman11;
	public Goal GoalStarman12;
	public Goal GoalStarman13;
	public Goal GoalStarman14;
	public Goal GoalCombo1;
	public Goal GoalCombo2;
	public Goal GoalCombo3;
	
	
	/// <summary>
	/// Statistics read by Goal.GetGoalProgress and saved under "s.stats." keys.
	/// </summary>
	public int NumCompletedBoards;
	public int NumDailyExclusiveCompletedBoards;
	/// <summary>
	/// Best completion time; SetCompletedBoard treats 0 or less as no time recorded yet.
	/// </summary>
	public int FastestTimeOnAnyBoard;
	public int NumCompletedDailyExclusivesInRow;
	/// <summary>
	/// BoardFile of the last daily board completed; an empty string means no streak has started.
	/// SetCompletedBoard and GoalList.OnShow compare it with paths built from daily board indexes.
	/// </summary>
	public string PreviousCompletedDailyExclusive = string.Empty;
	public int NumPlayedBoards;
	
	/// <summary>
	/// The order of additions here sets the order of rows in GoalList.
	/// </summary>
	public List<Goal> ListGoals = new List<Goal>();
	
	public GoalManager()
	{
		// Arguments in order: ID, text key suffix, achievement id, star reward, show progress,
		// target, second target, statistic kind, appear threshold, IsOnGameCenter.
		GoalCompleteBoards1 = new Goal("completeboards1", "completeboards", "ACHIEVEMENT_ID_COMPLETEBOARDS1", 1, true, 3, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_BOARDS, -1, true);
		ListGoals.Add(GoalCompleteBoards1);

		GoalCompleteBoards2 = new Goal("completeboards2", "completeboards", "ACHIEVEMENT_ID_COMPLETEBOARDS2", 2, true, 10, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_BOARDS, -1, true);
		ListGoals.Add(GoalCompleteBoards2);

		GoalCompleteBoards3 = new Goal("completeboards3", "completeboards", "ACHIEVEMENT_ID_COMPLETEBOARDS3", 3, true, 50, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_BOARDS, -1, true);
		ListGoals.Add(GoalCompleteBoards3);

		GoalCompleteBoards4 = new Goal("completeboards4", "completeboards", "ACHIEVEMENT_ID_COMPLETEBOARDS4", 4, true, 100, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_BOARDS, -1, true);
		ListGoals.Add(GoalCompleteBoards4);

		GoalCompleteBoards5 = new Goal("completeboards5", "completeboards", "ACHIEVEMENT_ID_COMPLETEBOARDS5", 5, true, 300, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_BOARDS, -1, true);
		ListGoals.Add(GoalCompleteBoards5);

		GoalCompleteBoards6 = new Goal("completeboards6", "completeboards", "xxx", 10, true, 500, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_BOARDS, -1, false);
		ListGoals.Add(GoalCompleteBoards6);

		GoalCompleteBoards7 = new Goal("completeboards7", "completeboards", "xxx", 12, true, 1000, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_BOARDS, -1, false);
		ListGoals.Add(GoalCompleteBoards7);

		GoalCompleteBoards8 = new Goal("completeboards8", "completeboards", "xxx", 15, true, 2000, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_BOARDS, -1, false);
		ListGoals.Add(GoalCompleteBoards8);

		GoalCompleteBoards9 = new Goal("completeboards9", "completeboards", "xxx", 15, true, 3000, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_BOARDS, -1, false);
		ListGoals.Add(GoalCompleteBoards9);

		GoalCompleteBoards10 = new Goal("completeboards10", "completeboards", "xxx", 20, true, 5000, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_BOARDS, -1, false);
		ListGoals.Add(GoalCompleteBoards10);


		GoalDailyExclusive1 = new Goal("dailyexclusive1", "dailyexclusive", "ACHIEVEMENT_ID_DAILYEXCLUSIVE1", 1, true, 1, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_DAILY_BOARDS, -1, true);
		ListGoals.Add(GoalDailyExclusive1);

		GoalDailyExclusive2 = new Goal("dailyexclusive2", "dailyexclusives", "ACHIEVEMENT_ID_DAILYEXCLUSIVE2", 2, true, 10, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_DAILY_BOARDS, -1, true);
		ListGoals.Add(GoalDailyExclusive2);

		GoalDailyExclusive3 = new Goal("dailyexclusive3", "dailyexclusives", "ACHIEVEMENT_ID_DAILYEXCLUSIVE3", 3, true, 20, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_DAILY_BOARDS, -1, true);
		ListGoals.Add(GoalDailyExclusive3);

		// An appear threshold of 10 keeps these goals out of GoalList until 10 daily boards are
		// completed.
		GoalDailyExclusive4 = new Goal("dailyexclusive4", "dailyexclusives", "xxx", 4, true, 30, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_DAILY_BOARDS, 10, true);
		ListGoals.Add(GoalDailyExclusive4);

		GoalDailyExclusive5 = new Goal("dailyexclusive5", "dailyexclusives", "xxx", 5, true, 50, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_DAILY_BOARDS, 10, true);
		ListGoals.Add(GoalDailyExclusive5);


		GoalDailyExclusiveInRow1 = new Goal("dailyexclusiveinrow1", "dailyexclusiveinrow", "ACHIEVEMENT_ID_DAILYEXCLUSIVEINROW1", 1, true, 3, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_DAILY_BOARDS_ROW, -1, true);
		ListGoals.Add(GoalDailyExclusiveInRow1);

		GoalDailyExclusiveInRow2 = new Goal("dailyexclusiveinrow2", "dailyexclusiveinrow", "ACHIEVEMENT_ID_DAILYEXCLUSIVEINROW2", 2, true, 7, -1, Goal.GOAL_PROGRESS.NUM_COMPLETED_DAILY_BOARDS_ROW, -1, true);
		ListGoals.Add(GoalDailyExclusiveInRow2);


		// Time goals hide progress and are reached when the fastest time is at or below the
		// target, so a lower target is harder.
		GoalFastGamer1 = new Goal("fastgamer1", "fastgamer", "ACHIEVEMENT_ID_FASTGAMER1", 1, false, 120, -1, Goal.GOAL_PROGRESS.FASTEST_TIME_COMPLETED, -1, true);
		ListGoals.Add(GoalFastGamer1);

		GoalFastGamer2 = new Goal("fastgamer2", "fastgamer", "ACHIEVEMENT_ID_FASTGAMER2", 2, false, 90, -1, Goal.GOAL_PROGRESS.FASTEST_TIME_COMPLETED, -1, true);
		ListGoals.Add(GoalFastGamer2);

		GoalFastGamer3 = new Goal("fastgamer3", "fastgamer", "ACHIEVEMENT_ID_FASTGAMER3", 3, false, 45, -1, Goal.GOAL_PROGRESS.FASTEST_TIME_COMPLETED, -1, true);
		ListGoals.Add(GoalFastGamer3);


		GoalStarman1 = new Goal("starman1", "starman", "ACHIEVEMENT_ID_STARMAN1", 1, true, 25, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, true);
		ListGoals.Add(GoalStarman1);

		GoalStarman2 = new Goal("starman2", "starman", "ACHIEVEMENT_ID_STARMAN2", 2, true, 50, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, true);
		ListGoals.Add(GoalStarman2);

		GoalStarman3 = new Goal("starman3", "starman", "ACHIEVEMENT_ID_STARMAN3", 3, true, 100, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, true);
		ListGoals.Add(GoalStarman3);

		GoalStarman4 = new Goal("starman4", "starman", "ACHIEVEMENT_ID_STARMAN4", 4, true, 250, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, true);
		ListGoals.Add(GoalStarman4);

		GoalStarman5 = new Goal("starman5", "starman", "ACHIEVEMENT_ID_STARMAN5", 5, true, 500, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, true);
		ListGoals.Add(GoalStarman5);

		GoalStarman6 = new Goal("starman6", "starman", "xxx", 6, true, 750, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, true);
		ListGoals.Add(GoalStarman6);

		GoalStarman7 = new Goal("starman7", "starman", "xxx", 7, true, 1000, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, true);
		ListGoals.Add(GoalStarman7);

		GoalStarman8 = new Goal("starman8", "starman", "xxx", 8, true, 1250, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, true);
		ListGoals.Add(GoalStarman8);

		GoalStarman9 = new Goal("starman9", "starman", "xxx", 9, true, 1500, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, true);
		ListGoals.Add(GoalStarman9);

		GoalStarman10 = new Goal("starman10", "starman", "xxx", 10, true, 2000, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, true);
		ListGoals.Add(GoalStarman10);

		GoalStarman11 = new Goal("starman11", "starman", "xxx", 12, true, 3000, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, false);
		ListGoals.Add(GoalStarman11);

		GoalStarman12 = new Goal("starman12", "starman", "xxx", 15, true, 5000, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, false);
		ListGoals.Add(GoalStarman12);

		GoalStarman13 = new Goal("starman13", "starman", "xxx", 15, true, 7500, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, false);
		ListGoals.Add(GoalStarman13);

		GoalStarman14 = new Goal("starman14", "starman", "xxx", 20, true, 10000, -1, Goal.GOAL_PROGRESS.STAR_COUNT, -1, false);
		ListGoals.Add(GoalStarman14);

		// For combo goals, GoalValue is a time window in seconds and GoalValue2 only feeds the
		// description; SetMatchedTile checks spans of 5, 10 and 15 matches for these three goals.
		GoalCombo1 = new Goal("combo1", "combo", "ACHIEVEMENT_ID_COMBO1", 1, false, 7, 5, Goal.GOAL_PROGRESS.COMBO, -1, true);
		ListGoals.Add(GoalCombo1);

		GoalCombo2 = new Goal("combo2", "combo", "ACHIEVEMENT_ID_COMBO2", 2, false, 14, 10, Goal.GOAL_PROGRESS.COMBO, -1, true);
		ListGoals.Add(GoalCombo2);

		GoalCombo3 = new Goal("combo3", "combo", "ACHIEVEMENT_ID_COMBO3", 3, false, 21, 15, Goal.GOAL_PROGRESS.COMBO, -1, true);
		ListGoals.Add(GoalCombo3);
		
	}

	public void Save()
	{
		Globals.savegame.save.SetInt("s.stats.NumCompletedBoards", NumCompletedBoards, true);
		Globals.savegame.save.SetInt("s.stats.NumDailyExclusiveCompletedBoards", NumDailyExclusiveCompletedBoards, true);
		Globals.savegame.save.SetInt("s.stats.FastestTimeOnAnyBoard", FastestTimeOnAnyBoard, true);
		Globals.savegame.save.SetInt("s.stats.NumCompletedDailyExclusivesInRow", NumCompletedDailyExclusivesInRow, true);
		Globals.savegame.save.SetString("s.stats.PreviousCompletedDailyExclusive", PreviousCompletedDailyExclusive, true);
		Globals.savegame.save.SetInt("s.stats.NumPlayedBoards", NumPlayedBoards, true);

		for(int i = 0; i < ListGoals.Count; i++)
		{
			Goal theGoal = ListGoals[i];
			theGoal.Save();
		}
	}

	public void Load(bool checkIcloud)
	{
		// Each counter defaults to 0 when its key is absent.
		NumCompletedBoards = Globals.savegame.save.GetInt("s.stats.NumCompletedBoards", 0, checkIcloud, true, false);
		NumDailyExclusiveCompletedBoards = Globals.savegame.save.GetInt("s.stats.NumDailyExclusiveCompletedBoards", 0, checkIcloud, true, false);
		FastestTimeOnAnyBoard = Globals.savegame.save.GetInt("s.stats.FastestTimeOnAnyBoard", 0, checkIcloud, false, false);
		NumCompletedDailyExclusivesInRow = Globals.savegame.save.GetInt("s.stats.NumCompletedDailyExclusivesInRow", 0, checkIcloud, true, false);
		PreviousCompletedDailyExclusive = Globals.savegame.save.GetString("s.stats.PreviousCompletedDailyExclusive", string.Empty, checkIcloud, true);
		// When this key is absent, the count starts from the completed boards count just loaded
		// above, so this line must stay after that one.
		NumPlayedBoards = Globals.savegame.save.GetInt("s.stats.NumPlayedBoards", NumCompletedBoards, checkIcloud, true, false);

		for(int i = 0; i < ListGoals.Count; i++)
		{
			Goal theGoal = ListGoals[i];
			theGoal.Load(checkIcloud);
		}
	}

	/// <summary>
	/// Returns true when at least one goal not yet obtained is reached in this pass. ObtainedGoal
	/// runs for every reached goal, including obtained ones, which lets those be reported once. The
	/// flag is set before that call, so it is true even when the goal stays unobtained outside the
	/// main scene.
	/// </summary>
	public bool CheckGoals()
	{
		bool bReport = false;
		for(int i = 0; i < ListGoals.Count; i++)
		{
			Goal theGoal = ListGoals[i];
			if(CheckReachedGoal(theGoal))
			{
				if(!theGoal.Obtained)bReport = true;
				
				theGoal.ObtainedGoal();
			}
		}
		return bReport;
	}

	/// <summary>
	/// THREE_STARS is reached once any board has all its stars. ALL, COMBO and SPECIAL are never
	/// reached here. FASTEST_TIME_COMPLETED needs progress &lt;= target, and every other kind needs
	/// progress &gt;= target.
	/// </summary>
	bool CheckReachedGoal(Goal g)
	{
		if(g.GoalProgress == Goal.GOAL_PROGRESS.THREE_STARS)
		{
			if(SceneMain.Instance.TheBoardGroupList.CountNumAllStarsCompletedBoards() >= 1)return true;
		}
		
		if(g.GoalProgress == Goal.GOAL_PROGRESS.ALL || g.GoalProgress == Goal.GOAL_PROGRESS.COMBO || g.GoalProgress == Goal.GOAL_PROGRESS.SPECIAL)return false;
		if(g.GoalProgress == Goal.GOAL_PROGRESS.FASTEST_TIME_COMPLETED)
		{
			return g.GetGoalProgress() <= g.GoalValue;
		}
		else
		{
			return g.GetGoalProgress() >= g.GoalValue;
		}
	}

	public void SetPlayedBoard()
	{
		NumPlayedBoards++;
	}
	
	public void SetCompletedBoard(BoardData theBoard)
	{
		// A null board updates nothing but still runs CheckGoals below.
		if(theBoard != null)
		{
			NumCompletedBoards++;
			if(theBoard.IsDailyExclusive)NumDailyExclusiveCompletedBoards++;
			// The first time recorded, or any faster time, becomes the best; a best of 90 and a
			// new time of 75 gives 75.
			if(FastestTimeOnAnyBoard <= 0 || theBoard.CompletedTime < FastestTimeOnAnyBoard)
			{
				FastestTimeOnAnyBoard = theBoard.CompletedTime;
			}

			if(theBoard.IsDailyExclusive)
			{
				// The first daily completed starts the streak at 1. Completing the same board
				// again leaves the streak unchanged. A different board continues the streak only
				// if the stored board matches the path built from GetTodaysDailyBoard(-1);
				// otherwise the streak restarts at 1.
				if(PreviousCompletedDailyExclusive == string.Empty)
				{
					PreviousCompletedDailyExclusive = theBoard.BoardFile;
					NumCompletedDailyExclusivesInRow = 1;
				}
				else if(PreviousCompletedDailyExclusive != theBoard.BoardFile)
				{
					bool bPreviousIsYesterday = false;
					int nTodaysBoard = SceneMain.Instance.TheBoardGroupList.GetTodaysDailyBoard(-1);
					string sBoardPath = BoardGroupList.PATH_DAILY + (nTodaysBoard + 1).ToString().PadLeft(3, '0');
					
					if(PreviousCompletedDailyExclusive == sBoardPath)
					{
						bPreviousIsYesterday = true;
					}
					
					if(bPreviousIsYesterday)
					{
						PreviousCompletedDailyExclusive = theBoard.BoardFile;
						NumCompletedDailyExclusivesInRow++;
					}
					else
					{
						PreviousCompletedDailyExclusive = theBoard.BoardFile;
						NumCompletedDailyExclusivesInRow = 1;
					}
				}

				// Scheduling sits in a try with an empty catch, so any exception there still
				// leaves the statistics updated and CheckGoals still runs.
				try
				{
					DateTime theTime = DateTime.Now;
					// Outside 10:00–22:59 the base time moves to 11:00 today, and the delay is
					// measured to 48 hours after the base. At 23:30 the delay is 35.5 hours; at
					// 08:00 it is 51 hours.
					if(theTime.Hour < 10 || theTime.Hour > 22)theTime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 11, 0, 0, DateTime.Now.Kind);
					TimeSpan ts = theTime.AddHours(48).Subtract(DateTime.Now);
					
					// The stored notification is cancelled before a new one is scheduled; if
					// notifications are off, nothing new is scheduled and the old id stays stored.
					if(Globals.options.AndroidDailyNotificationId != -1)
						Prime31.EtceteraAndroid.cancelNotification(Globals.options.AndroidDailyNotificationId);
					if(Globals.options.Notifications)
					{
						string sNotificationText = Globals.textManager.GetText("notification daily", string.Empty);
						
						// The delay is passed in whole seconds, truncated by the cast.
						var notification = new Prime31.AndroidNotificationConfiguration((long)ts.TotalSeconds, Globals.GAMENAME, sNotificationText, sNotificationText);
						notification.extraData = "notification daily";
						notification.sound = false;
						notification.vibrate = false;
						notification.smallIcon = "notification_small_icon";
						notification.largeIcon = "notification_large_icon";
						notification.requestCode = -1;
						Globals.options.AndroidDailyNotificationId = Prime31.EtceteraAndroid.scheduleNotification(notification);
					}
				}
				catch
				{
				}

			}
		}
		CheckGoals();
	}

	/// <summary>
	/// For each combo goal with span N (5, 10 or 15), this reads the match N entries back from the
	/// end of UndoList and obtains the goal if that match happened at most GoalValue seconds ago.
	/// With 12 matches, combo2 reads entry 2; if that match was at Time.time 100 and the time is
	/// now 113, 13 &lt;= 14 obtains the goal.
	/// </summary>
	public void SetMatchedTile(List<UndoMatch> UndoList)
	{
		if(GoalCombo1 != null)
		{
			if(UndoList.Count >= 5)
			{
				UndoMatch um = UndoList[UndoList.Count - 5];
				float timeMatched = um.TimeMatched;
				// A TimeMatched of -1 or less is skipped, which is treated here as no recorded
				// time.
				if(timeMatched > -1.0f)
				{
					if(Time.time - timeMatched <= GoalCombo1.GoalValue)GoalCombo1.ObtainedGoal();
				}
			}
		}
		if(GoalCombo2 != null)
		{
			if(UndoList.Count >= 10)
			{
				UndoMatch um = UndoList[UndoList.Count - 10];
				float timeMatched = um.TimeMatched;
				if(timeMatched > -1.0f)
				{
					if(Time.time - timeMatched <= GoalCombo2.GoalValue)GoalCombo2.ObtainedGoal();
				}
			}
		}
		if(GoalCombo3 != null)
		{
			if(UndoList.Count >= 15)
			{
				UndoMatch um = UndoList[UndoList.Count - 15];
				float timeMatched = um.TimeMatched;
				if(timeMatched > -1.0f)
				{
					if(Time.time - timeMatched <= GoalCombo3.GoalValue)GoalCombo3.ObtainedGoal();
				}
			}
		}
	}
	
}
