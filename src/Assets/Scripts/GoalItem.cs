/*
 * Holds references to one goal entry's background, obtained sprite and three text labels.
 */
using UnityEngine;

public class GoalItem : MonoBehaviour 
{
	public tk2dSlicedSprite SpriteBackground;
	public tk2dBaseSprite SpriteObtained;
	public tk2dTextMesh LabelGoalDescription;
	public tk2dTextMesh LabelGoalReward;
	public tk2dTextMesh LabelGoalProgress;
}
