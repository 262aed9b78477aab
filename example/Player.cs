using System;
using System.Globalization;
using System.Text;
using UnityEngine;

// Plays Unity's part for the player: runs the frames and delivers the player's actions, one command a line:
//   click <object> <Method>   a button: the message goes to that object
//   tap <path>                taps the item at that path (board groups, boards, tiles, tileset items, undo list items)
//   wait <seconds>            lets that much time pass
//   show [path]               prints what the screen shows (under path, if given)
//   quit                      the game's own exit
public static class Player
{
	/// <summary>
	/// One simulated frame; every wait is counted in steps of this size.
	/// </summary>
	public const float FRAME_TIME = 1f / 30f;

	/// <summary>
	/// Set only by the Application.quitting hook that Start adds, so the caller can tell that
	/// "quit" took effect.
	/// </summary>
	public static bool HasQuit;

	// Loads the first scene and runs until the main scene has settled.
	public static void Start()
	{
		HasQuit = false;
		Application.quitting += () => HasQuit = true;
		Scenes.Register();
		UnityEngine.SceneManagement.SceneManager.LoadScene(Globals.SCENE_LOAD);
		Wait(1f);
	}

	/// <summary>
	/// Runs whole frames only, and the half-frame slack rounds the time to the nearest count
	/// despite float drift: 1 second gives 30 frames, 0.1 gives 3, zero or less gives none.
	/// </summary>
	public static void Wait(float seconds)
	{
		for (float t = 0f; t < seconds - FRAME_TIME / 2; t += FRAME_TIME)
		{
			HostLoop.RunFrame(FRAME_TIME);
		}
	}

	// Runs one command; gives what it prints.
	public static string Run(string line)
	{
		// Splits into at most three words, so the click method keeps the rest of the line; runs of
		// spaces are dropped.
		string[] words = line.Trim().Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return string.Empty;
		}
		string result = string.Empty;
		switch (words[0])
		{
		case "click":
			GameObject target = words.Length == 3 ? GameObject.Find(words[1]) : null;
			if (target == null) return "nothing to click there\n";
			target.SendMessage(words[2]);
			break;
		case "tap":
			GameObject item = words.Length >= 2 ? GameObject.Find(words[1]) : null;
			if (item == null || item.GetComponent<tk2dUIItem>() == null) return "nothing to tap there\n";
			item.GetComponent<tk2dUIItem>().SimulateClick();
			break;
		case "wait":
			float seconds;
			if (words.Length < 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) return "wait <seconds>\n";
			Wait(seconds);
			return string.Empty;
		case "show":
			result = Show(words.Length >= 2 ? words[1] : string.Empty);
			break;
		case "quit":
			SceneMain.Instance.TheGameMenuBehaviour.ButtonExit();
			return string.Empty;
		default:
			return "commands: click <object> <Method>, tap <path>, wait <seconds>, show [path], quit\n";
		}
		// Click, tap and show get one frame so the action is processed; show's text is taken
		// before that frame.
		HostLoop.RunFrame(FRAME_TIME);
		return result;
	}

	public static string Show(string under)
	{
		StringBuilder text = new StringBuilder();
		foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
		{
			// Slashes around the path are trimmed, so "a/b/" matches "a/b".
			Show(root.transform, root.name, under.Trim('/'), text);
		}
		return text.ToString();
	}

	static void Show(Transform t, string path, string under, StringBuilder text)
	{
		// An inactive object hides its whole subtree, children included.
		if (!t.gameObject.activeSelf)
		{
			return;
		}
		// Matching on "under/" keeps "a/b" from also taking "a/bc"; children are still walked
		// because the match may lie deeper.
		if (under.Length == 0 || path == under || path.StartsWith(under + "/"))
		{
			string shown = null;
			tk2dTextMesh label = t.GetComponent<tk2dTextMesh>();
			tk2dBaseSprite sprite = t.GetComponent<tk2dBaseSprite>();
			tk2dUIToggleControl toggle = t.GetComponent<tk2dUIToggleControl>();
			tk2dUIScrollbar slider = t.GetComponent<tk2dUIScrollbar>();
			// A label wins over toggle, slider and sprite; line breaks become " / " so each item
			// stays on one output line.
			if (label != null) shown = label.text.Replace("\r", string.Empty).Replace("\n", " / ");
			else if (toggle != null) shown = toggle.IsOn ? "[x]" : "[ ]";
			else if (slider != null) shown = slider.Value.ToString("0.00", CultureInfo.InvariantCulture);
			else if (sprite != null && sprite.spriteName.Length > 0)
			{
				Color c = sprite.color;
				// The colour is printed only when the sprite is tinted away from white.
				shown = "[" + sprite.spriteName + "]" + (c == Color.white ? string.Empty : string.Format(CultureInfo.InvariantCulture, " colour {0:0.##},{1:0.##},{2:0.##},{3:0.##}", c.r, c.g, c.b, c.a));
			}
			if (shown != null) text.Append(path).Append(": ").Append(shown).Append('\n');
		}
		for (int i = 0; i < t.childCount; i++)
		{
			Show(t.GetChild(i), path + "/" + t.GetChild(i).name, under, text);
		}
	}
}
