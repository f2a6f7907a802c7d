// Stand-in for the Unity engine: UnityEngine.EventSystems event data passed to the handler
// interfaces. Whoever simulates input fills it in.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}

		/// <summary>Current pointer position, in screen pixels.</summary>
		public Vector2 position { get; set; }

		/// <summary>Movement since the last update, in screen pixels.</summary>
		public Vector2 delta { get; set; }

		public int clickCount { get; set; }

		public float clickTime { get; set; }
	}
}
