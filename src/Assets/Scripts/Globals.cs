/*
 * Holds the game-wide constants, shared references and helper routines. The static references
 * (options, textManager, savegame, platform and others) are assigned elsewhere and read here.
 * SetGameLanguage needs options to be set, and ReplacePcBuildText needs textManager. Most platform
 * checks branch on NorvitiaPlatform.platformType, so they only answer correctly once that type is
 * set. FixColliderBounds resizes a tk2d UI collider. It walks the item's transform tree through
 * the private recursive GetRendererBoundsInChildren, which collects mesh corners into a shared
 * two-slot min/max array that the non-recursive overload then turns into a Bounds.
 */
using Norvitia;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Globals {

	public const int VERSIONCODE = 33;
	// Please, update this variable only when releasing an update to Google Play (and any other stores)
	public const string VERSION = "2.2.7";
	// What do we want to say in the update dialog?
	public const string UPDATE_MESSAGE = "^cFF0FNew in this version:^cFFFF\n\n- 25 new free boards.\n- 1 new tileset.\n\nEnjoy!";
	public const string UPDATE_MESSAGE_FREE = "^cFF0FNew in this version:^cFFFF\n\n- 25 new free boards.\n- 1 new tileset.\n\nEnjoy!";
	public const string UPDATE_VERSION = "j";
	// Which game website should the link switch go to?
	public const string WEBSITE = "http://www.gamestudio.example/mahjongsolitairetitan/";
	// Which website to the "Buy now" button in the game go to?
	public const string BUYLINK = "http://www.gamestudio.example/mahjongsolitairetitan/";
	public const string GAMEID = "mahjongsolitairetitan";
	public static string GAMENAME = "Mahjong Solitaire Titan";
	public static string COMPANY = "Norvitia Games";
	public const string IOSID = "com.norvitia.mahjongepicipadlite";
	public const string ANDROIDID = "com.norvitia.android.mahjongsolitairetitan";
	public const string BLACKBERRYID = "com.norvitia.blackberry.mahjongsolitairetitan";
	public const string MACID = "com.norvitia.mac.mahjongsolitairetitan";
	public const string MACAPPSTORECATEGORY = "public.app-category.board-games";
	public const string MACAPPSTOREMINOSVERSION = "10.8";
	public const string OSXMINOSVERSION = "10.8";
	// -- Magic value that is like a password that hinders save game editing by hand.
	public const string MAGICVALUE = "60";
	public const bool DEBUG_BUILD = false;
	public const string TK2DSYSTEM_1X = "1x";
	public const string TK2DSYSTEM_2X = "2x";
	public const string TK2DSYSTEM_4X = "4x";
	public const int VERSION_ASSETBUNDLES = 1;
	/// <summary>
	/// White with zero alpha, so a colour fade to this value only changes transparency and not the
	/// tint.
	/// </summary>
	public static Color COLOR_INVISIBLE = new Color(1f, 1f, 1f, 0f);
	public static List<GuiAnchor> ListGuiAnchor = new List<GuiAnchor>();

	/// <summary>
	/// Each language here also has a lowercase string form, written out in both SetGameLanguage and
	/// GetLanguageString. Adding a language means extending the enum, both of those methods and the
	/// system-language switch, or it will fall back to English.
	/// </summary>
	public enum GAME_LANGUAGE_TYPE {
        LANGUAGE_ENGLISH = 0,
        LANGUAGE_NORWEGIAN = 1,
        LANGUAGE_SWEDISH = 2,
        LANGUAGE_DANISH = 3,
        LANGUAGE_FINNISH = 4,
        LANGUAGE_FRENCH = 5,
        LANGUAGE_GERMAN = 6,
        LANGUAGE_AMERICAN_SPANISH = 7
        , LANGUAGE_BRAZIL_PORTUGUESE = 8
		, LANGUAGE_ITALIAN = 9
		, LANGUAGE_JAPANESE = 10
		, LANGUAGE_DUTCH = 11
		, LANGUAGE_RUSSIAN = 12
		, LANGUAGE_CHINESE = 13
		, LANGUAGE_KOREAN = 14
    };
    /// <summary>
    /// Stays English until SetGameLanguage runs, so text read before that comes out in English.
    /// </summary>
    public static GAME_LANGUAGE_TYPE gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_ENGLISH;

	public const string OPTION_DEFAULT_BACKGROUND = "ScBackground-01";
	public const string OPTION_DEFAULT_TILESET = "classic6";
	public static TextManager textManager;
	
	public const string SCENE_MAIN = "SceneMain";
	public const string SCENE_LOAD = "SceneLoad";

	public static SceneLoad sceneLoad = null;
	public static GoalManager goalManager = null;
	public static Savegame savegame = null;
	public static Options options = null;
	public static NorvitiaPlatform platform = null;
	public static bool HasRunInit = false;
	public static bool ScheduledCloudLoad = false;
	public static bool Is4x = false;

	public const string UNITY_TAG_TILE = "Tile";
	public const int UNITY_LAYER_DEFAULT = 0;
	public const int UNITY_LAYER_GUI = 8;

	public static void Log(object obj) {
		Debug.Log(Time.time + " - " + obj);
	}
	/// <summary>
	/// Resolves options.Language into gameLanguage, so options must be assigned before this call.
	/// The stored string is lowercased for the comparisons but is not rewritten unless it was
	/// "default".
	/// </summary>
	public static void SetGameLanguage(){
		string lang = options.Language.ToLower();
		// Only the "default" setting triggers system detection. For example, a German system gives
		// "german", which is then written back into options.Language, so later calls use the
		// stored choice and skip detection.
		if(lang=="default") {
			SystemLanguage sl = Application.systemLanguage;
			switch( sl ) {
			case SystemLanguage.English:
				lang="english";
				break;
			case  SystemLanguage.Norwegian:
				lang="norwegian";
				break;
			case  SystemLanguage.Swedish:
				lang="swedish";
				break;
			case  SystemLanguage.Danish:
				lang="danish";
				break;
			case  SystemLanguage.Finnish:
				lang="finnish";
				break;
			case  SystemLanguage.French:
				lang="french";
				break;
			case  SystemLanguage.German:
				lang="german";
				break;
			case  SystemLanguage.Spanish:
				lang="american_spanish";
				break;
			case  SystemLanguage.Portuguese:
				lang="brazil_portuguese";
				break;
			case  SystemLanguage.Italian:
				lang="italian";
				break;
			case  SystemLanguage.Japanese:
				lang="japanese";
				break;
			case  SystemLanguage.Dutch:
				lang="dutch";
				break;
			case  SystemLanguage.Russian:
				lang="russian";
				break;
			case  SystemLanguage.Chinese:
				lang="chinese";
				break;
			case SystemLanguage.Korean:
				lang="korean";
				break;
			// Any system language without a translation falls back to English rather than leaving
			// the string unmatched.
			default:
				lang="english";
				break;
			}
			options.Language = lang;
		}
		// A stored string that matches none of these branches leaves gameLanguage at its previous
		// value instead of resetting it to English.
		if(lang=="english"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_ENGLISH;
		} else if(lang=="norwegian"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_NORWEGIAN;
		} else if(lang=="swedish"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_SWEDISH;
		} else if(lang=="danish"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_DANISH;
		} else if(lang=="finnish"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_FINNISH;
		} else if(lang=="french"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_FRENCH;
		} else if(lang=="german"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_GERMAN;
		} else if(lang=="american_spanish"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_AMERICAN_SPANISH;
		} else if(lang=="brazil_portuguese"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_BRAZIL_PORTUGUESE;
		} else if(lang=="italian"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_ITALIAN;
		} else if(lang=="japanese"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_JAPANESE;
		} else if(lang=="dutch"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_DUTCH;
		} else if(lang=="russian"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_RUSSIAN;
		} else if(lang=="chinese"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_CHINESE;
		} else if(lang=="korean"){
			gameLanguage = GAME_LANGUAGE_TYPE.LANGUAGE_KOREAN;
		}
	}

	/// <summary>
	/// The inverse of the mapping in SetGameLanguage: it turns the current enum back into its
	/// lowercase string, and starts from "english" so an unmatched value still returns a usable
	/// name.
	/// </summary>
	public static string GetLanguageString() {
		string str = "english";
		switch( gameLanguage ) {
		case GAME_LANGUAGE_TYPE.LANGUAGE_ENGLISH:
			str="english";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_NORWEGIAN:
			str="norwegian";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_SWEDISH:
			str="swedish";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_DANISH:
			str="danish";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_FINNISH:
			str="finnish";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_FRENCH:
			str="french";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_GERMAN:
			str="german";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_AMERICAN_SPANISH:
			str = "american_spanish";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_BRAZIL_PORTUGUESE:
			str = "brazil_portuguese";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_ITALIAN:
			str = "italian";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_JAPANESE:
			str = "japanese";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_DUTCH:
			str = "dutch";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_RUSSIAN:
			str = "russian";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_CHINESE:
			str = "chinese";
			break;
		case GAME_LANGUAGE_TYPE.LANGUAGE_KOREAN:
			str = "korean";
			break;
		}
		return str;
	}
	
	/// <summary>
	/// Registry of text components that redraw when the language changes; UpdateAllLocalizedText
	/// walks it.
	/// </summary>
	public static List<TextBehavior> ListLocalizeText = new List<TextBehavior>();
	public static void UpdateAllLocalizedText() {
		// The list must not be added to or removed from during this loop, because a foreach over a
		// List throws InvalidOperationException if the list changes.
		foreach( TextBehavior tb in ListLocalizeText ) {
			tb.SetLocalizedText();
		}
	}
	
	/**
	 * This method will replace various texts by a PC specific version. Some games are similar between mobile and PC, but sometimes
	 * something like Tap and Tap Tap must be replaced with Click and Click Click. The effective commands for that are complicated and
	 * very prone to error, so I made this method.
	 */
	public static void ReplacePcBuildText() {
		// Only PC, Mac store and web builds rewrite text. Each pair swaps the translated mobile
		// word for its mouse equivalent, first in its stored casing and then in lower case, so
		// "Tap" becomes "Click" and the mid-sentence "tap" becomes "click".
		if( IsPcBuild() ) {
			string tap = textManager.GetText("Tap", string.Empty);
			string click = textManager.GetText("Click", string.Empty);
			// When the current language has no text for the mobile word, the pair is skipped,
			// which avoids replacing an empty string across every text.
			if( !string.IsNullOrEmpty( tap ) ) {
				textManager.ReplaceOnAll( tap, click );
				textManager.ReplaceOnAll( tap.ToLower(), click.ToLower() );
			}
			tap = textManager.GetText("Pinch", string.Empty);
			click = textManager.GetText("MouseWheel", string.Empty);
			if( !string.IsNullOrEmpty( tap ) ) {
				textManager.ReplaceOnAll( tap, click );
				textManager.ReplaceOnAll( tap.ToLower(), click.ToLower() );
			}
			tap = textManager.GetText("Swipe", string.Empty);
			click = textManager.GetText("Drag", string.Empty);
			if( !string.IsNullOrEmpty( tap ) ) {
				textManager.ReplaceOnAll( tap, click );
				textManager.ReplaceOnAll( tap.ToLower(), click.ToLower() );
			}
			
		}
	}

	public static string GetAssetBundleUrlConst() {
		return OnlineOptions.assetbundleurl;
	}
	
	/**
	 * Bundle/package identifier for the current build target which is needed by Assetbundle to load remote bundles.
	 */
	public static string GetBundleIdentifier() {
		string bundleIdentifier = "com.norvitia.";
		switch( NorvitiaPlatform.platformType ) {
		case NorvitiaPlatform.PlatformType.iOS:
			bundleIdentifier = Globals.IOSID;
			break;
		case NorvitiaPlatform.PlatformType.GooglePlay:
		case NorvitiaPlatform.PlatformType.Amazon:
			bundleIdentifier = Globals.ANDROIDID;
			break;
		case NorvitiaPlatform.PlatformType.MacAppStore:
			bundleIdentifier = Globals.MACID;
			break;
		case NorvitiaPlatform.PlatformType.Web:
			bundleIdentifier += "web.mahjongsolitairetitan";
			break;
		case NorvitiaPlatform.PlatformType.WindowsUniversal:
			bundleIdentifier += "windowsuniversal.mahjongsolitairetitan";
			break;
		default:
			bundleIdentifier += "pc.mahjongsolitairetitan";
			break;
		}
		return bundleIdentifier;
	}

	/**
	 * From an input url ending in /cloud/whee/wee.unity3d, output would be
	 * 'wee.unity3d'.
	 */
	public static string ExtractWwwFilename(string www) {
		// Splits on both slash kinds and drops empty pieces, so a trailing separator is ignored:
		// "a/b/" gives "b". A null input throws, because Split is called on it.
		string[] result = www.Split(new string[]{"\\", "/"}, StringSplitOptions.RemoveEmptyEntries);
		if( result == null || (result!=null && result.Length==0) ) {
			return string.Empty;
		}
		// GetUpperBound(0) is Length - 1 for a one-dimensional array, which selects the last path
		// segment.
		return result[result.GetUpperBound(0)];
	}
	
	/**
	 * Gets some value inside a JSON.
	 */
	public static string GetMiniJsonField(string field, string json) {
		if( string.IsNullOrEmpty( json ) ) {
			return string.Empty;
		}
		if( string.IsNullOrEmpty( field ) ) {
			return string.Empty;
		}
		try {
			Dictionary<string, System.Object> rootDict = (Dictionary<string, object>)MiniJSON.jsonDecode(json);
			return rootDict.getString( field );
		} catch( System.Exception ) {}
		return string.Empty;
	}
	/**
	 * Gets some value inside a JSON that is itself stored as a field of another JSON.
	 */
	public static string GetMiniJsonFieldWithinAnotherJson(string rootField, string field, string json ) {
		if( string.IsNullOrEmpty( json ) ) {
			return string.Empty;
		}
		if( string.IsNullOrEmpty( field ) ) {
			return string.Empty;
		}
		if( string.IsNullOrEmpty( rootField ) ) {
			return string.Empty;
		}
		try {
			Dictionary<string, System.Object> rootDict = (Dictionary<string, object>)MiniJSON.jsonDecode(json);
			// Now grab the inner JSON field
			string innerJson = rootDict.getString( rootField );
			if( !string.IsNullOrEmpty( innerJson ) ) {
				Dictionary<string, System.Object> subDict = (Dictionary<string, object>)MiniJSON.jsonDecode(innerJson);
				return subDict.getString( field );
			}
		} catch( System.Exception ) {}
		return string.Empty;
	}
	
	/**
	 * When I do web tests these days, I locally run them through http, but when I move the files
	 * online the wrong protocol makes the site randomly fail when it is not in use. I'll just fix this
	 * function to ensure the right protocol is present in front of our website according to the build.
	 */
	public static string GetHttpsUrl( string url ) {
		// Mac App Store builds get http and all others get https. Replace acts on every occurrence
		// in the string, not only the prefix, and null or empty input is returned unchanged.
		string returnValue = url;
		if( string.IsNullOrEmpty( url ) ) {
			return url;
		}
		if( NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.MacAppStore ) {
			if( returnValue.Contains( "https://" ) ) {
				returnValue = returnValue.Replace( "https://", "http://" );
			}
		} else {
			if( returnValue.Contains( "http://" ) ) {
				returnValue = returnValue.Replace( "http://", "https://" );
			}
		}
		return returnValue;
	}

	/**
	 * This works for 3d and 2d.
	 */
	public static Vector3 GetMousePosition( float customZ = 0f ) {
		// customZ is the depth from the game camera. It changes x and y only under a perspective
		// projection, since an orthographic camera maps screen points straight onto the view
		// plane. This call needs SceneMain.Instance and its CameraGame to exist.
		return SceneMain.Instance.CameraGame.ScreenToWorldPoint( new Vector3( Input.mousePosition.x, Input.mousePosition.y, customZ ) );
	}

	/// <summary>
	/// Reads an eight-digit value laid out as year, month, day: year = date / 10000, month = (date
	/// / 100) % 100, day = date % 100. Values outside eight digits, or fields that form no valid
	/// date, fall back to the current time. For example, 12345678 gives month 56, so the DateTime
	/// constructor throws and DateTime.Now is returned.
	/// </summary>
	public static DateTime GetIntDateAsDateTime( int date ) {
		if( date < 10000000 || date > 99999999 ) {
			return DateTime.Now;
		}
		DateTime returnValue = DateTime.Now;
		try {
			returnValue = new DateTime( date / 10000, (date / 100) % 100, date % 100 );
		} catch (Exception) {}
		return returnValue;
	}

	public static int GetTodaysDateAsInt() {
		// Packs today into the same eight-digit layout that GetIntDateAsDateTime reads.
		// DateTime.Now is read three separate times, so a call that runs exactly at midnight can
		// mix parts from two days.
		return DateTime.Now.Year * 10000 + DateTime.Now.Month * 100 + DateTime.Now.Day;
	}
	/// <summary>
	/// Minutes elapsed since a fixed starting point, as a float. This only suits measuring
	/// intervals, since both the minutes and the seconds helper subtract the same base.
	/// </summary>
	public static float GetDateTimeNowAsMinutes() {
		return (float) (DateTime.Now - new DateTime(2014,1,1)).TotalMinutes;
	}
	
	/// <summary>
	/// Once the count passes 2^24 (about 16.7 million), a float can no longer hold every whole
	/// second, so short intervals computed from this value lose precision.
	/// </summary>
	public static float GetDateTimeNowAsSecs() {
		return (float) (DateTime.Now - new DateTime(2014,1,1)).TotalSeconds;
	}
	
	public static bool HasBelowMountainLion() {
		string x = SystemInfo.operatingSystem;
		// A plain substring check on the OS description, so it matches only those four version
		// prefixes and returns false on non-Mac systems.
		return x.Contains("Mac OS X 10.4") || x.Contains("Mac OS X 10.5") || x.Contains("Mac OS X 10.6") || x.Contains("Mac OS X 10.7");
	}
	
	/**
	 * Only meant to be valid to detect old hardware: Only meant to detect simulator in iOS
	 * due to its technical limitations.
	 */
	public static bool IsHdDevice() {
		try{
			// Needs a 4096-pixel texture limit and a game camera at least 1080 pixels wide. If
			// SceneMain or its camera is not available yet, the exception is caught and the device
			// counts as not HD.
			return (SystemInfo.maxTextureSize >= 4096 && !(SceneMain.Instance.CameraGame.pixelWidth < 1080));
		}catch{}
		return false;
	}
	
	public static bool IsLowMemoryDevice() {
		// systemMemorySize is in megabytes. A value of 0 is not treated as low memory, so only a
		// reported size from 1 to 519 returns true.
		if( SystemInfo.systemMemorySize > 0 && SystemInfo.systemMemorySize < 520 ) {
			return true;
		}
		return false;
	}
	
	public static bool IsAspectRatio43andSmall() {
		// Height divided by width, times 100, truncated to an int. For example, 768 / 1024 = 0.75
		// gives 75, and so does 1536 / 2048. The check also requires the first resolution override
		// to be in FitHeight mode.
		int calc = (int) ( (float) Screen.height / Screen.width * 100f );
		int desired = 75;
		return (SceneMain.Instance.tk2dCameraGame.resolutionOverride[0].autoScaleMode == tk2dCameraResolutionOverride.AutoScaleMode.FitHeight
		        && calc == desired) ; // Aspect ratio 4:3, iPad (1024/768)
	}

	public static bool HasUpdateMessage() {
		return (NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.iOS
			|| NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.Amazon
			|| NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.GooglePlay
		    || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.MacAppStore
				|| NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.WindowsUniversal
		    );
	}

	/// <summary>
	/// Web counts as a PC build here, but IsStandalonePcBuild excludes it. That difference
	/// separates text swapping from standalone-only behaviour.
	/// </summary>
	public static bool IsPcBuild() {
		return ( NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.PC
		        || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.MacAppStore
		        || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.Web );
	}
	
	public static bool HasNorvitiaFeed() {
		return ( NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.Amazon
		        || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.GooglePlay
		        || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.iOS
		        || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.MacAppStore
				|| NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.WindowsUniversal
		        );
	}
	
	public static bool HasNorvitiaCode() {
		return ( NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.Amazon
		        || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.GooglePlay
		        || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.iOS
		        || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.MacAppStore
				|| NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.WindowsUniversal
		        );
	}
	
	public static bool HasLimitedStandardBoards() {
		return ( NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.WindowsUniversal
			|| NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.MacAppStore);
	}
	
	/**
	 * Until the day we get Mac specific features like cursor changing, keyboard shortcuts
	 * and so forth, I'll just need to make a way to discern the double tapped mouse over
	 * PC versions.
	 */
	public static bool IsStandalonePcBuild() {
		return (NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.PC
			|| NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.MacAppStore
			);
	}
	
	public static bool IsRateBuild() {
		return ( NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.GooglePlay
		        || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.Amazon
				|| NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.iOS
		        || NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.MacAppStore
				|| NorvitiaPlatform.platformType == NorvitiaPlatform.PlatformType.WindowsUniversal
		        );
	}
	
	public static void SetGameResolutionScale( Camera theCamera, tk2dCamera thetk2dCamera ) {
		// Cameras narrower than 640 pixels scale to fit the width, and wider ones snap to the
		// closest multiple of two. Only the first resolution override is changed, so the
		// tk2dCamera must have at least one.
		if( theCamera.pixelWidth < 640 ) {
			thetk2dCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.FitWidth;
		} else {
			thetk2dCamera.resolutionOverride[0].autoScaleMode = tk2dCameraResolutionOverride.AutoScaleMode.ClosestMultipleOfTwo;
		}
	}

	/// <summary>
	/// Any parse failure returns defaultValue, including null, empty or overflowing input. The
	/// default of -1 means a stored -1 cannot be told apart from a failed parse.
	/// </summary>
	public static int TryParseInt( string str, int defaultValue = -1 ) {
		try {
			return int.Parse( str );
		} catch {
			return defaultValue;
		}
	}
	/// <summary>
	/// float.Parse follows the current culture, so a decimal separator that does not match the
	/// culture falls through to defaultValue.
	/// </summary>
	public static float TryParseFloat( string str, float defaultValue ) {
		try {
			return float.Parse( str );
		} catch {
			return defaultValue;
		}
	}

	// I don't even know why tk2d was ever released without fixing the collider's bounds when changing text.
	public static void FixColliderBounds(tk2dUIItem item)
	{
		// The collider is refit to the renderers under the item, measured in the item's own local
		// space. Transforms in editorIgnoreBounds are skipped together with their whole subtrees,
		// and children that carry their own collider are not included.
		HashSet<Transform> ignoreItems = new HashSet<Transform>(item.editorIgnoreBounds);
		Transform transform = item.transform;
		Collider col = item.GetComponent<Collider>();
		Bounds bounds = GetRendererBoundsInChildren(transform, ignoreItems, transform, false);
		foreach (Transform extraTransform in item.editorExtraBounds)
		{
			if (extraTransform != null)
			{
				Bounds rendererBoundsInChildren = GetRendererBoundsInChildren(transform, ignoreItems, extraTransform, false);
				// An extra transform with no mesh under it yields a zero-size Bounds; skipping it
				// stops Encapsulate from stretching the box out to the origin.
				if (rendererBoundsInChildren.size != Vector3.zero)
				{
					bounds.Encapsulate(rendererBoundsInChildren);
				}
			}
		}
		BoxCollider boxCollider = col as BoxCollider;
		if (boxCollider != null)
		{
			// A box collider takes its new x and y size and centre from the renderers but keeps
			// its existing z depth and z centre, because flat sprites give no useful depth.
			bounds.size = new Vector3(bounds.size.x, bounds.size.y, boxCollider.size.z);
			bounds.center = new Vector3(bounds.center.x, bounds.center.y, boxCollider.center.z);
			boxCollider.size = bounds.size;
			boxCollider.center = bounds.center;
		}
		SphereCollider sphereCollider = col as SphereCollider;
		if (sphereCollider != null)
		{
			sphereCollider.center = new Vector3(bounds.center.x, bounds.center.y, 0f);
			// A sphere collider is centred in x and y and sized so its diameter covers the larger
			// of the width and the height.
			sphereCollider.radius = 0.5f * Mathf.Max(bounds.size.x, bounds.size.y);
		}
	}
	
	/// <summary>
	/// Accumulates into minMax, where slot 0 holds the running minimum and slot 1 the running
	/// maximum. Each mesh's eight bound corners are mapped into the root's local space, so rotated
	/// or scaled children still give an axis-aligned box around them.
	/// </summary>
	private static void GetRendererBoundsInChildren(Matrix4x4 rootWorldToLocal, Vector3[] minMax, HashSet<Transform> ignoreItems, Transform t, bool includeAllChildren)
	{
		if (!ignoreItems.Contains(t))
		{
			MeshFilter meshFilter = t.GetComponent<MeshFilter>();
			if (meshFilter != null && meshFilter.sharedMesh != null)
			{
				Bounds bounds = meshFilter.sharedMesh.bounds;
				// Maps from this transform's local space to world space and then into the root's
				// local space, so every point ends up in one coordinate frame.
				Matrix4x4 localToRoot = rootWorldToLocal * t.localToWorldMatrix;
				for (int i = 0; i < 8; i++)
				{
					// Multiplying extents by each sign pattern in boxExtents gives one corner of
					// the mesh's local bounding box, and the loop covers all eight.
					Vector3 point = bounds.center + Vector3.Scale(bounds.extents, Globals.boxExtents[i]);
					Vector3 rootPoint = localToRoot.MultiplyPoint(point);
					minMax[0] = Vector3.Min(minMax[0], rootPoint);
					minMax[1] = Vector3.Max(minMax[1], rootPoint);
				}
			}
			for (int j = 0; j < t.childCount; j++)
			{
				Transform child = t.GetChild(j);
				// When includeAllChildren is false, a child holding its own collider is treated as
				// a separate hit area, and its renderers stay out of this bounds.
				if (includeAllChildren || child.GetComponent<Collider>() == null)
				{
					Globals.GetRendererBoundsInChildren(rootWorldToLocal, minMax, ignoreItems, child, includeAllChildren);
				}
			}
		}
	}
	
	private static Bounds GetRendererBoundsInChildren(Transform root, HashSet<Transform> ignoreItems, Transform transform, bool includeAllChildren)
	{
		// The slots start inverted: the minimum slot holds float.MaxValue and the maximum slot
		// holds float.MinValue, so the first real corner replaces both.
		Vector3 minValue = new Vector3(float.MinValue, float.MinValue, float.MinValue);
		Vector3 maxValue = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
		Vector3[] minMax = new Vector3[]
		{
			maxValue,
			minValue
		};
		Globals.GetRendererBoundsInChildren(root.worldToLocalMatrix, minMax, ignoreItems, transform, includeAllChildren);
		Bounds result = default(Bounds);
		// If either slot still holds its starting value, no mesh was found, and a default Bounds
		// with zero size at the origin is returned instead of an inverted box.
		if (minMax[0] != maxValue && minMax[1] != minValue)
		{
			result.SetMinMax(minMax[0], minMax[1]);
		}
		return result;
	}
	
	/// <summary>
	/// The public form ignores nothing and includes children that have their own colliders, so it
	/// measures every mesh under transform in root's local space.
	/// </summary>
	public static Bounds GetRendererBoundsInChildren(Transform root, Transform transform)
	{
		return Globals.GetRendererBoundsInChildren(root, new HashSet<Transform>(), transform, true);
	}
	
	/// <summary>
	/// The eight sign combinations of a unit cube's corners, used to turn a Bounds centre and
	/// extents into its corner points.
	/// </summary>
	private static readonly Vector3[] boxExtents = new Vector3[]
	{
		new Vector3(-1f, -1f, -1f),
		new Vector3(1f, -1f, -1f),
		new Vector3(-1f, 1f, -1f),
		new Vector3(1f, 1f, -1f),
		new Vector3(-1f, -1f, 1f),
		new Vector3(1f, -1f, 1f),
		new Vector3(-1f, 1f, 1f),
		new Vector3(1f, 1f, 1f)
	};
}
