// Stands in for EasyTouch, an asset-store package that no registry serves: a small working
// replacement with only the members PhotoMve calls. It turns each frame's Input touches into
// gestures.
using System;
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public delegate void DragStartHandler (Gesture gesture);
	public delegate void DragHandler (Gesture gesture);
	public delegate void PinchInHandler (Gesture gesture);
	public delegate void PinchOutHandler (Gesture gesture);

	public static event DragStartHandler On_DragStart;
	public static event DragHandler On_Drag;
	public static event PinchInHandler On_PinchIn;
	public static event PinchOutHandler On_PinchOut;

	/// <summary>
	/// One finger: drag start when it begins, drag while it moves. Two fingers, once both were down
	/// the frame before: pinch out or in by the change of their distance since then.
	/// </summary>
	void Update ()
	{
		if (1 == Input.touchCount) {
			Touch finger = Input.GetTouch (0);
			Gesture gesture = new Gesture (finger, 0);
			if (TouchPhase.Began == finger.phase) {
				On_DragStart?.Invoke (gesture);
			} else {
				On_Drag?.Invoke (gesture);
			}
		} else if (2 == Input.touchCount && TouchPhase.Moved == Input.GetTouch (1).phase) {
			Touch first = Input.GetTouch (0);
			Touch second = Input.GetTouch (1);
			float before = Vector2.Distance (first.position - first.deltaPosition, second.position - second.deltaPosition);
			float change = Vector2.Distance (first.position, second.position) - before;
			if (change > 0) {
				On_PinchOut?.Invoke (new Gesture (first, change));
			} else if (change < 0) {
				On_PinchIn?.Invoke (new Gesture (first, -change));
			}
		}
	}
}

public class Gesture
{
	public GameObject pickObject;
	public float deltaPinch;
	readonly Touch touch;

	/// <summary>
	/// pickObject is what a ray from the camera through the touch hits: the active object whose
	/// Collider box holds the touch's world point.
	/// </summary>
	public Gesture (Touch touch, float deltaPinch)
	{
		this.touch = touch;
		this.deltaPinch = deltaPinch;
		Vector3 point = GetTouchToWordlPoint (0);
		foreach (Collider box in GameObject.FindObjectsOfType<Collider> ()) {
			Vector3 centre = box.transform.position;
			Vector3 half = Vector3.Scale (box.size, box.transform.lossyScale) / 2;
			if (Math.Abs (point.x - centre.x) <= Math.Abs (half.x) && Math.Abs (point.y - centre.y) <= Math.Abs (half.y)) {
				pickObject = box.gameObject;
				break;
			}
		}
	}

	public Vector3 GetTouchToWordlPoint (float z)
	{
		return Camera.main.ScreenToWorldPoint (new Vector3 (touch.position.x, touch.position.y, z));
	}

	/// <summary>
	/// The angle of this frame's movement in degrees, counter-clockwise from the right.
	/// </summary>
	public float GetSwipeOrDragAngle ()
	{
		return (float)(Math.Atan2 (touch.deltaPosition.y, touch.deltaPosition.x) * 180 / Math.PI);
	}
}
