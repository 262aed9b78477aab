/*
 * Central scene object, published as SceneMain.Instance in Awake, through which panels, tiles and
 * the download manager reach one another. Start builds the savegame and loads items, then the
 * save. It sets the language and the localized texts and applies the time and matches-left
 * visibility options. It then starts loading the saved background and, on a first launch, the
 * tutorial board. The save is written when the app pauses or quits. The other methods are entry
 * points for buttons and other objects: menu toggles, tileset loading, sound playback,
 * re-anchoring after a resize and analytics logging.
 */
using System.Collections.Generic;
using UnityEngine;

public class SceneMain : MonoBehaviour
{
	public static SceneMain Instance;

	public static Vector3 POSITION_BOTTOM_SMALL_PANEL_HIDE = new Vector3(0f, -500f, 0f);

	public Camera CameraGame;
	public tk2dCamera tk2dCameraGame;

	public Board TheBoard;
	public BoardGroupList TheBoardGroupList;
	public BoardList TheBoardList;
	public GameMenuBehaviour TheGameMenuBehaviour;
	public PuzzleMenuBehaviour ThePuzzleMenuBehaviour;
	public OptionsBehaviour TheOptionsBehaviour;
	public UpgradeBehaviour TheUpgradeBehaviour;
	public GoalList TheGoalList;
	public CreditsBehaviour TheCreditsBehaviour;
	public HelpBehaviour TheHelpBehaviour;
	public ShareListBehaviour TheShareListBehaviour;
	public MessageBoxBehaviour TheMessageBoxBehaviour;
	public PopupMessageBehaviour ThePopupMessageBehaviour;
	public StarsBehaviour TheStarsBehaviour;
	public StartupBehaviour TheStartupBehaviour;
	public FinishedBehaviour TheFinishedBehaviour;
	public Tutorial TheTutorial;
	public SoundCore TheSoundCore;
	public MusicPlayer TheMusicPlayer;
	public ItemDownloadManager TheItemDownloadManager;

	public Transform TransformPanelLeftGameMenu;
	public Transform TransformPanelLeftPuzzleMenu;
	public Transform TransformPanelRightBoardsGroups;
	public Transform TransformPanelRightBoards;
	public Transform TransformPanelRightGoals;
	public Transform TransformPanelRightOptions;
	public Transform TransformPanelRightUpgrade;
	public Transform TransformPanelRightCredits;
	public Transform TransformPanelRightHelp;
	public Transform TransformPanelRightShareList;
	public Transform TransformPanelRightStartup;
	public Transform TransformPanelFinished;
	public Transform TransformPanelPopupMessage;
	public Transform TransformPanelPopupProgress;

	public GameObject GoButtonMenu;
	public GameObject GoButtonPuzzleMenu;
	public GameObject GoUndoList;

	public tk2dTextMesh TextTime;
	public tk2dTextMesh TextMatchesLeft;

	public tk2dSpriteCollectionData SpriteCollectionMain;
	public tk2dSpriteCollectionData SpriteCollectionBoards;
	public tk2dSpriteCollectionData ScDataTileset;
	public tk2dSpriteCollectionData ScDataBackground;
	public tk2dFontData FontNormal;
	public tk2dFontData FontNormal26;

	public AudioSource AudioSourceSound;

	/// <summary>
	/// The bar and main panels now showing; NorvitiaPanel.Show fills these and hides the panel it
	/// replaces.
	/// </summary>
	public NorvitiaPanel CurrentBarPanel;
	public NorvitiaPanel CurrentMainPanel;

	public TilesetItem TheTileset;
	/// <summary>
	/// Read by ItemDownloadManager: when true, a failed tileset download does not fall back to the
	/// default tileset.
	/// </summary>
	public bool startupLoadTileset;

	void Awake()
	{
		// Set in Awake, because Unity runs every scene object's Awake before any Start, so Start
		// methods can rely on Instance.
		Instance = this;
	}

	void Start()
	{
		Globals.savegame = new Savegame();

		// The tutorial has to be known before the tileset loads, as that starts the board
		Globals.savegame.LoadItems(false);
		TheTutorial.TutorialTouchMessage = Globals.savegame.save.GetBool("s.o.FirstLaunch", true);

		Globals.savegame.Load(false);

		Globals.SetGameLanguage();
		// Must follow SetGameLanguage, because TextManager.Refresh picks its text file from the
		// current language.
		Globals.textManager.Refresh();
		Globals.ReplacePcBuildText();
		Globals.UpdateAllLocalizedText();

		TextTime.gameObject.SetActive(Globals.options.ShowTime);
		TextMatchesLeft.gameObject.SetActive(Globals.options.ShowMatchesLeft);

		BackgroundItem background = TheOptionsBehaviour.FindBackgroundItem(Globals.options.Background);
		// A saved background name with no matching item is skipped without a message.
		if (background != null)
		{
			TheOptionsBehaviour.StartLoadingBackground(background);
		}

		if (TheTutorial.TutorialTouchMessage)
		{
			StartTutorial();
		}
	}

	private void StartTutorial()
	{
		// The flag is cleared as soon as the tutorial board starts, not when it ends.
		Globals.options.FirstLaunch = false;
		TheBoardList.SelectedBoard(TheBoardGroupList.TutorialBoardData, true);
		TheTutorial.StartTutorialMatchMessage();
	}

	void OnApplicationPause(bool paused)
	{
		// Only pausing saves, not resuming; PlayerPrefs.Save also writes the prefs to disk.
		if (paused && Globals.savegame != null)
		{
			Globals.savegame.Save();
			PlayerPrefs.Save();
		}
	}

	void OnApplicationQuit()
	{
		// The savegame is null if Start has not run yet.
		if (Globals.savegame != null)
		{
			Globals.savegame.Save();
		}
	}

	// The menu buttons
	public void ButtonMenu()
	{
		TheGameMenuBehaviour.Activate();
	}

	public void ButtonPuzzleMenu()
	{
		ThePuzzleMenuBehaviour.Activate();
	}

	public void ShowUndoList()
	{
		GoUndoList.SetActive(true);
	}

	public void HideUndoList()
	{
		GoUndoList.SetActive(false);
	}

	public void LoadTileset(string tileset)
	{
		TilesetItem item = TheOptionsBehaviour.FindTilesetItem(tileset);
		// An unknown name throws instead of falling back to another tileset.
		if (item == null)
		{
			throw new System.ArgumentException("No tileset named " + tileset);
		}
		TheOptionsBehaviour.StartLoadingTileset(item);
	}

	/// <summary>
	/// This overload loads nothing: it takes an already loaded item, stores it and has the board
	/// refresh its tiles.
	/// </summary>
	public void LoadTileset(TilesetItem tileset)
	{
		TheTileset = tileset;
		TheBoard.UpdateTilesetStates();
	}

	public void PlaySoundClip(AudioClip clip, bool loop = false)
	{
		// All sounds share one source, so a new clip cuts off the one playing, and the volume is
		// read afresh on each play.
		AudioSourceSound.clip = clip;
		AudioSourceSound.loop = loop;
		AudioSourceSound.volume = Globals.options.SoundVolume;
		AudioSourceSound.Play();
	}

	public void ResizedWindow()
	{
		// Each registered GuiAnchor recomputes its place and size from the camera's current screen
		// extents.
		foreach (GuiAnchor anchor in Globals.ListGuiAnchor)
		{
			anchor.Setup();
		}
	}

	// Analytics is a service that this build has not: the events are logged.
	public void AnalyticsLogEvent(string eventName, string value)
	{
		Globals.Log("Analytics: " + eventName + " = " + value);
	}

	public void AnalyticsLogEventWithParameters(string eventName, Dictionary<string, object> parameters)
	{
		// Each parameter becomes its own log line; e.g. {level: 3, stars: 2} gives "Analytics:
		// name = level = 3" and "Analytics: name = stars = 2", and an empty dictionary logs
		// nothing.
		foreach (KeyValuePair<string, object> parameter in parameters)
		{
			AnalyticsLogEvent(eventName, parameter.Key + " = " + parameter.Value);
		}
	}
}
