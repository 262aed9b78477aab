/*
 * Forwards taps to the board through SceneMain. Setup places the tile from its layout coordinates,
 * and Remove and Restore hide and show its object while IsRemoved records which it is.
 */
using UnityEngine;

// A tile of the board: its place in the layout (in half tile units) and its face.
public class Tile : NorvitiaMonoBehaviour
{
	public tk2dBaseSprite SpriteTile;
	public tk2dUIItem uiItem;

	[HideInInspector]
	public int Index;
	[HideInInspector]
	public int X;
	[HideInInspector]
	public int Y;
	[HideInInspector]
	public int Z;
	[HideInInspector]
	public int Face;
	[HideInInspector]
	public bool IsRemoved;

	void OnEnable()
	{
		// Remove deactivates the object, which runs OnDisable, so a removed tile stops receiving
		// taps until Restore.
		uiItem.OnClickUIItem += OnClick;
	}

	void OnDisable()
	{
		uiItem.OnClickUIItem -= OnClick;
	}

	private void OnClick(tk2dUIItem item)
	{
		SceneMain.Instance.TheBoard.TappedTile(this);
	}

	public void Setup(int index, int x, int y, int z)
	{
		Index = index;
		X = x;
		Y = y;
		Z = z;
		IsRemoved = false;
		// Zero padding keeps names in index order in the hierarchy; e.g. index 7 gives "Tile-007".
		trans.name = "Tile-" + index.ToString().PadLeft(3, '0');
		// Each higher layer moves left and up by TILE_LAYER_OFFSET and one unit nearer the camera;
		// e.g. x=2, y=1, z=1 gives (2·TILE_HALF_WIDTH − offset, −TILE_HALF_HEIGHT + offset, −1).
		trans.localPosition = new Vector3(x * Board.TILE_HALF_WIDTH - z * Board.TILE_LAYER_OFFSET, -y * Board.TILE_HALF_HEIGHT + z * Board.TILE_LAYER_OFFSET, -z);
	}

	public string GetSpriteName()
	{
		// Face counts from 0 while sprite names count from 01; e.g. Face 0 gives "tile-01" and
		// Face 11 gives "tile-12".
		return "tile-" + (Face + 1).ToString().PadLeft(2, '0');
	}

	public void Remove()
	{
		IsRemoved = true;
		trans.gameObject.SetActive(false);
	}

	public void Restore()
	{
		IsRemoved = false;
		trans.gameObject.SetActive(true);
	}
}
