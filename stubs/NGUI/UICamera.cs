// Stands in for NGUI's UICamera, an asset-store package that no registry serves: only mainCamera,
// which PhotoMve calls.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// The Camera of the scene's UICamera.
	/// </summary>
	public static Camera mainCamera {
		get {
			foreach (UICamera found in GameObject.FindObjectsOfType<UICamera> ()) {
				return found.GetComponent<Camera> ();
			}
			return null;
		}
	}
}
