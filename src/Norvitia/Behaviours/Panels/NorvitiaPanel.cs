/*
 * Subclasses give the transform to move and say whether they are MAIN or BAR. Show and HideNow
 * keep SceneMain's CurrentBarPanel and CurrentMainPanel up to date. Each slide is a GoKit tween
 * between the shown position and a point one screen width to the side. The virtual hooks run as a
 * slide starts and when it ends.
 */
using UnityEngine;

/**
 * A panel that slides in and out. One MAIN panel (on the right) and one BAR panel (the menus on the left) show at a time;
 * hiding the bar hides the main panel with it.
 */
public abstract class NorvitiaPanel : NorvitiaMonoBehaviour
{
	public enum PANEL_TYPE
	{
		MAIN,
		BAR
	}

	public enum PANEL_STATE
	{
		HIDDEN,
		SHOWING
	}

	public const float DEFAULT_DELAY = 0.1f;
	public const float SLIDE_TIME = 0.3f;

	public PANEL_STATE PanelState = PANEL_STATE.HIDDEN;

	/// <summary>
	/// Taken from the transform the first time Show runs, so the layout position in the scene is
	/// the shown position; hasShownPosition stops later calls from capturing a position in
	/// mid-slide.
	/// </summary>
	private Vector3 shownPosition;
	private bool hasShownPosition;
	/// <summary>
	/// Kept in a field because Invoke cannot pass arguments to HideNow; a later Hide call before
	/// the delay ends overwrites it.
	/// </summary>
	private bool hideImmediately;
	/// <summary>
	/// The running slide, or null once it ends; Show starts from the current position while a slide
	/// runs, so a reversal mid-slide does not jump.
	/// </summary>
	private GoTween tweenSlide;

	public abstract Transform GetPanelTransform();
	public abstract PANEL_TYPE GetPanelType();

	public virtual void OnShow() { }
	public virtual void OnShowFinished() { }
	public virtual void OnHide() { }
	public virtual void OnHideFinished() { }
	public virtual bool HasAds() { return true; }

	public bool IsActive
	{
		get { return PanelState == PANEL_STATE.SHOWING; }
	}

	// Shows a hidden panel and hides a showing one, at once.
	public void Activate()
	{
		if (PanelState == PANEL_STATE.SHOWING)
		{
			Hide(0f);
		}
		else
		{
			Show();
		}
	}

	// The same after the delay; a negative delay is the panel's default.
	public void Activate(float delay)
	{
		// Invoke calls the parameterless Activate by name; e.g. Activate(-1) toggles after 0.1
		// seconds.
		Invoke("Activate", delay < 0f ? DEFAULT_DELAY : delay);
	}

	public void Show()
	{
		if (PanelState == PANEL_STATE.SHOWING)
		{
			return;
		}

		SceneMain main = SceneMain.Instance;
		NorvitiaPanel other = (GetPanelType() == PANEL_TYPE.BAR) ? main.CurrentBarPanel : main.CurrentMainPanel;
		// Only one panel of each type shows: the one in this slot starts sliding out before this
		// panel takes it.
		if (other != null && other != this)
		{
			other.Hide(0f);
		}
		if (GetPanelType() == PANEL_TYPE.BAR)
		{
			main.CurrentBarPanel = this;
		}
		else
		{
			main.CurrentMainPanel = this;
		}

		PanelState = PANEL_STATE.SHOWING;
		Transform t = GetPanelTransform();
		if (!hasShownPosition)
		{
			shownPosition = t.localPosition;
			hasShownPosition = true;
		}
		Vector3 from = (tweenSlide != null) ? t.localPosition : GetHiddenPosition();
		t.gameObject.SetActive(true);
		OnShow();
		Slide(t, from, shownPosition, false);
	}

	public void Hide(float delay, bool immediately = false)
	{
		hideImmediately = immediately;
		if (delay > 0f)
		{
			Invoke("HideNow", delay);
		}
		else
		{
			HideNow();
		}
	}

	private void HideNow()
	{
		// A repeated or delayed hide of a panel that is already hidden does nothing.
		if (PanelState != PANEL_STATE.SHOWING)
		{
			return;
		}
		PanelState = PANEL_STATE.HIDDEN;

		SceneMain main = SceneMain.Instance;
		if (GetPanelType() == PANEL_TYPE.BAR && main.CurrentMainPanel != null)
		{
			// A bar hides the main panel with it and passes on the immediately flag.
			main.CurrentMainPanel.Hide(0f, hideImmediately);
		}

		OnHide();
		Transform t = GetPanelTransform();
		if (hideImmediately)
		{
			if (tweenSlide != null)
			{
				tweenSlide.destroy();
				tweenSlide = null;
			}
			// With no slide, the transform is left inactive at its shown position and
			// OnHideFinished runs at once.
			t.localPosition = shownPosition;
			t.gameObject.SetActive(false);
			OnHideFinished();
		}
		else
		{
			Slide(t, t.localPosition, GetHiddenPosition(), true);
		}
	}

	private Vector3 GetHiddenPosition()
	{
		float width = SceneMain.Instance.tk2dCameraGame.ScreenExtents.width;
		// BAR panels hide off the left and MAIN panels off the right; e.g. width 1024 and shown x
		// 200 gives a hidden x of −824 for a bar and 1224 for a main panel.
		return shownPosition + new Vector3((GetPanelType() == PANEL_TYPE.BAR) ? -width : width, 0f, 0f);
	}

	private void Slide(Transform t, Vector3 from, Vector3 to, bool hiding)
	{
		// The old tween is destroyed so two tweens never move the same transform.
		if (tweenSlide != null)
		{
			tweenSlide.destroy();
		}
		t.localPosition = from;
		tweenSlide = Go.to(t, SLIDE_TIME, new GoTweenConfig().localPosition(to).setEaseType(GoEaseType.SineOut).onComplete(tween =>
		{
			// Cleared on completion so the next Show starts from the hidden position.
			tweenSlide = null;
			if (hiding)
			{
				t.gameObject.SetActive(false);
				OnHideFinished();
			}
			else
			{
				OnShowFinished();
			}
		}));
	}
}
