/*
 * Registers a builder for each of the game's two scenes, and each builder creates GameObjects and
 * components and wires their public fields by hand. The helpers make named children. Fill uses
 * reflection to create a child for every leaf-typed public field still left null. Because Fill
 * skips fields that are already set, each builder assigns its fields explicitly first and calls
 * Fill afterwards, ending with Fill(main) to complete SceneMain. Panels are created inactive at
 * the root, and templates for spawned or listed objects are parked under an inactive "Prefabs"
 * object.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PathologicalGames;
using UnityEngine;

// Builds the objects of the game's two scenes, SceneLoad and SceneMain, as Unity would load them from the scene files.
public static class Scenes
{
	public static void Register()
	{
		// Each scene name constant is paired with the method that builds its objects.
		UnityEngine.SceneManagement.SceneManager.RegisterSceneBuilder(Globals.SCENE_LOAD, BuildSceneLoad);
		UnityEngine.SceneManagement.SceneManager.RegisterSceneBuilder(Globals.SCENE_MAIN, BuildSceneMain);
	}

	// ---- helpers ----

	static GameObject Child(Transform parent, string name, bool active = true)
	{
		// A null parent leaves the object at the root of the scene.
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		// Deactivating here also keeps every child added later inactive in the hierarchy until
		// this object is activated.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(Transform parent, string name, bool active = true) where T : Component
	{
		// The component always sits on a fresh child named after the field or role, so every
		// lookup by child name (e.g. "Label") finds exactly one object.
		return Child(parent, name, active).AddComponent<T>();
	}

	static tk2dTextMesh Label(Transform parent, string name, string textKey)
	{
		tk2dTextMesh label = Add<tk2dTextMesh>(parent, name);
		// The label text is not set here; only the key is stored on a TextBehavior beside the
		// mesh, e.g. "credits text" for the credits panel.
		label.gameObject.AddComponent<TextBehavior>().TextKey = textKey;
		return label;
	}

	static tk2dBaseSprite Sprite(Transform parent, string name, string spriteName, bool active = true)
	{
		// A concrete tk2dSprite is created but returned as tk2dBaseSprite, which is the type the
		// game's fields use.
		tk2dBaseSprite sprite = Add<tk2dSprite>(parent, name, active);
		sprite.spriteName = spriteName;
		return sprite;
	}

	// A button: a sprite with its label; the player clicks it through its panel.
	static tk2dBaseSprite Button(Transform parent, string name, string textKey)
	{
		tk2dBaseSprite sprite = Sprite(parent, name, "button");
		Label(sprite.transform, "Label", textKey);
		return sprite;
	}

	// An item that sends its panel a message when tapped.
	static tk2dUIItem Item(Transform parent, string name, GameObject target, string method)
	{
		tk2dUIItem item = Add<tk2dUIItem>(parent, name);
		item.sendMessageTarget = target;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	static tk2dSpriteCollectionData Collection(Transform parent, string name)
	{
		tk2dSpriteCollectionData data = Add<tk2dSpriteCollectionData>(parent, name);
		// Each collection gets one material named after the collection itself.
		data.materialInsts = new Material[] { new Material { name = name } };
		return data;
	}

	static bool IsLeaf(Type t)
	{
		// Base sprite and Collider types match by assignability, so subclass fields such as
		// tk2dSlicedSprite also count; every other type must match exactly.
		return t == typeof(GameObject) || t == typeof(Transform) || t == typeof(AudioClip) || t == typeof(tk2dTextMesh)
			|| typeof(tk2dBaseSprite).IsAssignableFrom(t) || typeof(Collider).IsAssignableFrom(t) || t == typeof(AudioSource)
			|| t == typeof(tk2dUIItem) || t == typeof(tk2dUIToggleControl) || t == typeof(tk2dUIScrollbar) || t == typeof(tk2dUIScrollableArea);
	}

	// Fills the component's empty leaf references (labels, sprites, colliders, toggles, scroll areas, GameObjects,
	// Transforms, audio) with new children named after the fields, but those the game sets at run time.
	static void Fill(Component c, params string[] setAtRunTime)
	{
		// Only public instance fields are considered, so private or static references are never
		// created here.
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// The cast to UnityEngine.Object lets any field already assigned by a builder be
			// skipped, whatever its leaf type. A field named in setAtRunTime is left null even
			// when empty.
			if (!IsLeaf(f.FieldType) || Array.IndexOf(setAtRunTime, f.Name) >= 0 || (UnityEngine.Object)f.GetValue(c) != null) continue;
			object value;
			// AudioClip is not a component, so it gets a bare named clip rather than a child.
			// Base-typed fields get a concrete type: tk2dBaseSprite becomes tk2dSprite and
			// Collider becomes BoxCollider. Any other leaf type, including sprite subclasses, is
			// added as its own field type.
			if (f.FieldType == typeof(AudioClip)) value = new AudioClip { name = f.Name };
			else if (f.FieldType == typeof(GameObject)) value = Child(c.transform, f.Name);
			else if (f.FieldType == typeof(Transform)) value = Child(c.transform, f.Name).transform;
			else if (f.FieldType == typeof(tk2dBaseSprite)) value = Add<tk2dSprite>(c.transform, f.Name);
			else if (f.FieldType == typeof(Collider)) value = Add<BoxCollider>(c.transform, f.Name);
			else value = Child(c.transform, f.Name).AddComponent(f.FieldType);
			// Every scrollable area made here gets a "List" child as its content container. The
			// list builders then read it back as TransformListParent.
			tk2dUIScrollableArea area = value as tk2dUIScrollableArea;
			if (area != null) area.contentContainer = Child(area.transform, "List");
			f.SetValue(c, value);
		}
	}

	static T Panel<T>(string name) where T : Component
	{
		// Panels start at the root and inactive, so they stay hidden until the game activates
		// their transforms.
		return Add<T>(null, name, false);
	}

	// ---- SceneLoad ----

	static void BuildSceneLoad()
	{
		// The Camera and the tk2dCamera share one object, and both references come from it.
		GameObject camera = Child(null, "Camera");
		// Being inactive, the prefabs parent keeps the loading sprite template hidden.
		GameObject prefabs = Child(null, "Prefabs", false);
		SceneLoad load = Add<SceneLoad>(null, "SceneLoad");
		load.CameraGame = camera.AddComponent<Camera>();
		load.tk2dCameraGame = camera.AddComponent<tk2dCamera>();
		load.TransformAnchor = Child(null, "Anchor").transform;
		load.PrefabSpriteLoad = Sprite(prefabs.transform, "SpriteLoad", "loading").gameObject;
	}

	// ---- SceneMain ----

	static void BuildSceneMain()
	{
		// Created first: its script runs first, as the game's script execution order has it.
		SceneMain main = Add<SceneMain>(null, "SceneMain");
		// The Camera and the tk2dCamera share one object here too, as in SceneLoad.
		GameObject camera = Child(null, "Camera");
		main.CameraGame = camera.AddComponent<Camera>();
		main.tk2dCameraGame = camera.AddComponent<tk2dCamera>();
		// The download manager, the sound core and the music player live on the SceneMain object
		// itself. Fill then gives the sound and music components a named AudioClip for each empty
		// clip field.
		main.TheItemDownloadManager = main.gameObject.AddComponent<ItemDownloadManager>();
		main.TheSoundCore = main.gameObject.AddComponent<SoundCore>();
		Fill(main.TheSoundCore);
		main.TheMusicPlayer = main.gameObject.AddComponent<MusicPlayer>();
		Fill(main.TheMusicPlayer);
		main.AudioSourceSound = Add<AudioSource>(main.transform, "AudioSourceSound");
		// The UI audio manager plays through the same AudioSource that SceneMain uses for sounds.
		main.gameObject.AddComponent<tk2dUIAudioManager>().audioSrc = main.AudioSourceSound;

		// The sprite collections and fonts are all grouped under one root "Collections" object.
		Transform collections = Child(null, "Collections").transform;
		main.SpriteCollectionMain = Collection(collections, "SpriteCollectionMain");
		main.SpriteCollectionBoards = Collection(collections, "SpriteCollectionBoards");
		main.ScDataTileset = Collection(collections, "ScDataTileset");
		main.ScDataBackground = Collection(collections, "ScDataBackground");
		main.FontNormal = Add<tk2dFontData>(collections, "FontNormal");
		main.FontNormal26 = Add<tk2dFontData>(collections, "FontNormal26");

		// The pool name must be "PoolMain", because Board looks up PoolManager.Pools["PoolMain"]
		// for both tiles and undo list items.
		Add<SpawnPool>(null, "PoolMain").poolName = "PoolMain";
		Transform prefabs = Child(null, "Prefabs", false).transform;

		BuildBoard(main, prefabs);

		// Both menu buttons send a message named after the button to the SceneMain object when
		// tapped.
		main.GoButtonMenu = Item(null, "ButtonMenu", main.gameObject, "ButtonMenu").gameObject;
		main.GoButtonMenu.AddComponent<tk2dSprite>().spriteName = "button-menu";
		main.GoButtonPuzzleMenu = Item(null, "ButtonPuzzleMenu", main.gameObject, "ButtonPuzzleMenu").gameObject;
		main.GoButtonPuzzleMenu.AddComponent<tk2dSprite>().spriteName = "button-puzzle-menu";

		main.TheStarsBehaviour = Add<StarsBehaviour>(null, "Stars");
		Fill(main.TheStarsBehaviour);
		BuildTutorial(main);

		main.TheGameMenuBehaviour = Panel<GameMenuBehaviour>("GameMenu");
		main.TransformPanelLeftGameMenu = main.TheGameMenuBehaviour.transform;
		Transform menu = main.TransformPanelLeftGameMenu;
		// Close and Exit are created as buttons but are not stored in any field.
		main.TheGameMenuBehaviour.SpriteButtonBoards = Button(menu, "ButtonBoards", "Boards");
		main.TheGameMenuBehaviour.SpriteButtonOptions = Button(menu, "ButtonOptions", "Options");
		main.TheGameMenuBehaviour.SpriteButtonGoals = Button(menu, "ButtonGoals", "Goals");
		main.TheGameMenuBehaviour.SpriteButtonUpgrade = Button(menu, "ButtonUpgrade", "Upgrade");
		Button(menu, "ButtonClose", "Close");
		Button(menu, "ButtonExit", "Exit");

		main.ThePuzzleMenuBehaviour = Panel<PuzzleMenuBehaviour>("PuzzleMenu");
		main.TransformPanelLeftPuzzleMenu = main.ThePuzzleMenuBehaviour.transform;
		Button(main.TransformPanelLeftPuzzleMenu, "ButtonShuffle", "Shuffle");
		Button(main.TransformPanelLeftPuzzleMenu, "ButtonClose", "Close");

		BuildBoardLists(main, prefabs);
		BuildGoals(main, prefabs);
		BuildOptions(main);
		BuildUpgrade(main);

		main.TheCreditsBehaviour = Panel<CreditsBehaviour>("Credits");
		main.TransformPanelRightCredits = main.TheCreditsBehaviour.transform;
		Label(main.TransformPanelRightCredits, "Text", "credits text");
		main.TheHelpBehaviour = Panel<HelpBehaviour>("Help");
		main.TransformPanelRightHelp = main.TheHelpBehaviour.transform;
		Label(main.TransformPanelRightHelp, "Text", "help text");
		main.TheShareListBehaviour = Panel<ShareListBehaviour>("MoreGames");
		main.TransformPanelRightShareList = main.TheShareListBehaviour.transform;
		Label(main.TransformPanelRightShareList, "Text", "more games text");

		main.TheStartupBehaviour = Panel<StartupBehaviour>("Startup");
		main.TransformPanelRightStartup = main.TheStartupBehaviour.transform;
		Fill(main.TheStartupBehaviour);
		Label(main.TransformPanelRightStartup, "Message", "startup message");

		main.TheFinishedBehaviour = Panel<FinishedBehaviour>("Finished");
		main.TransformPanelFinished = main.TheFinishedBehaviour.transform;
		// The whole Finished panel is one tap item, so tapping anywhere on it calls
		// Board.ButtonNextBoard. That hides the panel and selects the next board.
		main.TransformPanelFinished.gameObject.AddComponent<tk2dUIItem>().sendMessageTarget = main.TheBoard.gameObject;
		main.TransformPanelFinished.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = "ButtonNextBoard";
		Label(main.TransformPanelFinished, "Header", "finished header");
		// Fill creates the three completed-star sprites, and the loop below can only name them
		// after that call.
		Fill(main.TheFinishedBehaviour);
		foreach (tk2dBaseSprite star in new tk2dBaseSprite[] { main.TheFinishedBehaviour.StarCompleted1, main.TheFinishedBehaviour.StarCompleted2, main.TheFinishedBehaviour.StarCompleted3 })
		{
			star.spriteName = "star";
		}

		main.ThePopupMessageBehaviour = Panel<PopupMessageBehaviour>("PopupMessage");
		main.TransformPanelPopupMessage = main.ThePopupMessageBehaviour.transform;
		Fill(main.ThePopupMessageBehaviour);
		PopupProgressBehaviour progress = Panel<PopupProgressBehaviour>("PopupProgress");
		main.TransformPanelPopupProgress = progress.transform;
		Fill(progress);

		main.TheMessageBoxBehaviour = Panel<MessageBoxBehaviour>("MessageBox");
		Transform box = main.TheMessageBoxBehaviour.transform;
		// The confirm button keeps only its label in a field, while the cancel button keeps both
		// its GameObject and its label.
		main.TheMessageBoxBehaviour.LabelButtonConfirm = Add<tk2dTextMesh>(Sprite(box, "ButtonConfirm", "button").transform, "Label");
		main.TheMessageBoxBehaviour.GoButtonCancel = Sprite(box, "ButtonCancel", "button").gameObject;
		main.TheMessageBoxBehaviour.LabelButtonCancel = Add<tk2dTextMesh>(main.TheMessageBoxBehaviour.GoButtonCancel.transform, "Label");
		Fill(main.TheMessageBoxBehaviour);
		// This must stay last. It fills only the SceneMain fields still null after every builder
		// above, such as TextMatchesLeft and TextTime, which Board writes to.
		Fill(main);
	}

	static void BuildBoard(SceneMain main, Transform prefabs)
	{
		main.TheBoard = Add<Board>(null, "Board");
		Board board = main.TheBoard;
		// Spawned tiles are parented under "Tiles", and Board.Show activates that object.
		board.TransformTiles = Child(board.transform, "Tiles").transform;
		// The undo list starts inactive, and the same object is shared by SceneMain and Board.
		main.GoUndoList = Child(board.transform, "UndoList", false);
		board.TransformUndoList = main.GoUndoList.transform;

		// The tile template carries both the sprite that UpdateTilesetStates recolours and the UI
		// item the tile is tapped through.
		Tile tile = Add<Tile>(prefabs, "Tile");
		tile.SpriteTile = tile.gameObject.AddComponent<tk2dSprite>();
		tile.uiItem = tile.gameObject.AddComponent<tk2dUIItem>();
		board.PrefabTile = tile.transform;

		// Each spawned undo entry sends ButtonUndo to the board when tapped. Its sprite is found
		// with GetComponent<tk2dBaseSprite> in AddToUndoList.
		tk2dUIItem undoItem = Item(prefabs, "UndoListItem", board.gameObject, "ButtonUndo");
		undoItem.gameObject.AddComponent<tk2dSprite>();
		board.PrefabUndoListItem = undoItem.transform;
	}

	static void BuildTutorial(SceneMain main)
	{
		main.TheTutorial = Add<Tutorial>(null, "Tutorial");
		Tutorial tutorial = main.TheTutorial;
		// The normal, undo and hint messages are three separate inactive groups. Each holds a
		// label and its shadow, and the first two also hold a sliced background.
		tutorial.GoTutorialMessage = Child(tutorial.transform, "Message", false);
		tutorial.LabelTutorialMessage = Add<tk2dTextMesh>(tutorial.GoTutorialMessage.transform, "Label");
		tutorial.LabelTutorialMessageShadow = Add<tk2dTextMesh>(tutorial.GoTutorialMessage.transform, "Shadow");
		tutorial.SpriteTutorialBackground = Add<tk2dSlicedSprite>(tutorial.GoTutorialMessage.transform, "Background");
		tutorial.GoTutorialUndoMessage = Child(tutorial.transform, "UndoMessage", false);
		tutorial.LabelTutorialUndoMessage = Add<tk2dTextMesh>(tutorial.GoTutorialUndoMessage.transform, "Label");
		tutorial.LabelTutorialUndoMessageShadow = Add<tk2dTextMesh>(tutorial.GoTutorialUndoMessage.transform, "Shadow");
		tutorial.SpriteTutorialUndoBackground = Add<tk2dSlicedSprite>(tutorial.GoTutorialUndoMessage.transform, "Background");
		tutorial.GoTutorialHintMessage = Child(tutorial.transform, "HintMessage", false);
		tutorial.LabelTutorialHintMessage = Add<tk2dTextMesh>(tutorial.GoTutorialHintMessage.transform, "Label");
		tutorial.LabelTutorialHintMessageShadow = Add<tk2dTextMesh>(tutorial.GoTutorialHintMessage.transform, "Shadow");
	}

	static void BuildBoardLists(SceneMain main, Transform prefabs)
	{
		// Fill has to create the BoardItem sprites before their names can be set on the next
		// lines.
		BoardItem boardItem = Add<BoardItem>(prefabs, "BoardItem");
		boardItem.uiItem = boardItem.gameObject.AddComponent<tk2dUIItem>();
		Fill(boardItem);
		boardItem.SpriteBackground.spriteName = "item-background";
		boardItem.SpriteStar.spriteName = "stars-000";
		boardItem.SpriteClock.spriteName = "clock";

		BoardGroupItem groupItem = Add<BoardGroupItem>(prefabs, "BoardGroupItem");
		groupItem.uiItem = groupItem.gameObject.AddComponent<tk2dUIItem>();
		Fill(groupItem);

		main.TheBoardGroupList = Panel<BoardGroupList>("BoardGroups");
		main.TransformPanelRightBoardsGroups = main.TheBoardGroupList.transform;
		// The group list and the board list share the same BoardItem template.
		main.TheBoardGroupList.PrefabBoardItem = boardItem.transform;
		main.TheBoardGroupList.PrefabBoardGroupItem = groupItem.transform;
		Fill(main.TheBoardGroupList);
		// TransformListParent can only be read after Fill, because Fill creates the ScrollableArea
		// and its "List" content container.
		main.TheBoardGroupList.TransformListParent = main.TheBoardGroupList.ScrollableArea.contentContainer.transform;

		main.TheBoardList = Panel<BoardList>("Boards");
		main.TransformPanelRightBoards = main.TheBoardList.transform;
		main.TheBoardList.PrefabBoardItem = boardItem.transform;
		Transform boards = main.TransformPanelRightBoards;
		main.TheBoardList.SpriteButtonListAll = Button(boards, "ButtonListAll", "All");
		main.TheBoardList.SpriteSelectedButtonListAll = Sprite(boards, "SelectedListAll", "selected");
		main.TheBoardList.SpriteButtonListFinished = Button(boards, "ButtonListFinished", "Finished");
		main.TheBoardList.SpriteSelectedButtonListFinished = Sprite(boards, "SelectedListFinished", "selected");
		main.TheBoardList.SpriteButtonListUnfinished = Button(boards, "ButtonListUnfinished", "Unfinished");
		main.TheBoardList.SpriteSelectedButtonListUnfinished = Sprite(boards, "SelectedListUnfinished", "selected");
		Fill(main.TheBoardList);
		main.TheBoardList.TransformListParent = main.TheBoardList.ScrollableArea.contentContainer.transform;
	}

	static void BuildGoals(SceneMain main, Transform prefabs)
	{
		// Fill must create SpriteObtained before its sprite name is set.
		GoalItem goalItem = Add<GoalItem>(prefabs, "GoalItem");
		Fill(goalItem);
		goalItem.SpriteObtained.spriteName = "obtained";

		main.TheGoalList = Panel<GoalList>("Goals");
		main.TransformPanelRightGoals = main.TheGoalList.transform;
		main.TheGoalList.PrefabGoalItem = goalItem.transform;
		Label(main.TransformPanelRightGoals, "HeaderStars", "Stars");
		Fill(main.TheGoalList);
		// As with the board lists, this reads the "List" child that Fill gave the scrollable area.
		main.TheGoalList.TransformListParent = main.TheGoalList.ScrollableArea.contentContainer.transform;
	}

	// A checkbox of the options: a tapped item toggles its toggle and tells the options panel.
	static tk2dUIToggleControl Checkbox(OptionsBehaviour options, string name, string textKey, string method, out tk2dUIItem item, out BoxCollider collider)
	{
		// The tap item, its BoxCollider and the toggle all share one object. The out parameters
		// write them straight into the options fields.
		item = Item(options.transform, name, options.gameObject, method);
		collider = item.gameObject.AddComponent<BoxCollider>();
		tk2dUIToggleControl toggle = item.gameObject.AddComponent<tk2dUIToggleControl>();
		toggle.uiItem = item;
		Label(item.transform, "Label", textKey);
		// Items join the sort list in the order their checkboxes are created.
		options.ListSortItems.Add(item.transform);
		return toggle;
	}

	static void BuildOptions(SceneMain main)
	{
		OptionsBehaviour options = Panel<OptionsBehaviour>("Options");
		main.TheOptionsBehaviour = options;
		main.TransformPanelRightOptions = options.transform;
		// The list must exist before the first Checkbox call, since Checkbox appends to it.
		options.ListSortItems = new List<Transform>();
		options.ToggleShadows = Checkbox(options, "CheckboxShadows", "Darken locked tiles", "ClickedCheckbox", out options.ItemCheckboxShadows, out options.ColliderCheckboxShadows);
		options.ToggleTime = Checkbox(options, "CheckboxTime", "Show time", "ClickedCheckbox", out options.ItemCheckboxTime, out options.ColliderCheckboxTime);
		options.ToggleSortOnStars = Checkbox(options, "CheckboxSortOnStars", "Sort on stars", "ClickedCheckbox", out options.ItemCheckboxSortOnStars, out options.ColliderCheckboxSortOnStars);
		options.ToggleQuickMatch = Checkbox(options, "CheckboxQuickMatch", "Quick match", "ClickedCheckbox", out options.ItemCheckboxQuickMatch, out options.ColliderCheckboxQuickMatch);
		options.ToggleMatchesLeft = Checkbox(options, "CheckboxMatchesLeft", "Show matches left", "ClickedCheckbox", out options.ItemCheckboxMatchesLeft, out options.ColliderCheckboxMatchesLeft);
		options.ToggleNotifications = Checkbox(options, "CheckboxNotifications", "Notifications", "ClickedCheckbox", out options.ItemCheckboxNotifications, out options.ColliderCheckboxNotifications);
		// Only the fullscreen checkbox sends "CheckedFullscreen"; all the others send
		// "ClickedCheckbox".
		options.ToggleFullscreen = Checkbox(options, "CheckboxFullscreen", "Fullscreen", "CheckedFullscreen", out options.ItemCheckboxFullscreen, out options.ColliderCheckboxFullscreen);
		options.GoCheckboxFullscreen = options.ItemCheckboxFullscreen.gameObject;
		options.ToggleGameCenter = Checkbox(options, "CheckboxGameCenter", "Game Center", "ClickedCheckbox", out options.ItemCheckboxGameCenter, out options.ColliderCheckboxGameCenter);
		options.GoCheckboxGameCenter = options.ItemCheckboxGameCenter.gameObject;

		options.ScollBarMusic = Add<tk2dUIScrollbar>(options.transform, "SliderMusic");
		Label(options.ScollBarMusic.transform, "Label", "Music volume");
		options.ScollBarSound = Add<tk2dUIScrollbar>(options.transform, "SliderSound");
		Label(options.ScollBarSound.transform, "Label", "Sound volume");
		options.LabelButtonLanguage = Add<tk2dTextMesh>(Sprite(options.transform, "ButtonLanguage", "button").transform, "Label");
		options.GoButtonCredits = Button(options.transform, "ButtonCredits", "Credits").gameObject;
		Button(options.transform, "ButtonHelp", "Help");
		options.GoMoreGames = Button(options.transform, "ButtonMoreGames", "More games").gameObject;
		Button(options.transform, "ButtonResetBoards", "Reset boards");
		options.GoDownloadHD = Button(options.transform, "ButtonDownloadHD", "Download HD").gameObject;
		options.GoPromoCode = Button(options.transform, "ButtonPromoCode", "Promo code").gameObject;
		// Of the buttons above, only Credits, More games and Download HD join the sort list, after
		// the checkboxes.
		foreach (GameObject go in new GameObject[] { options.GoButtonCredits, options.GoMoreGames, options.GoDownloadHD })
		{
			options.ListSortItems.Add(go.transform);
		}
		options.GoNonBuiltInBackgrounds = new GameObject[0];

		options.ScrollableAreaTileset = Add<tk2dUIScrollableArea>(options.transform, "Tilesets");
		// Here the scrollable area is its own content container, so the tileset items sit directly
		// under it rather than under a "List" child.
		options.ScrollableAreaTileset.contentContainer = options.ScrollableAreaTileset.gameObject;
		options.ListTilesetItems = new List<TilesetItem>();
		foreach (string name in new string[] { "classic6", "modern" })
		{
			TilesetItem item = Add<TilesetItem>(options.ScrollableAreaTileset.transform, name);
			item.Tileset = name;
			// Every tileset except Globals.OPTION_DEFAULT_TILESET is marked downloadable.
			item.IsDownloadable = name != Globals.OPTION_DEFAULT_TILESET;
			item.uiItem = item.gameObject.AddComponent<tk2dUIItem>();
			item.gameObject.AddComponent<tk2dSprite>().spriteName = "tileset-" + name;
			// The selection marker starts inactive under each item.
			item.SpriteSelected = Sprite(item.transform, "Selected", "selected", false);
			options.ListTilesetItems.Add(item);
		}

		options.ScrollableAreaBackground = Add<tk2dUIScrollableArea>(options.transform, "Backgrounds");
		options.ScrollableAreaBackground.contentContainer = options.ScrollableAreaBackground.gameObject;
		options.ListBackgroundItems = new List<BackgroundItem>();
		foreach (string name in new string[] { "ScBackground-01", "ScBackground-02", "ScBackground-03" })
		{
			BackgroundItem item = Add<BackgroundItem>(options.ScrollableAreaBackground.transform, name);
			item.Background = name;
			// Of the three backgrounds, "ScBackground-02" is downloadable, "ScBackground-03" is
			// premium, and "ScBackground-01" is neither.
			item.IsDownloadable = name == "ScBackground-02";
			item.IsPremium = name == "ScBackground-03";
			item.uiItem = item.gameObject.AddComponent<tk2dUIItem>();
			item.gameObject.AddComponent<tk2dSprite>().spriteName = "background-" + name;
			item.SpriteSelected = Sprite(item.transform, "Selected", "selected", false);
			options.ListBackgroundItems.Add(item);
		}
		// The named fields are excluded so that Fill leaves them null instead of creating children
		// for them.
		Fill(options, "CurrentBackgroundItem", "CurrentTilesetItem", "AskBackgroundItem");
	}

	static void BuildUpgrade(SceneMain main)
	{
		UpgradeBehaviour upgrade = Panel<UpgradeBehaviour>("Upgrade");
		main.TheUpgradeBehaviour = upgrade;
		main.TransformPanelRightUpgrade = upgrade.transform;
		// The packs group, the upsell group and the waiting panel start inactive. Each buy button
		// carries its own label child.
		upgrade.GoUpgrade = Child(upgrade.transform, "Packs", false);
		Transform packs = upgrade.GoUpgrade.transform;
		upgrade.LabelPack1Header = Add<tk2dTextMesh>(packs, "Pack1Header");
		upgrade.LabelPack1Description = Add<tk2dTextMesh>(packs, "Pack1Description");
		upgrade.GoPackButtonBuy1 = Sprite(packs, "ButtonBuyPack1", "button").gameObject;
		upgrade.LabelPack1Button = Add<tk2dTextMesh>(upgrade.GoPackButtonBuy1.transform, "Label");
		upgrade.LabelPack2Header = Add<tk2dTextMesh>(packs, "Pack2Header");
		upgrade.LabelPack2Description = Add<tk2dTextMesh>(packs, "Pack2Description");
		upgrade.GoPackButtonBuy2 = Sprite(packs, "ButtonBuyPack2", "button").gameObject;
		upgrade.LabelPack2Button = Add<tk2dTextMesh>(upgrade.GoPackButtonBuy2.transform, "Label");
		upgrade.LabelPack3Header = Add<tk2dTextMesh>(packs, "Pack3Header");
		upgrade.LabelPack3Description = Add<tk2dTextMesh>(packs, "Pack3Description");
		upgrade.GoPackButtonBuy3 = Sprite(packs, "ButtonBuyPack3", "button").gameObject;
		upgrade.LabelPack3Button = Add<tk2dTextMesh>(upgrade.GoPackButtonBuy3.transform, "Label");
		upgrade.GoUpsell = Child(upgrade.transform, "Upsell", false);
		upgrade.LabelUpsellHeader = Add<tk2dTextMesh>(upgrade.GoUpsell.transform, "Header");
		upgrade.LabelUpsellMessage = Add<tk2dTextMesh>(upgrade.GoUpsell.transform, "Message");
		upgrade.LabelUpsellButtonUpgrade = Add<tk2dTextMesh>(upgrade.GoUpsell.transform, "ButtonUpgrade");
		upgrade.GoRestore = Button(upgrade.transform, "ButtonRestore", "Restore").gameObject;
		upgrade.PanelWaiting = Child(upgrade.transform, "Waiting", false);
		upgrade.LabelWaiting = Add<tk2dTextMesh>(upgrade.PanelWaiting.transform, "Label");
		upgrade.SpriteWaiting = Sprite(upgrade.PanelWaiting.transform, "Sprite", "waiting");
		upgrade.TransformSpriteWaiting = upgrade.SpriteWaiting.transform;
		upgrade.AnchorControls = Add<GuiAnchor>(upgrade.transform, "AnchorControls");
		upgrade.AnchorBackground = Add<GuiAnchor>(upgrade.transform, "AnchorBackground");
		// Only the background anchor gets a sliced sprite, added on its own object.
		upgrade.AnchorBackground.slicedSprite = upgrade.AnchorBackground.gameObject.AddComponent<tk2dSlicedSprite>();
		Button(upgrade.transform, "ButtonContinue", "Continue");
		// Fill runs last, completing only the UpgradeBehaviour fields not assigned above.
		Fill(upgrade);
	}
}
