/*
 * Tests the download and parse steps of a story. Scenes.Network fetches a URL into
 * DialogueTalk.json in the data folder. Scenes.Resolution reads that file, logs the index of each
 * task node in the last entry's TakeXml and saves that XML to StreamingAssets/TakeXml.xml.
 */
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

public class StoryTests
{
	[Fact]
	public void TheDownloadWritesTheBodyAsUtf8 ()
	{
		string data = Scene.NewData ();
		string body = "{\"data\":[{\"content\":\"<TakeXml>Café 夜</TakeXml>\"}]}";
		// The body holds non-ASCII characters and is served with no byte order mark, so the saved
		// file must match it exactly.
		File.WriteAllText (data + "/served.json", body, new UTF8Encoding (false));
		Scenes.Network ("file://" + data + "/served.json", data);
		Player.Frame ();
		Player.Frame ();
		Assert.Equal (body, File.ReadAllText (data + "/DialogueTalk.json", Encoding.UTF8));
	}

	[Fact]
	public void TheParseSavesTheLastEntryAndLogsItsTaskIndexes ()
	{
		string data = Scene.NewData ();
		// There are two entries. Only the second is parsed, so 1 from the first entry is not
		// logged, and neither is 5, whose node is not a task.
		File.WriteAllText (data + "/DialogueTalk.json", "{\"data\":[{\"content\":\"<TakeXml><n type='task'><n type='index'>1</n></n></TakeXml>\"},"
			+ "{\"content\":\"<TakeXml><n type='task'><n type='index'>3</n></n><n type='other'><n type='index'>5</n></n>"
			+ "<n type='task'><n type='index'>7</n></n></TakeXml>\"}]}");
		Assert.Equal ("3\n7\n", Scene.Logged (() => {
			Scenes.Resolution (data);
			Player.Frame ();
		}));
		Assert.Contains ("<n type=\"index\">7</n>", File.ReadAllText (data + "/StreamingAssets/TakeXml.xml"));
	}

	[Fact]
	public void AStoryWithNoEntriesLeavesNothingToParse ()
	{
		string data = Scene.NewData ();
		// An empty data array gives nothing to parse and nothing to log.
		File.WriteAllText (data + "/DialogueTalk.json", "{\"data\":[]}");
		Assert.Equal (string.Empty, Scene.Logged (() => {
			Scenes.Resolution (data);
			Player.Frame ();
		}));
	}

	[Fact]
	public void AFailedDownloadKeepsTheSavedStory ()
	{
		string data = Scene.NewData ();
		File.WriteAllText (data + "/DialogueTalk.json", "saved");
		// The URL points at no file, so the download fails and DialogueTalk.json keeps "saved", in
		// the Network scene and in the Sample scene alike.
		Scenes.Network ("file://" + data + "/missing.json", data);
		Scenes.Command ("frames 2");
		Assert.Equal ("saved", File.ReadAllText (data + "/DialogueTalk.json"));
		Scenes.Sample ("file://" + data + "/missing.json", data);
		Scenes.Command ("frames 3");
		Assert.Equal ("saved", File.ReadAllText (data + "/DialogueTalk.json"));
	}
}
