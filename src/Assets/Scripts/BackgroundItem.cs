/*
 * Subscribes to taps in OnEnable and unsubscribes in OnDisable, so only enabled entries react. A
 * tap hands this entry to the options panel, and IsFileCached asks the download manager about
 * Background plus ".png", e.g. "ScBackground-02.png".
 */
using UnityEngine;

// A background in the options panel; a tap selects it.
public class BackgroundItem : NorvitiaMonoBehaviour
{
	public string Background = string.Empty;
	public bool IsPremium;
	public bool IsDownloadable;
	public tk2dBaseSprite SpriteSelected;
	public tk2dUIItem uiItem;

	public string FileName
	{
		get { return Background + ".png"; }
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
		SceneMain.Instance.TheOptionsBehaviour.SelectedBackground(this);
	}

	public bool IsFileCached()
	{
		return ItemDownloadManager.IsCached(FileName);
	}
}
