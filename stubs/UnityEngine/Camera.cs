// Stand-in for the Unity engine's Camera, Renderer, Gizmos and GUIText. Nothing is drawn: the camera is an
// orthographic view (no rotation) used for point conversions; a Renderer only holds its bounds.
namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		/// Half the view's height in world units.
		public float orthographicSize { get; set; } = 5f;

		/// First enabled camera on an active object.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.SceneObjects)
				{
					if (!go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		Vector2 halfSize() { return new Vector2(orthographicSize * pixelWidth / pixelHeight, orthographicSize); }

		/// Viewport (0..1, z = distance from the camera) to world.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector2 h = halfSize();
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x * 2 - 1) * h.x, c.y + (position.y * 2 - 1) * h.y, c.z + position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector2 h = halfSize();
			Vector3 c = transform.position;
			return new Vector3(((position.x - c.x) / h.x + 1) * 0.5f * pixelWidth, ((position.y - c.y) / h.y + 1) * 0.5f * pixelHeight, position.z - c.z);
		}
	}

	public class Renderer : Component
	{
		Vector3 mSize;

		/// Only the size is kept: nothing reads a centre.
		public Bounds bounds
		{
			get { return new Bounds(Vector3.zero, mSize); }
			set { mSize = value.size; }
		}
	}

	public sealed class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public sealed class GUIText : Behaviour
	{
		public string text { get; set; }
	}
}
