// Stands in for Unity's UnityEngine components (renderers, camera, audio, physics): a plain
// stand-in, not Unity itself. Nothing is drawn, played or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader
	{
		public string name;

		public static Shader Find (string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material
	{
		public Shader shader;
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color> ();

		public void SetColor (string name, Color color)
		{
			colors [name] = color;
		}

		public Color GetColor (string name)
		{
			return colors.TryGetValue (name, out Color color) ? color : new Color (1, 1, 1);
		}
	}

	public class Renderer : Component
	{
		Material own;

		public Material material {
			get { return own ?? (own = new Material ()); }
		}
	}

	/// <summary>
	/// A named blank placeholder for art.
	/// </summary>
	public class Sprite
	{
		public readonly string name;

		public Sprite (string name)
		{
			this.name = name;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = new Color (1, 1, 1);
	}

	public class AudioSource : Component
	{
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play ()
		{
			isPlaying = true;
		}

		public void Stop ()
		{
			isPlaying = false;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	/// <summary>
	/// A box of size times the object's scale, centred on its position.
	/// </summary>
	public class Collider : Component
	{
		public Vector3 size = Vector3.one;
	}

	/// <summary>
	/// Orthographic: orthographicSize is half the screen's height in world units, centred on the
	/// camera's position.
	/// </summary>
	public class Camera : Component
	{
		public float orthographicSize = 5;

		public static Camera main {
			get {
				foreach (Camera camera in GameObject.FindObjectsOfType<Camera> ()) {
					if (camera.gameObject.tag == "MainCamera") {
						return camera;
					}
				}
				return null;
			}
		}

		float PixelsPerUnit {
			get { return Screen.height / 2f / orthographicSize; }
		}

		public Vector3 WorldToScreenPoint (Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3 ((position.x - eye.x) * PixelsPerUnit + Screen.width / 2f, (position.y - eye.y) * PixelsPerUnit + Screen.height / 2f, position.z - eye.z);
		}

		public Vector3 ScreenToWorldPoint (Vector3 position)
		{
			Vector3 eye = transform.position;
			return new Vector3 ((position.x - Screen.width / 2f) / PixelsPerUnit + eye.x, (position.y - Screen.height / 2f) / PixelsPerUnit + eye.y, position.z + eye.z);
		}
	}
}
