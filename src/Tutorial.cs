/*
 * Runs a staged tutorial message plus separate undo and hint messages, fading tk2d labels and
 * their shadows in and out with Go tweens. The stage is held in the Tutorial*Message flags:
 * StartTutorialMatchMessage shows the first text, Match counts two matches,
 * StartTutorialLastMessage or StartTutorialMenuMessage swaps the text, ShowingMenu and ClosingMenu
 * step through the close and last texts, and LastMatch fades everything away. Each swap fades
 * label and shadow to transparent, and the shadow tween's completion callback loads the next text
 * and fades both back in, so flags that pick the next text must be set before the fade-out
 * finishes. The menu buttons on SceneMain are hidden while the match stage runs and shown again at
 * the menu stage.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
	/// <summary>
	/// True from StartTutorialMatchMessage until CloseTutorial or TweenCompleteLastFadeOut;
	/// CloseTutorial does nothing while it is false.
	/// </summary>
	public bool IsActive = false;
	
	/// <summary>
	/// Stage flags; TweenCompleteMatchFadeOut reads TutorialMenuMessage to choose between the menu
	/// text and the last text.
	/// </summary>
	public bool TutorialTouchMessage = false;
	public bool TutorialMatchMessage = false;
	public bool TutorialMenuMessage = false;
	public bool TutorialCloseMessage = false;
	public bool TutorialUndoMessage = false;
	public bool TutorialLastMessage = false;
	public bool TutorialHintMessage = false;
	
	public tk2dBaseSprite SpriteTutorialBackground;
	public tk2dBaseSprite SpriteTutorialUndoBackground;
	
	public GameObject GoTutorialMessage;
	public tk2dTextMesh LabelTutorialMessage;
	public tk2dTextMesh LabelTutorialMessageShadow;
	
	public GameObject GoTutorialUndoMessage;
	public tk2dTextMesh LabelTutorialUndoMessage;
	public tk2dTextMesh LabelTutorialUndoMessageShadow;
	
	public GameObject GoTutorialHintMessage;
	public tk2dTextMesh LabelTutorialHintMessage;
	public tk2dTextMesh LabelTutorialHintMessageShadow;
	
	public GoTween TweenHint;
	public static Vector3 HINT_HIDDEN = new Vector3(0, 120, 0);
	
	public GoTween TweenButtonMenuBounce;
	
	/// <summary>
	/// Matches still needed; StartTutorialMatchMessage resets it to 2, and Match and LastMatch both
	/// count it down.
	/// </summary>
	private int MatchesLeft = 2;
	
	public void CloseTutorial()
	{
		if( IsActive )
		{
			IsActive = false;
		
			TutorialTouchMessage = false;
			TutorialMatchMessage = false;
			TutorialMenuMessage = false;
			TutorialCloseMessage = false;
			TutorialUndoMessage = false;
			TutorialLastMessage = false;
			TutorialHintMessage = false;
			
			GoTutorialMessage.SetActive(false);
			
			// Stops any bounce on the menu button and restores its scale.
			CleanupTweenMenuBounce();
		}
	}
	
	public void CleanupTweenMenuBounce()
	{
		if( TweenButtonMenuBounce != null )
		{
			TweenButtonMenuBounce.destroy();
			TweenButtonMenuBounce = null;
			
			// Destroying the tween mid-bounce would leave the button at whatever scale it had
			// reached, so it is put back to one.
			SceneMain.Instance.GoButtonMenu.transform.localScale = Vector3.one;
		}
	}
	
	public void StartTutorialMatchMessage()
	{
		IsActive = true;
		
		MatchesLeft = 2;
		
		GoTutorialMessage.SetActive(true);
		
		LabelTutorialMessage.text = Globals.textManager.GetText("tutorial match");
		// maxChars is set to the string length so the mesh has room for the whole message.
		LabelTutorialMessage.maxChars = LabelTutorialMessage.text.Length;
		LabelTutorialMessageShadow.text = LabelTutorialMessage.text;
		LabelTutorialMessageShadow.maxChars = LabelTutorialMessageShadow.text.Length;
		
		// Label and shadow start fully transparent and fade in over 0.5 seconds, while the
		// background darkens to half-transparent black.
		LabelTutorialMessage.colorCommit = new Color(1f, 1f, 1f, 0f);
		LabelTutorialMessageShadow.colorCommit = new Color(0f, 0f, 0f, 0f);
		
		Go.to (LabelTutorialMessage, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("colorCommit", new Color(1f, 1f, 1f, 1f) ));
	
		Go.to (LabelTutorialMessageShadow, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("colorCommit", new Color(0f, 0f, 0f, 1f) ));
			   
		Go.to (SpriteTutorialBackground, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("color", new Color(0f, 0f, 0f, 0.5f) ));
		
		// The menu buttons stay hidden until StartTutorialMenuMessage shows them again.
		SceneMain.Instance.GoButtonMenu.SetActive(false);
		SceneMain.Instance.GoButtonPuzzleMenu.SetActive(false);
	}
	
	public void Match()
	{
		// From the reset value of 2, the first call leaves 1 and the second reaches 0, which
		// starts the last-message swap.
		MatchesLeft--;
		if( MatchesLeft <= 0 )
		{
			StartTutorialLastMessage();
		}
	}
	
	public void LastMatch()
	{
		// Shares the counter with Match, so once Match has brought it to 0 the first LastMatch
		// drops it to -1 and runs the fade-out at once.
		MatchesLeft--;
		if( MatchesLeft <= 0 )
		{
			TutorialLastMessage = false;
			
			Go.to (LabelTutorialMessage, 0.5f, 
		           new GoTweenConfig()
		           .colorProp("colorCommit", new Color(1f, 1f, 1f, 0f) ));
		
			// Only the shadow tween carries the callback, so TweenCompleteLastFadeOut runs once,
			// after 0.5 seconds, to hide the message and clear IsActive.
			Go.to (LabelTutorialMessageShadow, 0.5f, 
		           new GoTweenConfig()
		           .colorProp("colorCommit", new Color(0f, 0f, 0f, 0f) )
		           .onComplete( TweenCompleteLastFadeOut ));
			
			Go.to (SpriteTutorialBackground, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("color", new Color(0f, 0f, 0f, 0f) ));
		}
	}
	
	public void ShowingMenu()
	{
		CleanupTweenMenuBounce();
		
		// Fades out the menu text; TweenCompleteMenuFadeOut then fades in the close text.
		Go.to (LabelTutorialMessage, 0.5f, 
		       new GoTweenConfig()
		       .colorProp("colorCommit", new Color(1f, 1f, 1f, 0f) ));
	
		Go.to (LabelTutorialMessageShadow, 0.5f, 
		       new GoTweenConfig()
		       .colorProp("colorCommit", new Color(0f, 0f, 0f, 0f) )
		       .onComplete( TweenCompleteMenuFadeOut ));
		
		// Flags change at once, while the fade is still running.
		TutorialMenuMessage = false;
		TutorialCloseMessage = true;
	}
	
	public void ClosingMenu()
	{
		// Fades out the close text; TweenCompleteCloseFadeOut then fades in the last text.
		Go.to (LabelTutorialMessage, 0.5f, 
		       new GoTweenConfig()
		       .colorProp("colorCommit", new Color(1f, 1f, 1f, 0f) ));
	
		Go.to (LabelTutorialMessageShadow, 0.5f, 
		       new GoTweenConfig()
		       .colorProp("colorCommit", new Color(0f, 0f, 0f, 0f) )
		       .onComplete( TweenCompleteCloseFadeOut ));
		
		TutorialCloseMessage = false;
		TutorialLastMessage = true;
	}
	
	public void ShowUndoMessage()
	{
		// No undo message is shown while the board's undo list is empty.
		if( SceneMain.Instance.TheBoard.UndoList.Count <= 0 ) return;
		
		TutorialUndoMessage = true;
		
		LabelTutorialUndoMessage.text = Globals.textManager.GetText("tutorial undo");
		LabelTutorialUndoMessage.maxChars = LabelTutorialUndoMessage.text.Length;
		// Commit applies the new text to the mesh straight away.
		LabelTutorialUndoMessage.Commit();
		
		LabelTutorialUndoMessageShadow.text = LabelTutorialUndoMessage.text;
		LabelTutorialUndoMessageShadow.maxChars = LabelTutorialUndoMessageShadow.text.Length;
		LabelTutorialUndoMessageShadow.Commit();
		
		GoTutorialUndoMessage.SetActive(true);
	}
	
	public void ShowHintMessage()
	{
		// The hint is shown only while the board is in the PLAYING state.
		if( SceneMain.Instance.TheBoard.BoardState != Board.BOARD_STATE.PLAYING ) return;
		
		// The previous slide is destroyed first so two tweens never drive the position at once.
		if( TweenHint != null ) TweenHint.destroy();
		
		// Slides the hint to its local origin over 0.5 seconds with sine-out easing.
		TweenHint = Go.to( GoTutorialHintMessage.transform, 0.5f, new GoTweenConfig().localPosition(Vector3.zero).setEaseType(GoEaseType.SineOut));
		TutorialHintMessage = true;
		
		LabelTutorialHintMessage.text = Globals.textManager.GetText("tutorial hint");
		LabelTutorialHintMessage.maxChars = LabelTutorialHintMessage.text.Length;
		LabelTutorialHintMessage.Commit();
		
		LabelTutorialHintMessageShadow.text = LabelTutorialHintMessage.text;
		LabelTutorialHintMessageShadow.maxChars = LabelTutorialHintMessageShadow.text.Length;
		LabelTutorialHintMessageShadow.Commit();
		
		GoTutorialHintMessage.SetActive(true);
	}
	
	public void HideUndoMessage()
	{
		// Hides at once, with no fade.
		GoTutorialUndoMessage.SetActive(false);
	}
	
	public void Undoed()
	{
		// Stores in the options that the undo tutorial has been shown, then fades text, shadow and
		// background; TweenCompleteUndoFadeOut deactivates the object afterwards.
		Globals.options.TutorialUndoShown = true;
		TutorialUndoMessage = false;
		
		Go.to (LabelTutorialUndoMessage, 0.5f, 
		       new GoTweenConfig()
		       .colorProp("colorCommit", new Color(1f, 1f, 1f, 0f) ));
	
		Go.to (LabelTutorialUndoMessageShadow, 0.5f, 
		       new GoTweenConfig()
		       .colorProp("colorCommit", new Color(0f, 0f, 0f, 0f) )
		       .onComplete( TweenCompleteUndoFadeOut ));
			   
		Go.to (SpriteTutorialUndoBackground, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("color", new Color(0f, 0f, 0f, 0f) ));
	}
	
	public void StartTutorialLastMessage()
	{
		Go.to (LabelTutorialMessage, 0.5f, 
		       new GoTweenConfig()
		       .colorProp("colorCommit", new Color(1f, 1f, 1f, 0f) ));
	
		Go.to (LabelTutorialMessageShadow, 0.5f, 
		       new GoTweenConfig()
		       .colorProp("colorCommit", new Color(0f, 0f, 0f, 0f) )
		       .onComplete( TweenCompleteMatchFadeOut ));
	}
	
	public void StartTutorialMenuMessage()
	{
		// Set before the fade so the completion callback picks the menu text rather than the last
		// text.
		TutorialMenuMessage = true;
		
		Go.to (LabelTutorialMessage, 0.5f, 
		       new GoTweenConfig()
		       .colorProp("colorCommit", new Color(1f, 1f, 1f, 0f) ));
	
		Go.to (LabelTutorialMessageShadow, 0.5f, 
		       new GoTweenConfig()
		       .colorProp("colorCommit", new Color(0f, 0f, 0f, 0f) )
		       .onComplete( TweenCompleteMatchFadeOut ));
			   
		SceneMain.Instance.GoButtonMenu.SetActive(true);
		SceneMain.Instance.GoButtonPuzzleMenu.SetActive(true);
	}
	
	public void TweenCompleteUndoFadeOut(AbstractGoTween at)
	{
		GoTutorialUndoMessage.SetActive(false);
	}
	
	/// <summary>
	/// Last step of the chain: the message is hidden and the tutorial counts as inactive.
	/// </summary>
	public void TweenCompleteLastFadeOut(AbstractGoTween at)
	{
		GoTutorialMessage.SetActive(false);
		IsActive = false;
	}
	
	public void TweenCompleteMenuFadeOut(AbstractGoTween at)
	{
		LabelTutorialMessage.text = Globals.textManager.GetText("tutorial close");
		LabelTutorialMessage.maxChars = LabelTutorialMessage.text.Length;
		LabelTutorialMessageShadow.text = LabelTutorialMessage.text;
		LabelTutorialMessageShadow.maxChars = LabelTutorialMessageShadow.text.Length;
		
		LabelTutorialMessage.colorCommit = new Color(1f, 1f, 1f, 0f);
		LabelTutorialMessageShadow.colorCommit = new Color(0f, 0f, 0f, 0f);
		
		Go.to (LabelTutorialMessage, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("colorCommit", new Color(1f, 1f, 1f, 1f) ));
	
		Go.to (LabelTutorialMessageShadow, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("colorCommit", new Color(0f, 0f, 0f, 1f) ));
	}
	
	public void TweenCompleteCloseFadeOut(AbstractGoTween at)
	{
		LabelTutorialMessage.text = Globals.textManager.GetText("tutorial last");
		LabelTutorialMessage.maxChars = LabelTutorialMessage.text.Length;
		LabelTutorialMessageShadow.text = LabelTutorialMessage.text;
		LabelTutorialMessageShadow.maxChars = LabelTutorialMessageShadow.text.Length;
		
		LabelTutorialMessage.colorCommit = new Color(1f, 1f, 1f, 0f);
		LabelTutorialMessageShadow.colorCommit = new Color(0f, 0f, 0f, 0f);
		
		Go.to (LabelTutorialMessage, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("colorCommit", new Color(1f, 1f, 1f, 1f) ));
	
		Go.to (LabelTutorialMessageShadow, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("colorCommit", new Color(0f, 0f, 0f, 1f) ));
	}
	
	public void TweenCompleteMatchFadeOut(AbstractGoTween at)
	{
		TutorialMatchMessage = false;
		// With TutorialMenuMessage false (reached through Match) this sets the last stage and
		// shows the last text; with it true (StartTutorialMenuMessage) it shows the menu text and
		// leaves the last stage off.
		TutorialLastMessage = !TutorialMenuMessage;
		
		LabelTutorialMessage.text = Globals.textManager.GetText(TutorialMenuMessage ? "tutorial menu" : "tutorial last");
		LabelTutorialMessage.maxChars = LabelTutorialMessage.text.Length;
		LabelTutorialMessageShadow.text = LabelTutorialMessage.text;
		LabelTutorialMessageShadow.maxChars = LabelTutorialMessageShadow.text.Length;
		
		LabelTutorialMessage.colorCommit = new Color(1f, 1f, 1f, 0f);
		LabelTutorialMessageShadow.colorCommit = new Color(0f, 0f, 0f, 0f);
		
		Go.to (LabelTutorialMessage, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("colorCommit", new Color(1f, 1f, 1f, 1f) ));
	
		Go.to (LabelTutorialMessageShadow, 0.5f, 
	           new GoTweenConfig()
	           .colorProp("colorCommit", new Color(0f, 0f, 0f, 1f) ));
	}
}
