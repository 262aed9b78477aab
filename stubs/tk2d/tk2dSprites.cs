// Stand-in for 2D Toolkit's sprites, text meshes, sprite collections and fonts: components that hold what would be
// drawn (the sprite's name, its colour and scale, the text). Art is a blank placeholder.
using UnityEngine;

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public Material[] materialInsts = new Material[0];

	// The collection for the current platform (1x, 2x, 4x): here there is one.
	public tk2dSpriteCollectionData inst { get { return this; } }
}

public class tk2dFontData : MonoBehaviour { }

public class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public string spriteName = string.Empty;

	/// <summary>
	/// Any name is kept, while tk2d rejects names missing from the collection.
	/// </summary>
	public void SetSprite(string name) { spriteName = name; }

	// The collection holds the art, which is a blank placeholder here.
	public void SetSprite(tk2dSpriteCollectionData collection, string name) { spriteName = name; }
}

public class tk2dSprite : tk2dBaseSprite { }

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50f, 50f);
}

public class tk2dTextMesh : MonoBehaviour
{
	public string text = string.Empty;
	public int maxChars = 16;
	public Color color = Color.white;
	public tk2dFontData font;

	// Sets the colour and commits it at once.
	public Color colorCommit
	{
		get { return color; }
		set { color = value; Commit(); }
	}

	// Nothing is drawn.
	public void Commit() { }
}
