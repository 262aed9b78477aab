/*
 * Builds the board catalogue and the scrolling panel of grouped rows that leads into it. Setup
 * runs once, and again after ForceSetup: it creates today's daily board, fills
 * ListAllBoardDataItems with the standard boards plus whatever sets the options unlock, moves
 * ranges listed in SortBoards to the end and renumbers everything. ShowList rebuilds the panel
 * from pooled rows: the daily row, one row per NUM_GROUP_ITEMS boards with its star percentage,
 * and an upsell row when needed. Load runs Setup when needed and then reads each board's saved
 * progress.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

public class BoardGroupList : NorvitiaPanel
{
    public tk2dSlicedSprite SpriteBackground;
    public tk2dUIScrollbar Scrollbar;
    public Transform PrefabBoardItem;
    public Transform PrefabBoardGroupItem;
    public Transform TransformListParent;
    public tk2dUIScrollableArea ScrollableArea;
    public BoxCollider ColliderScrollableArea;

    public BoardData TutorialBoardData;
    public List<BoardData> ListAllBoardDataItems = new List<BoardData>();
    /// <summary>
    /// Group rows spawned by the last ShowList; DespawnItems returns them to the pool before each
    /// rebuild. The daily and upsell rows are not in here.
    /// </summary>
    private List<Transform> ListSpawnedItems = new List<Transform>();

    public BoardData DailyBoardData;
    public BoardData UpsellBoardData;

    /// <summary>
    /// Spawned once by CreateBoardItems and kept across rebuilds, passed back into
    /// BoardList.CreateItem each time they are shown.
    /// </summary>
    private BoardItem DailyBoardItem;
    private BoardItem UpsellBoardItem;

    private bool hasCreatedBoardItems;

    /// <summary>
    /// Set at the end of ShowList; while false, the next Load runs Setup.
    /// </summary>
    public bool hasRunSetup;

    /// <summary>
    /// 0-based list indexes of the first rate and pack boards after sorting, or -1 when that set
    /// isn't in the list.
    /// </summary>
    public int rateBoardNum = -1;
    public int pack1BoardNum = -1;
    public int pack2BoardNum = -1;
    public int pack3BoardNum = -1;

    public const string BOARD_UPSELL = "upsell";
    public const string PATH_DAILY = "daily/daily-";
    public const int NUM_DAILY = 120;
    public const int NUM_RATE = 25;
    public const int NUM_STANDARD = 300;
    public const int NUM_NEW = 700;
    public const int NUM_PACK1 = 200;
    public const int NUM_PACK2 = 200;
    public const int NUM_PACK3 = 200;
    /// <summary>
    /// Boards per group row; it is also the 100 scale of GetGroupPercentage, which CreateItem
    /// relies on to spot a full group.
    /// </summary>
    public const int NUM_GROUP_ITEMS = 100;
    public const float ITEM_HEIGHT = 50f;
    public const float LIST_OFFSET = 40f;

    public static Color ITEM_UNSELECTED_1 = new Color(1f, 1f, 1f, 0.1f);
    public static Color ITEM_UNSELECTED_2 = new Color(1f, 1f, 1f, 0f);

    public override Transform GetPanelTransform()
    {
        return SceneMain.Instance.TransformPanelRightBoardsGroups;
    }

    public override PANEL_TYPE GetPanelType()
    {
        return PANEL_TYPE.MAIN;
    }

    private void CreateBoardItems()
    {
        // Runs once; later Setup calls reuse these two hidden rows.
        if (!hasCreatedBoardItems)
        {
            var spawnPool = PoolManager.Pools["PoolMain"];
            var itemTransform = spawnPool.Spawn(PrefabBoardItem);

            DailyBoardItem = itemTransform.GetComponent<BoardItem>();
            DailyBoardItem.trans.gameObject.SetActive(false);
            DailyBoardItem.trans.parent = TransformListParent;

            itemTransform = spawnPool.Spawn(PrefabBoardItem);

            UpsellBoardItem = itemTransform.GetComponent<BoardItem>();
            UpsellBoardItem.trans.gameObject.SetActive(false);
            UpsellBoardItem.trans.parent = TransformListParent;

            hasCreatedBoardItems = true;
        }
    }

    public void ForceSetup()
    {
        // Clearing the flag makes Load rerun Setup, so the list is rebuilt from the current option
        // flags before progress is reloaded.
        hasRunSetup = false;
        Load(false);
    }

    public void Load(bool checkIcloud)
    {
        if (!hasRunSetup)
        {
            Setup();
        }

        // The daily board is loaded in Setup, not here.
        for (int i = 0; i < ListAllBoardDataItems.Count; i++)
        {
            var aBoardData = ListAllBoardDataItems[i];
            aBoardData.Load(checkIcloud);
        }
    }

    public void Save()
    {
        // BoardData.Save skips boards that aren't completed, so their existing keys are left
        // untouched.
        for (int i = 0; i < ListAllBoardDataItems.Count; i++)
        {
            var aBoardData = ListAllBoardDataItems[i];
            aBoardData.Save();
        }

        if (DailyBoardData != null)
        {
            DailyBoardData.Save();
        }
    }

    public void ClearBoards()
    {
        // Resets every listed board and the daily board in memory and deletes their save keys;
        // tutorial and upsell data are left as they are.
        for (int i = 0; i < ListAllBoardDataItems.Count; i++)
        {
            var aBoardData = ListAllBoardDataItems[i];
            if (aBoardData != null)
            {
                aBoardData.ClearBoard();
                aBoardData.ClearSave();
            }
        }
        if (DailyBoardData != null)
        {
            DailyBoardData.ClearBoard();
            DailyBoardData.ClearSave();
        }
    }

    public int GetTodaysDailyBoard(int offset)
    {
        // Whole days since a fixed start date, plus offset and 1, wrapped to 0..NUM_DAILY-1.
        // Example: a day count of 130 with offset 0 gives 131 % 120 = 11, which callers turn into
        // "daily/daily-012".
        return ((int)(DateTime.Now - new DateTime(2014, 1, 1)).TotalDays + offset + 1) % NUM_DAILY;
    }

    private void Setup()
    {
        CreateBoardItems();

        var dayNum = GetTodaysDailyBoard(0);
        TutorialBoardData = new BoardData();
        TutorialBoardData.BoardItem = null;
        TutorialBoardData.BoardFile = "standard/tutorial";

        UpsellBoardData = new BoardData();
        UpsellBoardData.BoardItem = null;
        UpsellBoardData.BoardFile = BOARD_UPSELL;

        DailyBoardData = new BoardData();
        DailyBoardData.BoardItem = null;
        // The day index is 0-based but daily files are numbered from 001.
        DailyBoardData.BoardFile = PATH_DAILY + (dayNum + 1).ToString().PadLeft(3, '0');
        DailyBoardData.IsDailyExclusive = true;
        DailyBoardData.Load(false);

        // On the first Setup of a new day the daily board's stored progress is deleted and
        // cleared, so today's daily starts empty, including when a file comes round again after
        // NUM_DAILY days.
        if (Globals.options.LastDailyDay != Globals.GetTodaysDateAsInt())
        {
            var boardPath = DailyBoardData.BoardFile.Replace("/", "-");
            var save = new NorvitiaSave();
            save.DeleteKey("s.b." + boardPath);

            DailyBoardData.ClearBoard();
        }
        Globals.options.LastDailyDay = Globals.GetTodaysDateAsInt();

        // The order of the AddBoardData calls below is the order before SortBoards moves ranges:
        // standard, rate, pack1 to pack3, then new.
        ListAllBoardDataItems.Clear();

        // Standard boards are always added; the other sets depend on option flags, and the new set
        // on HasLimitedStandardBoards or KjoptEnPakke.
        AddBoardData("standard/", 0, NUM_STANDARD, false);

        if (Globals.options.DidRate)
        {
            AddBoardData("rate/rate-", 0, NUM_RATE, true);
        }
        if (Globals.options.KulKar)
        {
            AddBoardData("pack1/pack1-", 0, NUM_PACK1, true);
        }
        if (Globals.options.KulKar2)
        {
            AddBoardData("pack2/pack2-", 0, NUM_PACK2, true);
        }
        if (Globals.options.KulKar3)
        {
            AddBoardData("pack3/pack3-", 0, NUM_PACK3, true);
        }

        if (!Globals.HasLimitedStandardBoards() || SceneMain.Instance.TheUpgradeBehaviour.KjoptEnPakke())
        {
            AddBoardData("new/new-", 0, NUM_NEW, true);
        }

        // Appends each missing new-board range entry once, so these ranges are moved in this order
        // on every run; entries already in the string keep their place.
        if (!Globals.options.SortBoards.Contains("new-301"))
        {
            Globals.options.SortBoards += "new-301-350,";
        }

        if (!Globals.options.SortBoards.Contains("new-351"))
        {
            Globals.options.SortBoards += "new-351-400,";
        }

        if (!Globals.options.SortBoards.Contains("new-401"))
        {
            Globals.options.SortBoards += "new-401-425,";
        }

        if (!Globals.options.SortBoards.Contains("new-426"))
        {
            Globals.options.SortBoards += "new-426-450,";
        }

        if (!Globals.options.SortBoards.Contains("new-451"))
        {
            Globals.options.SortBoards += "new-451-475,";
        }

        if (!Globals.options.SortBoards.Contains("new-476"))
        {
            Globals.options.SortBoards += "new-476-500,";
        }

        if (!Globals.options.SortBoards.Contains("new-501"))
        {
            Globals.options.SortBoards += "new-501-525,";
        }

        if (!Globals.options.SortBoards.Contains("new-526"))
        {
            Globals.options.SortBoards += "new-526-550,";
        }

        if (!Globals.options.SortBoards.Contains("new-551"))
        {
            Globals.options.SortBoards += "new-551-575,";
        }

        if (!Globals.options.SortBoards.Contains("new-576"))
        {
            Globals.options.SortBoards += "new-576-600,";
        }

        if (!Globals.options.SortBoards.Contains("new-601"))
        {
            Globals.options.SortBoards += "new-601-625,";
        }

        if (!Globals.options.SortBoards.Contains("new-626"))
        {
            Globals.options.SortBoards += "new-626-650,";
        }

        if (!Globals.options.SortBoards.Contains("new-651"))
        {
            Globals.options.SortBoards += "new-651-675,";
        }

        if (!Globals.options.SortBoards.Contains("new-676"))
        {
            Globals.options.SortBoards += "new-676-700,";
        }

        if (!Globals.options.SortBoards.Contains("new-701"))
        {
            Globals.options.SortBoards += "new-701-725,";
        }

        if (!Globals.options.SortBoards.Contains("new-726"))
        {
            Globals.options.SortBoards += "new-726-750,";
        }

        if (!Globals.options.SortBoards.Contains("new-751"))
        {
            Globals.options.SortBoards += "new-751-775,";
        }

        if (!Globals.options.SortBoards.Contains("new-776"))
        {
            Globals.options.SortBoards += "new-776-800,";
        }

        // Each comma-separated entry "path-from-to" moves boards path/path-from through
        // path/path-to, in that order, to the end of the list. Example: "new-301-350" moves
        // "new/new-301" to "new/new-350" behind everything else, and later entries end up after
        // earlier ones.
        if (!string.IsNullOrEmpty(Globals.options.SortBoards))
        {
            var theSortArray = Globals.options.SortBoards.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (theSortArray != null)
            {
                foreach (var aString in theSortArray)
                {
                    if (string.IsNullOrEmpty(aString))
                    {
                        continue;
                    }

                    var theDataArray = aString.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                    // Only entries that split into exactly three parts are used.
                    if (theDataArray != null && theDataArray.GetUpperBound(0) == 2)
                    {
                        var thePath = theDataArray[0];
                        var theFrom = Globals.TryParseInt(theDataArray[1]);
                        var theTo = Globals.TryParseInt(theDataArray[2]);
                        // A bound that parses to -1 drops the whole entry.
                        if (theFrom != -1 && theTo != -1)
                        {
                            for (int i = theFrom; i <= theTo; i++)
                            {
                                var j = FindBoardData(string.Format("{0}/{0}-{1:D3}", thePath, i));
                                // Boards not in the list, such as sets not unlocked, are skipped.
                                if (j != -1)
                                {
                                    var aBoardData = ListAllBoardDataItems[j];
                                    ListAllBoardDataItems.RemoveAt(j);
                                    ListAllBoardDataItems.Add(aBoardData);
                                }
                            }
                        }
                    }
                }
            }
        }

        // AddBoardData numbered boards in insertion order; renumbering after the moves makes
        // BoardNumber match the final 1-based position.
        for (int i = 0; i < ListAllBoardDataItems.Count; i++)
        {
            var aBoardData = ListAllBoardDataItems[i];
            if (aBoardData != null)
            {
                aBoardData.BoardNumber = i + 1;
            }
        }

        rateBoardNum = FindBoardData("rate/rate-001");
        pack1BoardNum = FindBoardData("pack1/pack1-001");
        pack2BoardNum = FindBoardData("pack2/pack2-001");
        pack3BoardNum = FindBoardData("pack3/pack3-001");

        ShowList();
    }

    private void AddBoardData(string path, int startNum, int endNum, bool isNew)
    {
        // Adds boards startNum+1 through endNum with three-digit numbers; "rate/rate-" with 0 and
        // 25 gives "rate/rate-001" through "rate/rate-025".
        for (int i = startNum; i < endNum; i++)
        {
            var aBoardData = new BoardData();
            aBoardData.BoardFile = path + (i + 1).ToString().PadLeft(3, '0');
            aBoardData.BoardNumber = ListAllBoardDataItems.Count + 1;
            aBoardData.IsNew = isNew;
            ListAllBoardDataItems.Add(aBoardData);
        }
    }

    public void DespawnItems()
    {
        var spawnPool = PoolManager.Pools["PoolMain"];
        for (int i = 0; i < ListSpawnedItems.Count; i++)
        {
            spawnPool.Despawn(ListSpawnedItems[i]);
        }
        ListSpawnedItems.Clear();
    }

    public void ShowList()
    {
        // counter counts rows and sets names, stripe colour and content length; theY steps down
        // ITEM_HEIGHT per row.
        var counter = 0;

        var theY = 0f;

        DespawnItems();

        CreateSpecialItem(true, false, 0, theY);
        theY -= ITEM_HEIGHT;
        counter++;

        // Groups cover 1-based inclusive ranges of NUM_GROUP_ITEMS boards, the last cut at the
        // list count. Example: 325 boards give 1-100, 101-200, 201-300 and 301-325.
        for (int i = 1, j = ListAllBoardDataItems.Count; i < j; i += NUM_GROUP_ITEMS)
        {
            var theTo = i + NUM_GROUP_ITEMS - 1;
            if (theTo > j)
            {
                theTo = j;
            }

            var boardGroupItem = CreateItem(i, theTo, counter, theY);
            theY -= ITEM_HEIGHT;
            counter++;
            // Links each board in the range to its row so the current board's group can be
            // highlighted and scrolled to.
            for (int k = i - 1; k < theTo; k++)
            {
                ListAllBoardDataItems[k].BoardGroupItem = boardGroupItem;
            }

            if (i == 1)
            {
                SceneMain.Instance.TheBoardList.boardGroupItem = boardGroupItem;
            }
        }

        // The upsell row appears only while IkkeKjoptAllePakker is true; otherwise the pooled
        // upsell row is hidden.
        if (SceneMain.Instance.TheUpgradeBehaviour.IkkeKjoptAllePakker())
        {
            CreateSpecialItem(false, true, counter, theY);
            theY -= ITEM_HEIGHT;
            counter++;
        }
        else if (UpsellBoardItem != null)
        {
            UpsellBoardItem.trans.gameObject.SetActive(false);
        }

        // One spare row plus 47 units of padding. Example: 6 rows give 50 * 7 + 47 = 397.
        ScrollableArea.ContentLength = (ITEM_HEIGHT * (counter + 1)) + 47f;
        ScrollableArea.VisibleAreaLength = SceneMain.Instance.tk2dCameraGame.ScreenExtents.height - LIST_OFFSET;
        // Expressed as a fraction of the content, so the wheel moves a fixed 25 units whatever the
        // list length.
        Scrollbar.WITHOUT_SCROLLBAR_FIXED_SCROLL_WHEEL_PERCENT = 25f / ScrollableArea.ContentLength;
        if (SceneMain.Instance.TheBoardList.CurrentBoardData != null
            && SceneMain.Instance.TheBoardList.CurrentBoardData.BoardGroupItem != null)
        {
            SceneMain.Instance.TheBoardList.CurrentBoardData.BoardGroupItem.SpriteBackground.color = BoardList.ITEM_SELECTED;
            SceneMain.Instance.TheBoardList.CurrentBoardData.BoardGroupItem.SpriteBackground.gameObject.SetActive(true);

            if (Scrollbar != null && Scrollbar.gameObject.activeInHierarchy)
            {
                // i counts group rows only, since the daily row isn't in ListSpawnedItems; the
                // content is offset by ITEM_HEIGHT * (i - 1), or 0 when i is 1 or less, including
                // -1 for not found. Example: i = 3 gives 100.
                var i = ListSpawnedItems.IndexOf(SceneMain.Instance.TheBoardList.CurrentBoardData.BoardGroupItem.trans);
                ScrollableArea.contentContainer.transform.SetY(ITEM_HEIGHT * (i <= 1 ? 0 : i - 1));
                ScrollableArea.UpdateScrollbarPosition();
            }
        }

        hasRunSetup = true;
    }

    public void CreateSpecialItem(bool isDaily, bool isUpsell, int counter, float y)
    {
        if (isDaily)
        {
            // Recomputes the daily file so a day change while running switches boards; progress is
            // cleared when the file changes but not reloaded from the save.
            var dayNum = GetTodaysDailyBoard(0);
            var prevFile = DailyBoardData.BoardFile;
            DailyBoardData.BoardFile = PATH_DAILY + (dayNum + 1).ToString().PadLeft(3, '0');
            if (!string.IsNullOrEmpty(prevFile))
            {
                if (DailyBoardData.BoardFile != prevFile)
                {
                    DailyBoardData.ClearBoard();
                }
            }
            DailyBoardItem = SceneMain.Instance.TheBoardList.CreateItem(DailyBoardData, counter, y, false, true, TransformListParent, DailyBoardItem);
        }
        else if (isUpsell)
        {
            UpsellBoardItem = SceneMain.Instance.TheBoardList.CreateItem(UpsellBoardData, counter, y, false, false, TransformListParent, UpsellBoardItem);
            // Replaces the row's board image with the "info" sprite.
            UpsellBoardItem.SpriteBoard.SetSprite(SceneMain.Instance.SpriteCollectionMain, "info");
        }
    }

    public BoardGroupItem CreateItem(int fromBoard, int toBoard, int counter, float y)
    {
        var spawnPool = PoolManager.Pools["PoolMain"];
        var itemTransform = spawnPool.Spawn(PrefabBoardGroupItem);
        itemTransform.parent = TransformListParent;
        // Row names carry the row counter padded to three digits, such as "Item-001".
        itemTransform.name = "Item-" + counter.ToString().PadLeft(3, '0');
        itemTransform.localPosition = new Vector3(0f, y, 0f);
        var aBoardGroupItem = itemTransform.GetComponent<BoardGroupItem>();
        ListSpawnedItems.Add(aBoardGroupItem.trans);
        aBoardGroupItem.FromBoard = fromBoard;
        aBoardGroupItem.ToBoard = toBoard;
        // Even rows get a faintly visible stripe; odd rows hide their background.
        aBoardGroupItem.SpriteBackground.color = (counter % 2 == 0) ? ITEM_UNSELECTED_1 : ITEM_UNSELECTED_2;
        aBoardGroupItem.SpriteBackground.gameObject.SetActive(counter % 2 == 0);
        aBoardGroupItem.LabelDescription.text = string.Format("{0} {1}-{2}", Globals.textManager.GetText("boards", string.Empty), fromBoard, toBoard);
        // maxChars is set to the text length so the whole label fits the mesh.
        aBoardGroupItem.LabelDescription.maxChars = aBoardGroupItem.LabelDescription.text.Length;
        aBoardGroupItem.LabelDescription.Commit();

        var percentage = GetGroupPercentage(fromBoard, toBoard);
        var percentageText = string.Empty;
        // Empty for no stars, a formatting prefix for a full group, otherwise the number with a
        // percent sign.
        if (percentage == 0)
        {
            percentageText = string.Empty;
        }
        else if (percentage == NUM_GROUP_ITEMS)
        {
            percentageText = "^cFF0F" + percentage + "%";
        }
        else
        {
            percentageText = percentage + "%";
        }
        aBoardGroupItem.LabelProgress.text = percentageText;
        aBoardGroupItem.LabelProgress.maxChars = aBoardGroupItem.LabelProgress.text.Length;
        aBoardGroupItem.LabelProgress.Commit();
        return aBoardGroupItem;
    }

    public override void OnShow()
    {
        tk2dUIScrollableArea.ActiveSwipeList = null;

        // Rebuilding on every show refreshes the percentages, the daily board and the upsell row.
        ShowList();
    }

    public int CountNumAllStarsCompletedBoards()
    {
        // Counts listed boards with all three stars; the daily, tutorial and upsell data are not
        // in the list.
        var numDone = 0;
        for (int i = 0; i < ListAllBoardDataItems.Count; i++)
        {
            var aBoardData = ListAllBoardDataItems[i];
            if (aBoardData.CompletedStars[0] && aBoardData.CompletedStars[1] && aBoardData.CompletedStars[2])
            {
                numDone++;
            }
        }
        return numDone;
    }

    public int GetGroupPercentage(int fromBoard, int toBoard)
    {
        var numTotalStarsDone = 0;
        var finalPercentageDone = 0;
        // fromBoard and toBoard are 1-based and inclusive; null entries add no stars but still
        // count in the divisor.
        for (int i = fromBoard - 1; i < toBoard; i++)
        {
            var aBoardData = ListAllBoardDataItems[i];
            if (aBoardData != null)
            {
                if (aBoardData.CompletedStars[0])
                {
                    numTotalStarsDone++;
                }

                if (aBoardData.CompletedStars[1])
                {
                    numTotalStarsDone++;
                }

                if (aBoardData.CompletedStars[2])
                {
                    numTotalStarsDone++;
                }
            }
        }

        // Stars earned out of three per board, scaled to NUM_GROUP_ITEMS and cut down by integer
        // division. Example: 150 stars over boards 1-100 give 15000 / 300 = 50.
        finalPercentageDone = numTotalStarsDone * NUM_GROUP_ITEMS / ((toBoard - fromBoard + 1) * 3);

        // Any progress shows as at least 1; for example, 2 stars over 100 boards compute 0 and
        // become 1.
        if (numTotalStarsDone != 0 && finalPercentageDone == 0)
        {
            finalPercentageDone = 1;
        }

        return finalPercentageDone;
    }

    public int FindBoardData(string file)
    {
        var index = 0;
        // Linear search by file; returns the first 0-based index, or -1 when none matches.
        while (index < ListAllBoardDataItems.Count)
        {
            var aBoardData = ListAllBoardDataItems[index];
            if (aBoardData.BoardFile == file)
            {
                return index;
            }

            index++;
        }
        return -1;
    }
}
