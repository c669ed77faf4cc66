// Stands in for Unity's UnityEngine.UI and UnityEngine.Events: a plain stand-in, not Unity itself.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction ();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction> ();

		public void AddListener (UnityAction call)
		{
			listeners.Add (call);
		}

		/// <summary>
		/// A listener's exception is logged and the others still run.
		/// </summary>
		public void Invoke ()
		{
			foreach (UnityAction call in listeners.ToArray ()) {
				try {
					call ();
				} catch (Exception e) {
					Debug.LogException (e);
				}
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
		public int fontSize = 14;
	}

	/// <summary>
	/// A tap reaches onClick only when the object is active in hierarchy and the button is
	/// interactable.
	/// </summary>
	public class Button : MonoBehaviour
	{
		public bool interactable = true;
		public readonly UnityEvent onClick = new UnityEvent ();

		public static bool Tap (string name)
		{
			GameObject tapped = GameObject.Find (name);
			Button button = null == tapped ? null : tapped.GetComponent<Button> ();
			if (null == button || !button.interactable) {
				return false;
			}
			button.onClick.Invoke ();
			return true;
		}
	}
}
