using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OptionsBehaviour : NorvitiaPanel
{
	public const float ITEM_HEIGHT = 52f;
	
	public tk2dBaseSprite SpriteFlag;
	
	public tk2dUIScrollbar ScollBarMusic;
	public tk2dUIScrollbar ScollBarSound;
	
	public tk2dUIToggleControl ToggleShadows;
	public tk2dUIToggleControl ToggleTime;
	public tk2dTextMesh LabelButtonLanguage;
	
	public GameObject GoButtonCredits;
	
	public GameObject GoMoreGames;
	public GameObject GoDownloadHD;
	public GameObject GoPromoCode;
	
	public tk2dUIItem ItemCheckboxSortOnStars;
	public BoxCollider ColliderCheckboxSortOnStars;
	
	public tk2dUIItem ItemCheckboxQuickMatch;
	public BoxCollider ColliderCheckboxQuickMatch;
	
	public tk2dUIItem ItemCheckboxMatchesLeft;
	public BoxCollider ColliderCheckboxMatchesLeft;
	
	public tk2dUIItem ItemCheckboxTime;
	public BoxCollider ColliderCheckboxTime;
	
	public tk2dUIItem ItemCheckboxShadows;
	public BoxCollider ColliderCheckboxShadows;
	
	public tk2dUIItem ItemCheckboxNotifications;
	public BoxCollider ColliderCheckboxNotifications;
	
	public tk2dUIItem ItemCheckboxFullscreen;
	public BoxCollider ColliderCheckboxFullscreen;
	public GameObject GoCheckboxFullscreen;
	
	public tk2dUIItem ItemCheckboxGameCenter;
	public BoxCollider ColliderCheckboxGameCenter;
	public GameObject GoCheckboxGameCenter;
	
	public tk2dUIToggleControl ToggleFullscreen;
	public tk2dUIToggleControl ToggleSortOnStars;
	public tk2dUIToggleControl ToggleQuickMatch;
	public tk2dUIToggleControl ToggleMatchesLeft;
	public tk2dUIToggleControl ToggleNotifications;
	public tk2dUIToggleControl ToggleGameCenter;
	
	public tk2dUIScrollableArea ScrollableAreaBackground; // handle the swipe movement
	public tk2dUIScrollableArea ScrollableAreaTileset; // handle the swipe movement
	
	public GameObject[] GoNonBuiltInBackgrounds;
	
	public tk2dUIScrollableArea ScrollableArea;
	public tk2dUIScrollbar Scrollbar;
	
	public BoxCollider ColliderSliderMusic;
	public BoxCollider ColliderSliderSound;
	
	public BackgroundItem CurrentBackgroundItem;
	public TilesetItem CurrentTilesetItem;
	public BackgroundItem AskBackgroundItem;
	
	public List<BackgroundItem> ListBackgroundItems;
	public List<TilesetItem> ListTilesetItems;
	
	public List<Transform> ListSortItems;
	
	public bool IsDownloadingTileset = false;
	public bool IsDownloadingBackground = false;
	
	bool askedChangeLanguage = false;
	
	bool hasMovedScrollbars;
	
	int numSortItems;
	
	public override Transform GetPanelTransform()
	{
		return SceneMain.Instance.TransformPanelRightOptions;
	}
	
	public override NorvitiaPanel.PANEL_TYPE GetPanelType()
	{
		return NorvitiaPanel.PANEL_TYPE.MAIN;
	}
	
	void Awake()
	{
		if (!Globals.IsStandalonePcBuild())
		{
			ListSortItems.Remove(GoCheckboxFullscreen.transform);
			GoCheckboxFullscreen.transform.parent = null;
			UnityEngine.Object.Destroy(GoCheckboxFullscreen);
			GoCheckboxFullscreen = null;
		}
		
		if (!KxGameSocial.Instance.HasGameCenter())
		{
			DestroyImmediate(GoCheckboxGameCenter);
			GoCheckboxGameCenter = null;
		}
		
		if (!Globals.IsHdDevice() || Globals.Is4x)
		{
			ListSortItems.Remove(GoDownloadHD.transform);
			GoDownloadHD.transform.parent = null;
			UnityEngine.Object.Destroy(GoDownloadHD);
			GoDownloadHD = null;
		}
	}
	
	public override void OnShow()
	{
		tk2dUIScrollableArea.ActiveSwipeList = null;
		
		ScollBarMusic.Value = Globals.options.MusicVolume;
		ScollBarSound.Value = Globals.options.SoundVolume;
		
		ToggleShadows.IsOn = Globals.options.DarkenLockedTiles;
		ToggleTime.IsOn = Globals.options.ShowTime;
		ToggleSortOnStars.IsOn = Globals.options.SortOnStars;
		ToggleQuickMatch.IsOn = Globals.options.QuickMatch;
		ToggleMatchesLeft.IsOn = Globals.options.ShowMatchesLeft;
		ToggleNotifications.IsOn = Globals.options.Notifications;
		
		LabelButtonLanguage.text = Globals.textManager.GetText("LANGUAGENAME");
		LabelButtonLanguage.Commit();
		
		if (GoCheckboxFullscreen != null)
			ToggleFullscreen.IsOn = Screen.fullScreen;
		
		if (GoCheckboxGameCenter != null)
			ToggleGameCenter.IsOn = Globals.options.UseGameSocial;
		
		GoPromoCode.SetActive(false);
		
#region ScrollableBackgroundTileset
		
		if (ScrollableAreaBackground.Value != 0 && ScrollableAreaBackground.Value != 0.5f)
			this.hasMovedScrollbars = true;
		
		if (!this.hasMovedScrollbars)
		{
			this.StopCoroutine("ThreadScrollIn");
			this.StartCoroutine("ThreadScrollIn");
		}
		
#endregion
		
		SpriteFlag.SetSprite("flag-" + Globals.options.Language);
		
		UpdateUiElements();
		Invoke("UpdateUiElements", 0.25f); // a bit slow appearing sometimes
		
///// scrollable content:
		
		float posY = -188f;
		
		this.numSortItems = 0;
		for (int i = 0; i < ListSortItems.Count; ++i)
		{
			Transform t = ListSortItems[i];
			
			if (t != null && t.gameObject.activeSelf)
			{
				t.localPosition = new Vector3(0f, posY, 0f);
				posY -= OptionsBehaviour.ITEM_HEIGHT;
				
				++this.numSortItems;
			}
		}
		
		ScrollableArea.ContentLength = 260f + ((this.numSortItems + 1) * OptionsBehaviour.ITEM_HEIGHT); // 260f for other part above
		ScrollableArea.VisibleAreaLength = SceneMain.Instance.tk2dCameraGame.ScreenExtents.height;
		
		Scrollbar.WITHOUT_SCROLLBAR_FIXED_SCROLL_WHEEL_PERCENT = 25f / ScrollableArea.ContentLength;
		
		this.Scrollbar.Value = 0f;
	}
	
	public override void OnShowFinished()
	{
		UpdateUiElements();
	}
	
	public override void OnHide()
	{
		bool wasDark = Globals.options.DarkenLockedTiles;
		
		Globals.options.DarkenLockedTiles = this.ToggleShadows.IsOn;
		Globals.options.ShowTime = this.ToggleTime.IsOn;
		Globals.options.SortOnStars = this.ToggleSortOnStars.IsOn;
		Globals.options.QuickMatch = this.ToggleQuickMatch.IsOn;
		Globals.options.ShowMatchesLeft = this.ToggleMatchesLeft.IsOn;
		Globals.options.Notifications = this.ToggleNotifications.IsOn;
		
		if (GoCheckboxGameCenter != null)
			Globals.options.UseGameSocial = this.ToggleGameCenter.IsOn;
		
		Globals.savegame.Save(true, true);
		
		if (!Globals.options.Notifications)
		{
			#if UNITY_ANDROID
			Prime31.EtceteraAndroid.cancelAllNotifications();
			#endif
		}
		
		if (wasDark != Globals.options.DarkenLockedTiles)
			SceneMain.Instance.TheBoard.UpdateTilesetStates();
		
		SceneMain.Instance.TextTime.gameObject.SetActive(Globals.options.ShowTime);
		
		if (SceneMain.Instance.TheBoard != null && SceneMain.Instance.TheBoard.BoardState == Board.BOARD_STATE.PLAYING)
			SceneMain.Instance.TheBoard.SetMatchesLeftText();
		
		SceneMain.Instance.TextMatchesLeft.gameObject.SetActive(Globals.options.ShowMatchesLeft);
	}
	
	IEnumerator ThreadScrollIn()
	{
		yield return new WaitForSeconds(0.1f);
		
		// scroll in the background
		ScrollableAreaBackground.Value = 0.5f;
		ScrollableAreaBackground.BackgroundButtonDown();
		ScrollableAreaBackground.isSwipeScrollingInProgress = true;
		ScrollableAreaBackground.swipeCurrVelocity = -17;
		ScrollableAreaBackground.BackgroundButtonRelease();
		
		// scroll in the tileset
		ScrollableAreaTileset.Value = 1;
		ScrollableAreaTileset.BackgroundButtonDown();
		ScrollableAreaTileset.isSwipeScrollingInProgress = true;
		ScrollableAreaTileset.swipeCurrVelocity = -17;
		ScrollableAreaTileset.BackgroundButtonRelease();
	}

	void OnEnable()
	{
		ScollBarMusic.OnScroll += this.MusicOnScroll;
		ScollBarSound.OnScroll += this.SoundOnScroll;
	}
	
	void OnDisable()
	{
		ScollBarMusic.OnScroll -= this.MusicOnScroll;
		ScollBarSound.OnScroll -= this.SoundOnScroll;
	}
	
	void UpdateUiElements() 
	{
		Globals.FixColliderBounds(this.ItemCheckboxTime);
		this.ColliderCheckboxTime.size = new Vector3(this.ColliderCheckboxTime.size.x + 60, OptionsBehaviour.ITEM_HEIGHT, 0.02f);
		
		Globals.FixColliderBounds(this.ItemCheckboxShadows);
		this.ColliderCheckboxShadows.size = new Vector3(this.ColliderCheckboxShadows.size.x + 60, OptionsBehaviour.ITEM_HEIGHT, 0.02f);
		
		Globals.FixColliderBounds(this.ItemCheckboxSortOnStars);
		this.ColliderCheckboxSortOnStars.size = new Vector3(this.ColliderCheckboxSortOnStars.size.x + 60, OptionsBehaviour.ITEM_HEIGHT, 0.02f);
		
		Globals.FixColliderBounds(this.ItemCheckboxQuickMatch);
		this.ColliderCheckboxQuickMatch.size = new Vector3(this.ColliderCheckboxQuickMatch.size.x + 60, OptionsBehaviour.ITEM_HEIGHT, 0.02f);
		
		Globals.FixColliderBounds(this.ItemCheckboxMatchesLeft);
		this.ColliderCheckboxMatchesLeft.size = new Vector3(this.ColliderCheckboxMatchesLeft.size.x + 60, OptionsBehaviour.ITEM_HEIGHT, 0.02f);
		
		Globals.FixColliderBounds(this.ItemCheckboxNotifications);
		this.ColliderCheckboxNotifications.size = new Vector3(this.ColliderCheckboxNotifications.size.x + 60, OptionsBehaviour.ITEM_HEIGHT, 0.02f);
		
		if (GoCheckboxFullscreen != null)
		{
			Globals.FixColliderBounds(this.ItemCheckboxFullscreen);
			this.ColliderCheckboxFullscreen.size = new Vector3(this.ColliderCheckboxFullscreen.size.x + 60, OptionsBehaviour.ITEM_HEIGHT, 0.02f);
		}
		
		if (GoCheckboxGameCenter != null)
		{
			Globals.FixColliderBounds(this.ItemCheckboxGameCenter);
			this.ColliderCheckboxGameCenter.size = new Vector3(this.ColliderCheckboxGameCenter.size.x + 60, OptionsBehaviour.ITEM_HEIGHT, 0.02f);
		}
		
		this.ColliderSliderSound.size = new Vector3(240, 40, 0);
		this.ColliderSliderMusic.size = new Vector3(240, 40, 0);
	}
	
	void MusicOnScroll(tk2dUIScrollbar scrollbar)
	{
		Globals.options.MusicVolume = scrollbar.Value >= 0.05f ? scrollbar.Value : 0f;
		SceneMain.Instance.TheMusicPlayer.UpdateVolume();
	}
	
	void SoundOnScroll(tk2dUIScrollbar scrollbar)
	{
		Globals.options.SoundVolume = scrollbar.Value >= 0.05f ? scrollbar.Value : 0f;
		tk2dUIAudioManager.Instance.audioSrc.volume = Globals.options.SoundVolume;
	}
	
	public BackgroundItem FindBackgroundItem(string background)
	{
		foreach (BackgroundItem bi in this.ListBackgroundItems)
		{
			if (bi.Background.ToLower() == background.ToLower())
				return bi;
		}
		
		return null;
	}
	
	public TilesetItem FindTilesetItem(string tileset)
	{
		foreach (TilesetItem ti in this.ListTilesetItems)
		{
			if (ti.Tileset.ToLower() == tileset.ToLower())
				return ti;
		}
		
		return null;
	}
	
	public void SelectedBackground(BackgroundItem background)
	{
		if (this.CurrentBackgroundItem == background)
		{
			SceneMain.Instance.TheGameMenuBehaviour.ButtonClose();
			return;
		}
		
		if (background.IsPremium && SceneMain.Instance.TheUpgradeBehaviour.KjoptIngenPakker())
		{
			SceneMain.Instance.TheMessageBoxBehaviour.Show(MessageBoxBehaviour.MSGBOX_TYPE.OK, Globals.textManager.GetText("background premium"), Globals.textManager.GetText("OK"), string.Empty, string.Empty, this.MessageBoxBackgroundPremiumReply);
			return;
		}
		
		if (background.IsDownloadable && !background.IsFileCached())
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				SceneMain.Instance.TheMessageBoxBehaviour.Show(MessageBoxBehaviour.MSGBOX_TYPE.OK, Globals.textManager.GetText("background no internet"), Globals.textManager.GetText("OK"), string.Empty, string.Empty, null);
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				this.IsDownloadingBackground = true;
				SceneMain.Instance.ThePopupMessageBehaviour.Show(Globals.textManager.GetText("background downloading"), "progress", true, false);
				this.StartLoadingBackground(background);
				SceneMain.Instance.TheGameMenuBehaviour.ButtonClose();
			}
			else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
			{
				this.AskBackgroundItem = background;
				SceneMain.Instance.TheMessageBoxBehaviour.Show(MessageBoxBehaviour.MSGBOX_TYPE.YES_NO, Globals.textManager.GetText("background ask download"), Globals.textManager.GetText("Yes"), Globals.textManager.GetText("No"), string.Empty, this.MessageBoxBackgroundReply);
			}
		}
		else
		{
			StartLoadingBackground(background);
		}
	}
	
	public void StartLoadingTileset(TilesetItem tileset)
	{
		SceneMain.Instance.TheItemDownloadManager.DownloadTileset(tileset);
	}

	public void StartLoadingBackground(BackgroundItem background)
	{
		SceneMain.Instance.TheItemDownloadManager.DownloadBackground(background);
	}

	public void MessageBoxBackgroundPremiumReply(MessageBoxBehaviour.MSGBOX_RESULT result)
	{
		if (result == MessageBoxBehaviour.MSGBOX_RESULT.CONFIRM)
			SceneMain.Instance.TheGameMenuBehaviour.ButtonUpgrade();
	}
	
	public void MessageBoxBackgroundReply(MessageBoxBehaviour.MSGBOX_RESULT result)
	{
		if (result == MessageBoxBehaviour.MSGBOX_RESULT.CONFIRM)
		{
			this.IsDownloadingBackground = true;
			SceneMain.Instance.ThePopupMessageBehaviour.Show(Globals.textManager.GetText("background downloading"), "progress", true, true);
			this.StartLoadingBackground(this.AskBackgroundItem);
			SceneMain.Instance.TheGameMenuBehaviour.ButtonClose();
		}
	}
	
	public void SelectLoadedBackground(Texture2D t, BackgroundItem dbi)
	{
		if (this.IsDownloadingBackground)
		{
			this.IsDownloadingBackground = false;
			SceneMain.Instance.ThePopupMessageBehaviour.Show(Globals.textManager.GetText("background finished"), "check");
		}
		
		if (this.CurrentBackgroundItem != null)
			this.CurrentBackgroundItem.SpriteSelected.gameObject.SetActive(false);
		
		this.CurrentBackgroundItem = dbi;
		this.CurrentBackgroundItem.SpriteSelected.gameObject.SetActive(true);
		
		Globals.options.Background = this.CurrentBackgroundItem.Background;
		
		SceneMain.Instance.ScDataBackground.inst.materialInsts[0].mainTexture = t;
		
		if (SceneMain.Instance.TheOptionsBehaviour.PanelState == NorvitiaPanel.PANEL_STATE.SHOWING)
			SceneMain.Instance.TheGameMenuBehaviour.ButtonClose();
	}
	
	public void SelectLoadedTileset(Texture2D t, TilesetItem dti)
	{
		if (this.IsDownloadingTileset)
		{
			this.IsDownloadingTileset = false;
			SceneMain.Instance.ThePopupMessageBehaviour.Show(Globals.textManager.GetText("download finished"), "check");
		}
		
		if (this.CurrentTilesetItem != null)
			this.CurrentTilesetItem.SpriteSelected.gameObject.SetActive(false);
		
		this.CurrentTilesetItem = dti;
		this.CurrentTilesetItem.SpriteSelected.gameObject.SetActive(true);
		
		Globals.options.Tileset = this.CurrentTilesetItem.Tileset;
		
		SceneMain.Instance.ScDataTileset.inst.materialInsts[0].mainTexture = t;
		
		SceneMain.Instance.LoadTileset(this.CurrentTilesetItem);
		
		// if this was the first load then set up the stuff
		if (!SceneMain.Instance.startupLoadTileset)
		{
			SceneMain.Instance.startupLoadTileset = true;
			
			if (!SceneMain.Instance.TheTutorial.TutorialTouchMessage)
			{
				SceneMain.Instance.TheBoard.Load(false);
				
				if (SceneMain.Instance.TheBoard.BoardState == Board.BOARD_STATE.STARTUP)
				{
					SceneMain.Instance.TheStartupBehaviour.Setup();
					SceneMain.Instance.TransformPanelRightStartup.gameObject.SetActive(true);
					SceneMain.Instance.TheGameMenuBehaviour.Activate(-1f);
					SceneMain.Instance.GoButtonMenu.SetActive(true);
					SceneMain.Instance.GoButtonPuzzleMenu.SetActive(false);
				}
			}
		}
		
		if (SceneMain.Instance.TheGameMenuBehaviour.PanelState == NorvitiaPanel.PANEL_STATE.SHOWING)
			SceneMain.Instance.TheGameMenuBehaviour.ButtonClose();
	}
	
	public void SelectedTileset(TilesetItem tileset)
	{
		if (this.CurrentTilesetItem == tileset)
		{
			SceneMain.Instance.TheGameMenuBehaviour.ButtonClose();
			return;
		}
		
		if (tileset.IsDownloadable && !tileset.IsFileCached())
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				SceneMain.Instance.TheMessageBoxBehaviour.Show(MessageBoxBehaviour.MSGBOX_TYPE.OK, Globals.textManager.GetText("download no internet"), Globals.textManager.GetText("OK"), string.Empty, string.Empty, null);
			}
			else
			{
				this.IsDownloadingTileset = true;
				SceneMain.Instance.ThePopupMessageBehaviour.Show(Globals.textManager.GetText("downloading"), "progress", true, false);
				this.StartLoadingTileset(tileset);
				SceneMain.Instance.TheGameMenuBehaviour.ButtonClose();
			}
		}
		else
		{
			StartLoadingTileset(tileset);
		}
	}
	
	public void CheckedFullscreen()
	{
		this.ClickedCheckbox();
		Screen.fullScreen = !Screen.fullScreen;
	}
	
	public void ClickedCheckbox()
	{
		SceneMain.Instance.PlaySoundClip(SceneMain.Instance.TheSoundCore.SoundTileMatch);
	}
	
	public void ButtonLanguage()
	{
		if (!this.askedChangeLanguage)
		{
			SceneMain.Instance.TheMessageBoxBehaviour.Show(MessageBoxBehaviour.MSGBOX_TYPE.YES_NO, Globals.textManager.GetText("CHANGE LANGUAGE"), Globals.textManager.GetText("Yes"), Globals.textManager.GetText("No"), string.Empty, this.MessageBoxChangeLanguageReply);
		}
		else
		{
			this.ChangeLanguage();
		}
	}
	
	public void MessageBoxChangeLanguageReply(MessageBoxBehaviour.MSGBOX_RESULT result)
	{
		if (result == MessageBoxBehaviour.MSGBOX_RESULT.CONFIRM)
		{
			this.askedChangeLanguage = true;
			this.ChangeLanguage();
		}
	}
	
	public void ChangeLanguage()
	{
		Globals.GAME_LANGUAGE_TYPE nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_ENGLISH;
		switch (Globals.gameLanguage)
		{
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_CHINESE:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_DANISH;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_DANISH:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_DUTCH;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_DUTCH:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_ENGLISH;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_ENGLISH:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_FINNISH;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_FINNISH:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_FRENCH;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_FRENCH:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_GERMAN;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_GERMAN:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_ITALIAN;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_ITALIAN:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_JAPANESE;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_JAPANESE:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_KOREAN;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_KOREAN:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_NORWEGIAN;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_NORWEGIAN:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_BRAZIL_PORTUGUESE;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_BRAZIL_PORTUGUESE:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_RUSSIAN;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_RUSSIAN:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_AMERICAN_SPANISH;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_AMERICAN_SPANISH:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_SWEDISH;
			break;
		case Globals.GAME_LANGUAGE_TYPE.LANGUAGE_SWEDISH:
			nextLanguage = Globals.GAME_LANGUAGE_TYPE.LANGUAGE_CHINESE;
			break;
		}
		Globals.gameLanguage = nextLanguage;
		
		Globals.options.Language = Globals.GetLanguageString();
		
		this.SpriteFlag.SetSprite("flag-" + Globals.options.Language);
		this.UpdateLanguage();
	}
	
	public void UpdateLanguage()
	{
		Globals.SetGameLanguage();
		Globals.textManager.Refresh();
		Globals.ReplacePcBuildText();
		
		this.LabelButtonLanguage.text = Globals.textManager.GetText("LANGUAGENAME");
		this.LabelButtonLanguage.Commit();
		
		Globals.UpdateAllLocalizedText();
		SceneMain.Instance.ResizedWindow();
		
		UpdateUiElements();
	}
	
	void ButtonCredits()
	{
		SceneMain.Instance.TheCreditsBehaviour.Activate(-1f);
	}
	
	void ButtonBuy()
	{
		SceneMain.Instance.TheUpgradeBehaviour.Activate(-1f);
	}
	
	void ButtonHelp()
	{
		SceneMain.Instance.TheHelpBehaviour.Activate(-1f);
	}
	
	void ButtonMoreGames()
	{
		SceneMain.Instance.TheShareListBehaviour.Activate(-1f);
	}
	
	public void ButtonResetBoards()
	{
		SceneMain.Instance.TheMessageBoxBehaviour.Show(MessageBoxBehaviour.MSGBOX_TYPE.YES_NO, Globals.textManager.GetText("RESET BOARDS MESSAGE"), Globals.textManager.GetText("Yes"), Globals.textManager.GetText("No"), string.Empty, this.MessageBoxResetBoardsReply);
	}
	
	public void MessageBoxResetBoardsReply(MessageBoxBehaviour.MSGBOX_RESULT result)
	{
		if (result == MessageBoxBehaviour.MSGBOX_RESULT.CONFIRM)
		{
			SceneMain.Instance.TheBoardGroupList.ClearBoards();
		    Globals.savegame.Save(true, true);
		}
	}
}
