using System;
using UnityEngine;

// The host: starts the game from SceneLoad, then reads the player's commands from standard input (see Player).
// An optional argument points the asset URL setting at another server or folder (e.g. file:///tmp/assets/).
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0)
		{
			OnlineOptions.assetbundleurl = args[0];
		}
		Player.Start();
		string line;
		while (!Player.HasQuit && (line = Console.ReadLine()) != null)
		{
			Console.Write(Player.Run(line));
		}
		if (!Player.HasQuit)
		{
			Player.Run("quit");
		}
	}
}
