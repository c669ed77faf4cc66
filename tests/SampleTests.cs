using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SampleTests
{
	/// <summary>
	/// A story of task nodes: "index|name|pose|bgm|CG|item|text|next" each, options as text>next.
	/// </summary>
	static string Story (params string[] nodes)
	{
		// Each node string is split on '|'. Parts 0 to 7 are index, name, pose, bgm, CG, item,
		// text and next, and any later parts are options.
		string xml = string.Concat (nodes.Select (node => {
			string[] part = node.Split ('|');
			// These groups are filled from parts 2 to 5, in this order.
			string[] groups = { "character_pose", "bgm", "CG", "item" };
			string task = "<n type='task'><n type='index'>" + part [0] + "</n><n type='name'>" + part [1] + "</n>";
			for (int i = 0; i < groups.Length; i++) {
				// Only character_pose (i = 0) gets a movein effect; the other groups carry just a
				// file.
				task += "<n type='" + groups [i] + "'><n type='file'>" + part [2 + i] + "</n>" + (0 == i ? "<n type='effect'>movein</n>" : string.Empty) + "</n>";
			}
			task += "<n type='talk'><n type='text'>" + part [6] + "</n></n><n type='option'>";
			// Each option "text>next" is split on '>', so "Park>5" gives the text Park and the
			// next node 5.
			foreach (string option in part.Skip (8)) {
				task += "<n type='text'>" + option.Split ('>') [0] + "</n><n type='next'>" + option.Split ('>') [1] + "</n>";
			}
			// Part 7 is the task's next node; the tests use -1 for nodes that end the story.
			return task + "</n><n type='next'>" + part [7] + "</n></n>";
		}));
		string data = Scene.NewData ();
		// The XML goes into the content of a single data entry, and the other fields are fixed.
		File.WriteAllText (data + "/story.json", LitJson.JsonMapper.ToJson (new { data = new[] { new { content = "<TakeXml>" + xml + "</TakeXml>", extra = "", level = 1, storyId = "1" } } }));
		Scenes.Sample ("file://" + data + "/story.json", data);
		Scenes.Command ("frames 3");
		return data;
	}

	static void Tap (string button)
	{
		Scenes.Command ("click " + button);
	}

	static AudioSource Music ()
	{
		return Scene.Get ("BGM1").GetComponent<AudioSource> ();
	}

	[Fact]
	public void PlaysTheDownloadedStory ()
	{
		// The first node "0|Mei|mei_1_1_1|bgm_1_2|||Hello.|1" gives the name Mei, pose mei_1_1_1,
		// music bgm_1_2, no CG or item, the text Hello. and next node 1.
		Story ("0|Mei|mei_1_1_1|bgm_1_2|||Hello.|1", "1||||||Quiet.|2", "2|||bgm_1_2|cg_1_1_1||A picture.|3",
			"3|||bgm_1_2||item_1_1_1|A find.|4", "4|||bgm_1_2|||Where?|-1|Park>5|Sea>6", "5||||||Park.|-1", "6||||||Sea.|-1");
		Assert.Equal ("Mei", Scene.Text ("nameText"));
		Assert.Equal ("Hello.", Scene.Text ("conversationText"));
		Assert.Equal ("mei_1_1_1", Scene.Get ("rightTachie").GetComponent<SpriteRenderer> ().sprite.name);
		Assert.True (Scene.Position ("rightTachie").x < 10);
		Assert.True (Music ().isPlaying);

		Tap ("conversation");
		Assert.Equal ("Quiet.", Scene.Text ("conversationText"));
		// Node 1 names no music, so 110 frames later the music has stopped.
		Scenes.Command ("frames 110");
		Assert.False (Music ().isPlaying);
		// Node 2 names bgm_1_2 again, which starts it playing at full volume.
		Tap ("conversation");
		Assert.True (Music ().isPlaying);
		Assert.Equal (1f, Music ().volume);

		// A CG node shows CG0 and its CGTouch and hides skip; 30 frames later the conversation box
		// has moved below y -700.
		Assert.True (Scene.Active ("CG0") && Scene.Active ("CGTouch"));
		Assert.False (Scene.Active ("skip"));
		Scenes.Command ("frames 30");
		Assert.True (Scene.Position ("conversation").y < -700);
		// Tapping CGTouch closes the CG and advances to the item node.
		Tap ("CGTouch");
		Assert.False (Scene.Active ("CG0") || Scene.Active ("CGTouch"));
		Assert.Equal ("A find.", Scene.Text ("conversationText"));
		Assert.Equal ("item_1_1_1", Scene.Get ("prop").GetComponent<SpriteRenderer> ().sprite.name);
		Assert.True (Scene.Active ("prop"));

		Tap ("conversation");
		Assert.Equal ("Park", Scene.Text ("option1Text"));
		Assert.Equal ("Sea", Scene.Text ("option2Text"));
		// While options wait, the background and the portrait are dimmed to 0.5 red and the
		// conversation button cannot be pressed.
		Assert.Equal (0.5f, Scene.BackgroundColour ().r);
		Assert.Equal (0.5f, Scene.Get ("rightTachie").GetComponent<SpriteRenderer> ().color.r);
		Assert.False (Scene.Get ("conversation").GetComponent<UnityEngine.UI.Button> ().interactable);
		Tap ("option2");
		Assert.Equal ("Sea.", Scene.Text ("conversationText"));
		Assert.Equal (1f, Scene.BackgroundColour ().r);

		// Node 6 has next -1, so this tap ends the story and hides the portrait.
		Tap ("conversation");
		Assert.False (Scene.Active ("rightTachie"));
		Assert.False (Scene.Active ("skip"));
	}

	[Fact]
	public void MusicNamedAgainWhileItFadesPlaysOnAtFullVolume ()
	{
		// Two taps reach node 2 while the music is still fading after node 1, and naming it again
		// there keeps it at volume 1.
		Story ("0|||bgm_1_2|||One.|1", "1||||||Two.|2", "2|||bgm_1_2|||Three.|-1");
		Tap ("conversation");
		Tap ("conversation");
		Scenes.Command ("frames 110");
		Assert.True (Music ().isPlaying);
		Assert.Equal (1f, Music ().volume);
	}

	[Fact]
	public void AConversationTapWhileOptionsWaitDoesNotAdvance ()
	{
		Story ("0||||||Where?|-1|Park>1|Sea>2", "1||||||Park.|-1", "2||||||Sea.|-1");
		Assert.True (Scene.Active ("option1"));
		Tap ("conversation");
		// Calling OnClick directly gets past the button's disabled state, and the story still does
		// not advance.
		Scene.Get ("GalgameSampleController").GetComponent<GalgameSampleController> ().OnClick (Scene.Get ("conversation"));
		Scenes.Command ("frames 2");
		Assert.Equal ("Where?", Scene.Text ("conversationText"));
		Assert.True (Scene.Active ("option1"));
	}

	[Fact]
	public void SkipReloadsLevelZero ()
	{
		Story ("0||||||First.|1", "1||||||Second.|-1");
		Tap ("conversation");
		Assert.Equal ("Second.", Scene.Text ("conversationText"));
		GameObject before = Scene.Get ("conversation");
		// Skip reloads level zero: the conversation object is replaced, and after three frames the
		// story is back at its first line.
		Tap ("skip");
		Assert.NotSame (before, Scene.Get ("conversation"));
		Scenes.Command ("frames 3");
		Assert.Equal ("First.", Scene.Text ("conversationText"));
	}
}
