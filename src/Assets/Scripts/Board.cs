/*
 * CreateBoard loads a layout into pooled tiles and deals their faces. Each tap goes through
 * TappedTile, and a match through Match, which logs it on the undo list and calls Finish once no
 * tiles are left. IsFree is the single rule deciding which tiles can be played, and it is shared
 * by dealing, quick match, colouring and the matches-left count. Save and Load store a board in
 * progress as faces by tile index plus undo index pairs. This relies on a layout always yielding
 * its tiles in the same order. All of this works on SceneMain.Instance and the Globals managers.
 */
using System;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/**
 * The board being played. Layouts are read from Resources/Boards/<board file>.txt, one tile a line as "x y z" in half
 * tile units; a board without a layout of its own uses the placeholder layout.
 */
public class Board : NorvitiaMonoBehaviour
{
	public enum BOARD_STATE
	{
		STARTUP,
		PLAYING,
		FINISHED
	}

	public enum LIST_TYPE
	{
		ALL,
		FINISHED,
		UNFINISHED
	}

	public const string LAYOUT_PLACEHOLDER = "placeholder";
	/// <summary>
	/// Pair faces wrap at this count. For example, 144 tiles give 72 pairs, and i/2 runs 0 to 35,
	/// so each face appears on four tiles.
	/// </summary>
	public const int NUM_FACES = 36;
	/// <summary>
	/// The star time is this many seconds per tile, e.g. 144 tiles give 432 seconds.
	/// </summary>
	public const int SECONDS_PER_TILE = 3;
	public const float TILE_HALF_WIDTH = 20f;
	public const float TILE_HALF_HEIGHT = 26f;
	public const float TILE_LAYER_OFFSET = 4f;
	/// <summary>
	/// Each undo list entry sits this far below the previous one.
	/// </summary>
	public const float UNDO_ITEM_HEIGHT = 60f;
	public static Color COLOR_SELECTED = new Color(1f, 0.85f, 0.4f, 1f);
	public static Color COLOR_LOCKED = new Color(0.6f, 0.6f, 0.6f, 1f);

	public Transform TransformTiles;
	public Transform PrefabTile;
	public Transform TransformUndoList;
	public Transform PrefabUndoListItem;

	public BOARD_STATE BoardState = BOARD_STATE.STARTUP;
	public string BoardFile = string.Empty;
	public List<Tile> ListTiles = new List<Tile>();
	public List<UndoMatch> UndoList = new List<UndoMatch>();
	public Tile SelectedTile;
	public float UndoListPositionStartY;
	public bool StartedTime;
	public float LastSetTime;
	public int StarTime;
	public bool UsedShuffle;

	void Awake()
	{
		UndoListPositionStartY = TransformUndoList.localPosition.y;
	}

	void Update()
	{
		// The clock only runs while playing and after the first tap, so the time spent before that
		// first tap is never counted.
		if (BoardState == BOARD_STATE.PLAYING && StartedTime)
		{
			LastSetTime += Time.deltaTime;
			SetTimeText();
		}
	}

	public void Show()
	{
		TransformTiles.gameObject.SetActive(true);
		SceneMain.Instance.TransformPanelFinished.gameObject.SetActive(false);
	}

	public void CreateBoard(string file, bool restoring)
	{
		ClearBoard();
		BoardFile = file;

		// Resources.Load returning nothing for this board makes it fall back to the placeholder
		// layout.
		TextAsset layout = Resources.Load<TextAsset>("Boards/" + file) ?? Resources.Load<TextAsset>("Boards/" + LAYOUT_PLACEHOLDER);
		SpawnPool pool = PoolManager.Pools["PoolMain"];
		foreach (string line in layout.text.Split('\n'))
		{
			// A line with fewer than three values, such as a blank or trailing line, is skipped. A
			// non-numeric value makes int.Parse throw.
			string[] values = line.Split(new char[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
			if (values.Length < 3)
			{
				continue;
			}
			Tile tile = pool.Spawn(PrefabTile).GetComponent<Tile>();
			tile.trans.parent = TransformTiles;
			// The index is the tile's position in ListTiles, so indices follow the line order of
			// the layout. Save and Load depend on this.
			tile.Setup(ListTiles.Count, int.Parse(values[0]), int.Parse(values[1]), int.Parse(values[2]));
			ListTiles.Add(tile);
		}

		// When restoring, faces are not dealt here because Load overwrites them from the save
		// afterwards.
		if (!restoring)
		{
			List<int> pairFaces = new List<int>();
			for (int i = 0; i < ListTiles.Count / 2; i++)
			{
				// Each face is added twice, covering two pairs. For example, 8 tiles give i = 0 to
				// 3 and faces 0, 0, 1, 1.
				pairFaces.Add((i / 2) % NUM_FACES);
			}
			Deal(ListTiles, pairFaces);
		}

		// StarTime is fixed at creation as ListTiles.Count times SECONDS_PER_TILE.
		StarTime = ListTiles.Count * SECONDS_PER_TILE;
		StartedTime = false;
		LastSetTime = 0f;
		UsedShuffle = false;
		BoardState = BOARD_STATE.PLAYING;
		SceneMain.Instance.GoButtonPuzzleMenu.SetActive(true);

		UpdateTilesetStates();
		SetMatchesLeftText();
		SetTimeText();
	}

	private void ClearBoard()
	{
		// Tiles and undo entries are returned to the pool rather than destroyed, so they can be
		// spawned again for the next board.
		SpawnPool pool = PoolManager.Pools["PoolMain"];
		foreach (Tile tile in ListTiles)
		{
			pool.Despawn(tile.trans);
		}
		foreach (UndoMatch match in UndoList)
		{
			pool.Despawn(match.TransformUndoListItem);
		}
		ListTiles.Clear();
		UndoList.Clear();
		SelectedTile = null;
	}

	// Gives each pair of faces to two tiles that are free once the tiles dealt before them are gone, so that the
	// board can be solved in the reverse order of the deal. When no deal clears the tiles, they keep their faces.
	private static bool Deal(List<Tile> tiles, List<int> pairFaces)
	{
		// The old faces are snapshotted so that a failed deal can put every tile back as it was.
		List<int> before = tiles.ConvertAll(t => t.Face);
		// Each attempt starts over from all the tiles and all the pair faces, and up to 100
		// attempts are made.
		for (int attempt = 0; attempt < 100; attempt++)
		{
			List<Tile> left = new List<Tile>(tiles);
			List<int> faces = new List<int>(pairFaces);
			while (left.Count >= 2)
			{
				// Freedom is judged only against the tiles not yet dealt in this attempt, which is
				// what makes the reverse order solvable.
				List<Tile> free = left.FindAll(t => IsFree(t, left));
				if (free.Count < 2)
				{
					break;
				}
				Tile a = free[kTools.Random(0, free.Count - 1)];
				free.Remove(a);
				Tile b = free[kTools.Random(0, free.Count - 1)];
				int face = faces[kTools.Random(0, faces.Count - 1)];
				faces.Remove(face);
				a.Face = face;
				b.Face = face;
				left.Remove(a);
				left.Remove(b);
			}
			// With an odd tile count, one tile always remains, so every attempt fails and the
			// faces are restored.
			if (left.Count == 0)
			{
				return true;
			}
		}
		for (int i = 0; i < tiles.Count; i++)
		{
			tiles[i].Face = before[i];
		}
		return false;
	}

	public List<Tile> GetTilesLeft()
	{
		return ListTiles.FindAll(t => !t.IsRemoved);
	}

	public bool IsFree(Tile tile)
	{
		// Only tiles not yet removed are taken into account.
		return IsFree(tile, GetTilesLeft());
	}

	// Free: nothing lies on it, and its left or its right side is open.
	public static bool IsFree(Tile tile, List<Tile> tiles)
	{
		bool left = false;
		bool right = false;
		foreach (Tile other in tiles)
		{
			// Coordinates are in half-tile units. A tile two or more rows away never touches this
			// one, while an offset of one still counts.
			if (other == tile || Math.Abs(other.Y - tile.Y) >= 2)
			{
				continue;
			}
			// A higher tile overlapping by less than a full tile width covers this one, which ends
			// the check at once.
			if (other.Z > tile.Z && Math.Abs(other.X - tile.X) < 2)
			{
				return false;
			}
			if (other.Z == tile.Z && other.X == tile.X - 2)
			{
				left = true;
			}
			if (other.Z == tile.Z && other.X == tile.X + 2)
			{
				right = true;
			}
		}
		// For example, a tile at x 4 with neighbours at x 2 and x 6 on the same layer is locked.
		// Removing either neighbour frees it.
		return !(left && right);
	}

	public void TappedTile(Tile tile)
	{
		if (BoardState != BOARD_STATE.PLAYING || tile.IsRemoved)
		{
			return;
		}
		// The clock starts on the first tap, even when the tapped tile is locked.
		StartedTime = true;

		if (!IsFree(tile))
		{
			return;
		}
		// Tapping the selected tile again clears the selection.
		if (SelectedTile == tile)
		{
			SelectedTile = null;
		}
		else if (SelectedTile != null && SelectedTile.Face == tile.Face)
		{
			Match(SelectedTile, tile);
			return;
		}
		else
		{
			// Quick match only fires when exactly one free partner exists. With two or more
			// partners, the tile is selected instead.
			if (Globals.options.QuickMatch)
			{
				List<Tile> left = GetTilesLeft();
				List<Tile> partners = left.FindAll(t => t != tile && t.Face == tile.Face && IsFree(t, left));
				if (partners.Count == 1)
				{
					Match(tile, partners[0]);
					return;
				}
			}
			SelectedTile = tile;
		}
		// Matching paths return early because Match refreshes the tiles itself.
		UpdateTilesetStates();
	}

	private void Match(Tile a, Tile b)
	{
		SceneMain main = SceneMain.Instance;
		a.Remove();
		b.Remove();
		SelectedTile = null;

		UndoMatch match = new UndoMatch();
		match.TileA = a;
		match.TileB = b;
		match.TimeMatched = Time.time;
		AddToUndoList(match);

		main.PlaySoundClip(main.TheSoundCore.SoundTileMatch);
		// The goal manager is given the whole undo list, not just the newest match.
		Globals.goalManager.SetMatchedTile(UndoList);

		if (main.TheTutorial.IsActive)
		{
			if (main.TheTutorial.TutorialLastMessage)
			{
				main.TheTutorial.LastMatch();
			}
			else
			{
				main.TheTutorial.Match();
			}
		}

		// Finish is reached only when the last pair goes. Otherwise the colours and the
		// matches-left count are refreshed.
		if (GetTilesLeft().Count == 0)
		{
			Finish();
		}
		else
		{
			UpdateTilesetStates();
			SetMatchesLeftText();
		}
	}

	private void AddToUndoList(UndoMatch match)
	{
		Transform item = PoolManager.Pools["PoolMain"].Spawn(PrefabUndoListItem);
		item.parent = TransformUndoList;
		// The name and position come from the entry count before adding. For example, 7 entries
		// give "Item-007" at y -420.
		item.name = "Item-" + UndoList.Count.ToString().PadLeft(3, '0');
		item.localPosition = new Vector3(0f, -UndoList.Count * UNDO_ITEM_HEIGHT, 0f);
		item.GetComponent<tk2dBaseSprite>().SetSprite(SceneMain.Instance.ScDataTileset, match.TileA.GetSpriteName());
		match.TransformUndoListItem = item;
		UndoList.Add(match);
	}

	// A tap on the undo list takes back the last match.
	public void ButtonUndo()
	{
		if (BoardState != BOARD_STATE.PLAYING || UndoList.Count == 0)
		{
			return;
		}
		// Only the most recent match is taken back, so the undo list works as a stack.
		UndoMatch match = UndoList[UndoList.Count - 1];
		UndoList.RemoveAt(UndoList.Count - 1);
		PoolManager.Pools["PoolMain"].Despawn(match.TransformUndoListItem);
		match.TileA.Restore();
		match.TileB.Restore();
		SelectedTile = null;

		// The tutorial's undo step is called only while TutorialUndoShown is still false.
		if (!Globals.options.TutorialUndoShown)
		{
			SceneMain.Instance.TheTutorial.Undoed();
		}
		UpdateTilesetStates();
		SetMatchesLeftText();
	}

	public void SpringUndoListTo(float y)
	{
		Vector3 position = TransformUndoList.localPosition;
		// The tween lasts 0.3 seconds and moves only y, keeping x and z.
		Go.to(TransformUndoList, 0.3f, new GoTweenConfig().localPosition(new Vector3(position.x, y, position.z)).setEaseType(GoEaseType.SineOut));
	}

	// Deals the faces of the tiles left anew.
	public bool Shuffle(bool keepStar)
	{
		List<Tile> left = GetTilesLeft();
		if (left.Count < 2)
		{
			return false;
		}
		// Remaining faces come in pairs, since each match removes two equal faces. Sorting and
		// taking every second face rebuilds one entry per pair, e.g. 3, 1, 3, 1 become 1, 1, 3, 3
		// and then 1, 3.
		List<int> faces = left.ConvertAll(t => t.Face);
		faces.Sort();
		List<int> pairFaces = new List<int>();
		for (int i = 0; i + 1 < faces.Count; i += 2)
		{
			pairFaces.Add(faces[i]);
		}
		// If the deal fails, the faces are already restored and the selection and shuffle flag are
		// left untouched.
		if (!Deal(left, pairFaces))
		{
			return false;
		}

		// Setting UsedShuffle costs the third star in Finish.
		if (!keepStar)
		{
			UsedShuffle = true;
		}
		SelectedTile = null;
		UpdateTilesetStates();
		SetMatchesLeftText();
		return true;
	}

	private void Finish()
	{
		SceneMain main = SceneMain.Instance;
		BoardState = BOARD_STATE.FINISHED;

		// The stars: the board finished, finished within the star time, finished with no hint and no shuffle
		bool[] stars = new bool[] { true, LastSetTime <= StarTime, !UsedShuffle };
		// Stars and times are recorded only when there is current board data.
		BoardData data = main.TheBoardList.CurrentBoardData;
		if (data != null)
		{
			int newStars = 0;
			// Only stars not already earned are counted as new, so replaying a board adds nothing
			// for stars already held.
			for (int i = 0; i < stars.Length; i++)
			{
				if (stars[i] && !data.CompletedStars[i])
				{
					data.CompletedStars[i] = true;
					newStars++;
				}
			}
			// A first completion always stores its time. After that, only a lower whole-second
			// time replaces the stored one.
			if (!data.Completed || (int)LastSetTime < data.CompletedTime)
			{
				data.CompletedTime = (int)LastSetTime;
			}
			data.Completed = true;
			main.TheStarsBehaviour.AddStars(newStars);
			Globals.goalManager.SetCompletedBoard(data);
		}

		if (main.TheTutorial.TutorialTouchMessage)
		{
			main.TheTutorial.TutorialTouchMessage = false;
			main.TheTutorial.CloseTutorial();
			main.GoButtonMenu.SetActive(true);
			main.GoButtonPuzzleMenu.SetActive(true);
		}

		// Progress is saved before the Finished panel is shown.
		Globals.savegame.Save();

		main.TransformPanelFinished.gameObject.SetActive(true);
		main.TheFinishedBehaviour.Show(stars);
	}

	// A tap on the finished panel goes on to the next board.
	public void ButtonNextBoard()
	{
		SceneMain.Instance.TransformPanelFinished.gameObject.SetActive(false);
		SceneMain.Instance.TheBoardList.SelectNextBoard();
	}

	public void UpdateTilesetStates()
	{
		// Colours are reset on every call, so a tile freed or deselected goes back to white.
		List<Tile> left = GetTilesLeft();
		foreach (Tile tile in left)
		{
			tile.SpriteTile.SetSprite(SceneMain.Instance.ScDataTileset, tile.GetSpriteName());
			if (tile == SelectedTile)
			{
				tile.SpriteTile.color = COLOR_SELECTED;
			}
			else if (Globals.options.DarkenLockedTiles && !IsFree(tile, left))
			{
				tile.SpriteTile.color = COLOR_LOCKED;
			}
			else
			{
				tile.SpriteTile.color = Color.white;
			}
		}
	}

	// The number of pairs of free tiles that can be matched.
	public int GetNumMatchesLeft()
	{
		Dictionary<int, int> freeFaces = new Dictionary<int, int>();
		List<Tile> left = GetTilesLeft();
		foreach (Tile tile in left)
		{
			if (IsFree(tile, left))
			{
				int n;
				freeFaces.TryGetValue(tile.Face, out n);
				freeFaces[tile.Face] = n + 1;
			}
		}
		int matches = 0;
		foreach (int n in freeFaces.Values)
		{
			// Each face with n free tiles gives n(n-1)/2 pairs, e.g. 3 free tiles give 3 and 4
			// give 6.
			matches += n * (n - 1) / 2;
		}
		return matches;
	}

	public void SetMatchesLeftText()
	{
		tk2dTextMesh label = SceneMain.Instance.TextMatchesLeft;
		label.text = Globals.textManager.GetText("matches left") + " " + GetNumMatchesLeft();
		// maxChars is raised to the text's length so the mesh can hold the whole string.
		label.maxChars = label.text.Length;
		label.Commit();
	}

	private void SetTimeText()
	{
		tk2dTextMesh label = SceneMain.Instance.TextTime;
		// Minutes and seconds are truncated, e.g. 125.7 seconds shows "02:05".
		label.text = string.Format("{0:00}:{1:00}", (int)(LastSetTime / 60), (int)(LastSetTime % 60));
		label.maxChars = label.text.Length;
		label.Commit();
	}

	// A board in progress is kept in the save; another state clears it.
	public void Save()
	{
		NorvitiaSave save = Globals.savegame.save;
		// Any state other than PLAYING only deletes the file key. Load treats a missing file as no
		// board.
		if (BoardState != BOARD_STATE.PLAYING)
		{
			save.DeleteKey("s.board.file");
			return;
		}
		save.SetString("s.board.file", BoardFile);
		// Faces are written in tile index order and undo matches as "a-b" index pairs, e.g.
		// "3-17,5-40".
		save.SetString("s.board.faces", string.Join(",", ListTiles.ConvertAll(t => t.Face.ToString()).ToArray()));
		save.SetString("s.board.undo", string.Join(",", UndoList.ConvertAll(m => m.TileA.Index + "-" + m.TileB.Index).ToArray()));
		save.SetFloat("s.board.time", LastSetTime);
		save.SetBool("s.board.started", StartedTime);
		save.SetBool("s.board.shuffled", UsedShuffle);
	}

	public void Load(bool checkIcloud)
	{
		NorvitiaSave save = Globals.savegame.save;
		// An empty or unknown file leaves the board in STARTUP without building anything.
		string file = save.GetString("s.board.file", string.Empty, checkIcloud);
		BoardData data = FindBoardData(file);
		if (data == null)
		{
			BoardState = BOARD_STATE.STARTUP;
			return;
		}

		SceneMain.Instance.TheBoardList.CurrentBoardData = data;
		Show();
		// The tiles are rebuilt from the layout without dealing, so the saved faces can be applied
		// by index.
		CreateBoard(file, true);

		string[] faces = save.GetString("s.board.faces").Split(',');
		// The loop stops at the shorter of the tile list and the saved list.
		for (int i = 0; i < ListTiles.Count && i < faces.Length; i++)
		{
			ListTiles[i].Face = Globals.TryParseInt(faces[i]);
		}
		foreach (string pair in save.GetString("s.board.undo").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] indexes = pair.Split('-');
			UndoMatch match = new UndoMatch();
			match.TileA = ListTiles[Globals.TryParseInt(indexes[0])];
			match.TileB = ListTiles[Globals.TryParseInt(indexes[1])];
			// A restored match has no real match time, so it gets -1.
			match.TimeMatched = -1f;
			match.TileA.Remove();
			match.TileB.Remove();
			AddToUndoList(match);
		}
		LastSetTime = save.GetFloat("s.board.time");
		StartedTime = save.GetBool("s.board.started");
		UsedShuffle = save.GetBool("s.board.shuffled");

		SceneMain.Instance.TransformPanelRightStartup.gameObject.SetActive(false);
		UpdateTilesetStates();
		SetMatchesLeftText();
		SetTimeText();
	}

	private static BoardData FindBoardData(string file)
	{
		BoardGroupList groups = SceneMain.Instance.TheBoardGroupList;
		if (string.IsNullOrEmpty(file))
		{
			return null;
		}
		// The tutorial and daily boards are checked before the board list.
		if (file == groups.TutorialBoardData.BoardFile)
		{
			return groups.TutorialBoardData;
		}
		if (file == groups.DailyBoardData.BoardFile)
		{
			return groups.DailyBoardData;
		}
		int i = groups.FindBoardData(file);
		return (i == -1) ? null : groups.ListAllBoardDataItems[i];
	}
}
