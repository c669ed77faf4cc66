/*
 * Tests dragging and pinching a photo in the Photo scene, and a cube in the Touch scene. Each
 * touch command gives one finger as "x y" or two as "x y x y". Photo loads the scene, sends each
 * comma-separated touch as one command and returns the photo's position.
 */
using UnityEngine;
using Xunit;

public class TouchTests
{
	static Vector3 Photo (string touches)
	{
		Scenes.Photo ();
		foreach (string touch in touches.Split (',')) {
			Scenes.Command ("touch " + touch);
		}
		return Scene.Get ("Photo").transform.position;
	}

	[Fact]
	public void ADragMovesThePhotoByTheFingerWithNoJump ()
	{
		// The first touch only sets the start point, so a 50-pixel move from 1060 to 1110 moves
		// the photo by 50 / 108 units and keeps z at 0.
		Vector3 moved = Photo ("1060 540,1110 540");
		Assert.Equal (50 / 108f, moved.x, 3);
		Assert.Equal (0, moved.z);
	}

	[Fact]
	public void ADragThatWouldShowPastACornerIsUndone ()
	{
		// A 200-pixel drag from the centre would show past a corner, so the photo is left at x 0.
		Assert.Equal (0, Photo ("960 540,1160 540").x);
	}

	[Fact]
	public void APinchAfterADragScalesThePhotoWithinItsBounds ()
	{
		// After a small drag, the fingers spread from 120 to 122 pixels apart and the scale
		// reaches 2.
		Photo ("960 540,970 540,900 540 1020 540,899 540 1021 540");
		Assert.Equal (2, Scene.Get ("Photo").transform.localScale.x, 3);
		// Back at 120 pixels apart, the scale drops to 1, and closing further to 118 leaves it at
		// 1.
		Scenes.Command ("touch 900 540 1020 540");
		Assert.Equal (1, Scene.Get ("Photo").transform.localScale.x, 3);
		Scenes.Command ("touch 901 540 1019 540");
		Assert.Equal (1, Scene.Get ("Photo").transform.localScale.x, 3);
	}

	[Fact]
	public void APinchWorksBeforeAnyDragAndAfterAnUndoneOne ()
	{
		// A pinch from 120 to 122 pixels apart with no drag before it also scales the photo to 2.
		Photo ("900 540 1020 540,899 540 1021 540");
		Assert.Equal (2, Scene.Get ("Photo").transform.localScale.x, 3);
		// Closing to 102 pixels apart keeps the scale at 2, while 100 pixels apart brings it to 1.
		Scenes.Command ("touch 909 540 1011 540");
		Assert.Equal (2, Scene.Get ("Photo").transform.localScale.x, 3);
		Scenes.Command ("touch 910 540 1010 540");
		Assert.Equal (1, Scene.Get ("Photo").transform.localScale.x, 3);
	}

	[Fact]
	public void APinchOverNothingReachesOnlyTheLoadedPhotoAndThrowsNothing ()
	{
		// The scene is loaded twice and the photo's collider is enlarged before a pinch far from
		// the photo.
		Scenes.Photo ();
		Scenes.Photo ();
		Scene.Get ("Photo").GetComponent<Collider> ().size = new Vector3 (2, 2, 1);
		string logged = Scene.Logged (() => {
			Scenes.Command ("touch 100 100 300 100");
			Scenes.Command ("touch 101 100 299 100");
		});
		// Each pinch-in handler first logs 5555555.
		Assert.Single (logged.Split ('\n'), line => line.StartsWith ("5555555"));
		Assert.DoesNotContain ("Exception", logged);
	}

	[Fact]
	public void EachRawTouchPinchStartsFromItsOwnFirstFrame ()
	{
		// In the Touch scene, a 50-pixel drag moves the cube 1 unit along x.
		Transform cube = Scenes.Touch ().transform;
		Scenes.Command ("touch 100 100");
		Scenes.Command ("touch 150 100");
		Assert.Equal (1, cube.position.x, 3);
		// The fingers spread from 200 to 400 pixels apart across three frames, which brings the
		// cube's scale to 1.04.
		Scenes.Command ("touch 100 100 300 100");
		Scenes.Command ("touch 100 100 400 100");
		Scenes.Command ("touch 100 100 500 100");
		Assert.Equal (1.04f, cube.localScale.x, 3);
		// After a frame with no touch, the next pinch starts again from its own first frame, so
		// holding 100 pixels apart leaves the scale at 1.04.
		Scenes.Command ("frames 1");
		Scenes.Command ("touch 100 100 200 100");
		Scenes.Command ("touch 100 100 200 100");
		Assert.Equal (1.04f, cube.localScale.x, 3);
	}
}
