/*
 * Slides the progress popup panel in from the bottom and back out, using one-second sine-out
 * tweens. Show snaps the panel to the hidden spot, activates it and tweens it in. Hide tweens it
 * out and deactivates it in OnCompleteHide once the slide ends.
 */
using UnityEngine;

public class PopupProgressBehaviour : NorvitiaMonoBehaviour {
    
	public tk2dTextMesh LabelMessage;
	public tk2dUIScrollbar Scrollbar;

    public void Show() {
		Vector3 showPosition = new Vector3(0, 0, SceneMain.Instance.TransformPanelPopupProgress.localPosition.z);
		SceneMain.Instance.TransformPanelPopupProgress.SetWithCurrentZ(SceneMain.POSITION_BOTTOM_SMALL_PANEL_HIDE);

		SceneMain.Instance.TransformPanelPopupProgress.gameObject.SetActive(true);

		Go.to(SceneMain.Instance.TransformPanelPopupProgress, 1f, new GoTweenConfig().localPosition(showPosition).setEaseType(GoEaseType.SineOut));

	}

    public void Hide() {
		Vector3 hidePosition = SceneMain.POSITION_BOTTOM_SMALL_PANEL_HIDE;
		hidePosition.z = SceneMain.Instance.TransformPanelPopupProgress.localPosition.z;

		// Keeps the panel's current z, so only x and y are tweened.
		Go.to(SceneMain.Instance.TransformPanelPopupProgress, 1f, new GoTweenConfig().localPosition(hidePosition).setEaseType(GoEaseType.SineOut).onComplete(OnCompleteHide));
    }

	private void OnCompleteHide(AbstractGoTween tween){

		SceneMain.Instance.TransformPanelPopupProgress.gameObject.SetActive(false);

	}


}
