using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GalgameTests
{
	[Fact]
	public void PlaysTheScreenplayToItsEnd ()
	{
		Scenes.Galgame (Scene.Src, false);
		Player.Frame ();
		Assert.Equal ("Mei", Scene.Text ("nameText"));
		Assert.Equal ("Good morning. Tap to go on.", Scene.Text ("conversationText"));
		// Frames alone never advance the screenplay; only a click on conversation moves to the
		// next step.
		Scenes.Command ("frames 3");
		Assert.Equal ("Good morning. Tap to go on.", Scene.Text ("conversationText"));

		Scenes.Command ("click conversation");
		// The portrait starts its move-in at x 9.9 and, 70 frames later, has reached 3.45 with the
		// new line shown.
		Assert.Equal (9.9f, Scene.Position ("rightTachie").x, 3);
		Scenes.Command ("frames 70");
		Assert.Equal (3.45f, Scene.Position ("rightTachie").x, 3);
		Assert.Equal ("I came in from the right.", Scene.Text ("conversationText"));

		// A CG step shows CG0 and hides the portrait; the click after it hides the CG and brings
		// the portrait back.
		Scenes.Command ("click conversation");
		Assert.True (Scene.Active ("CG0"));
		Assert.False (Scene.Active ("rightTachie"));
		Scenes.Command ("frames 1");
		Scenes.Command ("click conversation");
		Assert.False (Scene.Active ("CG0"));
		Assert.True (Scene.Active ("rightTachie"));

		Scenes.Command ("frames 1");
		Assert.True (Scene.Active ("option1") && Scene.Active ("option2"));
		Assert.Equal ("Stay a while", Scene.Text ("option1Text"));
		Assert.Equal ("Say goodbye", Scene.Text ("option2Text"));
		// While the options wait, the background's red is dimmed to 0.5, and choosing one restores
		// it to 1.
		Assert.Equal (0.5f, Scene.BackgroundColour ().r);
		Scenes.Command ("click option1");
		Assert.False (Scene.Active ("option1") || Scene.Active ("option2"));
		Assert.Equal (1f, Scene.BackgroundColour ().r);
		Assert.Equal ("Whichever you chose, it is time to go.", Scene.Text ("conversationText"));

		Scenes.Command ("click conversation");
		Scenes.Command ("frames 70");
		// Here the portrait moves out again, ending at x 10.
		Assert.Equal (10f, Scene.Position ("rightTachie").x, 3);
		Assert.Equal ("See you tomorrow.", Scene.Text ("conversationText"));
		Scenes.Command ("click conversation");
		Assert.False (Scene.Active ("Canvas"));
	}

	[Fact]
	public void AConversationTapDuringAnOptionDoesNothing ()
	{
		Scenes.Galgame (Scene.Src, false);
		Player.Frame ();
		// Three click-and-frame pairs bring the screenplay to its options.
		Scenes.Command ("click conversation");
		Scenes.Command ("frames 1");
		Scenes.Command ("click conversation");
		Scenes.Command ("frames 1");
		Scenes.Command ("click conversation");
		Scenes.Command ("frames 1");
		Assert.True (Scene.Active ("option1"));
		// A conversation tap while the options are up leaves both the options and the shown line
		// as they were.
		Scenes.Command ("click conversation");
		Scenes.Command ("frames 2");
		Assert.True (Scene.Active ("option1"));
		Assert.Equal ("This is the picture of the day.", Scene.Text ("conversationText"));
	}

	[Fact]
	public void AStepOfAnUnknownTypeIsSkipped ()
	{
		string data = Scene.NewData ();
		// The "dance" step has a type the player does not know, so it is passed over and "Hello."
		// shows after two frames.
		File.WriteAllText (data + "/StreamingAssets/Screenplay.xml", "<screenplay><scene id=\"1\"><step type=\"name\">Mei</step>"
			+ "<step type=\"dance\">twice</step><step type=\"line\">Hello.</step></scene></screenplay>");
		Scenes.Galgame (data, false);
		Player.Frame ();
		Player.Frame ();
		Assert.Equal ("Mei", Scene.Text ("nameText"));
		Assert.Equal ("Hello.", Scene.Text ("conversationText"));
	}

	[Fact]
	public void AScreenplayThatFillsEverySlotEndsWithNoError ()
	{
		string data = Scene.NewData ();
		// The scene has 20 steps in all: 19 name steps and an end step. Over 25 frames it must log
		// nothing and then close the Canvas.
		File.WriteAllText (data + "/StreamingAssets/Screenplay.xml", "<screenplay><scene id=\"1\">"
			+ string.Concat (Enumerable.Repeat ("<step type=\"name\">Mei</step>", 19)) + "<step type=\"end\"></step></scene></screenplay>");
		Scenes.Galgame (data, false);
		Assert.Equal (string.Empty, Scene.Logged (() => Scenes.Command ("frames 25")));
		Assert.False (Scene.Active ("Canvas"));
	}

	[Fact]
	public void OnlyThePortraitThatIsToldToEnterMoves ()
	{
		Scenes.Galgame (Scene.Src, false);
		// leftTachie also gets a TachieModel, but only rightTachie is told to enter, so leftTachie
		// stays at x 10.
		Scene.Get ("leftTachie").AddComponent<TachieModel> ();
		Player.Frame ();
		Scenes.Command ("click conversation");
		Scenes.Command ("frames 70");
		Assert.Equal (3.45f, Scene.Position ("rightTachie").x, 3);
		Assert.Equal (10f, Scene.Position ("leftTachie").x, 3);
	}

	[Fact]
	public void TheAndroidPathPlaysTheSameScreenplay ()
	{
		Scenes.Galgame (Scene.Src, true);
		Player.Frame ();
		// The screenplay comes through a WWW, which is never done in the frame that made it.
		Assert.Equal (string.Empty, Scene.Text ("nameText"));
		// Playing the screenplay on each path must give the same sequence of shown lines.
		Assert.Equal (PlayThrough (false), PlayThrough (true));
	}

	static List<string> PlayThrough (bool android)
	{
		Scenes.Galgame (Scene.Src, android);
		List<string> shown = new List<string> ();
		// The loop runs at most 200 rounds and stops early once the Canvas is inactive.
		for (int i = 0; i < 200 && Scene.Active ("Canvas"); i++) {
			Player.Frame ();
			string line = Scene.Text ("nameText") + ": " + Scene.Text ("conversationText");
			// A line is recorded only when conversationText is non-empty and the line differs from
			// the last one recorded, so rounds that change nothing add nothing.
			if (Scene.Text ("conversationText") != string.Empty && (0 == shown.Count || shown [shown.Count - 1] != line)) {
				shown.Add (line);
			}
			// The first option is always chosen, which keeps both runs on the same branch.
			Scenes.Command (Scene.Active ("option1") ? "click option1" : "click conversation");
			Player.Frame ();
		}
		// The screenplay must have ended within the 200 rounds.
		Assert.False (Scene.Active ("Canvas"));
		return shown;
	}
}
