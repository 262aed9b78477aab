/*
 * Left puzzle menu bar. Showing it reveals the undo list during play and the undo tutorial message
 * until that message has been marked shown. Hiding it clears the highlighted button, hides the
 * undo list and springs the board's undo list back to its start Y. It tracks one highlighted
 * button sprite. The shuffle and close buttons close the menu through Activate(-1f).
 */
using UnityEngine;

public class PuzzleMenuBehaviour : NorvitiaPanel {
	
	public static Color COLOR_ACTIVE = new Color(0.7294118f,0.10980392f,0.16470589f,1);
	public static Color COLOR_NOTACTIVE = new Color(1,1,1,1);

	public tk2dBaseSprite LastActiveButton;

	public GoTween TweenHint;
	public GoTween TweenRestart;

	public override UnityEngine.Transform GetPanelTransform() {
		return SceneMain.Instance.TransformPanelLeftPuzzleMenu;
	}

	public override PANEL_TYPE GetPanelType() {
		return PANEL_TYPE.BAR;
	}

	public override void OnHideFinished () {
		base.OnHideFinished ();

		SceneMain.Instance.TheTutorial.HideUndoMessage();
	}

	public override void OnShow () {

		if (SceneMain.Instance.TheBoard.BoardState == Board.BOARD_STATE.PLAYING) {
			SceneMain.Instance.ShowUndoList();
		}

		if (!Globals.options.TutorialUndoShown) {
			SceneMain.Instance.TheTutorial.ShowUndoMessage();
		}
	}

	public override void OnHide() {

		DeactivateActiveButton();

		if (SceneMain.Instance.TheBoard.BoardState == Board.BOARD_STATE.PLAYING) {
			SceneMain.Instance.HideUndoList();
		}

		// Runs whatever the board state is.
		SceneMain.Instance.TheBoard.SpringUndoListTo(SceneMain.Instance.TheBoard.UndoListPositionStartY);
	}

	public void DeactivateActiveButton() {

		CheckActiveButton(null, null);

	}
	
	/// <summary>
	/// Resets the previous highlight first, so at most one sprite is tinted. Passing nulls only
	/// clears the highlight.
	/// </summary>
	private void CheckActiveButton(tk2dBaseSprite spriteButton, NorvitiaPanel thePanel) {

		if(LastActiveButton != null) {
			LastActiveButton.color = COLOR_NOTACTIVE;
		}
		
		LastActiveButton = null;
		
		if(spriteButton != null && thePanel != null) {
			// The tint follows the panel state at the moment of the call. A panel that is not
			// showing leaves the button white but still recorded.
			spriteButton.color = (thePanel.PanelState == PANEL_STATE.SHOWING) ? COLOR_ACTIVE : COLOR_NOTACTIVE;
			LastActiveButton = spriteButton;
		}
	}
	
	public void ButtonShuffle(){
		if(SceneMain.Instance.TheBoard.BoardState == Board.BOARD_STATE.PLAYING) {
			SceneMain.Instance.TheBoard.Show();
			// The menu closes only when Shuffle returns true.
			if(SceneMain.Instance.TheBoard.Shuffle(false)){
		        SceneMain.Instance.ThePuzzleMenuBehaviour.Activate(-1f);
		    }
		}
	}

	public void ButtonClose(){
		SceneMain.Instance.ThePuzzleMenuBehaviour.Activate(-1f);
		
		LastActiveButton = null;
	}

}
