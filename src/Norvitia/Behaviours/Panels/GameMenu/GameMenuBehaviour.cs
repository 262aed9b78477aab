/*
 * Left menu bar panel whose buttons activate other panels and tint the pressed button red while
 * that panel reports SHOWING. Showing or hiding the bar also shows or hides the undo list, but
 * only while the board is PLAYING. Showing it brings up the undo tutorial message until the
 * options record it as shown.
 */
using UnityEngine;

public class GameMenuBehaviour : NorvitiaPanel 
{
	public static Color COLOR_ACTIVE = new Color(0.7294118f, 0.10980392f, 0.16470589f, 1);
	public static Color COLOR_NOTACTIVE = new Color(1, 1, 1, 1);

	public tk2dBaseSprite SpriteButtonBoards;
	public tk2dBaseSprite SpriteButtonOptions;
	public tk2dBaseSprite SpriteButtonGoals;
	public tk2dBaseSprite SpriteButtonUpgrade;

	/// <summary>
	/// The button currently tinted. CheckActiveButton resets it to white before setting any new
	/// highlight.
	/// </summary>
	public tk2dBaseSprite LastActiveButton;

	public override Transform GetPanelTransform()
	{
		return SceneMain.Instance.TransformPanelLeftGameMenu;
	}

	public override PANEL_TYPE GetPanelType()
	{
		return PANEL_TYPE.BAR;
	}

	public override void OnHideFinished()
	{
		base.OnHideFinished();

		SceneMain.Instance.TheTutorial.HideUndoMessage();		
	}

	public override void OnShow ()
	{
		if(SceneMain.Instance.TheBoard.BoardState == Board.BOARD_STATE.PLAYING) 
		{
			SceneMain.Instance.ShowUndoList();
		}
		if(!Globals.options.TutorialUndoShown) 
		{
			SceneMain.Instance.TheTutorial.ShowUndoMessage();
		}
	}

	public override void OnHide ()
	{
		DeactivateActiveButton();
		if(SceneMain.Instance.TheBoard.BoardState == Board.BOARD_STATE.PLAYING) 
		{
			SceneMain.Instance.HideUndoList();
		}

		// This runs whatever the board state, so the undo list springs back to its start Y every
		// time the bar hides.
		SceneMain.Instance.TheBoard.SpringUndoListTo(SceneMain.Instance.TheBoard.UndoListPositionStartY);
	}

	public void DeactivateActiveButton()
	{
		CheckActiveButton(null, null);
	}
	
	private void CheckActiveButton(tk2dBaseSprite spriteButton, NorvitiaPanel thePanel)
	{
		// Passing two nulls, as DeactivateActiveButton does, only clears the current highlight.
		if(LastActiveButton != null)
		{
			LastActiveButton.color = COLOR_NOTACTIVE;
		}

		LastActiveButton = null;

		if(spriteButton != null && thePanel != null)
		{
			// The colour is read after the caller's Activate call, so it reflects whatever panel
			// state Activate left.
			spriteButton.color = (thePanel.PanelState == PANEL_STATE.SHOWING)? COLOR_ACTIVE : COLOR_NOTACTIVE;
			LastActiveButton = spriteButton;
		}
	}

	public void ButtonExit()
	{
		Application.Quit();
	}

	public void ButtonBoards()
	{
		SceneMain.Instance.TheBoardGroupList.Activate();

		CheckActiveButton(SpriteButtonBoards, SceneMain.Instance.TheBoardGroupList);
		
	}

	public void ButtonOptions()
	{
		SceneMain.Instance.TheOptionsBehaviour.Activate();
		CheckActiveButton(SpriteButtonOptions, SceneMain.Instance.TheOptionsBehaviour);
	}

	public void ButtonClose()
	{
		// While the board list is showing, Close returns to the board group list and leaves the
		// highlight unchanged.
		if(SceneMain.Instance.TheBoardList.PanelState == PANEL_STATE.SHOWING) {
			SceneMain.Instance.TheBoardGroupList.Activate();
			return;
		}
		
		SceneMain.Instance.TheGameMenuBehaviour.Activate();
		// Records the boards button as active without changing its colour.
		LastActiveButton = SpriteButtonBoards;
	}

	void ButtonGoals() 
	{
		SceneMain.Instance.TheGoalList.Activate();
		CheckActiveButton(SpriteButtonGoals, SceneMain.Instance.TheGoalList);
	}

	public void ButtonUpgrade()
	{
		SceneMain.Instance.TheUpgradeBehaviour.isExiting = false;
		SceneMain.Instance.TheUpgradeBehaviour.isNag = false;
		SceneMain.Instance.TheUpgradeBehaviour.Activate();
		CheckActiveButton(SpriteButtonUpgrade, SceneMain.Instance.TheUpgradeBehaviour);
	}
}
