/*
 * Sends taps to the options panel and derives its file name from Tileset; ItemDownloadManager uses
 * that name as both the cache file name and the download URL suffix.
 */
using UnityEngine;

// A tileset in the options panel; a tap selects it.
public class TilesetItem : NorvitiaMonoBehaviour
{
	public string Tileset = string.Empty;
	public bool IsDownloadable;
	public tk2dBaseSprite SpriteSelected;
	public tk2dUIItem uiItem;

	public string FileName
	{
		// The name is the tileset name plus ".png", with no folder part.
		get { return Tileset + ".png"; }
	}

	void OnEnable()
	{
		uiItem.OnClickUIItem += OnClick;
	}

	void OnDisable()
	{
		uiItem.OnClickUIItem -= OnClick;
	}

	private void OnClick(tk2dUIItem item)
	{
		SceneMain.Instance.TheOptionsBehaviour.SelectedTileset(this);
	}

	public bool IsFileCached()
	{
		return ItemDownloadManager.IsCached(FileName);
	}
}
