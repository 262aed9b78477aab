using System.Collections.Generic;
using UnityEngine;

/**
 * The game's texts in the current language, read from Resources/Texts/<language>.txt (one "key=value" a line, with \n for
 * a new line). A key that the language lacks falls back to English.
 */
public class TextManager
{
	private Dictionary<string, string> texts = new Dictionary<string, string>();
	private Dictionary<string, string> englishTexts = new Dictionary<string, string>();

	public void Refresh()
	{
		englishTexts = LoadTexts("english");
		string language = Globals.GetLanguageString();
		texts = (language == "english") ? englishTexts : LoadTexts(language);
	}

	private static Dictionary<string, string> LoadTexts(string language)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>();
		TextAsset asset = Resources.Load<TextAsset>("Texts/" + language);
		if (asset == null)
		{
			return dict;
		}
		foreach (string line in asset.text.Split('\n'))
		{
			int i = line.IndexOf('=');
			if (i > 0)
			{
				dict[line.Substring(0, i).Trim()] = line.Substring(i + 1).TrimEnd('\r').Replace("\\n", "\n").Replace("\\r", "\r");
			}
		}
		return dict;
	}

	// Without a default, a key that no language has gives the key itself.
	public string GetText(string key)
	{
		return GetText(key, key);
	}

	public string GetText(string key, string defaultValue)
	{
		string text;
		if (texts.TryGetValue(key, out text) || englishTexts.TryGetValue(key, out text))
		{
			return text;
		}
		return defaultValue;
	}

	public void ReplaceOnAll(string oldText, string newText)
	{
		Replace(texts, oldText, newText);
		if (englishTexts != texts)
		{
			Replace(englishTexts, oldText, newText);
		}
	}

	private static void Replace(Dictionary<string, string> dict, string oldText, string newText)
	{
		foreach (string key in new List<string>(dict.Keys))
		{
			dict[key] = dict[key].Replace(oldText, newText);
		}
	}
}
