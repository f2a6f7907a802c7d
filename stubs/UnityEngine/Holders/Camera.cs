// Stand-in for the Unity engine: UnityEngine.Camera. Nothing is rendered; screen and world points
// are converted with an orthographic projection over the full screen (Screen.width x
// Screen.height), centred on the camera's position.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>Half the height of the view, in world units.</summary>
		public float orthographicSize { get; set; } = 5f;

		/// <summary>The first enabled camera on an active object tagged "MainCamera", or null.</summary>
		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType<Camera>())
				{
					if (camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
						return camera;
				}
				return null;
			}
		}

		// World units per screen pixel.
		private float UnitsPerPixel
		{
			get { return 2f * orthographicSize / Mathf.Max(1, Screen.height); }
		}

		/// <summary>A screen point (pixels; z = distance in front of the camera) in world space.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float scale = UnitsPerPixel;
			return new Vector3(
				eye.x + (position.x - Screen.width * 0.5f) * scale,
				eye.y + (position.y - Screen.height * 0.5f) * scale,
				eye.z + position.z);
		}

		/// <summary>A world point in screen pixels; z is its distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 eye = transform.position;
			float scale = UnitsPerPixel;
			return new Vector3(
				(position.x - eye.x) / scale + Screen.width * 0.5f,
				(position.y - eye.y) / scale + Screen.height * 0.5f,
				position.z - eye.z);
		}
	}
}
