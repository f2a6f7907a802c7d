// Stand-in for the Unity engine: UnityEngine.Input. Nobody is at the keyboard: nothing is pressed, no touches.
namespace UnityEngine
{
	public static class Input
	{
		public static bool touchSupported
		{
			get { return false; }
		}

		public static int touchCount
		{
			get { return 0; }
		}

		public static Touch[] touches
		{
			get { return new Touch[0]; }
		}

		public static Vector3 mousePosition
		{
			get { return Vector3.zero; }
		}

		public static bool GetKey(KeyCode key)
		{
			return false;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return false;
		}

		public static bool GetMouseButton(int button)
		{
			return false;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return false;
		}

		public static float GetAxis(string axisName)
		{
			return 0f;
		}
	}

	public struct Touch
	{
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		/// <summary>
		/// Five keys numbered from zero; Unity's KeyCode uses other values (Escape is 27, Space
		/// 32).
		/// </summary>
		None,
		Escape,
		Space,
		D,
		F
	}
}
