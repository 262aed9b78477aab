/*
 * A MAIN panel that slides the right-hand credits transform in and out.
 */
using UnityEngine;

public class CreditsBehaviour : NorvitiaPanel
{
	public override Transform GetPanelTransform() { return SceneMain.Instance.TransformPanelRightCredits; }
	public override PANEL_TYPE GetPanelType() { return PANEL_TYPE.MAIN; }
}
