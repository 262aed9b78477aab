// Stand-in for the Unity engine's platform services: Debug (prints to the error stream), Application, Screen, SystemInfo,
// Input, Caching, PlayerPrefs (kept in a file under persistentDataPath), Resources (the copied Resources folder) and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public enum SystemLanguage
	{
		Chinese = 6, Danish = 8, Dutch = 9, English = 10, Finnish = 13, French = 14, German = 15, Italian = 21, Japanese = 22,
		Korean = 23, Norwegian = 25, Portuguese = 28, Russian = 30, Spanish = 34, Swedish = 35, Unknown = 42
	}

	public static class Debug
	{
		static void Write(string text, string trace, LogType type)
		{
			Console.Error.WriteLine(text);
			Application.Log(text, trace, type);
		}

		public static void Log(object message) { Write(string.Empty + message, string.Empty, LogType.Log); }
		public static void LogError(object message) { Write(string.Empty + message, string.Empty, LogType.Error); }
		public static void LogException(Exception e) { Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		public static event Action quitting;

		static string dataPath;
		static NetworkReachability? reachability;

		// The host may point it elsewhere (the tests give each run its own folder).
		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null)
					dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Norvitia Games", "Mahjong Solitaire Titan");
				return dataPath;
			}
			set { dataPath = value; }
		}

		// Whether this machine has a network; the host may set it to play another kind of connection.
		public static NetworkReachability internetReachability
		{
			get
			{
				if (reachability == null)
					reachability = System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
				return reachability.Value;
			}
			set { reachability = value; }
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
				case "zh": return SystemLanguage.Chinese;
				case "da": return SystemLanguage.Danish;
				case "nl": return SystemLanguage.Dutch;
				case "en": return SystemLanguage.English;
				case "fi": return SystemLanguage.Finnish;
				case "fr": return SystemLanguage.French;
				case "de": return SystemLanguage.German;
				case "it": return SystemLanguage.Italian;
				case "ja": return SystemLanguage.Japanese;
				case "ko": return SystemLanguage.Korean;
				case "nb": case "nn": case "no": return SystemLanguage.Norwegian;
				case "pt": return SystemLanguage.Portuguese;
				case "ru": return SystemLanguage.Russian;
				case "es": return SystemLanguage.Spanish;
				case "sv": return SystemLanguage.Swedish;
				}
				return SystemLanguage.Unknown;
			}
		}

		internal static void Log(string text, string trace, LogType type)
		{
			if (logMessageReceived != null) logMessageReceived(text, trace, type);
		}

		// Sends OnApplicationQuit to the live scripts, writes PlayerPrefs, then tells the host to end.
		public static void Quit()
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				if (!go.lifeActive) continue;
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour) Engine.Call((MonoBehaviour)c, "OnApplicationQuit");
				}
			}
			PlayerPrefs.Save();
			if (quitting != null) quitting();
		}

		// No browser on this host: the address is logged.
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool fullScreen;
	}

	public static class SystemInfo
	{
		public static int maxTextureSize { get { return 2048; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
		public static string operatingSystem { get { return System.Runtime.InteropServices.RuntimeInformation.OSDescription; } }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
	}

	public struct Cache
	{
		public string path;
	}

	// Unity's download cache: a folder under persistentDataPath.
	public static class Caching
	{
		public static Cache currentCacheForWriting { get { return new Cache { path = Path.Combine(Application.persistentDataPath, "Cache") }; } }

		public static bool CleanCache()
		{
			if (Directory.Exists(currentCacheForWriting.path)) Directory.Delete(currentCacheForWriting.path, true);
			return true;
		}
	}

	// Read from the file at first use; written by Save() and by Application.Quit().
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs == null || loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					prefs = File.Exists(loadedFrom) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(loadedFrom)) : new Dictionary<string, object>();
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static string GetString(string key, string defaultValue = "") { object v; return Prefs.TryGetValue(key, out v) ? (string)v : defaultValue; }
		public static void SetString(string key, string value) { Prefs[key] = value; }

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs));
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	// Reads the Resources folder that the build copies beside the program.
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
			if (file == null) return null;
			byte[] bytes = File.ReadAllBytes(file);
			if (typeof(T) == typeof(Texture2D))
			{
				Texture2D texture = new Texture2D(2, 2);
				texture.LoadImage(bytes);
				texture.name = Path.GetFileName(path);
				return (T)(Object)texture;
			}
			return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	// http(s) through HttpClient, file:// from disk; a coroutine may yield it to wait until it is done.
	public class WWW : IEnumerator
	{
		static HttpClient client = new HttpClient();
		Task<byte[]> task;
		int frame = Time.frameCount; // as in Unity, a download is never done in the frame that started it

		public WWW(string url)
		{
			Uri uri = new Uri(url);
			task = uri.IsFile ? new Task<byte[]>(() => File.ReadAllBytes(uri.LocalPath)) : client.GetByteArrayAsync(uri);
			if (uri.IsFile) task.RunSynchronously(); // read at once, so that a test knows the frame it is done in
		}

		public bool isDone { get { return task.IsCompleted && Time.frameCount > frame; } }
		public byte[] bytes { get { return task.Status == TaskStatus.RanToCompletion ? task.Result : new byte[0]; } }

		public string error
		{
			get
			{
				if (!task.IsFaulted) return null;
				Exception e = task.Exception.GetBaseException();
				return e.Message;
			}
		}

		public bool MoveNext() { return !isDone; }
		public object Current { get { return null; } }
		public void Reset() { }
	}
}
