/*
 * Tests for a border scene. Entering and leaving a wall collider sets and clears ScreenControl's
 * hit flag and leaves the Main Camera's Rigidbody at rest. A collider with any other tag changes
 * no flag. A Player moved off the z = 0 plane is put back on it. Each test builds the scene with
 * Scenes.Border and then drives it with text commands.
 */
using UnityEngine;
using Xunit;

public class BorderTests
{
	static Vector3 Velocity ()
	{
		return Scene.Get ("Main Camera").GetComponent<Rigidbody> ().velocity;
	}

	[Fact]
	public void EnteringAWallSetsItsFlagAndStopsTheCamera ()
	{
		Scenes.Border ();
		Player.Frame ();
		Scenes.Command ("enter RightBorder");
		Assert.True (ScreenControl.isHitRightBorder);
		Assert.Equal (Vector3.zero, Velocity ());
		Scenes.Command ("exit RightBorder");
		Assert.False (ScreenControl.isHitRightBorder);
		Assert.Equal (Vector3.zero, Velocity ());
	}

	[Fact]
	public void ATagThatIsNoWallChangesNothing ()
	{
		Scenes.Border ();
		new GameObject ("Rock") { tag = "Respawn" }.AddComponent<Collider> ();
		Scenes.Command ("enter Respawn");
		// With no wall hit, the camera keeps the velocity of (1, 0, 0) that the scene gives it.
		Assert.Equal (new Vector3 (1, 0, 0), Velocity ());
		Assert.False (ScreenControl.isHitLeftBorder || ScreenControl.isHitRightBorder || ScreenControl.isHitUpBorder || ScreenControl.isHitDownBorder);
	}

	[Fact]
	public void AZMovedOffThePlaneIsPutBack ()
	{
		Scenes.Border ();
		Player.Frame ();
		Scenes.Command ("move Player 1 2 3");
		// Only z is reset to 0, so (1, 2, 3) becomes (1, 2, 0) and x and y are kept.
		Assert.Equal (new Vector3 (1, 2, 0), Scene.Position ("Player"));
	}
}
