using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scenes share one engine, so the tests run one at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// What the tests read of a scene that the example's builders made.
/// </summary>
static class Scene
{
	public static readonly string Src = Path.GetFullPath (Path.Combine (AppContext.BaseDirectory, "../../../../src"));

	public static GameObject Get (string name)
	{
		return Player.objects.First (found => found.name == name);
	}

	public static string Text (string name)
	{
		return Get (name).GetComponent<Text> ().text;
	}

	public static bool Active (string name)
	{
		return Get (name).activeInHierarchy;
	}

	public static Vector3 Position (string name)
	{
		return Get (name).transform.position;
	}

	public static Color BackgroundColour ()
	{
		return Get ("BG").GetComponent<Renderer> ().material.GetColor ("_Color");
	}

	/// <summary>
	/// What the scene logs, and the exceptions it logs, while run runs.
	/// </summary>
	public static string Logged (Action run)
	{
		StringWriter logged = new StringWriter ();
		TextWriter standardOutput = Console.Out;
		Console.SetOut (logged);
		try {
			run ();
		} finally {
			Console.SetOut (standardOutput);
		}
		return logged.ToString ().Replace ("\r", string.Empty);
	}

	/// <summary>
	/// A new data folder with its StreamingAssets.
	/// </summary>
	public static string NewData ()
	{
		string data = Path.Combine (Path.GetTempPath (), Path.GetRandomFileName ());
		Directory.CreateDirectory (Path.Combine (data, "StreamingAssets"));
		return data;
	}
}
