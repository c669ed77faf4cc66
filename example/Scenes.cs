// The host's part of Unity for the game's scripts: builds each scene with the objects its scripts
// look for, makes the input of each command and prints the scene's state. Unity itself is stood in
// for by stubs/UnityEngine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The screenplay scene. On Android, streamingAssetsPath is a file:// URL, as Unity gives it.
	/// </summary>
	public static GalgameController Galgame (string data, bool android)
	{
		Load (data);
		if (android) {
			Application.platform = RuntimePlatform.Android;
			Application.streamingAssetsPath = new Uri (Path.GetFullPath (data + "/StreamingAssets")).AbsoluteUri;
		}
		return Dialogue (Make ("GalgameController", null).AddComponent<GalgameController> (), false);
	}

	/// <summary>
	/// The downloaded dialogue, registered as level 0 so that skip builds it again.
	/// </summary>
	public static GalgameSampleController Sample (string url, string data)
	{
		Load (data);
		Player.levels [0] = () => Sample (url, data);
		GalgameSampleController sample = Dialogue (Make ("GalgameSampleController", null).AddComponent<GalgameSampleController> (), true);
		sample.url = url;
		sample.tachieSprites = new[] { "mei_1_1_1", "mei_1_1_2", "mei_1_1_3", "mei_1_1_4" }.Select (name => new Sprite (name)).ToArray ();
		sample.propSprites = new[] { new Sprite ("item_1_1_1") };
		sample.BGMs = new[] { "BGM0", "BGM1", "BGM2" }.Select (name => Make (name, null, typeof (AudioSource)).GetComponent<AudioSource> ()).ToArray ();
		return sample;
	}

	public static NetWorkRequest Network (string url, string data)
	{
		Load (data);
		NetWorkRequest request = Make ("NetWorkRequest", null).AddComponent<NetWorkRequest> ();
		request.url = url;
		return request;
	}

	public static ResolutionJson Resolution (string data)
	{
		Load (data);
		return Make ("ResolutionJson", null).AddComponent<ResolutionJson> ();
	}

	/// <summary>
	/// The picture reaches past the screen on every side; its corners are its children.
	/// </summary>
	public static PhotoMve Photo ()
	{
		Load ("src");
		GameObject eye = Make ("Main Camera", null, typeof (Camera), typeof (UICamera));
		eye.tag = "MainCamera";
		eye.transform.position = new Vector3 (0, 0, -10);
		GameObject photo = Make ("Photo", null, typeof (Collider));
		photo.GetComponent<Collider> ().size = new Vector3 (20, 12, 1);
		Transform topLeft = Make ("TopLeft", photo).transform;
		topLeft.localPosition = new Vector3 (-10, 6, 0);
		Transform bottomRight = Make ("BottomRight", photo).transform;
		bottomRight.localPosition = new Vector3 (10, -6, 0);
		PhotoMve photoMve = photo.AddComponent<PhotoMve> ();
		photoMve.ScopePos = new[] { topLeft, bottomRight };
		Make ("EasyTouch", null, typeof (EasyTouch));
		return photoMve;
	}

	public static SuofangTouch Touch ()
	{
		Load ("src");
		return Make ("Cube", null, typeof (SuofangTouch)).GetComponent<SuofangTouch> ();
	}

	/// <summary>
	/// A moving camera with a Rigidbody, the object that meets the walls, and four walls.
	/// </summary>
	public static ScreenControl Border ()
	{
		Load ("src");
		GameObject eye = Make ("Main Camera", null, typeof (Camera), typeof (Rigidbody));
		eye.tag = "MainCamera";
		eye.GetComponent<Rigidbody> ().velocity = new Vector3 (1, 0, 0);
		ScreenControl screenControl = Make ("Player", null, typeof (Collider), typeof (ScreenControl)).GetComponent<ScreenControl> ();
		screenControl.mainCam = eye;
		string[] walls = { "LeftBorder", "RightBorder", "UpBorder", "DownBorder" };
		Vector3[] places = { new Vector3 (-9, 0, 0), new Vector3 (9, 0, 0), new Vector3 (0, 5, 0), new Vector3 (0, -5, 0) };
		for (int i = 0; i < walls.Length; i++) {
			GameObject wall = Make (walls [i].Replace ("Border", "Wall"), null, typeof (Collider));
			wall.tag = walls [i];
			wall.transform.position = places [i];
		}
		return screenControl;
	}

	/// <summary>
	/// One command: makes its input, runs its frames and returns the scene's state, or says what
	/// it did not understand.
	/// </summary>
	public static string Command (string line)
	{
		string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		string said = string.Empty;
		switch (words.Length > 0 ? words [0] : string.Empty) {
		case "click":
			if (words.Length != 2 || !Button.Tap (words [1])) {
				said = "no tap reached " + string.Join (" ", words.Skip (1)) + "\n";
			}
			Player.Frame ();
			break;
		case "frames":
			int count;
			if (words.Length != 2 || !int.TryParse (words [1], out count)) {
				return "frames takes a number\n";
			}
			for (int i = 0; i < count; i++) {
				Player.Frame ();
			}
			break;
		case "touch":
			float[] numbers = words.Skip (1).Select (word => float.TryParse (word, out float number) ? number : float.NaN).ToArray ();
			if ((numbers.Length != 2 && numbers.Length != 4) || numbers.Any (float.IsNaN)) {
				return "touch takes X Y [X2 Y2]\n";
			}
			Player.Frame (Enumerable.Range (0, numbers.Length / 2).Select (i => new Vector2 (numbers [2 * i], numbers [2 * i + 1])).ToArray ());
			break;
		case "enter":
		case "exit":
			GameObject wall = words.Length == 2 ? Player.objects.FirstOrDefault (found => found.tag == words [1] && null != found.GetComponent<Collider> ()) : null;
			if (null == wall) {
				return "nothing is tagged " + string.Join (" ", words.Skip (1)) + "\n";
			}
			foreach (ScreenControl screenControl in GameObject.FindObjectsOfType<ScreenControl> ()) {
				screenControl.gameObject.SendMessage (words [0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit", wall.GetComponent<Collider> ());
			}
			Player.Frame ();
			break;
		case "move":
			GameObject moved = words.Length == 5 ? Player.objects.FirstOrDefault (found => found.name == words [1]) : null;
			float x, y, z;
			if (null == moved || !float.TryParse (words [2], out x) || !float.TryParse (words [3], out y) || !float.TryParse (words [4], out z)) {
				return "move takes the NAME of an object and X Y Z\n";
			}
			moved.transform.position = new Vector3 (x, y, z);
			Player.Frame ();
			break;
		default:
			return "commands: click NAME, frames N, touch X Y [X2 Y2], enter TAG, exit TAG, move NAME X Y Z\n";
		}
		return said + State ();
	}

	/// <summary>
	/// Each object's name, whether it is active, and what the scripts set on it.
	/// </summary>
	public static string State ()
	{
		StringBuilder state = new StringBuilder ();
		foreach (GameObject shown in Player.objects) {
			state.Append (shown.name).Append (shown.activeInHierarchy ? ": active" : ": inactive");
			Transform place = shown.transform;
			if (place.position.ToString () != Vector3.zero.ToString ()) {
				state.Append (" position ").Append (place.position);
			}
			if (place.localScale.ToString () != Vector3.one.ToString ()) {
				state.Append (" scale ").Append (place.localScale);
			}
			Text text = shown.GetComponent<Text> ();
			if (null != text) {
				state.Append (" text \"").Append (text.text).Append ('"');
			}
			Button button = shown.GetComponent<Button> ();
			if (null != button && !button.interactable) {
				state.Append (" not interactable");
			}
			SpriteRenderer sprite = shown.GetComponent<SpriteRenderer> ();
			if (null != sprite) {
				if (null != sprite.sprite) {
					state.Append (" sprite ").Append (sprite.sprite.name);
				}
				if (sprite.color.ToString () != new Color (1, 1, 1).ToString ()) {
					state.Append (" colour ").Append (sprite.color);
				}
				if (null != sprite.material.shader) {
					state.Append (" shader ").Append (sprite.material.shader.name).Append (" _Color ").Append (sprite.material.GetColor ("_Color"));
				}
			}
			AudioSource audio = shown.GetComponent<AudioSource> ();
			if (null != audio) {
				state.Append (audio.isPlaying ? " playing" : " stopped").Append (" volume ").Append (audio.volume.ToString ("0.##"));
			}
			Rigidbody body = shown.GetComponent<Rigidbody> ();
			if (null != body) {
				state.Append (" velocity ").Append (body.velocity);
			}
			if (null != shown.GetComponent<ScreenControl> ()) {
				state.Append (" left ").Append (ScreenControl.isHitLeftBorder).Append (" right ").Append (ScreenControl.isHitRightBorder)
					.Append (" up ").Append (ScreenControl.isHitUpBorder).Append (" down ").Append (ScreenControl.isHitDownBorder);
			}
			state.Append ('\n');
		}
		return state.ToString ();
	}

	/// <summary>
	/// Unloads the scene before and sets what the host gives every scene.
	/// </summary>
	static void Load (string data)
	{
		Player.Unload ();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.dataPath = data;
		Application.streamingAssetsPath = null;
	}

	static GameObject Make (string name, GameObject parent, params Type[] components)
	{
		GameObject made = new GameObject (name);
		foreach (Type component in components) {
			made.AddComponent (component);
		}
		if (null != parent) {
			made.transform.parent = parent.transform;
		}
		return made;
	}

	static GameObject Ui (string name, GameObject parent, params Type[] components)
	{
		return Make (name, parent, new[] { typeof (RectTransform) }.Concat (components).ToArray ());
	}

	static Text Labelled (string name, GameObject canvas, string label)
	{
		Text text = Ui (name + "Text", Ui (name, canvas, typeof (Button)), typeof (Text)).GetComponent<Text> ();
		text.text = label;
		return text;
	}

	/// <summary>
	/// The dialogue layout that both controllers share, wired into the controller's fields of the
	/// same names.
	/// </summary>
	static T Dialogue<T> (T controller, bool cgTouch) where T : MonoBehaviour
	{
		dynamic wired = controller;
		GameObject canvas = Ui ("Canvas", null);
		wired.UI_parent = canvas;
		wired.nameText = Labelled ("name", canvas, string.Empty);
		wired.nameUI = GameObject.Find ("name");
		wired.chatText = Labelled ("conversation", canvas, string.Empty);
		wired.convUI = GameObject.Find ("conversation");
		wired.option1Text = Labelled ("option1", canvas, string.Empty);
		wired.UI_Option1 = GameObject.Find ("option1");
		wired.option2Text = Labelled ("option2", canvas, string.Empty);
		wired.UI_Option2 = GameObject.Find ("option2");
		Labelled ("skip", canvas, "Skip");
		wired.skipUI = GameObject.Find ("skip");
		if (cgTouch) {
			Labelled ("CGTouch", canvas, string.Empty);
			wired.CGTouchUI = GameObject.Find ("CGTouch");
		}
		wired.talkOverUI = Ui ("talkOver", canvas);
		wired.BG = Make ("BG", null, typeof (SpriteRenderer));
		wired.CG_Objs = new[] { Make ("CG0", null, typeof (SpriteRenderer)), Make ("CG1", null, typeof (SpriteRenderer)) };
		wired.propObj = Make ("prop", null, typeof (SpriteRenderer));
		wired.rightTachie = Make ("rightTachie", null, typeof (SpriteRenderer), typeof (TachieModel));
		wired.leftTachie = Make ("leftTachie", null, typeof (SpriteRenderer));
		return controller;
	}
}
