/*
 * Keeps every saved value in memory as an ID/value item and persists the whole local list to
 * PlayerPrefs as one encrypted JSON string. Savegame owns two lists, one for local items and one
 * for items read from the cloud copy. NorvitiaSave's typed setters add to the local list, and its
 * getters either read one list or merge both. Save has options, board groups, the board and goals
 * write their values before the list is serialized. Load fills a list from PlayerPrefs first and
 * then lets the same components read from it. OnlineOptions turns key=value text into static
 * settings stored through the same API.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class Savegame 
{
	/// <summary>
	/// Key character passed to kEncryption for every encryption and decryption of the save string.
	/// </summary>
	public const char ENCRYPT_KEY = '!';
	
	/// <summary>
	/// PlayerPrefs key of the local save string; the cloud copy is read from
	/// NorvitiaSave.CLOUD_PREFIX followed by this key.
	/// </summary>
	public const string SAVE_KEY = "save";
	
	public NorvitiaSave save;
	
	/// <summary>
	/// Local items, filled by LoadItems(false) and by each NorvitiaSave setter; this is the only
	/// list that SaveItems writes.
	/// </summary>
	public List<SavegameItem> ListSaveItems = new List<SavegameItem>();
	/// <summary>
	/// Items parsed from the cloud copy; only LoadItems(true) fills this list, and getters read it
	/// only when asked to merge.
	/// </summary>
	public List<SavegameItem> ListCloudSaveItems = new List<SavegameItem>();
	
	public Savegame()
	{
		this.save = new NorvitiaSave();
	}
	
	/// <summary>
	/// Has each component write its values into the local list first and then serializes that list;
	/// with saveBoard false, the current board's entries stay as they already were in the list.
	/// </summary>
	public void Save(bool saveCloud = true, bool saveBoard = true)
	{
		Globals.options.Save();
		
		SceneMain.Instance.TheBoardGroupList.Save();
		if (saveBoard)
		{
			SceneMain.Instance.TheBoard.Save();
		}

		Globals.goalManager.Save();
		
		// SAVE
		this.SaveItems(saveCloud);
	}
	
	/// <summary>
	/// LoadItems must run before the component loaders, because they read from the item lists. A
	/// cloud load fills only the cloud list, so the merge compares against whatever the local list
	/// already holds.
	/// </summary>
	public void Load(bool checkIcloud, bool loadBoard = true)
	{
        this.LoadItems(checkIcloud);
		
        // Data independent loaders
        Globals.options.Load(checkIcloud);
        SceneMain.Instance.TheBoardGroupList.Load(checkIcloud);
		Globals.goalManager.Load(checkIcloud);
		// OnlineOptions reads local values only, whatever checkIcloud is.
		OnlineOptions.Load();
	}
	
	public void LoadItems(bool checkCloud)
	{
        // Reads the stored string from PlayerPrefs, using an empty string when the key is absent,
        // then decrypts it and merges its items into the chosen list.
        string str = kEncryption.Decrypt(PlayerPrefs.GetString(checkCloud ? NorvitiaSave.CLOUD_PREFIX + Savegame.SAVE_KEY : Savegame.SAVE_KEY, string.Empty), Savegame.ENCRYPT_KEY);
        this.ParseJson(str, checkCloud);
    }

    /// <summary>
    /// Produces the same encrypted JSON that SaveItems stores, without writing it to PlayerPrefs.
    /// </summary>
    public string GetSaveAsString()
    {
        return kEncryption.Encrypt(Json.encode(this.ListSaveItems), Savegame.ENCRYPT_KEY);
    }

	public void SaveItems(bool saveCloud)
	{
        string str = kEncryption.Encrypt(Json.encode(this.ListSaveItems), Savegame.ENCRYPT_KEY);

        // The item list is encoded as a whole, so each save replaces the entire stored string.
        PlayerPrefs.SetString(Savegame.SAVE_KEY, str);
    }
	
	/// <summary>
	/// Expects a JSON array of objects with ID and Value entries; an empty input, or anything that
	/// does not decode to a list, leaves the lists untouched.
	/// </summary>
	public void ParseJson(string theString, bool checkCloud)
	{
		if(string.IsNullOrEmpty(theString)) return;
		
		var list = Json.decode(theString) as List<object>;
		
		if(list != null)
		{
			foreach(object loopObject in list)
			{
				var itemDict = loopObject as Dictionary<string, object>;
				
				// An object without an ID entry is stored under the empty ID, and one without a
				// Value entry gets a null value.
				string theId = string.Empty;
				object theValue = null;
				
				foreach (KeyValuePair<string, object> entry in itemDict)
				{
					if(entry.Key == "ID") theId = entry.Value as string;
					if(entry.Key == "Value") theValue = entry.Value;
				}
				
				// Merges through AddSavegameItem, so a repeated ID updates the existing item and
				// the last occurrence wins.
				this.AddSavegameItem(new SavegameItem(theId, theValue), checkCloud);
			}
		}
	}
	
	/// <summary>
	/// Keeps IDs unique within each list: an existing item with the same ID has its value replaced;
	/// otherwise the new item is appended to the local or cloud list.
	/// </summary>
	public void AddSavegameItem(SavegameItem newItem, bool checkCloud)
	{
		if(newItem == null) return;
		
		SavegameItem item = this.GetSavegameItem(newItem.ID, checkCloud);
			
		if(item != null)
		{
			// Overwrite exisiting SavegameItem which has the same id
			item.Value = newItem.Value;
		}
		else
		{
			// Insert new SavegameItem
			if(checkCloud)
			   this.ListCloudSaveItems.Add(newItem);
			else
				this.ListSaveItems.Add(newItem);
		}
	}
	
	/// <summary>
	/// Linear search by exact ID in the local or cloud list; returns null when no item matches.
	/// </summary>
	public SavegameItem GetSavegameItem(string key, bool checkCloud)
	{
		List<SavegameItem> saveItems = checkCloud?this.ListCloudSaveItems:this.ListSaveItems;
		
		for(int i = 0; i < saveItems.Count; i++)
		{
			SavegameItem saveItem = saveItems[i];
			
			if(saveItem.ID == key)
			{
				return saveItem;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Removes only the first matching item; the break stops iteration right after the list is
	/// modified.
	/// </summary>
	public void DeleteSavegameItem(string key, bool checkCloud)
	{
		List<SavegameItem> saveItems = checkCloud?this.ListCloudSaveItems:this.ListSaveItems;
		
		for(int i = 0; i < saveItems.Count; i++)
		{
			SavegameItem saveItem = saveItems[i];
			
			if(saveItem.ID == key)
			{
				saveItems.Remove(saveItem);
				
				break;
			}
		}
	}

	public void ClearSavegameItems()
	{
		this.ListCloudSaveItems.Clear();
		this.ListSaveItems.Clear();
	}
}

/// <summary>
/// One saved entry; Value holds whatever type was set or decoded, and the NorvitiaSave getters
/// convert it.
/// </summary>
public class SavegameItem
{
	public string ID;
	public object Value;
	
	public SavegameItem(string theID, object theValue)
	{
		this.ID = theID;
		this.Value = theValue;
	}
}

/// <summary>
/// Typed key/value API over Globals.savegame: setters add to the local item list, and getters read
/// the local list or merge it with the cloud list.
/// </summary>
public class NorvitiaSave
{
    public const string CLOUD_PREFIX = "c.";
    
    //constructors
	public NorvitiaSave()
	{
	}
    
    #region setters
    public void SetInt(string key, int value, bool saveToiCloud = true)
    {
        Globals.savegame.AddSavegameItem(new SavegameItem(key, value), false);
    }
    
    public void SetFloat(string key, float value, bool saveToiCloud = true)
    {
		// Floats are stored in string form, and GetFloat parses strings back through
		// Globals.TryParseFloat.
		Globals.savegame.AddSavegameItem(new SavegameItem(key, value.ToString()), false);
    }
    
    public void SetString(string key, string value, bool saveToiCloud = true)
    {
		Globals.savegame.AddSavegameItem(new SavegameItem(key, value), false);
    }
    
    /// <summary>
    /// Stores each component under its own key with an _x, _y or _z suffix; GetVector3 reads the
    /// same keys.
    /// </summary>
    public void SetVector3(string key, Vector3 value)
    {
        this.SetFloat(key + "_x", value.x);
		
        this.SetFloat(key + "_y", value.y);
		
        this.SetFloat(key + "_z", value.z);
    }
    
    public void SetBool(string key, bool value, bool saveToiCloud = true)
    {
		Globals.savegame.AddSavegameItem(new SavegameItem(key, value), false);
    }
    
    public void SetQuaternion(string key, Quaternion value)
    {
        this.SetFloat(key + "_x", value.x);
		
        this.SetFloat(key + "_y", value.y);
		
        this.SetFloat(key + "_z", value.z);
		
        this.SetFloat(key + "_w", value.w);
    }
    
    /// <summary>
    /// Saves world position, local position and local scale as three vectors under the _pos, _lp
    /// and _ls suffixes.
    /// </summary>
    public void SetTransform(string key, Transform trans)
    {
        this.SetVector3(key + "_pos", trans.position);
        this.SetVector3(key + "_lp", trans.localPosition);
        this.SetVector3(key + "_ls", trans.localScale);
    }
    
    /// <summary>
    /// Splits the date into seven int keys, which GetDateTime combines again.
    /// </summary>
    public void SetDateTime(string key, System.DateTime value)
    {
        this.SetInt(key + "_d", value.Day);
        this.SetInt(key + "_mo", value.Month);
        this.SetInt(key + "_y", value.Year);
        this.SetInt(key + "_mil", value.Millisecond);
        this.SetInt(key + "_s", value.Second);
        this.SetInt(key + "_min", value.Minute);
        this.SetInt(key + "_h", value.Hour);
    }
    #endregion
    
    #region getters
    //functions for getting values
    public int GetInt(string key, int defaultValue = 0, bool checkIcloud = false, bool onCheckUseHighest = true, bool alwaysReturniCloud = false)
    {
        // The cloud branch reads the local value, or the default, first and then compares it with
        // the cloud item. Example: local 5 and cloud 8 give 8 when onCheckUseHighest is true and 5
        // when it is false; alwaysReturniCloud returns 8 either way.
        if(checkIcloud)
		{
			int val = this.GetInt(key, defaultValue, false, false);
			
			SavegameItem item = Globals.savegame.GetSavegameItem(key, true);
			
			if(item != null)
			{
				// A cloud item with a null or unhandled value counts as the default in the
				// comparison.
				int theVal = defaultValue;
				
				if(item.Value != null)
				{
					// Each numeric type the item may hold is narrowed to int, and doubles truncate
					// toward zero, so 3.9 becomes 3.
					if(item.Value is long)
						theVal = (int)(long)item.Value;
					
					if(item.Value is int)
						theVal = (int)item.Value;
					
					if(item.Value is double)
						theVal = (int)(double)item.Value;
					
					if(item.Value is float)
						theVal = (int)(float)item.Value;
				}
				
				if(alwaysReturniCloud)
					return theVal;
				
				if(onCheckUseHighest)
                    return (theVal>val)?theVal:val;
                else
                    return (theVal<val)?theVal:val;
			}
			else
			{
				// With no cloud item for the key, the local value stands.
				return val;
			}
		}
		else
		{
			SavegameItem item = Globals.savegame.GetSavegameItem(key, false);
			
            if (item != null && item.Value != null)
            {
				if(item.Value is long)
					return (int)(long)item.Value;
			
				if(item.Value is int)
					return (int)item.Value;
				
				if(item.Value is double)
					return (int)(double)item.Value;
				
				if(item.Value is float)
					return (int)(float)item.Value;
            }
			
			// Missing items, null values and non-numeric values such as strings all give the
			// default.
			return defaultValue;
		}
    }
	
    
    public float GetFloat(string key, float defaultValue = 0, bool checkIcloud = false, bool onCheckUseHighest = true)
    {
        if(checkIcloud)
		{
			// Same merge as GetInt, but on floats and without an alwaysReturniCloud option.
			float val = this.GetFloat(key, defaultValue, false, false);

			SavegameItem item = Globals.savegame.GetSavegameItem(key, true);
			
			if(item != null)
			{
				float theVal = defaultValue;
				
				if(item.Value != null)
				{
					// String values, as written by SetFloat, are parsed with
					// Globals.TryParseFloat, which is given the current fallback.
					if(item.Value is string)
						theVal = Globals.TryParseFloat((string)item.Value, theVal);
					
					if(item.Value is long)
						theVal = (long)item.Value;
					
					if(item.Value is int)
						theVal = (int)item.Value;
					
					if(item.Value is double)
						theVal = (float)(double)item.Value;
					
					if(item.Value is float)
						theVal = (float)item.Value;
				}
				
				if(onCheckUseHighest)
                    return (theVal>val)?theVal:val;
                else
                    return (theVal<val)?theVal:val;
			}
			else
			{
				return val;
			}
		}
		else
		{
			SavegameItem item = Globals.savegame.GetSavegameItem(key, false);
			
			if (item != null && item.Value != null)
			{
				if(item.Value is string)
					return Globals.TryParseFloat((string)item.Value, defaultValue);
				
				if(item.Value is long)
					return (long)item.Value;
			
				if(item.Value is int)
					return (int)item.Value;
				
				if(item.Value is double)
					return (float)(double)item.Value;
				
				if(item.Value is float)
					return (float)item.Value;
			}
			
			return defaultValue;
		}
    }
    
    public string GetString(string key, string defaultValue = "", bool checkIcloud = false, bool onCheckUseHighest = true)
    {
        if(checkIcloud)
		{
			string val = this.GetString(key, defaultValue, false, false);
			
			SavegameItem item = Globals.savegame.GetSavegameItem(key, true);
			
			if(item != null)
			{
				string theVal = item.Value != null ? (string)item.Value : defaultValue;
				
				// The cloud value is used only when the local result is exactly the empty string;
				// local empty and cloud "forest" give "forest". If the local key is missing, the
				// default counts as the local value, so a non-empty default hides the cloud value.
				if(val == string.Empty)
				{
					return theVal;
				}
			
				return val;
			}
			else
			{
				return val;
			}
		}
		else
		{
			SavegameItem item = Globals.savegame.GetSavegameItem(key, false);
			
			// A stored item with a null value returns null rather than the default.
			return item != null ? (string)item.Value : defaultValue;
		}
    }
    
    public Vector3 GetVector3(string key)
    {
        return new Vector3(this.GetFloat(key + "_x"), this.GetFloat(key + "_y"), this.GetFloat(key + "_z"));
    }
    
    public bool GetBool(string key, bool defaultValue = false, bool checkIcloud = false, bool onCheckUseHighest = true)
    {
        // In a cloud merge for bools, onCheckUseHighest true gives local OR cloud, and false gives
        // local AND cloud.
        if(checkIcloud)
		{
			bool val = this.GetBool(key, defaultValue, false, false);
			
			SavegameItem item = Globals.savegame.GetSavegameItem(key, true);
			
			if(item != null)
			{
				// A cloud item with a null value counts as the default.
				bool theVal = item.Value != null ? (bool)item.Value : defaultValue;
				
				if(onCheckUseHighest)
                    return (theVal || val) ? true : false;
                else
                    return (!theVal || !val) ? false : true;
			}
			else
			{
				return val;
			}
		}
		else
		{
			SavegameItem item = Globals.savegame.GetSavegameItem(key, false);
			
			return item != null ? (bool)item.Value : defaultValue;
		}
    }
    
    public Quaternion GetQuaternion(string key)
    {
        return new Quaternion(this.GetFloat(key + "_x"), this.GetFloat(key + "_y"), this.GetFloat(key + "_z"), this.GetFloat(key + "_w"));
    }
    
    /// <summary>
    /// Writes the stored values into the given transform and returns it; localPosition is assigned
    /// after position, so it sets the final placement.
    /// </summary>
    public Transform GetTransform(string key, Transform trans)
    {
        trans.position = this.GetVector3(key + "_pos");
        trans.localPosition = this.GetVector3(key + "_lp");
        trans.localScale = this.GetVector3(key + "_ls");
        return trans;
    }
    
    public System.DateTime GetDateTime(string key)
    {
        // Absence is judged only by the _y key in the local list; without that key the result is
        // the DateTime of zero ticks.
        if (!this.HasKey(key + "_y")) return new System.DateTime(0);

        return new System.DateTime(
            this.GetInt(key + "_y"),
            this.GetInt(key + "_mo"),
            this.GetInt(key + "_d"),
            this.GetInt(key + "_h"),
            this.GetInt(key + "_min"),
            this.GetInt(key + "_s"),
            this.GetInt(key + "_mil")
        );
    }

    /// <summary>
    /// Same as GetDateTime(key), but returns emptyValue when no _y key is stored.
    /// </summary>
    public System.DateTime GetDateTime(string key, System.DateTime emptyValue)
    {
        if (!this.HasKey(key + "_y")) return emptyValue;

        return new System.DateTime(
            this.GetInt(key + "_y"),
            this.GetInt(key + "_mo"),
            this.GetInt(key + "_d"),
            this.GetInt(key + "_h"),
            this.GetInt(key + "_min"),
            this.GetInt(key + "_s"),
            this.GetInt(key + "_mil")
        );
    }
    #endregion

    /// <summary>
    /// Removes the key from PlayerPrefs and from both item lists, so a later getter returns its
    /// default.
    /// </summary>
    public void DeleteKey(string key)
    {
		if(PlayerPrefs.HasKey(key)) 
			PlayerPrefs.DeleteKey(key);
		
		Globals.savegame.DeleteSavegameItem(key, true);
		Globals.savegame.DeleteSavegameItem(key, false);
    }

    private bool HasKey(string key)
    {
        // Checks only the local item list.
        return Globals.savegame.GetSavegameItem(key, false) != null;
    }

    private bool HasKeyiCloud(string key)
    {
        // Checks PlayerPrefs directly rather than the item lists.
        return PlayerPrefs.HasKey(key);
    }
}

#region OnlineOptions class
/// <summary>
/// Static settings with built-in defaults, overridden by text passed to ProcessText and by values
/// restored through Load.
/// </summary>
public class OnlineOptions
{
    public static int showad1 = 1;
    public static int showad2 = 1;
    public static int showad3 = 1;
    public static int showad4 = 1;
    public static int numboardsad4 = 10;
    public static int showrating = 0;
    public static int interstitialsetup = 0;
    public static string interstitialsetup2 = "ironsource,admob";
    public static int typead4 = 0;
    public static string assetbundleurl = "https://cdn.example/app/assets/mahjongsolitairetitan/";
    public const string assetbundleurlFacebook = "https://games.example/onlinegames/mahjongsolitairetitan/assets/";
    public static string feedurl = "https://cdn.example/app/feed/";
    public static string code = string.Empty;
    public static string codemessage = string.Empty;
    public static int updatecheck = 0;
    public static int showadnewgame = 1;
    public static int numsecsadnewgame = 360;
    public static int numgamesadnewgame = 6;
    
    public OnlineOptions()
    { 
    }

    /// <summary>
    /// Parses the text into the static fields, then writes all of them to the local item list; they
    /// reach PlayerPrefs on the next Savegame.SaveItems.
    /// </summary>
    public static void ProcessText(string text)
    {
        OnlineOptions.ParseText(text);
        OnlineOptions.Save();
    }

    static void ParseText(string text)
    {
        if(string.IsNullOrEmpty(text)) return;

        // Line breaks are removed and entries are split on ';', so an entry may span lines;
        // "showad1 = 0; feedurl=a=b" sets showad1 to 0 and feedurl to "a=b".
        string[] lines = text.Replace("\n", string.Empty).Replace("\r", string.Empty).Split(';');

        foreach (string loopLine in lines)
        {
            // Splits on the first '=' only, so a value may itself contain '='.
            string[] keyValuePair = loopLine.Split(new char[] { '=' }, 2);

            // Entries without '=' are skipped, and keys and values are trimmed.
            if (keyValuePair.GetUpperBound(0) >= 1)
            {
                OnlineOptions.RetrieveValue(keyValuePair[0].Trim(), keyValuePair[1].Trim());
            }
        }
    }
    
    /// <summary>
    /// Unparsable text yields 0 rather than keeping the previous value.
    /// </summary>
    static int TryParseInt(string s)
    {
        int r = 0;
        if(int.TryParse(s, out r))
        {
            return r;
        }
        
        return 0;
    }

    /// <summary>
    /// Unknown keys are ignored; string settings take the value as given, and numeric ones go
    /// through TryParseInt.
    /// </summary>
    static void RetrieveValue(string key, string value)
    {
        switch(key)
        {
            case "showad1":
                OnlineOptions.showad1 = OnlineOptions.TryParseInt(value);
                break;

            case "showad2":
                OnlineOptions.showad2 = OnlineOptions.TryParseInt(value);
                break;

            case "showad3":
                OnlineOptions.showad3 = OnlineOptions.TryParseInt(value);
                break;

            case "showad4":
                OnlineOptions.showad4 = OnlineOptions.TryParseInt(value);
                break;

            case "numboardsad4":
                OnlineOptions.numboardsad4 = OnlineOptions.TryParseInt(value);
                break;

            case "showrating":
                OnlineOptions.showrating = OnlineOptions.TryParseInt(value);
                break;

            case "interstitialsetup":
                OnlineOptions.interstitialsetup = OnlineOptions.TryParseInt(value);
                break;

            case "interstitialsetup2":
                OnlineOptions.interstitialsetup2 = value;
                break;

            case "typead4":
                OnlineOptions.typead4 = OnlineOptions.TryParseInt(value);
                break;

            case "assetbundleurl":
                OnlineOptions.assetbundleurl = value;   // Not int
                break;

            case "feedurl":
                OnlineOptions.feedurl = value;   // Not int
                break;

            case "code":
                OnlineOptions.code = value;   // Not int
                break;

            case "codemessage":
                OnlineOptions.codemessage = value;   // Not int
                break;

            case "updatecheck":
                OnlineOptions.updatecheck = OnlineOptions.TryParseInt(value);
                break;

            case "showadnewgame":
                OnlineOptions.showadnewgame = OnlineOptions.TryParseInt(value);
                break;

            case "numsecsadnewgame":
                OnlineOptions.numsecsadnewgame = OnlineOptions.TryParseInt(value);
                break;

            case "numgamesadnewgame":
                OnlineOptions.numgamesadnewgame = OnlineOptions.TryParseInt(value);
                break;
        }
    }

    static void Save()
    {
        Globals.savegame.save.SetInt("s.oo.showad1", OnlineOptions.showad1);
        Globals.savegame.save.SetInt("s.oo.showad2", OnlineOptions.showad2);
        Globals.savegame.save.SetInt("s.oo.showad3", OnlineOptions.showad3);
        Globals.savegame.save.SetInt("s.oo.showad4", OnlineOptions.showad4);
        Globals.savegame.save.SetInt("s.oo.numboardsad4", OnlineOptions.numboardsad4);
        Globals.savegame.save.SetInt("s.oo.showrating", OnlineOptions.showrating);
        Globals.savegame.save.SetInt("s.oo.interstitialsetup", OnlineOptions.interstitialsetup);
        Globals.savegame.save.SetString("s.oo.interstitialsetup2", OnlineOptions.interstitialsetup2);
        Globals.savegame.save.SetInt("s.oo.typead4", OnlineOptions.typead4);
        Globals.savegame.save.SetString("s.oo.assetbundleurl", OnlineOptions.assetbundleurl);
        Globals.savegame.save.SetString("s.oo.feedurl", OnlineOptions.feedurl);
        Globals.savegame.save.SetString("s.oo.code", OnlineOptions.code);
        Globals.savegame.save.SetString("s.oo.codemessage", OnlineOptions.codemessage);
        Globals.savegame.save.SetInt("s.oo.updatecheck", OnlineOptions.updatecheck);
        Globals.savegame.save.SetInt("s.oo.showadnewgame", OnlineOptions.showadnewgame);
        Globals.savegame.save.SetInt("s.oo.numsecsadnewgame", OnlineOptions.numsecsadnewgame);
        Globals.savegame.save.SetInt("s.oo.numgamesadnewgame", OnlineOptions.numgamesadnewgame);
    }

    /// <summary>
    /// Each current static value serves as the default, so keys that were never saved keep their
    /// built-in or parsed values.
    /// </summary>
    public static void Load()
    {
        OnlineOptions.showad1 = Globals.savegame.save.GetInt("s.oo.showad1", OnlineOptions.showad1);
        OnlineOptions.showad2 = Globals.savegame.save.GetInt("s.oo.showad2", OnlineOptions.showad2);
        OnlineOptions.showad3 = Globals.savegame.save.GetInt("s.oo.showad3", OnlineOptions.showad3);
        OnlineOptions.showad4 = Globals.savegame.save.GetInt("s.oo.showad4", OnlineOptions.showad4);
        OnlineOptions.numboardsad4 = Globals.savegame.save.GetInt("s.oo.numboardsad4", OnlineOptions.numboardsad4);
        OnlineOptions.showrating = Globals.savegame.save.GetInt("s.oo.showrating", OnlineOptions.showrating);
        OnlineOptions.interstitialsetup = Globals.savegame.save.GetInt("s.oo.interstitialsetup", OnlineOptions.interstitialsetup);
        OnlineOptions.interstitialsetup2 = Globals.savegame.save.GetString("s.oo.interstitialsetup2", OnlineOptions.interstitialsetup2);
        OnlineOptions.typead4 = Globals.savegame.save.GetInt("s.oo.typead4", OnlineOptions.typead4);
        OnlineOptions.assetbundleurl = Globals.savegame.save.GetString("s.oo.assetbundleurl", OnlineOptions.assetbundleurl);
        OnlineOptions.feedurl = Globals.savegame.save.GetString("s.oo.feedurl", OnlineOptions.feedurl);
        OnlineOptions.code = Globals.savegame.save.GetString("s.oo.code", OnlineOptions.code);
        OnlineOptions.codemessage = Globals.savegame.save.GetString("s.oo.codemessage", OnlineOptions.codemessage);
        OnlineOptions.updatecheck = Globals.savegame.save.GetInt("s.oo.updatecheck", OnlineOptions.updatecheck);
        OnlineOptions.showadnewgame = Globals.savegame.save.GetInt("s.oo.showadnewgame", OnlineOptions.showadnewgame);
        OnlineOptions.numsecsadnewgame = Globals.savegame.save.GetInt("s.oo.numsecsadnewgame", OnlineOptions.numsecsadnewgame);
        OnlineOptions.numgamesadnewgame = Globals.savegame.save.GetInt("s.oo.numgamesadnewgame", OnlineOptions.numgamesadnewgame);
    }
}
#endregion
