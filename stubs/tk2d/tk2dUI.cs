// Stand-in for 2D Toolkit's UI components and camera: they hold their values; a tap reaches an item through
// tk2dUIItem.SimulateClick, which the host calls.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnClickUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;
	public Transform[] editorIgnoreBounds = new Transform[0];
	public Transform[] editorExtraBounds = new Transform[0];
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = string.Empty;

	// The host's tap: down, then click, then release.
	public void SimulateClick()
	{
		if (OnDownUIItem != null) OnDownUIItem(this);
		if (OnClickUIItem != null) OnClickUIItem(this);
		if (sendMessageTarget != null && SendMessageOnClickMethodName.Length > 0) sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
		if (OnReleaseUIItem != null) OnReleaseUIItem(this);
	}
}

public class tk2dUIToggleControl : MonoBehaviour
{
	public tk2dUIItem uiItem;
	public bool IsOn;

	void OnEnable() { if (uiItem != null) uiItem.OnClickUIItem += Toggle; }
	void OnDisable() { if (uiItem != null) uiItem.OnClickUIItem -= Toggle; }
	/// <summary>
	/// This only flips IsOn, while tk2d's toggle also updates its on and off visuals and raises
	/// OnToggle.
	/// </summary>
	void Toggle(tk2dUIItem item) { IsOn = !IsOn; }
}

public class tk2dUIScrollbar : MonoBehaviour
{
	public event Action<tk2dUIScrollbar> OnScroll;
	public float WITHOUT_SCROLLBAR_FIXED_SCROLL_WHEEL_PERCENT = 0.1f;
	public float percent;

	// Setting the value (as dragging the bar does) tells the listeners.
	public float Value
	{
		get { return percent; }
		set
		{
			percent = Mathf.Clamp01(value);
			if (OnScroll != null) OnScroll(this);
		}
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public static tk2dUIScrollableArea ActiveSwipeList;
	public float ContentLength;
	public float VisibleAreaLength;
	public GameObject contentContainer;
	public bool isSwipeScrollingInProgress;
	public float swipeCurrVelocity;
	public float percent;

	public float Value
	{
		get { return percent; }
		// This only stores the value, while in tk2d setting Value also moves the content and
		// raises OnScroll.
		set { percent = Mathf.Clamp01(value); }
	}

	// The value follows where the content has been moved to.
	public void UpdateScrollbarPosition()
	{
		float range = ContentLength - VisibleAreaLength;
		percent = range > 0f ? Mathf.Clamp01(contentContainer.transform.localPosition.y / range) : 0f;
	}

	public void StopScrolling()
	{
		isSwipeScrollingInProgress = false;
		swipeCurrVelocity = 0f;
	}

	public void BackgroundButtonDown() { ActiveSwipeList = this; }
	public void BackgroundButtonRelease() { ActiveSwipeList = null; }
}

[Serializable]
public class tk2dCameraResolutionOverride
{
	public enum AutoScaleMode { None, StretchToFit, FitWidth, FitHeight, FitVisible, PixelPerfect, ClosestMultipleOfTwo, Fill }
	public AutoScaleMode autoScaleMode = AutoScaleMode.None;
}

public class tk2dCamera : MonoBehaviour
{
	public tk2dCameraResolutionOverride[] resolutionOverride = { new tk2dCameraResolutionOverride() };

	// The visible area in units (one unit a pixel), centred on the camera.
	public Rect ScreenExtents { get { return new Rect(-Screen.width / 2f, -Screen.height / 2f, Screen.width, Screen.height); } }
}

public static class tk2dSystem
{
	public static string CurrentPlatform = "2x";
}

public class tk2dUIAudioManager : MonoBehaviour
{
	public static tk2dUIAudioManager Instance;
	public AudioSource audioSrc;

	void Awake() { Instance = this; }
}
