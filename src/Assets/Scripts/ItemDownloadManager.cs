/*
 * Hands a chosen tileset or background texture to the options panel. Built-in items go straight to
 * it through Resources.Load. Downloadable ones run the Download coroutine, which calls back with a
 * texture or runs a failure handler. That handler clears the options panel's downloading flag and
 * shows a localized message. IsCached and Download both build the same path through GetCachePath,
 * so a file that one download writes is the file later checks find.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

/**
 * Loads tilesets and backgrounds: the built-in ones from Resources at once, the downloadable ones from the cache, or
 * downloaded from the asset URL and then kept in the cache.
 */
public class ItemDownloadManager : MonoBehaviour
{
	public static string GetCachePath(string fileName)
	{
		// The file name is joined to Unity's current writing cache folder, so every cached item
		// sits flat in that one folder.
		return Path.Combine(Caching.currentCacheForWriting.path, fileName);
	}

	public static bool IsCached(string fileName)
	{
		return File.Exists(GetCachePath(fileName));
	}

	public void DownloadTileset(TilesetItem tileset)
	{
		OptionsBehaviour options = SceneMain.Instance.TheOptionsBehaviour;
		if (!tileset.IsDownloadable)
		{
			options.SelectLoadedTileset(Resources.Load<Texture2D>("Tilesets/" + tileset.Tileset), tileset);
			return;
		}
		StartCoroutine(Download(tileset.FileName, texture => options.SelectLoadedTileset(texture, tileset), () =>
		{
			options.IsDownloadingTileset = false;
			SceneMain.Instance.TheMessageBoxBehaviour.Show(MessageBoxBehaviour.MSGBOX_TYPE.OK, Globals.textManager.GetText("download no internet"), Globals.textManager.GetText("OK"), string.Empty, string.Empty, null);
			// After a failed tileset download, the default tileset is loaded by name only when
			// startupLoadTileset is false.
			if (!SceneMain.Instance.startupLoadTileset)
			{
				SceneMain.Instance.LoadTileset(Globals.OPTION_DEFAULT_TILESET);
			}
		}));
	}

	public void DownloadBackground(BackgroundItem background)
	{
		OptionsBehaviour options = SceneMain.Instance.TheOptionsBehaviour;
		if (!background.IsDownloadable)
		{
			options.SelectLoadedBackground(Resources.Load<Texture2D>("Backgrounds/" + background.Background), background);
			return;
		}
		StartCoroutine(Download(background.FileName, texture => options.SelectLoadedBackground(texture, background), () =>
		{
			options.IsDownloadingBackground = false;
			SceneMain.Instance.TheMessageBoxBehaviour.Show(MessageBoxBehaviour.MSGBOX_TYPE.OK, Globals.textManager.GetText("background no internet"), Globals.textManager.GetText("OK"), string.Empty, string.Empty, null);
		}));
	}

	private IEnumerator Download(string fileName, Action<Texture2D> loaded, Action failed)
	{
		string cachePath = GetCachePath(fileName);
		byte[] bytes;
		// A cached file is read with no network call, and this code never refreshes it.
		if (File.Exists(cachePath))
		{
			bytes = File.ReadAllBytes(cachePath);
		}
		else
		{
			WWW www = new WWW(Globals.GetAssetBundleUrlConst() + fileName);
			yield return www;
			// On any WWW error the coroutine ends right after the failure callback, so loaded is
			// not called and nothing is written to the cache.
			if (!string.IsNullOrEmpty(www.error))
			{
				Globals.Log("Download of " + fileName + " failed: " + www.error);
				failed();
				yield break;
			}
			bytes = www.bytes;
			// The cache folder may not exist yet; CreateDirectory does nothing when it does.
			Directory.CreateDirectory(Path.GetDirectoryName(cachePath));
			File.WriteAllBytes(cachePath, bytes);
		}

		// The 2x2 size is only a start, since LoadImage resizes the texture to the image it
		// decodes.
		Texture2D texture = new Texture2D(2, 2);
		texture.LoadImage(bytes);
		texture.name = fileName;
		loaded(texture);
	}
}
