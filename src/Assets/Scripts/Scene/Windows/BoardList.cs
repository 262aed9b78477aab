/*
 * Builds the scrollable list of boards for one board group, filtered to all, finished or
 * unfinished and optionally sorted by stars, and handles choosing a board to load. SelectedGroup
 * or OnShow lead to ShowList, which resets the filter buttons, returns pooled rows to "PoolMain",
 * collects matching BoardData from the group's range, spawns one row per entry through CreateItem,
 * sizes the scroll area and highlights the current board. Choosing a board goes through
 * SelectedBoard, which may instead load a tileset, open the upgrade screen or ask a yes/no
 * question before LoadBoard creates the board. CurrentBoardData, ListCurrentBoardData and
 * LastScrollbarIndex are shared by these paths; LastScrollbarIndex is the row used to place the
 * scroll position when the list is next built.
 */
using UnityEngine;

public class BoardList : NorvitiaPanel {
    /// <summary>
    /// Alternating row tints: even rows get ITEM_UNSELECTED_1 with a visible background, odd rows
    /// ITEM_UNSELECTED_2 with the background hidden.
    /// </summary>
    public static Color ITEM_UNSELECTED_1 = new Color(1, 1, 1, 0.1f);
    public static Color ITEM_UNSELECTED_2 = new Color(1, 1, 1, 0.0f);
    public static Color ITEM_SELECTED = new Color(186f / 255f, 28f / 255f, 42f / 255f, 1);
    public static Color ITEM_DAILY = new Color(32f / 255f, 91f / 255f, 111f / 255f, 1);
    public static Color ITEM_PROMO = new Color(32f / 255f, 91f / 255f, 111f / 255f, 1);
    /// <summary>
    /// Vertical spacing of rows, also used to turn a row index into a scroll offset.
    /// </summary>
    public const float ITEM_HEIGHT = 50f;
    /// <summary>
    /// Subtracted from the camera's screen height to get the visible length of the list.
    /// </summary>
    public const float LIST_OFFSET = 40f;
    public tk2dSlicedSprite SpriteBackground;
    public tk2dBaseSprite SpriteButtonListAll;
    public tk2dBaseSprite SpriteButtonListFinished;
    public tk2dBaseSprite SpriteButtonListUnfinished;
    public tk2dBaseSprite SpriteSelectedButtonListAll;
    public tk2dBaseSprite SpriteSelectedButtonListFinished;
    public tk2dBaseSprite SpriteSelectedButtonListUnfinished;
    public tk2dUIScrollbar Scrollbar;
    public Transform PrefabBoardItem;
    public Transform TransformListParent;
    public tk2dUIScrollableArea ScrollableArea;
    /// <summary>
    /// Kept between shows, so OnShow rebuilds with the last chosen filter.
    /// </summary>
    public Board.LIST_TYPE ListType = Board.LIST_TYPE.ALL;
    /// <summary>
    /// Board last loaded or set by SetCurrentBoard; it is highlighted only when it appears in
    /// ListCurrentBoardData.
    /// </summary>
    public BoardData CurrentBoardData;
    /// <summary>
    /// Board waiting for the answer to the load prompt shown by SelectedBoard.
    /// </summary>
    public BoardData MessageBoxBoardData;
    /// <summary>
    /// Entries shown right now, in display order, so an index here is also a row index.
    /// </summary>
    public System.Collections.Generic.List<BoardData> ListCurrentBoardData = new System.Collections.Generic.List<BoardData>();
    /// <summary>
    /// Rows spawned by ShowList, so ClearSpawnedItems can return them to the pool; rows made with
    /// addSpawnList false are not tracked here.
    /// </summary>
    System.Collections.Generic.List<BoardItem> ListSpawnedItems = new System.Collections.Generic.List<BoardItem>();
    /// <summary>
    /// Group whose FromBoard..ToBoard range, 1-based and inclusive, feeds the list.
    /// </summary>
    public BoardGroupItem boardGroupItem;
    public int LastScrollbarIndex;

    public override Transform GetPanelTransform()
    {
        return SceneMain.Instance.TransformPanelRightBoards;
    }

    public override PANEL_TYPE GetPanelType()
    {
        return PANEL_TYPE.MAIN;
    }

    public override void OnShow() {
        tk2dUIScrollableArea.ActiveSwipeList = null;
        ShowList(ListType);
    }

    public void ClearSpawnedItems()
    {
        var groupPool = PathologicalGames.PoolManager.Pools["PoolMain"];
        // Each tracked row has its background reset to ITEM_UNSELECTED_1 and hidden before its
        // transform is despawned.
        for (int i = 0; i < ListSpawnedItems.Count; i++)
        {
            var boardItem = ListSpawnedItems[i];

            boardItem.SpriteBackground.color = ITEM_UNSELECTED_1;
            boardItem.SpriteBackground.gameObject.SetActive(false);

            groupPool.Despawn(boardItem.trans);
        }
        ListSpawnedItems.Clear();
    }

    /// <summary>
    /// Sorts ascending by completed stars, then by BoardNumber on ties. Example: A(2 stars, #5),
    /// B(0 stars, #9), C(2 stars, #3) sort to B, C, A.
    /// </summary>
    static System.Comparison<BoardData> comparison = new System.Comparison<BoardData>((BoardData a, BoardData b) =>
    {
        if (a.GetNumCompletedStars().CompareTo(b.GetNumCompletedStars()) != 0)
        {
            return a.GetNumCompletedStars().CompareTo(b.GetNumCompletedStars());
        }
        return a.BoardNumber.CompareTo(b.BoardNumber);
    });

    public void ShowList(Board.LIST_TYPE theListType) {
        ListType = theListType;

        ScrollableArea.StopScrolling();

        // All six buttons are hidden, then the selected variant of the active filter and the plain
        // variants of the other two are shown; any other ListType leaves all six hidden.
        SpriteButtonListAll.gameObject.SetActive(false);
        SpriteButtonListFinished.gameObject.SetActive(false);
        SpriteButtonListUnfinished.gameObject.SetActive(false);
        SpriteSelectedButtonListAll.gameObject.SetActive(false);
        SpriteSelectedButtonListFinished.gameObject.SetActive(false);
        SpriteSelectedButtonListUnfinished.gameObject.SetActive(false);
        if (ListType == Board.LIST_TYPE.ALL) {
            SpriteSelectedButtonListAll.gameObject.SetActive(true);
            SpriteButtonListFinished.gameObject.SetActive(true);
            SpriteButtonListUnfinished.gameObject.SetActive(true);
        } else
        if (ListType == Board.LIST_TYPE.FINISHED) {
            SpriteSelectedButtonListFinished.gameObject.SetActive(true);
            SpriteButtonListAll.gameObject.SetActive(true);
            SpriteButtonListUnfinished.gameObject.SetActive(true);
        } else
        if (ListType == Board.LIST_TYPE.UNFINISHED) {
            SpriteSelectedButtonListUnfinished.gameObject.SetActive(true);
            SpriteButtonListAll.gameObject.SetActive(true);
            SpriteButtonListFinished.gameObject.SetActive(true);
        }

        ClearSpawnedItems();        

        ListCurrentBoardData.Clear();
        // Example: FromBoard 11 and ToBoard 20 read indices 10..19 of ListAllBoardDataItems, ten
        // boards. boardGroupItem must already be set, as SelectedGroup does.
        for (int i = boardGroupItem.FromBoard - 1; i < boardGroupItem.ToBoard; i++)
        {
            BoardData current = SceneMain.Instance.TheBoardGroupList.ListAllBoardDataItems[i];

            if (ListType == Board.LIST_TYPE.ALL)
            {
                ListCurrentBoardData.Add(current);
            } else
            if (ListType == Board.LIST_TYPE.FINISHED && current.Completed)
            {
                ListCurrentBoardData.Add(current);
            } else
            if (ListType == Board.LIST_TYPE.UNFINISHED && !current.Completed)
            {
                ListCurrentBoardData.Add(current);
            }

        }

        if (Globals.options.SortOnStars)
        {          
            ListCurrentBoardData.Sort(comparison);
        }

        // Row i is placed at y = -50 * i, so rows run 0, -50, -100 and so on.
        float nextY = 0;
        for (int i = 0; i < ListCurrentBoardData.Count; i++)
        {
            BoardData current = ListCurrentBoardData[i];
            CreateItem(current, i, nextY, true, true, TransformListParent, null);
            nextY -= ITEM_HEIGHT;
        }

        // Example: 10 rows give 10 * 50 + 99 = 599.
        ScrollableArea.ContentLength = ITEM_HEIGHT * ListCurrentBoardData.Count + 99;
        ScrollableArea.VisibleAreaLength = SceneMain.Instance.tk2dCameraGame.ScreenExtents.height - LIST_OFFSET;
        // Scrolls so that row LastScrollbarIndex - 1 is at the top: an index of 0 or 1 gives 0,
        // and an index of 5 gives 4 * 50 = 200.
        ScrollableArea.contentContainer.transform.SetY(ITEM_HEIGHT * (LastScrollbarIndex <= 1 ? 0 : LastScrollbarIndex - 1));        
        ScrollableArea.UpdateScrollbarPosition();
        // With a content length of 599 this is 25 / 599, about 0.042.
        Scrollbar.WITHOUT_SCROLLBAR_FIXED_SCROLL_WHEEL_PERCENT = 25.0f / ScrollableArea.ContentLength;


        // If the current board is in the list, this replaces the scroll offset set above.
        MarkSelectedBoard();
    }

    /// <summary>
    /// Reuses bi's transform when given, otherwise spawns a row from the pool, then links BoardData
    /// and BoardItem both ways. i sets the row name and tint; addSpawnList decides whether
    /// ClearSpawnedItems will despawn the row; setSprite decides whether the board sprite is looked
    /// up again. Returns the row.
    /// </summary>
    public BoardItem CreateItem(BoardData current, int i, float y, bool addSpawnList, bool setSprite, Transform parent, BoardItem bi)
    {
        var font = SceneMain.Instance.FontNormal;
        var font26 = SceneMain.Instance.FontNormal26;

        var groupPool = PathologicalGames.PoolManager.Pools["PoolMain"];

        Transform t = null;
        if (bi != null)
        {
            t = bi.trans;
            current.BoardItem = bi;
        } else
        {
            t = groupPool.Spawn(PrefabBoardItem);
            current.BoardItem = t.GetComponent<BoardItem>();
        }
        current.BoardItem.BoardData = current; // Needed on reuse                                               
        if (addSpawnList)
        {
            ListSpawnedItems.Add(current.BoardItem);
        }
        current.BoardItem.trans.parent = parent;
        // Example: i = 7 gives "Item-007"; PadLeft does not shorten longer numbers.
        current.BoardItem.trans.name = "Item-" + i.ToString().PadLeft(3, '0');
        current.BoardItem.trans.localPosition = new Vector3(0, y, 0);
        current.BoardItem.trans.gameObject.SetActive(true);        

        current.BoardItem.SpriteBackground.color = (i % 2 == 0) ? ITEM_UNSELECTED_1 : ITEM_UNSELECTED_2;
        current.BoardItem.SpriteBackground.gameObject.SetActive(i % 2 == 0);
        if (setSprite)
        {
            // Removes every occurrence of the listed folder names, then turns the remaining
            // slashes into dashes, so "pack1/easy/12" becomes "easy-12".
            current.BoardItem.SpriteBoard.SetSprite(SceneMain.Instance.SpriteCollectionBoards, current.BoardFile.
                Replace("standard/", string.Empty).
                Replace("premium/", string.Empty).
                Replace("pack1/", string.Empty).
                Replace("pack2/", string.Empty).
                Replace("pack3/", string.Empty).
                Replace("daily/", string.Empty).
                Replace("rate/", string.Empty).
                Replace("new/", string.Empty).
                Replace("/", "-"));
        }

        // Only a scale of exactly one is halved; upsell rows set it back to one below, so a pooled
        // row that last showed the upsell is halved again here.
        if (current.BoardItem.SpriteBoard.scale == Vector3.one)
        {
            current.BoardItem.SpriteBoard.scale = new Vector3(0.5f, 0.5f, 0.5f);
        }

        // Daily and upsell rows switch to font26, so a pooled row may still carry it and is set
        // back to the normal font here.
        if (current.BoardItem.TextBoardNumber.font != font)
        {
            current.BoardItem.TextBoardNumber.font = font;
        }
        // Daily boards always show a background in ITEM_DAILY and two localized lines, or empty
        // text once completed.
        if (current.IsDailyExclusive)
        {
            current.BoardItem.SpriteBackground.color = ITEM_DAILY;
            current.BoardItem.SpriteBackground.gameObject.SetActive(true);
            if (current.Completed)
            {
                current.BoardItem.TextBoardNumber.text = string.Empty;
            } else
            {
                current.BoardItem.TextBoardNumber.text = Globals.textManager.GetText("daily exclusive") + "\n" + Globals.textManager.GetText("only available today");
            }
            current.BoardItem.TextBoardNumber.font = font26;
        } else
        {
            current.BoardItem.TextBoardNumber.text = current.BoardNumber.ToString();
        }
        // Upsell rows override the tint, scale, font and text set above. x adds 200 for each of
        // KulKar, KulKar2 and KulKar3 that is false, so all three false gives 600, which replaces
        // "<NUM>".
        if (current.BoardFile == BoardGroupList.BOARD_UPSELL)
        {
            current.BoardItem.SpriteBackground.color = ITEM_PROMO;
            current.BoardItem.SpriteBackground.gameObject.SetActive(true);
            current.BoardItem.SpriteBoard.scale = new Vector3(1f, 1f, 1f);
            current.BoardItem.TextBoardNumber.font = font26;
            var s = Globals.textManager.GetText("BOARD UPSELL");
            int x = 0;
            // When KjoptAllePakker returns true, only the text before the first "\r\n" is used.
            if (SceneMain.Instance.TheUpgradeBehaviour.KjoptAllePakker())
            {
                var a = s.Split(new string[] { "\r\n" }, System.StringSplitOptions.None);
                if (a.Length >= 1)
                {
                    s = a[0];
                }
            }
            if (!Globals.options.KulKar) x += 200;
            if (!Globals.options.KulKar2) x += 200;
            if (!Globals.options.KulKar3) x += 200;
            
            current.BoardItem.TextBoardNumber.text = s.Replace("<NUM>", x.ToString());
        }
        // Appended after any text set above, including daily or upsell text.
        if (current.IsNew && !current.Completed)
        {
            current.BoardItem.TextBoardNumber.text = current.BoardItem.TextBoardNumber.text + " ^cFF0F" + Globals.textManager.GetText("NEW BOARD");
        }
        // maxChars is set to the exact text length before Commit so the whole string is kept.
        current.BoardItem.TextBoardNumber.maxChars = current.BoardItem.TextBoardNumber.text.Length;
        current.BoardItem.TextBoardNumber.Commit();
        if (current.Completed)
        {
            // Example: CompletedTime 125 formats as "02:05"; 6000 gives "100:00".
            current.BoardItem.TextBestTime.text = string.Format("{0:00}:{1:00}", current.CompletedTime / 60, current.CompletedTime % 60);           
            current.BoardItem.TextBestTime.maxChars = current.BoardItem.TextBestTime.text.Length;
            current.BoardItem.TextBestTime.Commit();
            current.BoardItem.SpriteClock.gameObject.SetActive(true);

            // Example: first and third stars earned give "stars-101"; "stars-000" hides the star
            // sprite.
            var sprite = string.Format("stars-{0}{1}{2}", current.CompletedStars[0] ? 1 : 0, current.CompletedStars[1] ? 1 : 0, current.CompletedStars[2] ? 1 : 0);
            if (sprite != "stars-000")
            {
                current.BoardItem.SpriteStar.SetSprite(sprite);
                current.BoardItem.SpriteStar.gameObject.SetActive(true);
            } else
            {
                current.BoardItem.SpriteStar.gameObject.SetActive(false);
            }
        } else
        {
            current.BoardItem.TextBestTime.text = string.Empty;
            current.BoardItem.TextBestTime.maxChars = current.BoardItem.TextBestTime.text.Length;
            current.BoardItem.TextBestTime.Commit();
            current.BoardItem.SpriteClock.gameObject.SetActive(false);
            current.BoardItem.SpriteStar.gameObject.SetActive(false);
        }

        return current.BoardItem;
    }

    /// <summary>
    /// Acts only when the current board has a row and is in the current list. It highlights the
    /// row, stores its index and scrolls so the row sits three rows below the top: index 10 gives 7
    /// * 50 = 350, and indices 0 to 3 give 0.
    /// </summary>
    public void MarkSelectedBoard() {
        if (CurrentBoardData != null && CurrentBoardData.BoardItem != null)
        {
            if (ListCurrentBoardData.Contains(CurrentBoardData))
            {
                CurrentBoardData.BoardItem.SpriteBackground.color = ITEM_SELECTED;
                CurrentBoardData.BoardItem.SpriteBackground.gameObject.SetActive(true);
                LastScrollbarIndex = ListCurrentBoardData.IndexOf(CurrentBoardData);
                ScrollableArea.contentContainer.transform.SetY(ITEM_HEIGHT * (LastScrollbarIndex <= 3 ? 0 : LastScrollbarIndex - 3));
                ScrollableArea.UpdateScrollbarPosition();
            }                        
        }
    }

    /// <summary>
    /// An unknown file (-1) leaves CurrentBoardData unchanged.
    /// </summary>
    public void SetCurrentBoard(string file)
    {
        var i = SceneMain.Instance.TheBoardGroupList.FindBoardData(file);
        if (i != -1)
        {
            CurrentBoardData = SceneMain.Instance.TheBoardGroupList.ListAllBoardDataItems[i];
        }
    }

    public void SelectNextBoard()
    {
        // -2 means no current board, so nothing is selected; the tutorial board gives -1, so the
        // next board is index 0.
        int i = -2;
        if (CurrentBoardData == SceneMain.Instance.TheBoardGroupList.TutorialBoardData)
        {
            i = -1;
        } else
        if (CurrentBoardData != null)
        {
            // If the file is not found this is -1, which also advances to index 0.
            i = SceneMain.Instance.TheBoardGroupList.FindBoardData(CurrentBoardData.BoardFile);
        }

        // With star sorting, i is set to one before the full-list index of the board with the
        // fewest stars, so the increment below selects that board whatever the current board is.
        if (Globals.options.SortOnStars)
        {
            System.Collections.Generic.List<BoardData> origList = new System.Collections.Generic.List<BoardData>(SceneMain.Instance.TheBoardGroupList.ListAllBoardDataItems);
            origList.Sort(new System.Comparison<BoardData>((BoardData a, BoardData b) =>
            {
                if (a.GetNumCompletedStars().CompareTo(b.GetNumCompletedStars()) != 0)
                {
                    return a.GetNumCompletedStars().CompareTo(b.GetNumCompletedStars());
                }
                return a.BoardNumber.CompareTo(b.BoardNumber);
            }));

            i = SceneMain.Instance.TheBoardGroupList.ListAllBoardDataItems.IndexOf(origList[0]);
            i--;
        }

        if (i != -2)
        {
            // Indices in the full board list wrap to 0 after the last board.
            i++;
            if (i >= SceneMain.Instance.TheBoardGroupList.ListAllBoardDataItems.Count)
            {
                i = 0;
            }
            SelectedBoard(SceneMain.Instance.TheBoardGroupList.ListAllBoardDataItems[i], true);
            // This is the index in the full board list, not in the filtered list.
            LastScrollbarIndex = i;
        }
    }

    /// <summary>
    /// A new group always starts scrolled to the top.
    /// </summary>
    public void SelectedGroup(BoardGroupItem bgi)
    {
        LastScrollbarIndex = 0;
        boardGroupItem = bgi;
        Activate(-1);
    }

    /// <summary>
    /// With no tileset loaded, it resets the tileset option to the default, starts loading it and
    /// returns without loading the board. Otherwise the upsell entry opens the upgrade screen, a
    /// game in progress with a started timer asks before switching, and anything else loads at
    /// once.
    /// </summary>
    public void SelectedBoard(BoardData boardData, bool forceOpen)
    {
        if (SceneMain.Instance.TheTileset == null)
        {
            SceneMain.Instance.TheOptionsBehaviour.CurrentTilesetItem = null;
            Globals.options.Tileset = Globals.OPTION_DEFAULT_TILESET;
            SceneMain.Instance.LoadTileset(Globals.options.Tileset);
            return;
        }

        if (boardData.BoardFile == BoardGroupList.BOARD_UPSELL)
        {
            SceneMain.Instance.TheGameMenuBehaviour.ButtonUpgrade();
        }
        else
        if (SceneMain.Instance.TheBoard.BoardState == Board.BOARD_STATE.PLAYING && SceneMain.Instance.TheBoard.StartedTime) {
            MessageBoxBoardData = boardData;
            SceneMain.Instance.TheMessageBoxBehaviour.Show(MessageBoxBehaviour.MSGBOX_TYPE.YES_NO,
                Globals.textManager.GetText("message load board"),
                Globals.textManager.GetText("Yes"),
                Globals.textManager.GetText("No"), string.Empty, MessageBoxLoadBoardReply);
        }
        else
        {
            LoadBoard(boardData);
        }
    }

    public void MessageBoxLoadBoardReply(MessageBoxBehaviour.MSGBOX_RESULT result)
    {
        // Only CONFIRM loads the board; any other result leaves MessageBoxBoardData as it is.
        if (result == MessageBoxBehaviour.MSGBOX_RESULT.CONFIRM)
        {
            if (MessageBoxBoardData != null)
            {
                LoadBoard(MessageBoxBoardData);
            }
            MessageBoxBoardData = null;
        }
    }

    void LoadBoard(BoardData boardData)
    {
        // IndexOf returns -1 when the board is not in the current list; MarkSelectedBoard then
        // keeps -1, and the next ShowList treats it as the top.
        LastScrollbarIndex = ListCurrentBoardData.IndexOf(boardData);
        this.CurrentBoardData = boardData;
        MarkSelectedBoard();
        SceneMain.Instance.TheBoard.Show();
        SceneMain.Instance.TheBoard.CreateBoard(boardData.BoardFile, false);        
        // The panel is hidden and the menu closed only when this panel is showing.
        if (PanelState == PANEL_STATE.SHOWING) {
            Hide(0.0f, true);
            SceneMain.Instance.TheGameMenuBehaviour.DeactivateActiveButton();
            SceneMain.Instance.TheGameMenuBehaviour.ButtonClose();
        }
        // A showing bar panel is activated again.
        if (SceneMain.Instance.CurrentBarPanel != null && SceneMain.Instance.CurrentBarPanel.PanelState == PANEL_STATE.SHOWING) {
            SceneMain.Instance.CurrentBarPanel.Activate(-1f);
        }
        SceneMain.Instance.TransformPanelRightStartup.gameObject.SetActive(false);
        Globals.goalManager.SetPlayedBoard();


        // The interstitial is requested only when the ad system instance exists.
        if (NorvitiaAdSystem.Instance != null)
            NorvitiaAdSystem.Instance.ShowInterstitial();
    }

    /// <summary>
    /// Changing the filter always starts the list at the top.
    /// </summary>
    public void ButtonListAll() {
        LastScrollbarIndex = 0;
        ShowList(Board.LIST_TYPE.ALL);
    }

    public void ButtonListFinished() {
        LastScrollbarIndex = 0;
        ShowList(Board.LIST_TYPE.FINISHED);
    }

    public void ButtonListUnfinished() {
        LastScrollbarIndex = 0;
        ShowList(Board.LIST_TYPE.UNFINISHED);
    }



}
