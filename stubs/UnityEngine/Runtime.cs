// Stands in for Unity's UnityEngine runtime classes (Application, Screen, Time, Debug, Input, WWW,
// JsonUtility): a plain stand-in, not Unity itself. The host sets what Unity would give.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using LitJson;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		LinuxPlayer,
		Android,
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string dataPath = "src";
		static string streamingAssets;

		/// <summary>
		/// dataPath/StreamingAssets unless the host sets it, as on Android, where it is a URL.
		/// </summary>
		public static string streamingAssetsPath {
			get { return streamingAssets ?? dataPath + "/StreamingAssets"; }
			set { streamingAssets = value; }
		}

		/// <summary>
		/// At the end of the frame the scene is unloaded and the host builds level index again.
		/// </summary>
		public static void LoadLevel (int index)
		{
			Player.levelToLoad = index;
		}
	}

	public static class Screen
	{
		public static int width = 1920;
		public static int height = 1080;
	}

	public static class Time
	{
		public static float deltaTime = 0.02f;
		public static int frameCount { get; internal set; }
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogException (Exception exception)
		{
			Console.WriteLine (exception.GetType ().Name + ": " + exception.Message);
		}
	}

	public enum TouchPhase
	{
		Began,
		Moved,
	}

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>
	/// The touches of this frame: a finger begins where it first comes down, then moves while it
	/// stays down; a frame without it lifts it.
	/// </summary>
	public static class Input
	{
		public static bool multiTouchEnabled;
		public static Touch[] touches { get; private set; } = new Touch[0];

		public static int touchCount {
			get { return touches.Length; }
		}

		public static Touch GetTouch (int index)
		{
			return touches [index];
		}

		internal static void Press (params Vector2[] fingers)
		{
			Touch[] down = new Touch[fingers.Length];
			for (int i = 0; i < fingers.Length; i++) {
				down [i].position = fingers [i];
				down [i].phase = i < touches.Length ? TouchPhase.Moved : TouchPhase.Began;
				down [i].deltaPosition = i < touches.Length ? fingers [i] - touches [i].position : new Vector2 (0, 0);
			}
			touches = down;
		}
	}

	/// <summary>
	/// Fetches http(s) for real and file:// from disk. It is never done in the frame that made it;
	/// after that, isDone waits for the download to end.
	/// </summary>
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient ();
		readonly int frame = Time.frameCount;
		readonly Task<string> download;

		public WWW (string url)
		{
			download = url.StartsWith ("file://") ? Task.Run (() => File.ReadAllText (new Uri (url).LocalPath)) : client.GetStringAsync (url);
		}

		public bool isDone {
			get {
				return Time.frameCount != frame && ((IAsyncResult)download).AsyncWaitHandle.WaitOne ();
			}
		}

		/// <summary>
		/// Why the download failed, or null.
		/// </summary>
		public string error {
			get { return download.IsFaulted ? download.Exception.InnerException.Message : null; }
		}

		/// <summary>
		/// Nothing native to release in this stand-in.
		/// </summary>
		public void Dispose ()
		{
		}

		/// <summary>
		/// Empty, with the failure logged, when the download failed.
		/// </summary>
		public string text {
			get {
				if (download.IsFaulted) {
					Debug.LogException (download.Exception.InnerException);
				}
				return download.IsCompletedSuccessfully ? download.Result : string.Empty;
			}
		}
	}

	public static class JsonUtility
	{
		public static T FromJson<T> (string json)
		{
			return JsonMapper.ToObject<T> (json);
		}
	}
}
