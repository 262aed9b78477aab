/*
 * A MAIN panel that slides the right-hand help transform in and out.
 */
using UnityEngine;

public class HelpBehaviour : NorvitiaPanel
{
	public override Transform GetPanelTransform() { return SceneMain.Instance.TransformPanelRightHelp; }
	public override PANEL_TYPE GetPanelType() { return PANEL_TYPE.MAIN; }
}
