/*
 * Holds player settings and flags as plain fields and moves them to and from the savegame under
 * s.o. keys. Save writes each setting into the savegame's local item list. Load reads each setting
 * back, and with checkIcloud it merges the local and cloud values key by key. Load also runs a
 * one-time cache clean governed by ResetCache. On a local load it then loads the chosen tileset,
 * falling back to the default.
 */
using UnityEngine;
using System.Collections.Generic;

public class Options
{
	private const float DefaultSoundVolume = 0.65f;
	private const float DefaultMusicVolume = 0.4f;
	/// <summary>
	/// Cache level that Load aims for: a stored ResetCache below this triggers one cache clean,
	/// after which ResetCache is set to this value so the clean is not repeated.
	/// </summary>
	private const int ResetCacheDefault = 4;

	public bool FirstLaunch = true;
	public bool FirstCloudSync = true;
	public float SoundVolume = DefaultSoundVolume;
	public float MusicVolume = DefaultMusicVolume;
	public bool DarkenLockedTiles = true;
	public string Background = string.Empty;
	public string Tileset = string.Empty;
	public bool ShowTime = false;
	public int RateAskCount = 0;
	public bool RateShow = true;
	
	/// <summary>
	/// Backing list for StarsCount that holds increments whose sum is the count; only that sum is
	/// written to the savegame, never the list itself.
	/// </summary>
	private List<int> ListStarsCount = new List<int>();
	public int AndroidDailyNotificationId = -1;
	public int AndroidWeeklyNotificationId = -1;
	public int AndroidWeeklyNotificationId10 = -1;
	public int AndroidWeeklyNotificationId14 = -1;
	
	public string Language = string.Empty;
	
	public bool TutorialUndoShown = false;
	
	public bool DidRate = false;

	public bool KulKar = false;
	public bool KulKar2 = false;
	public bool KulKar3 = false;
	
	public bool HasChangedBackgroundTileset = false;
	public bool ShownReminderChangeBackground = false;

	public string ShownUpdateMessage = string.Empty;
	
	public bool QuickMatch = false;
	public bool ShowMatchesLeft = false;
	public bool SortOnStars = false;
	
	public int InstallDate = -1;
	
	public bool Notifications = true;

	/// <summary>
	/// Seconds value; when nothing is stored, Load defaults it to the current time in seconds.
	/// </summary>
	public float LastShownFullscreenAd = 0.0f;
	
	public int LastDailyDay = 0;
	
	public int ResetCache = 0;
	
	public bool UseGameSocial = false;
	
	public string SortBoards = string.Empty;
	
	public int LastUpdateCheck = -1;
	
	public Options()
	{
		
	}
	
	/// <summary>
	/// Sums the stored increments on read; on write, records a new increment so that the sum equals
	/// the assigned value.
	/// </summary>
	public int StarsCount
	{
		get
		{
			int value = 0;
			for(int i=0;i<this.ListStarsCount.Count;i++)
			{
				value += this.ListStarsCount[i];
			}
			
			return value;
		}
		set
		{
			// The first assignment seeds the list with two halves, plus a 1 for an odd value: 7
			// gives [3, 3, 1], which sums back to 7.
			if(this.ListStarsCount.Count == 0)
			{
				this.ListStarsCount.Add(value/2);
				this.ListStarsCount.Add(value/2);
				
				if((value%2) != 0)
				{
					this.ListStarsCount.Add(1);
				}
			}
			else
			{
				// Later assignments append only the change: with a sum of 7, setting 10 appends 3
				// and setting 5 appends -2.
				int currentValue = this.StarsCount;
				
				int difference = value - currentValue;
				
				this.ListStarsCount.Add(difference);
				
				// Caps the list at 20 entries by folding the oldest increment into the next one
				// before removing it, which leaves the sum unchanged.
				if(this.ListStarsCount.Count > 20)
				{
					this.ListStarsCount[1] += this.ListStarsCount[0];
					this.ListStarsCount.RemoveAt(0);	
				}
			}
		}
	}


    /// <summary>
    /// Writes each setting, plus the summed StarsCount, into the savegame's local item list;
    /// nothing reaches PlayerPrefs until Savegame.SaveItems serializes that list.
    /// </summary>
    public void Save()
    {
        Globals.savegame.save.SetBool("s.o.FirstLaunch", this.FirstLaunch);
        Globals.savegame.save.SetBool("s.o.FirstCloudSync", this.FirstCloudSync);
        Globals.savegame.save.SetFloat("s.o.MusicVolume", this.MusicVolume);
        Globals.savegame.save.SetFloat("s.o.SoundVolume", this.SoundVolume);
        Globals.savegame.save.SetBool("s.o.DarkenLockedTiles", this.DarkenLockedTiles);
        Globals.savegame.save.SetBool("s.o.ShowTime", this.ShowTime);
        Globals.savegame.save.SetString("s.o.Background", this.Background);
        Globals.savegame.save.SetString("s.o.Tileset", this.Tileset);
        Globals.savegame.save.SetInt("s.o.RateAskCount", this.RateAskCount);
        Globals.savegame.save.SetBool("s.o.RateShow", this.RateShow);
        Globals.savegame.save.SetInt("s.o.StarsCount", this.StarsCount);
        Globals.savegame.save.SetBool("s.o.TutorialUndoShown", this.TutorialUndoShown);
        Globals.savegame.save.SetInt("s.o.AndroidDailyNotificationId", this.AndroidDailyNotificationId);
        Globals.savegame.save.SetInt("s.o.AndroidWeeklyNotificationId", this.AndroidWeeklyNotificationId);
        Globals.savegame.save.SetInt("s.o.AndroidWeeklyNotificationId10", this.AndroidWeeklyNotificationId10);
        Globals.savegame.save.SetInt("s.o.AndroidWeeklyNotificationId14", this.AndroidWeeklyNotificationId14);
        Globals.savegame.save.SetString("s.o.Language", this.Language);
        Globals.savegame.save.SetBool("s.o.DidRate", this.DidRate);
        Globals.savegame.save.SetBool("s.o.KulKar", this.KulKar);
        Globals.savegame.save.SetBool("s.o.KulKar2", this.KulKar2);
        Globals.savegame.save.SetBool("s.o.KulKar3", this.KulKar3);
        Globals.savegame.save.SetBool("s.o.HasChangedBackgroundTileset", this.HasChangedBackgroundTileset);
        Globals.savegame.save.SetBool("s.o.ShownReminderChangeBackground", this.ShownReminderChangeBackground);
        Globals.savegame.save.SetString("s.o.ShownUpdateMessage", this.ShownUpdateMessage);
        Globals.savegame.save.SetBool("s.o.QuickMatch", this.QuickMatch);
        Globals.savegame.save.SetBool("s.o.ShowMatchesLeft", this.ShowMatchesLeft);
        Globals.savegame.save.SetBool("s.o.SortOnStars", this.SortOnStars);
        Globals.savegame.save.SetInt("s.o.InstallDate", this.InstallDate);
        Globals.savegame.save.SetBool("s.o.Notifications", this.Notifications);
        Globals.savegame.save.SetFloat("s.o.LastShownFullscreenAd", this.LastShownFullscreenAd);
        Globals.savegame.save.SetInt("s.o.LastDailyDay", this.LastDailyDay);
        Globals.savegame.save.SetInt("s.o.ResetCache", this.ResetCache);
        Globals.savegame.save.SetBool("s.o.UseGameSocial", this.UseGameSocial);
        Globals.savegame.save.SetString("s.o.SortBoards", this.SortBoards);
        Globals.savegame.save.SetInt("s.o.LastUpdateCheck", this.LastUpdateCheck);
    }

    // When game loads we load all at once to allow for cloud saves
    public void Load(bool checkIcloud)
    {
        // With checkIcloud set, a bool read with a final true is true if either the local or the
        // cloud copy is true, and a bool read with a final false is true only if both are; ints
        // take the higher or the lower value in the same way.
        this.FirstLaunch = Globals.savegame.save.GetBool("s.o.FirstLaunch", true, checkIcloud, false);
        this.FirstCloudSync = Globals.savegame.save.GetBool("s.o.FirstCloudSync", true, checkIcloud, false);
        // Volumes, notification ids and the other keys below that are read without checkIcloud
        // come from the local list only, so a cloud load leaves them at their local values.
        this.MusicVolume = Globals.savegame.save.GetFloat("s.o.MusicVolume", DefaultMusicVolume);
        this.SoundVolume = Globals.savegame.save.GetFloat("s.o.SoundVolume", DefaultSoundVolume);
        this.DarkenLockedTiles = Globals.savegame.save.GetBool("s.o.DarkenLockedTiles", true, checkIcloud, true);
        this.ShowTime = Globals.savegame.save.GetBool("s.o.ShowTime", false, checkIcloud, true);
        // In a cloud merge, strings keep the local value and take the cloud value only when the
        // local one is empty.
        this.Background = Globals.savegame.save.GetString("s.o.Background", Globals.OPTION_DEFAULT_BACKGROUND, checkIcloud, true);
        this.Tileset = Globals.savegame.save.GetString("s.o.Tileset", Globals.OPTION_DEFAULT_TILESET, checkIcloud, true);
        this.RateAskCount = Globals.savegame.save.GetInt("s.o.RateAskCount", 0, checkIcloud, true);
        this.RateShow = Globals.savegame.save.GetBool("s.o.RateShow", true, checkIcloud, false);
        // Assigns through StarsCount: the first load seeds the increment list, and a later load
        // appends the difference from the current sum.
        this.StarsCount = Globals.savegame.save.GetInt("s.o.StarsCount", 0, checkIcloud, true);
        this.TutorialUndoShown = Globals.savegame.save.GetBool("s.o.TutorialUndoShown", false, checkIcloud, true);
        this.AndroidDailyNotificationId = Globals.savegame.save.GetInt("s.o.AndroidDailyNotificationId", -1);
        this.AndroidWeeklyNotificationId = Globals.savegame.save.GetInt("s.o.AndroidWeeklyNotificationId", -1);
        this.AndroidWeeklyNotificationId10 = Globals.savegame.save.GetInt("s.o.AndroidWeeklyNotificationId10", -1);
        this.AndroidWeeklyNotificationId14 = Globals.savegame.save.GetInt("s.o.AndroidWeeklyNotificationId14", -1);
        this.Language = Globals.savegame.save.GetString("s.o.Language", "default", checkIcloud, true);
        this.DidRate = Globals.savegame.save.GetBool("s.o.DidRate", false, checkIcloud, true);
        this.HasChangedBackgroundTileset = Globals.savegame.save.GetBool("s.o.HasChangedBackgroundTileset", false, checkIcloud, true);
        this.ShownReminderChangeBackground = Globals.savegame.save.GetBool("s.o.ShownReminderChangeBackground", false, checkIcloud, true);
        this.ShownUpdateMessage = Globals.savegame.save.GetString("s.o.ShownUpdateMessage", Globals.UPDATE_VERSION);
        this.QuickMatch = Globals.savegame.save.GetBool("s.o.QuickMatch", false, checkIcloud, false);
        this.ShowMatchesLeft = Globals.savegame.save.GetBool("s.o.ShowMatchesLeft", false, checkIcloud, false);
        this.SortOnStars = Globals.savegame.save.GetBool("s.o.SortOnStars", false, checkIcloud, false);
        // Passing false here makes a cloud merge keep the lower of the two stored values; when
        // nothing is stored, the default is today's date as an int.
        this.InstallDate = Globals.savegame.save.GetInt("s.o.InstallDate", Globals.GetTodaysDateAsInt(), checkIcloud, false);
        this.Notifications = Globals.savegame.save.GetBool("s.o.Notifications", true, checkIcloud, true);
        this.LastShownFullscreenAd = Globals.savegame.save.GetFloat("s.o.LastShownFullscreenAd", Globals.GetDateTimeNowAsSecs());
        this.LastDailyDay = Globals.savegame.save.GetInt("s.o.LastDailyDay", Globals.GetTodaysDateAsInt());
        this.ResetCache = Globals.savegame.save.GetInt("s.o.ResetCache", 0);
        this.UseGameSocial = Globals.savegame.save.GetBool("s.o.UseGameSocial", false);
        this.SortBoards = Globals.savegame.save.GetString("s.o.SortBoards", string.Empty);
        this.LastUpdateCheck = Globals.savegame.save.GetInt("s.o.LastUpdateCheck", Globals.VERSIONCODE);

        this.KulKar = Globals.savegame.save.GetBool("s.o.KulKar", false, checkIcloud, true);
        this.KulKar2 = Globals.savegame.save.GetBool("s.o.KulKar2", false, checkIcloud, true);
        this.KulKar3 = Globals.savegame.save.GetBool("s.o.KulKar3", false, checkIcloud, true);

        // Clear cache if needed
        if(this.ResetCache < ResetCacheDefault)
        {
            // Runs while ResetCache is below ResetCacheDefault; Caching.CleanCache clears Unity's
            // cache of downloaded asset bundles, and its success flag is logged.
            Globals.Log("Reset Cache: " + Caching.CleanCache());
            // If the network is unreachable after the clean, the chosen tileset is replaced by the
            // default.
            if(Application.internetReachability == NetworkReachability.NotReachable)
            {
                this.Tileset = Globals.OPTION_DEFAULT_TILESET;
            }

            // Raising ResetCache here makes later loads skip the clean; the new value reaches
            // storage on the next Save.
            this.ResetCache = ResetCacheDefault;
        }

        // Tileset loading happens only on a local load and only once the main scene exists; cloud
        // loads just update the fields.
        if(!checkIcloud && SceneMain.Instance != null)
        {
            bool foundError  = false;

            // An empty tileset name falls back to the default before any load is tried.
            if(string.IsNullOrEmpty(this.Tileset))
            {
                this.Tileset = Globals.OPTION_DEFAULT_TILESET;
            }

            try
            {
                // Have board group setup earlier
                if(SceneMain.Instance.TheBoardGroupList != null && !SceneMain.Instance.TheBoardGroupList.hasRunSetup)
                {
                    // Forces the board group list to run its setup before the tileset is loaded,
                    // unless that setup has already run.
                    SceneMain.Instance.TheBoardGroupList.ForceSetup();
                }

                // First try to load the tileset specified
                SceneMain.Instance.LoadTileset(this.Tileset);
            }
            catch(System.Exception exc)
            {
                // A failure loading the chosen tileset is logged, the option falls back to the
                // default name, and foundError makes the second block load the default.
                NorvitiaExceptionHandler.Instance.CrashLog("Error Tileset 1 '" + this.Tileset + "': " + exc.Message, exc.StackTrace);
                this.Tileset = Globals.OPTION_DEFAULT_TILESET;
                foundError = true;
            }

            // Loads the default tileset when the first load failed or when the options behaviour
            // reports a tileset download in progress; failures here are only logged.
            try
            {
                // Next see if we have found an error or if we are downloading the tileset
                if(foundError || SceneMain.Instance.TheOptionsBehaviour.IsDownloadingTileset)
                {
                    // Then load the default tileset!
                    SceneMain.Instance.LoadTileset(Globals.OPTION_DEFAULT_TILESET);
                }
            }
            catch(System.Exception exc)
            {
                NorvitiaExceptionHandler.Instance.CrashLog("Error Tileset 2 '" + this.Tileset + "': " + exc.Message, exc.StackTrace);
            }
        }
    }
}
