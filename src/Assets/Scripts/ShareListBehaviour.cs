/*
 * A MAIN panel that slides the right-hand share-list transform in and out.
 */
using UnityEngine;

// "More games"
public class ShareListBehaviour : NorvitiaPanel
{
	public override Transform GetPanelTransform() { return SceneMain.Instance.TransformPanelRightShareList; }
	public override PANEL_TYPE GetPanelType() { return PANEL_TYPE.MAIN; }
}
