/*
 * Record of one matched tile pair for the undo list.
 */
using UnityEngine;

public class UndoMatch
{
	public Tile TileA, TileB;
	public Transform TransformUndoListItem;
	public bool IsFlying;
	public float TimeMatched;
}
