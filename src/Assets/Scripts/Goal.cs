/*
 * Holds one achievement goal: its reward, its target values, which game statistic measures it, and
 * whether the player has obtained it. GetGoalProgress reads the current statistic from
 * Globals.goalManager or Globals.options. GetDescription builds the display text from localized
 * text and the target values. ObtainedGoal marks the goal reached, shows a popup and reports it
 * through KxGameSocial. Save and Load persist only the obtained flag, under a key built from ID.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
 
public class Goal
{
	public bool Obtained = false;
	public int StarReward = 0;
	public bool ShowProgress = false;
	public int GoalValue = 0;
	/// <summary>
	/// Second target value, used only as the '%' placeholder in GetDescription; the combo goals set
	/// it and the others pass -1.
	/// </summary>
	public int GoalValue2 = 0;
	public GOAL_PROGRESS GoalProgress = GOAL_PROGRESS.NONE;
	public bool IsOnGameCenter = false;
	public string ID = string.Empty;
	public string TextID = string.Empty;
	public string GameservicesID = string.Empty;
	public string Description = string.Empty;
	/// <summary>
	/// -1 means the goal is always listed; otherwise GoalList leaves the goal out until
	/// GetGoalProgress reaches this value.
	/// </summary>
	public int GoalAppearValue = -1;
	/// <summary>
	/// Set after the first report of an already obtained goal, so repeat calls on this object do
	/// not report it again; it is not saved.
	/// </summary>
	bool TempReported = false;

	public GoalItem GoalItem = null;
	
	public enum GOAL_PROGRESS
	{
		NONE = 0,
		ALL,
		NUM_COMPLETED_BOARDS,
		NUM_COMPLETED_DAILY_BOARDS,
		NUM_COMPLETED_DAILY_BOARDS_ROW,
		FASTEST_TIME_COMPLETED,
		STAR_COUNT,
		THREE_STARS,
		COMBO,
		SPECIAL
	}
	
	public Goal(string theID, string theTextID, string theGameservicesID, int theStarReward, bool theShowProgress, int theGoalValue, int theGoalValue2, GOAL_PROGRESS theGoalProgress, int theGoalAppearValue, bool theIsOnGameCenter)
	{
		ID = theID;
		TextID = theTextID;
		GameservicesID = theGameservicesID;
		StarReward = theStarReward;
		ShowProgress = theShowProgress;
		GoalValue = theGoalValue;
		GoalValue2 = theGoalValue2;
		GoalProgress = theGoalProgress;
		GoalAppearValue = theGoalAppearValue;
		IsOnGameCenter = theIsOnGameCenter;
	}

	public void ObtainedGoal()
	{
		// An already obtained goal, such as one loaded from a save, is reported once more without
		// a popup.
		if(Obtained)
		{
			if(TempReported == false)
			{
				KxGameSocial.Instance.ReportAchievement(this, 100);
				TempReported = true;
			}
			return;
		}
		
		SceneMain main = SceneMain.Instance;
		// The goal is marked obtained only in the main scene with a live SceneMain; elsewhere the
		// call changes nothing, so a later CheckGoals pass can try again.
		if(SceneManager.GetActiveScene().name == Globals.SCENE_MAIN && main != null)
		{
			main.ThePopupMessageBehaviour.Show(Globals.textManager.GetText("goal completed", string.Empty) + " " + GetDescription(), "star-list-on", false, false, this);
			KxGameSocial.Instance.ReportAchievement(this, 100);
			
			Obtained = true;
		}
	}
	
	public int GetGoalProgress()
	{
		// Stays -1 for the kinds with no tracked statistic (NONE, ALL, THREE_STARS, COMBO,
		// SPECIAL).
		int nProgress = -1;
		switch(GoalProgress)
		{
			case GOAL_PROGRESS.NUM_COMPLETED_BOARDS:nProgress = Globals.goalManager.NumCompletedBoards;break;
			case GOAL_PROGRESS.NUM_COMPLETED_DAILY_BOARDS:nProgress = Globals.goalManager.NumDailyExclusiveCompletedBoards;break;
			case GOAL_PROGRESS.NUM_COMPLETED_DAILY_BOARDS_ROW:nProgress = Globals.goalManager.NumCompletedDailyExclusivesInRow;break;
			case GOAL_PROGRESS.FASTEST_TIME_COMPLETED:nProgress = Globals.goalManager.FastestTimeOnAnyBoard;break;
			case GOAL_PROGRESS.STAR_COUNT:nProgress = Globals.options.StarsCount;break;
		}
		return nProgress;
	}
	
	public string GetDescription()
	{
		// '#' becomes GoalValue and '%' becomes GoalValue2; for combo1 (7, 5), every '#' turns
		// into 7 and every '%' into 5.
		return Globals.textManager.GetText("goal description " + TextID, string.Empty).Replace("#", GoalValue.ToString()).Replace("%", GoalValue2.ToString());
	}
	
	public void Save()
	{
		Globals.savegame.save.SetBool("s.g." + ID, Obtained, true);
	}

	public void Load(bool checkIcloud)
	{
		Obtained = Globals.savegame.save.GetBool("s.g." + ID, false, checkIcloud, true);
	}
}
