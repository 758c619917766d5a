// Stand-in for the Unity engine (UnityEngine.Camera): an orthographic camera. Nothing is drawn; the
// conversions between world and screen points use its position, orthographicSize and the Screen size.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		public RenderTexture targetTexture { get; set; }

		// The enabled camera tagged "MainCamera", else the first enabled camera in the scene.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in EngineLoop.LiveObjects())
				{
					if (!go.activeInHierarchy)
						continue;
					Camera cam = go.GetComponent<Camera>();
					if (cam == null || !cam.enabled)
						continue;
					if (go.tag == "MainCamera")
						return cam;
					if (first == null)
						first = cam;
				}
				return first;
			}
		}

		float HalfWidth
		{
			get { return orthographicSize * Screen.width / Screen.height; }
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(
				((position.x - c.x) / HalfWidth * 0.5f + 0.5f) * Screen.width,
				((position.y - c.y) / orthographicSize * 0.5f + 0.5f) * Screen.height,
				position.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(
				c.x + (position.x / Screen.width - 0.5f) * 2f * HalfWidth,
				c.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize,
				c.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), new Vector3(0f, 0f, 1f));
		}

		public void Render()
		{
		}
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}
}
