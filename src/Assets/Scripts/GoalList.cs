/*
 * Panel that lists the goals from Globals.goalManager as rows spawned from the main pool, then
 * refreshes their text each time it is shown. Setup builds the rows once and links each Goal to
 * its row through Goal.GoalItem. OnShow calls Setup, resets the daily streak counter when the
 * streak is broken, and rewrites the obtained marker, description and progress of each linked row,
 * as well as the star total. A goal whose appear threshold is not met when Setup runs gets no row
 * and is not added later.
 */
using UnityEngine;
using PathologicalGames;

public class GoalList : NorvitiaPanel
{
	/// <summary>
	/// Vertical spacing between rows; rows are placed downward from y = 0.
	/// </summary>
	public const float ITEM_HEIGHT = 60.0f;
	public const float LIST_OFFSET = 6.0f;
	/// <summary>
	/// Alternating row tints. The second tint is fully transparent, and the sprite for those rows
	/// is hidden anyway.
	/// </summary>
	public static Color ITEM_UNSELECTED_1 = new Color(1.0f, 1.0f, 1.0f, 0.1f);
	public static Color ITEM_UNSELECTED_2 = new Color(1.0f, 1.0f, 1.0f, 0.0f);
	
	public tk2dSlicedSprite SpriteBackground;
	public tk2dUIScrollbar Scrollbar;
	public Transform PrefabGoalItem;
	public Transform TransformListParent;
	public tk2dUIScrollableArea ScrollableArea;
	public BoxCollider ColliderScrollableArea;
	
	public bool hasSetup = false;
	
	public GameObject GoButtonLeaderBoards;
	
	public tk2dTextMesh LabelStars;
	
	public override Transform GetPanelTransform() { return SceneMain.Instance.TransformPanelRightGoals; }
	public override PANEL_TYPE GetPanelType() { return PANEL_TYPE.MAIN; }
	
	void Start()
	{
		Setup();
	}

	void Setup()
	{
		// Start and OnShow both call Setup, so this guard makes the rows spawn only once.
		if(hasSetup)return;

		SpawnPool pool = PoolManager.Pools["PoolMain"];

		float yPosition = 0.0f;
		int index = 0;
		for(int i = 0; i < Globals.goalManager.ListGoals.Count; i++)
		{
			Goal theGoal = Globals.goalManager.ListGoals[i];
			// Skipped goals take no index, so the rows stay contiguous and keep alternating
			// shading.
			if(theGoal.GoalAppearValue != -1 && theGoal.GetGoalProgress() < theGoal.GoalAppearValue)continue;
			
			Transform goalTransform = pool.Spawn(PrefabGoalItem);
			goalTransform.parent = TransformListParent;
			// Index 7 gives the name Item-007.
			goalTransform.name = "Item-" + index.ToString().PadLeft(3, '0');
			goalTransform.localPosition = new Vector3(0, yPosition, 0);

			GoalItem goalScript = goalTransform.GetComponent<GoalItem>();
			theGoal.GoalItem = goalScript;
			goalScript.SpriteBackground.color = (index % 2 == 0) ? ITEM_UNSELECTED_1 : ITEM_UNSELECTED_2;
			goalScript.SpriteBackground.gameObject.SetActive(index % 2 == 0);
			// This text is replaced by GetDescription() in OnShow.
			goalScript.LabelGoalDescription.text = theGoal.Description;
			// maxChars is sized to the exact text length before Commit, so the mesh can hold the
			// whole string.
			goalScript.LabelGoalDescription.maxChars = goalScript.LabelGoalDescription.text.Length;
			goalScript.LabelGoalDescription.Commit();
			
			goalScript.LabelGoalReward.text = Globals.textManager.GetText("reward", " ") + theGoal.StarReward.ToString();
			goalScript.LabelGoalReward.maxChars = goalScript.LabelGoalReward.text.Length;
			goalScript.LabelGoalReward.Commit();
			
			yPosition -= ITEM_HEIGHT;

			index++;
		}

		// Content length counts one row more than are shown, plus fixed padding; 10 rows give 60 *
		// 11 + 84 = 744.
		ScrollableArea.ContentLength = ITEM_HEIGHT * (index + 1) + 84.0f;
		ScrollableArea.VisibleAreaLength = SceneMain.Instance.tk2dCameraGame.ScreenExtents.height - LIST_OFFSET;
		// The wheel step is 25 units expressed as a fraction of the content; with 744 this is
		// about 0.034.
		Scrollbar.WITHOUT_SCROLLBAR_FIXED_SCROLL_WHEEL_PERCENT = 25.0f / ScrollableArea.ContentLength;

		hasSetup = true;
	}
	
	public override void OnShow()
	{
		tk2dUIScrollableArea.ActiveSwipeList = null;
		Setup();
		
		// Reset the daily puzzle streak when neither yesterday's nor today's daily was the last one completed.
		if(SceneMain.Instance.TheBoardGroupList != null)
		{
			// Each daily index plus one, padded to three digits, forms a path in the same form
			// GoalManager.SetCompletedBoard builds; index 4 gives PATH_DAILY + "005".
			int nTodaysBoard = SceneMain.Instance.TheBoardGroupList.GetTodaysDailyBoard(-1);
			string sBoardPathYesterday = BoardGroupList.PATH_DAILY + (nTodaysBoard + 1).ToString().PadLeft(3, '0');

			nTodaysBoard = SceneMain.Instance.TheBoardGroupList.GetTodaysDailyBoard(+0);
			string sBoardPathToday = BoardGroupList.PATH_DAILY + (nTodaysBoard + 1).ToString().PadLeft(3, '0');
			
			if(Globals.goalManager != null 
			   && Globals.goalManager.PreviousCompletedDailyExclusive != sBoardPathYesterday
			   && Globals.goalManager.PreviousCompletedDailyExclusive != sBoardPathToday)
				Globals.goalManager.NumCompletedDailyExclusivesInRow = 0;
		}
		for(int i = 0; i < Globals.goalManager.ListGoals.Count; i++)
		{
			Goal theGoal = Globals.goalManager.ListGoals[i];
			// Only goals that got a row in Setup are refreshed.
			if(theGoal.GoalItem != null)
			{
				theGoal.GoalItem.SpriteObtained.gameObject.SetActive(theGoal.Obtained);
				theGoal.GoalItem.LabelGoalDescription.text = theGoal.GetDescription();
				theGoal.GoalItem.LabelGoalDescription.maxChars = theGoal.GoalItem.LabelGoalDescription.text.Length;
				theGoal.GoalItem.LabelGoalDescription.Commit();
				
				if(!theGoal.ShowProgress)
				{
					theGoal.GoalItem.LabelGoalProgress.text = string.Empty;						
				}
				else
				{
					// GetGoalProgress can be -1 for kinds with no statistic; 7 completed boards
					// against completeboards2 shows "7 / 10".
					theGoal.GoalItem.LabelGoalProgress.text = Globals.textManager.GetText("progress", " ") + theGoal.GetGoalProgress() + " / " + theGoal.GoalValue.ToString();
				}
				theGoal.GoalItem.LabelGoalProgress.maxChars = theGoal.GoalItem.LabelGoalProgress.text.Length;
				theGoal.GoalItem.LabelGoalProgress.Commit();
			}
		}
		
		LabelStars.text = Globals.options.StarsCount.ToString();
		LabelStars.maxChars = LabelStars.text.Length;
		LabelStars.Commit();
		
		GoButtonLeaderBoards.SetActive(KxGameSocial.Instance.HasGameCenter());
	}
	
	public void ButtonLeaderboards()
	{
	}
}
