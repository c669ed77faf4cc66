/*
 * Animates a character portrait sprite with a state machine stepped once per frame in Update.
 * Awake fixes the appear type to horizontal and the state to init. In init, the portrait is kept
 * parked at that type's start position. StartEntering moves it by a fixed step each frame, or
 * raises its alpha, until it reaches the destination and goes on-position. StartExiting runs the
 * reverse back to the start and ends in termination. Steps are per frame, not scaled by time, so
 * speed depends on the frame rate.
 */
using UnityEngine;

public class TachieModel : MonoBehaviour
{
	/// <summary>
	/// Examples: horizontal entry from x 10 to 3.45 at 0.1 per frame takes about 66 frames.
	/// Vertical entry from -14 to -5 takes about 90 frames, and a fade at 0.01 per frame takes
	/// about 100.
	/// </summary>
	const int DEST_Y = -5;
	const int START_Y = -14;
	const float DEST_X = 3.45f;
	const int START_X = 10;
	const float ALPHA_ZERO = 0f;
	const float ALPHA_ONE = 1f;
	const float SPEED_X = 0.1f;
	const float SPEED_Y = 0.1f;
	const float SPEED_ALPHA = 0.01f;

	/// <summary>
	/// Each portrait's Status holds its own state value.
	/// </summary>
	public class Status
	{
		/// <summary>
		/// Private, so outside code must give an explicit state index.
		/// </summary>
		Status()
		{
			index = 0; 
		}

		public Status(int idx)
		{
			index = idx;
		}
		public void SetStatus(int idx)
		{
			index = idx;
		}
		public int GetStatus()
		{
			return index;
		}
		int index = 0;
	}
	/// <summary>
	/// Selects which branch InitPositionByType, Appear and Disappear take. SetAppearType is the
	/// only writer.
	/// </summary>
	int appearType;

	const int STATUS_INIT = 0;
	const int STATUS_ENTERING = 1;
	const int STATUS_ON_POSITION = 2;
	const int STATUS_EXITING = 3;
	const int STATUS_TERMINATION = 4;

	SpriteRenderer spriteRenderer;
	public Status currentStatus;
	/// <summary>
	/// currentStatus is created here, so StartEntering and StartExiting need Awake to have run
	/// first. The SpriteRenderer is used only by the fade branches.
	/// </summary>
	void Awake()
	{
		spriteRenderer = GetComponent<SpriteRenderer> ();
		SetAppearType (GalgameGlobal.TRANSLATION_HORIZONTAL);
		currentStatus = new Status (STATUS_INIT);
	}
	void Start()
	{
	}
	void Update()
	{
		if (null != currentStatus) {
			switch (currentStatus.GetStatus ()) {
			case STATUS_INIT:
				// The position is re-applied every frame in init, so the portrait cannot drift
				// before StartEntering is called.
				InitPositionByType (appearType);
				break;
			case STATUS_ENTERING:
				Appear (appearType);
				break;
			case STATUS_ON_POSITION:
				break;
			case STATUS_EXITING:
				Disappear (appearType);
				break;
			case STATUS_TERMINATION:
				break;
			default:
				break;
			}
		}
	}

	public void StartEntering()
	{
		// Resetting first makes each entrance start from the off-screen position, even after an
		// earlier exit. For a fade, alpha also restarts at zero.
		InitPositionByType (appearType);
		currentStatus.SetStatus (STATUS_ENTERING);
	}

	public void StartExiting()
	{
		// Allowed from any state. An exit during an entrance starts from the current position.
		currentStatus.SetStatus (STATUS_EXITING);
	}

	void InitPositionByType(int type)
	{
		switch (type) {
		// vertical
		case GalgameGlobal.TRANSLATION_VERTICAL:
			transform.position = new Vector3 (DEST_X, START_Y, transform.position.z);
			break;
		case GalgameGlobal.TRANSLATION_HORIZONTAL:
			transform.position = new Vector3 (START_X, DEST_Y, transform.position.z);
			break;
		case GalgameGlobal.FADE_IN_OR_OUT:
			transform.position = new Vector3 (DEST_X, DEST_Y, transform.position.z);
			this.spriteRenderer.color = new Color (this.spriteRenderer.color.r, this.spriteRenderer.color.g, this.spriteRenderer.color.b, ALPHA_ZERO);
			break;
		default:
			// Unknown types are placed at the destination. Appear and Disappear do nothing for
			// them, so the state stays entering or exiting.
			transform.position = new Vector3 (DEST_X, DEST_Y, transform.position.z);
			break;
		}
	}

	/// <summary>
	/// Only stores the type; the switch does nothing. The new type takes effect from the next
	/// frame's Update or the next StartEntering.
	/// </summary>
	void InitAppearType(int type)
	{
		SetAppearType (type);
		switch (type) {
		case GalgameGlobal.TRANSLATION_VERTICAL:
			break;
		case GalgameGlobal.TRANSLATION_HORIZONTAL:
			break;
		case GalgameGlobal.FADE_IN_OR_OUT:
			break;
		default:
			break;
		}
	}

	void SetAppearType(int type)
	{
		appearType = type; 
	}

	int GetAppearType() { return appearType; }

	void Appear(int type)
	{
		switch (type) {
		// vertical
		case GalgameGlobal.TRANSLATION_VERTICAL:
			// Once the fixed step reaches or passes DEST_Y, the portrait is snapped exactly onto
			// it. This removes float drift left by repeated 0.1 steps.
			if (transform.position.y < DEST_Y) {
				transform.position += new Vector3 (0, SPEED_Y, 0);
			} else {
				transform.position = new Vector3 (transform.position.x, DEST_Y, transform.position.z);
				currentStatus.SetStatus(STATUS_ON_POSITION);
			}
			break;
		case GalgameGlobal.TRANSLATION_HORIZONTAL:
			// START_X is greater than DEST_X, so the entrance slides leftward.
			if (transform.position.x > DEST_X) {
				transform.position += new Vector3 (-SPEED_X, 0, 0);
			} else {
				transform.position = new Vector3 (DEST_X, transform.position.y, transform.position.z);
				currentStatus.SetStatus(STATUS_ON_POSITION);
			}
			break;
		case GalgameGlobal.FADE_IN_OR_OUT:
			// Alpha rises by 0.01 per frame and snaps to exactly 1 once reached.
			if (this.spriteRenderer.color.a < ALPHA_ONE) {
				this.spriteRenderer.color += new Color (0, 0, 0, SPEED_ALPHA);
			} else {
				this.spriteRenderer.color = new Color (this.spriteRenderer.color.r, this.spriteRenderer.color.g, this.spriteRenderer.color.b, ALPHA_ONE);
				currentStatus.SetStatus(STATUS_ON_POSITION);
			}
			break;
		default:
			break;
		}
	}

	void Disappear(int type)
	{
		switch (type) {
		// vertical
		case GalgameGlobal.TRANSLATION_VERTICAL:
			// The exit retraces the entrance down to START_Y, then stops in termination.
			if (transform.position.y > START_Y) {
				transform.position -= new Vector3 (0, SPEED_Y, 0);
			} else {
				transform.position = new Vector3 (transform.position.x, START_Y, transform.position.z);
				currentStatus.SetStatus(STATUS_TERMINATION);
			}
			break;
		case GalgameGlobal.TRANSLATION_HORIZONTAL:
			// Slides right until x is at least START_X, then snaps to 10.
			if (transform.position.x < START_X) {
				transform.position += new Vector3 (SPEED_X, 0, 0);
			} else {
				transform.position = new Vector3 (START_X, transform.position.y, transform.position.z);
				currentStatus.SetStatus(STATUS_TERMINATION);
			}
			break;
		case GalgameGlobal.FADE_IN_OR_OUT:
			// Alpha falls by 0.01 per frame and snaps to exactly 0 at the end.
			if (this.spriteRenderer.color.a > ALPHA_ZERO) {
				this.spriteRenderer.color += new Color (0, 0, 0, -SPEED_ALPHA);
			} else {
				this.spriteRenderer.color = new Color (this.spriteRenderer.color.r, this.spriteRenderer.color.g, this.spriteRenderer.color.b, ALPHA_ZERO);
				currentStatus.SetStatus(STATUS_TERMINATION);
			}
			break;
		default:
			break;
		}
	}
}
