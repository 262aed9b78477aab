/*
 * Each anchor joins Globals.ListGuiAnchor in Awake and leaves it on destroy, so
 * SceneMain.ResizedWindow can rerun Setup on all of them. Setup reads the tk2d camera's screen
 * extents afresh each time.
 */
using UnityEngine;

// Keeps its object at an edge or corner of the screen (plus anchorOffset), and sizes a sliced sprite to the screen less
// slicedSpriteSubtractDimensions.
public class GuiAnchor : MonoBehaviour
{
	public enum ANCHOR_TYPE
	{
		CENTER,
		LEFT,
		RIGHT,
		TOP,
		BOTTOM,
		TOP_LEFT,
		TOP_RIGHT,
		BOTTOM_LEFT,
		BOTTOM_RIGHT
	}

	public ANCHOR_TYPE anchorType = ANCHOR_TYPE.CENTER;
	public Vector2 anchorOffset = Vector2.zero;
	public tk2dSlicedSprite slicedSprite;
	public Vector2 slicedSpriteSubtractDimensions = Vector2.zero;

	void Awake()
	{
		Globals.ListGuiAnchor.Add(this);
		Setup();
	}

	void OnDestroy()
	{
		Globals.ListGuiAnchor.Remove(this);
	}

	public void Setup()
	{
		Rect extents = SceneMain.Instance.tk2dCameraGame.ScreenExtents;
		string anchor = anchorType.ToString();
		// The enum name picks the edges: LEFT or RIGHT selects that x edge, TOP or BOTTOM that y
		// edge, otherwise 0; e.g. TOP_RIGHT with extents x −512..512, y −384..384 and offset (−10,
		// −10) gives (502, 374).
		float x = anchor.Contains("LEFT") ? extents.xMin : (anchor.Contains("RIGHT") ? extents.xMax : 0f);
		float y = anchor.Contains("BOTTOM") ? extents.yMin : (anchor.Contains("TOP") ? extents.yMax : 0f);
		transform.localPosition = new Vector3(x + anchorOffset.x, y + anchorOffset.y, transform.localPosition.z);

		if (slicedSprite != null)
		{
			// E.g. a 1024×768 extent less (20, 100) gives a 1004×668 sprite.
			slicedSprite.dimensions = new Vector2(extents.width - slicedSpriteSubtractDimensions.x, extents.height - slicedSpriteSubtractDimensions.y);
		}
	}
}
