// Starts one scene of the game's scripts: dotnet run --project example -- SCENE ..., then reads
// commands from standard input, one a line, and prints the scene's state after each.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	const string Usage = "scenes: galgame [--android] [DATA], sample URL [DATA], network URL [DATA], resolution [DATA], photo, touch, border";

	public static int Main (string[] args)
	{
		string scene = args.Length > 0 ? args [0] : string.Empty;
		switch (scene) {
		case "galgame":
			bool android = Array.IndexOf (args, "--android") > 0;
			string[] rest = Array.FindAll (args, arg => arg != "--android");
			Scenes.Galgame (rest.Length > 1 ? rest [1] : "src", android);
			break;
		case "sample":
		case "network":
			if (args.Length < 2) {
				Console.Error.WriteLine (scene + " takes URL [DATA]");
				return 2;
			}
			if (scene == "sample") {
				Scenes.Sample (args [1], args.Length > 2 ? args [2] : "src");
			} else {
				Scenes.Network (args [1], args.Length > 2 ? args [2] : "src");
				string saved = Application.dataPath + "/DialogueTalk.json";
				DateTime before = File.GetLastWriteTimeUtc (saved);
				Player.Frame ();
				Player.Frame ();
				Console.WriteLine (File.GetLastWriteTimeUtc (saved) != before ? "wrote " + saved + ", " + new FileInfo (saved).Length + " bytes" : "left " + saved + " as it was");
				return 0;
			}
			break;
		case "resolution":
			Scenes.Resolution (args.Length > 1 ? args [1] : "src");
			Player.Frame ();
			return 0;
		case "photo":
			Scenes.Photo ();
			break;
		case "touch":
			Scenes.Touch ();
			break;
		case "border":
			Scenes.Border ();
			break;
		default:
			Console.Error.WriteLine (Usage);
			return 2;
		}
		Player.Frame ();
		Console.Write (Scenes.State ());
		string line;
		while (null != (line = Console.ReadLine ())) {
			Console.Write (Scenes.Command (line));
		}
		return 0;
	}
}
