using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does, on a fresh persistentDataPath and with fresh statics, and acts through the
// example's own commands. A script exception fails the test.
public static class TestGame
{
	static List<KeyValuePair<FieldInfo, object>> initialStatics;
	static List<string> exceptions = new List<string>();
	public static string DataPath;

	// Every static of the game, the stand-ins and the example goes back to its first value; lists start empty.
	public static void ResetStatics()
	{
		// The snapshot is taken once, on the first call, so every later reset goes back to the
		// values before any test ran.
		if (initialStatics == null)
		{
			initialStatics = new List<KeyValuePair<FieldInfo, object>>();
			foreach (Assembly assembly in new Assembly[] { typeof(Globals).Assembly, typeof(Player).Assembly })
			{
				foreach (Type type in assembly.GetTypes())
				{
					// Generic definitions cannot have their statics read, and compiler-made types
					// hold lambda caches and state machines.
					if (type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
					// Running the static constructor first means the field initializers have run
					// before the values are read.
					RuntimeHelpers.RunClassConstructor(type.TypeHandle);
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						// const and readonly statics cannot be set by reflection, so they are left
						// out.
						if (!f.IsLiteral && !f.IsInitOnly) initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> s in initialStatics)
		{
			object value = s.Value;
			// The snapshot holds the same object the game went on to change, so lists,
			// dictionaries and game-class objects are replaced by new instances of their type. The
			// true argument allows a non-public constructor.
			if (value is IList || value is IDictionary || (value != null && value.GetType().Assembly == typeof(Globals).Assembly
				&& !(value is Delegate) && !value.GetType().IsValueType && !(value is UnityEngine.Object)))
			{
				value = Activator.CreateInstance(value.GetType(), true);
			}
			s.Key.SetValue(null, value);
		}
		// Each reset gets a new empty folder, so saves never leak between tests.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "mahjong-tests", Guid.NewGuid().ToString("N"));
	}

	// keepData: the same persistentDataPath as before (a restart). skipTutorial: a save that has had its first launch.
	public static void Start(bool keepData = false, bool skipTutorial = true)
	{
		string previous = DataPath;
		ResetStatics();
		DataPath = keepData ? previous : Application.persistentDataPath;
		Application.persistentDataPath = DataPath;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		exceptions.Clear();
		Application.logMessageReceived += (text, trace, type) =>
		{
			if (type == LogType.Exception) exceptions.Add(text + "\n" + trace);
		};
		// The save is written to PlayerPrefs before Player.Start so the game reads it as its own.
		// Globals.savegame is then cleared so the game builds its own.
		if (skipTutorial && !keepData)
		{
			Globals.savegame = new Savegame();
			Globals.savegame.save.SetBool("s.o.FirstLaunch", false);
			PlayerPrefs.SetString(Savegame.SAVE_KEY, Globals.savegame.GetSaveAsString());
			Globals.savegame = null;
		}
		Player.Start();
		Check();
	}

	static void Check()
	{
		if (exceptions.Count > 0) throw new Exception("Script exception: " + exceptions[0]);
	}

	// Runs the example's commands, one a line; gives what they print.
	public static string Run(params string[] lines)
	{
		string output = string.Empty;
		foreach (string line in lines)
		{
			output += Player.Run(line);
			// Checking after each line makes a script exception fail on the command that raised
			// it.
			Check();
		}
		return output;
	}

	public static SceneMain Main { get { return SceneMain.Instance; } }
}
